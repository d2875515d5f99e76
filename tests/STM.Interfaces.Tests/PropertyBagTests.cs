using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using STM.Objects;
using Xunit;

public class PropertyBagTests
{
    // The operations merge the global properties with the per-call bag (global first); the
    // per-call values must win and every name must stay once, in its first place.
    [Fact]
    public void MergedBagKeepsOrderAndLaterValuesWin()
    {
        IPropertyBag global = new PropertyBag();
        global.SetProperty("Audio/Volume", 50);
        global.SetProperty("Audio/Mute", false);
        IPropertyBag call = new PropertyBag();
        call.SetProperty("Audio/Mute", true);
        call.SetProperty("Audio/Device", "Headset");

        IPropertyBag merged = new PropertyBag();
        merged.Add(global);
        merged.Add(call);

        Assert.Equal(3, merged.Count);
        string name = null;
        object value = null;
        Assert.True(merged.Get(1, ref name, ref value));
        Assert.Equal("Audio/Mute", name);
        Assert.Equal(true, value);
        Assert.True(merged.Get(2, ref name, ref value));
        Assert.Equal("Headset", value);
        Assert.False(merged.Get(3, ref name, ref value));
    }

    // A bag travels inside BinaryFormatter packets: its entries and spread flags arrive intact.
    [Fact]
    public void BagSurvivesThePacketSerializer()
    {
        var bag = new PropertyBag { Inherit = true, VisibleToAll = true };
        bag.SetProperty("Phone/State", 2);
        bag.SetProperty("Phone/State", 3);
        Assert.False(bag.Remove("Missing"));

        var formatter = new BinaryFormatter();
        var stream = new MemoryStream();
        formatter.Serialize(stream, bag);
        stream.Position = 0;
        var copy = (PropertyBag)formatter.Deserialize(stream);

        Assert.Equal(1, copy.Count);
        Assert.Equal(0, copy.IndexOf("Phone/State"));
        object value = null;
        Assert.True(copy.GetValue(0, ref value));
        Assert.Equal(3, value);
        Assert.True(copy.Inherit && copy.VisibleToAll && !copy.SessionsInherit);
        Assert.True(copy.Remove("Phone/State"));
        Assert.Equal(-1, copy.IndexOf("Phone/State"));
    }
}

using System.Windows.Forms;
using Pridelio.Speech;
using TTSSettings;
using Xunit;

public class FrmTTSSettingsTests
{
    [Fact]
    public void OkSavesTheSettingsAndRequestsSpeechForTheText()
    {
        var settings = new TTSSetting { Text = "Good morning. How are you?", PlaybackRate = 3, Voice = new DefaultVoiceProvider().GetAvailableVoices()[1].Id };
        var form = new frmTTSSettings(ref settings, true, "");
        TTSSetting changed = null;
        string requested = null;
        form.eSettingsChanged += (ref TTSSetting s) => changed = s;
        form.eSpeechGenerationRequest += text => requested = text;
        form.Show();
        Application.DoEvents();
        ((CheckBox)form.Controls["BeepCheckBox"]).Checked = true;

        ((Button)form.Controls["OkButton"]).PerformClick();

        Assert.Same(settings, changed);
        Assert.True(changed.Beep);
        Assert.Equal(3, changed.PlaybackRate);
        Assert.Equal(new DefaultVoiceProvider().GetAvailableVoices()[1].Id, changed.Voice);
        Assert.Equal("Good morning. How are you?", requested);
        Assert.True(form.IsDisposed);
    }
}

/*
 * Loads and saves mixer settings as XML. The file has a Mixer root holding Metadata with a
 * version, then Devices with one element per StudyAudioDevice role plus an optional Sidetone, then
 * optional Extras of key/value properties. LoadSettings finds Mixer and passes subtree readers
 * down through ProcessMixerNode, the section processors and the item readers, each closing its own
 * reader in a finally block. The caller's dictionaries, keyed by the role's integer value, and its
 * SidetoneDevice are filled in place. Children are found with forward-only sibling moves, so the
 * loader needs elements in the order SaveSettings writes them.
 */
using MixerControl;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

internal class Storage
{
    /// <summary>
    /// Nothing is cleared first: existing entries stay unless the file overwrites them, and extras
    /// are added, so a key already present throws.
    /// </summary>
    public static void LoadSettings(string filename, Dictionary<int, AudioDevice> associations, Dictionary<int, float> volumes, SidetoneDevice sidetoneDevice, Dictionary<string, float> extraValues)
    {
        XmlReader reader = null;
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.ConformanceLevel = ConformanceLevel.Document;
        settings.IgnoreWhitespace = true;
        settings.IgnoreComments = true;

        try
        {
            reader = XmlReader.Create(filename, settings);
        }
        catch (FileNotFoundException)
        {
            throw;
        }

        try
        {
            // Finds the first Mixer element anywhere; ReadSubtree keeps the rest of the parse
            // inside it.
            if (reader.ReadToDescendant("Mixer"))
            {
                Storage.ProcessMixerNode(reader.ReadSubtree(), associations, volumes, sidetoneDevice, extraValues);
            }
            else
            {
                throw new XmlParseException("Couldn't find Mixer root node");
            }
        }
        catch (XmlParseException ex)
        {
            // Only XmlParseException gets the file name appended. Markup errors and
            // FormatException from unparseable numbers reach the caller unchanged.
            throw new InvalidOperationException(ex.Message + " from \"" + filename + "\"");
        }
        finally
        {
            reader.Close();
        }
    }

    /// <summary>
    /// Writes the file LoadSettings reads: each associated role of the four with its device and
    /// volume, the sidetone (when given) and the extra values (when there are any).
    /// </summary>
    public static void SaveSettings(string filename, Dictionary<int, AudioDevice> associations, Dictionary<int, float> volumes, SidetoneDevice sidetoneDevice, Dictionary<string, float> extraValues)
    {
        // Parallel arrays: names[i] is the element written for roles[i] and matches what
        // ProcessDevicesNode looks for. The dictionary keys are the roles' int values, 0 to 3.
        StudyAudioDevice[] roles = { StudyAudioDevice.Playback, StudyAudioDevice.Microphone, StudyAudioDevice.LineIn, StudyAudioDevice.Loopback };
        string[] names = { "Playback", "Microphone", "LineIn", "Loopback" };
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        using (XmlWriter writer = XmlWriter.Create(filename, settings))
        {
            // Opens Mixer and writes Metadata, leaving Mixer open until WriteXmlFooter, so Devices
            // and then Extras become its children in the order ProcessMixerNode reads them.
            Storage.WriteXmlHeader(writer);
            writer.WriteStartElement("Devices");
            for (int i = 0; i < roles.Length; i++)
            {
                AudioDevice device;
                // A role with no device is left out, and loading then leaves that key untouched.
                if (!associations.TryGetValue((int)roles[i], out device))
                {
                    continue;
                }
                writer.WriteStartElement(names[i]);
                writer.WriteElementString("DeviceName", device.DeviceName);
                writer.WriteElementString("FullName", device.FullName);
                writer.WriteElementString("LineName", device.LineName);
                // Type is saved as its integer value, which ReadDeviceProperties parses and casts
                // back.
                writer.WriteElementString("Type", ((int)device.Type).ToString(CultureInfo.InvariantCulture));
                // Each element is written, even when empty, for the reader looks for them in order.
                writer.WriteElementString("HardWareID", device.HardwareId ?? "");
                float volume;
                // Volume is optional and comes last, so leaving it out hides no other element from
                // the reader.
                if (volumes.TryGetValue((int)roles[i], out volume))
                {
                    // "R" formatting round-trips the float, so a saved 0.3f parses back to exactly
                    // 0.3f.
                    writer.WriteElementString("Volume", volume.ToString("R", CultureInfo.InvariantCulture));
                }
                writer.WriteEndElement();
            }
            // Sidetone is written inside Devices, before its end tag, because ProcessDevicesNode
            // is where the loader looks for it.
            if (sidetoneDevice != null)
            {
                writer.WriteStartElement("Sidetone");
                writer.WriteElementString("Muted", sidetoneDevice.IsMuted ? "1" : "0");
                writer.WriteElementString("Volume", sidetoneDevice.Volume.ToString("R", CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            // Extras follow Devices as a sibling; a null or empty dictionary writes no Extras
            // element, which the loader accepts.
            if (extraValues != null && extraValues.Count > 0)
            {
                writer.WriteStartElement("Extras");
                foreach (KeyValuePair<string, float> value in extraValues)
                {
                    writer.WriteStartElement("Property");
                    writer.WriteElementString("Key", value.Key);
                    writer.WriteElementString("Value", value.Value.ToString("R", CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            Storage.WriteXmlFooter(writer);
        }
    }

    private static void WriteXmlHeader(XmlWriter writer)
    {
        writer.WriteStartElement("Mixer");
        writer.WriteStartElement("Metadata");
        writer.WriteElementString("FileVersion", "1.0");
        writer.WriteEndElement();
    }

    private static void WriteXmlFooter(XmlWriter writer)
    {
        // Closes the Mixer element opened by WriteXmlHeader, so it must be the last write.
        writer.WriteEndElement();
    }

    private static void ProcessMixerNode(XmlReader reader, Dictionary<int, AudioDevice> associations, Dictionary<int, float> volumes, SidetoneDevice sidetoneDevice, Dictionary<string, float> extraValues)
    {
        try
        {
            // Sections are found by forward-only moves: Metadata, then Devices as a later sibling,
            // then Extras after Devices. A file with Extras placed before Devices loads without
            // its extras.
            if (reader.ReadToDescendant("Metadata"))
            {
                Storage.ProcessMetadataNode(reader.ReadSubtree());
            }
            if (reader.ReadToNextSibling("Devices"))
            {
                Storage.ProcessDevicesNode(reader.ReadSubtree(), associations, volumes, sidetoneDevice);
                if (reader.ReadToNextSibling("Extras"))
                {
                    Storage.ProcessExtrasNode(reader.ReadSubtree(), extraValues);
                }
            }
            else
            {
                // A missing Devices section is the one structural error here that stops the load.
                throw new XmlParseException("Mixer xml devices node not found");
            }
        }
        finally
        {
            reader.Close();
        }
    }

    private static void ProcessExtrasNode(XmlReader reader, Dictionary<string, float> extraValues)
    {
        try
        {
            // Visits every node under Extras; each Property subtree is read whole, so its Key and
            // Value children never reach this loop.
            while (reader.Read())
            {
                if (reader.LocalName.Equals("Property"))
                {
                    Storage.ReadExtraProperties(reader.ReadSubtree(), extraValues);
                }
            }
        }
        finally
        {
            reader.Close();
        }
    }

    private static void ProcessMetadataNode(XmlReader reader)
    {
        try
        {
            // Version problems only log a warning. "1.0" passes silently, other text such as "2.0"
            // logs both versions, and an empty or missing version logs its own warning.
            if (reader.ReadToDescendant("FileVersion"))
            {
                string text = reader.ReadString();
                if (text != null && !text.Equals(""))
                {
                    if (!text.Equals("1.0"))
                    {
                        Storage.TraceWarning("Incorrect mixer file version. Required version: " + "1.0" + ". Detected version: " + text);
                    }
                    return;
                }
                Storage.TraceWarning("Mixer file version is empty");
                return;
            }
            Storage.TraceWarning("Mixer file is missing version node");
        }
        finally
        {
            reader.Close();
        }
    }

    private static void ProcessDevicesNode(XmlReader reader, Dictionary<int, AudioDevice> associations, Dictionary<int, float> volumes, SidetoneDevice sidetoneDevice)
    {
        try
        {
            // Dispatches each known child by name to its reader with the matching role and skips
            // unknown elements. A repeated role element replaces the earlier device.
            while (reader.Read())
            {
                if (reader.LocalName.Equals("Playback"))
                {
                    Storage.ReadDeviceProperties(reader.ReadSubtree(), associations, volumes, StudyAudioDevice.Playback);
                }
                else if (reader.LocalName.Equals("Microphone"))
                {
                    Storage.ReadDeviceProperties(reader.ReadSubtree(), associations, volumes, StudyAudioDevice.Microphone);
                }
                else if (reader.LocalName.Equals("LineIn"))
                {
                    Storage.ReadDeviceProperties(reader.ReadSubtree(), associations, volumes, StudyAudioDevice.LineIn);
                }
                else if (reader.LocalName.Equals("Loopback"))
                {
                    Storage.ReadDeviceProperties(reader.ReadSubtree(), associations, volumes, StudyAudioDevice.Loopback);
                }
                else if (reader.LocalName.Equals("Sidetone"))
                {
                    Storage.ReadSidetoneProperties(reader.ReadSubtree(), sidetoneDevice);
                }
            }
        }
        finally
        {
            reader.Close();
        }
    }

    private static void ReadDeviceProperties(XmlReader reader, Dictionary<int, AudioDevice> associations, Dictionary<int, float> volumes, StudyAudioDevice study)
    {
        try
        {
            // Fields are read in written order with forward-only sibling moves. A missing element
            // leaves the reader at the parent's end tag, so every later field also keeps its
            // default: a file without FullName loses LineName, Type, HardWareID and Volume as
            // well.
            AudioDevice value = new AudioDevice();
            if (reader.ReadToDescendant("DeviceName"))
            {
                value.DeviceName = reader.ReadString();
            }
            if (reader.ReadToNextSibling("FullName"))
            {
                value.FullName = reader.ReadString();
            }
            if (reader.ReadToNextSibling("LineName"))
            {
                value.LineName = reader.ReadString();
            }
            if (reader.ReadToNextSibling("Type"))
            {
                // A non-numeric Type throws FormatException before the device is stored, so that
                // role keeps any earlier entry.
                value.Type = (DeviceType)int.Parse(reader.ReadString());
            }
            // Stored before HardWareID is read. The dictionary holds this same object, so the
            // later assignment still reaches it, and a bad Volume leaves the device stored with no
            // volume.
            associations[(int)study] = value;
            if (reader.ReadToNextSibling("HardWareID"))
            {
                value.HardwareId = reader.ReadString();
            }
            if (reader.ReadToNextSibling("Volume"))
            {
                float num = 0.5f;
                num = float.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                volumes[(int)study] = num;
            }
        }
        finally
        {
            reader.Close();
        }
    }

    private static void ReadSidetoneProperties(XmlReader reader, SidetoneDevice sidetoneDevice)
    {
        // With no SidetoneDevice to fill, the element is not read.
        if (sidetoneDevice != null)
        {
            try
            {
                if (reader.ReadToDescendant("Muted"))
                {
                    // Only exactly 1 means muted, any other integer means unmuted, and a missing
                    // Muted element counts as muted.
                    int num = int.Parse(reader.ReadString()) == 1 ? 1 : 0;
                    sidetoneDevice.IsMuted = num != 0;
                }
                else
                {
                    sidetoneDevice.IsMuted = true;
                }
                if (reader.ReadToNextSibling("Volume"))
                {
                    sidetoneDevice.Volume = float.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                }
                else
                {
                    // A missing Volume resets the sidetone volume to 0 rather than keeping the
                    // previous value.
                    sidetoneDevice.Volume = 0.0f;
                }
            }
            finally
            {
                reader.Close();
            }
        }
    }

    private static void ReadExtraProperties(XmlReader reader, Dictionary<string, float> extraValues)
    {
        try
        {
            float value;
            string key;
            // A property needs Key followed by Value, and a Key without a Value is dropped. A key
            // listed twice, or already in the dictionary, makes Add throw ArgumentException.
            if (reader.ReadToDescendant("Key"))
            {
                key = reader.ReadString();
                if (reader.ReadToNextSibling("Value"))
                {
                    value = float.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                    extraValues.Add(key, value);
                }
            }
        }
        finally
        {
            reader.Close();
        }
    }

    private static void TraceWarning(string message)
    {
        // Prefixes the message with "MixerStorage WARNING: " and passes it to the shared logger
        // with "MixerControl" as the first argument.
        Logger.LoggerClient.Log.LogWarning("MixerControl", new string[]
        {
            "MixerStorage WARNING: " + message
        });
    }
}

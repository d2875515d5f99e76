/*
 * Holds one audio endpoint's names, direction type, default flag and hardware id, the fields
 * Storage reads and writes. Equality and hashing depend only on FullName.
 */
using MixerControl;
using System;
using System.Runtime.InteropServices;

namespace MixerControl
{
    public class AudioDevice
    {
        //full name
        public string FullName = "";

        //device name
        public string DeviceName = "";

        //device function
        public string LineName = "";

        public DeviceType Type = DeviceType.Playback;

        public bool IsDefault = false;

        public string HardwareId = "";

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object a)
        {
            // Two objects are equal when their hash codes match. So devices sharing a FullName are
            // equal, and so are any two whose FullName is null or empty, since both hash to 0.
            return a != null && a.GetHashCode() == this.GetHashCode();
        }

        public override int GetHashCode()
        {
            if (this.FullName != null && !this.FullName.Equals(""))
            {
                int hashCode = this.FullName.GetHashCode();
                GC.KeepAlive(this);
                return hashCode;
            }
            GC.KeepAlive(this);
            return 0;
        }

        public override string ToString()
        {
            // A null FullName prints as an empty string.
            if (this.FullName == null)
            {
                GC.KeepAlive(this);
                return "";
            }
            return this.FullName;
        }
    }
}

using System;
using System.Net;
using System.Runtime.InteropServices;

namespace FilterControl
{
    partial class TxInterface
    {
        /// <summary>
        /// Creates a native filter interface that forwards everything and binds it to the address;
        /// 0 on success, else the native error code.
        /// </summary>
        public unsafe int Create(IPAddress ip)
        {
            IntPtr handle;
            uint ret = Module1.PfCreateInterface(0, Module1.PF_ACTION_FORWARD, Module1.PF_ACTION_FORWARD, false, true, out handle);
            if (ret != 0)
                return (int)ret;
            ret = Module1.PfBindInterfaceToIPAddress(handle, Module1.PF_IPV4, ip.GetAddressBytes());
            if (ret != 0)
            {
                Module1.PfDeleteInterface(handle.ToInt32());
                return (int)ret;
            }
            hInterface = (void**)Marshal.AllocHGlobal(IntPtr.Size);
            *hInterface = (void*)handle;
            return 0;
        }
    }
}

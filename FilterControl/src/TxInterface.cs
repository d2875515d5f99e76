/*
 * Holds a native interface handle pointer that starts null. finalize frees it with
 * Marshal.FreeHGlobal only when it is non-null.
 */
using System.Runtime.InteropServices;
namespace FilterControl
{
    partial class TxInterface
    {
        unsafe public void** hInterface; // pointer to the native interface handle
        public unsafe TxInterface()
        {
            hInterface = ((void**)0);
        }
        protected unsafe void finalize()
        {
            void** pointer = hInterface; if (pointer != null) { Marshal.FreeHGlobal(new System.IntPtr(pointer)); }
        }
    }
}

// Stand-in for Managed DirectX 1.1's Direct3D (Microsoft.DirectX.Direct3D.dll, and GraphicsStream
// of Microsoft.DirectX.dll), which is not on NuGet: the members 009 ScreenTransfer's ScreenView
// calls. Mono has no Direct3D, so this machine has no adapter: creating a Device fails as it does
// on a Windows machine without a Direct3D driver, and ScreenView shows its picture in a PictureBox
// instead. Surfaces and streams come only from a device, so their members are never reached.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.DirectX
{
    public class GraphicsStream
    {
        public IntPtr InternalData => throw Direct3D.NotAvailableException.NoAdapter();
    }
}

namespace Microsoft.DirectX.Direct3D
{
    public class GraphicsException : Exception
    {
        public GraphicsException(string message) : base(message) { }
    }

    /// <summary>The device or the driver the call needs is not present.</summary>
    public class NotAvailableException : GraphicsException
    {
        public NotAvailableException(string message) : base(message) { }

        internal static NotAvailableException NoAdapter() =>
            new NotAvailableException("No Direct3D adapter is present on this machine.");
    }

    public class DeviceLostException : GraphicsException
    {
        public DeviceLostException(string message) : base(message) { }
    }

    public class DeviceNotResetException : GraphicsException
    {
        public DeviceNotResetException(string message) : base(message) { }
    }

    public class PresentParameters
    {
        public Format BackBufferFormat;
        public int BackBufferWidth;
        public int BackBufferHeight;
        public bool Windowed;
        public Control DeviceWindow;
        public SwapEffect SwapEffect;
        public PresentInterval PresentationInterval;
        public PresentFlag PresentFlag;
    }

    public struct SurfaceDescription
    {
        public int Width;
        public int Height;
    }

    public class Surface : IDisposable
    {
        private Surface() { }
        public SurfaceDescription Description => throw NotAvailableException.NoAdapter();
        public GraphicsStream LockRectangle(LockFlags flags, out int pitch) => throw NotAvailableException.NoAdapter();
        public void UnlockRectangle() => throw NotAvailableException.NoAdapter();
        public void Dispose() { }
    }

    public class Device : IDisposable
    {
        public event EventHandler DeviceLost;
        public event CancelEventHandler DeviceResizing;

        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags,
            params PresentParameters[] presentationParameters)
        {
            throw NotAvailableException.NoAdapter();
        }

        public bool CheckCooperativeLevel(out int result) => throw NotAvailableException.NoAdapter();
        public void Reset(params PresentParameters[] presentationParameters) => throw NotAvailableException.NoAdapter();
        public Surface CreateOffscreenPlainSurface(int width, int height, Format format, Pool pool) => throw NotAvailableException.NoAdapter();
        public Surface GetBackBuffer(int swapChain, int backBuffer, BackBufferType type) => throw NotAvailableException.NoAdapter();
        public void BeginScene() => throw NotAvailableException.NoAdapter();
        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil) => throw NotAvailableException.NoAdapter();
        public void StretchRectangle(Surface source, Rectangle sourceRectangle, Surface destination, Rectangle destinationRectangle, TextureFilter filter) => throw NotAvailableException.NoAdapter();
        public void EndScene() => throw NotAvailableException.NoAdapter();
        public void Present() => throw NotAvailableException.NoAdapter();
        public void Dispose() { }
    }

    // The values are Direct3D 9's.
    [Flags]
    public enum CreateFlags
    {
        MultiThreaded = 0x4,
        PureDevice = 0x10,
        SoftwareVertexProcessing = 0x20,
        HardwareVertexProcessing = 0x40,
        DisableDriverManagement = 0x100,
    }

    public enum DeviceType { Hardware = 1, Reference = 2, Software = 3 }
    public enum Format { X8R8G8B8 = 22 }
    public enum Pool { Default = 0 }
    public enum SwapEffect { Flip = 2 }
    public enum PresentInterval { One = 1 }
    [Flags] public enum PresentFlag { Video = 0x10 }
    [Flags] public enum ClearFlags { Target = 1 }
    [Flags] public enum LockFlags { Discard = 0x2000 }
    public enum BackBufferType { Mono = 0 }
    public enum TextureFilter { Linear = 2 }
}

/*
 * Carries one encoded frame: screen bounds, cursor position, full-update flag, frame time, and a
 * low-quality and a high-quality image. Each image buffer is preallocated at
 * MemoryForCompressedImageSet bytes, and lowQLen and highQLen mark the bytes in use.
 */
using System.Drawing;

namespace ScreenTransfer
{
    class CompressedUpdateSet
    {
        public Rectangle ScreenBounds;
        public Point CursorLocation;
        public bool FullUpdate;
        public byte[] lowQImage;
        public byte[] highQImage;
        public int lowQLen;
        public int highQLen;
        public long FrameTime;
        
        public CompressedUpdateSet()
        {
            lowQImage = new byte[Common.MemoryForCompressedImageSet];
            highQImage = new byte[Common.MemoryForCompressedImageSet];
            lowQLen = 0;
            highQLen = 0;
            FullUpdate = false;
            FrameTime = 0;
        }
    }
}

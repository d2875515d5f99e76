/*
 * Holds the data passed between screen capture and transfer: a cursor picture with its placement,
 * and a per-frame update set carrying low- and high-quality images, block sizes and lists of
 * changed-block coordinates. Both types are plain containers. The update set owns its two images
 * and releases them in Dispose. The cursor holder works out its image bounds on first use and
 * keeps them.
 */
using System;
using System.Drawing;
namespace ScreenTransfer
{
    /// <summary>
    /// Pairs a cursor bitmap with a rectangle. Updated starts false, and only callers ever change
    /// it.
    /// </summary>
    class CursorImage
    {
        public RawBitmap Image;
        public Rectangle Rect;
        public bool Updated;
        private Rectangle bitmapRect;
        private bool bitmapRectExists;
        public CursorImage(RawBitmap aImage, Rectangle aRect)
        {
            Image = aImage;
            Rect = aRect;
            bitmapRectExists = false;
            Updated = false;
        }
        /// <summary>
        /// Built from Image's width and height on the first read and cached after that. If Image is
        /// replaced later, this still returns the first size.
        /// </summary>
        public Rectangle ImageRect
        {
            get
            {
                if(!bitmapRectExists)
                {   
                    bitmapRect = new Rectangle(0, 0, Image.Width, Image.Height);
                }
                bitmapRectExists = true;
                return bitmapRect;
            }
        }
        //Image format: arbitrary format hardcoded in DirectXCapture instance "format"
    }
    class DecompressedUpdateSet : IDisposable
    {
        //Use for checking whether the update was already decompressed
        public int Id;
        //(0, 0, Width, Height) for a full update
        //anything else means a partial update
        public Rectangle ScreenBounds;
        public double ResizeRatio;
        public Point CursorLocation;
        //Determines whether the position of the cursor was changed
        public bool CursorLocationSet;
        //Full update images in "format" pixel format
        public RawBitmap lowQImage;
        public RawBitmap highQImage;
        public int lowQCompressedBlockSize;
        public int highQCompressedBlockSize;
        public int lowQDrawBlockSize;
        public int highQDrawBlockSize;
        //Counters of changed blocks to send to client
        //even slots: x coordinates of the top left corner of the block
        //odd slots : y coordinates of the top left corner of the block
        public int[] lowQChanges;
        public int[] highQChanges;
        //How long it took to record and compress this frame in ms
        public int frameTime;
        /// <summary>
        /// Starts out as an empty partial update: zero bounds, ratio 1.0, no images or change
        /// lists, and cursor location not set.
        /// </summary>
        public DecompressedUpdateSet(int aId)
        {
            Id = aId;
            ScreenBounds = new Rectangle(0, 0, 0, 0);
            CursorLocationSet = false;
            ResizeRatio = 1.0;
            frameTime = 0;
            lowQImage = null;
            highQImage = null;
            lowQChanges = null;
            highQChanges = null;
        }
        /// <summary>
        /// Disposes each image that exists and then nulls the field, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (lowQImage != null)
            {
                lowQImage.Dispose();
            }
            lowQImage = null;
            if (highQImage != null)
            {
                highQImage.Dispose();
            }
            highQImage = null;
        }
    }
}

/*
 * Captures a screen area into two alternating 32-bit buffers, scaling it first when sizes differ.
 * Each block of a square grid whose pixels differ from the previous frame is stamped with the
 * capture's clock time in milliseconds. The compress methods pick blocks by stamp range, place
 * them side by side in one pinned strip, and JPEG-encode the strip after a header and a packed
 * change map in the caller's array. A caller runs CaptureScreenChanges, optionally
 * AutodetectVideoMode, then CompressLowQuality or CompressHighQuality, and then ResetChanges to
 * clear what was sent. Sustained large changes switch on video mode, which lowers quality, halves
 * resolution and delays high-quality sends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.IO;

namespace ScreenTransfer
{
    class ScreenCapture : IDisposable
    {
        #region Private Properties
        /// <summary>
        /// Raw bitmap that will be used as input for captures.
        /// </summary>
        private RawBitmap captureBuffer;
        /// <summary>
        /// Bitmaps used to recall the memory blocks used for the captureBuffers.
        /// </summary>
        private Bitmap captureTmpBuffer1, captureTmpBuffer2;
        /// <summary>
        /// Graphics used to capture the screen.
        /// </summary>
        private Graphics captureGraphics1, captureGraphics2;
        /// <summary>
        /// NOTE: This is an alias to captureGraphics1, (needed because all other code works with indexed arrays).
        /// </summary>
        private Graphics[] captures;
        /// <summary>
        /// NOTE: This is an alias to captureTmpBuffer, (needed because all other code works with indexed arrays).
        /// </summary>
        private Bitmap[] captureTmpBuffers;
        /// <summary>
        /// Raw bitmap that will be created from the resized captureBuffer.
        /// </summary>
        private RawBitmap buffer1, buffer2;
        /// <summary>
        /// NOTE: This is an alias to buffer1 and buffer2, (needed because all other code works with indexed arrays).
        /// </summary>
        private RawBitmap[] buffers;
        /// <summary>
        /// Determines the current buffer being captured to.
        /// </summary>
        private int currentBuffer;
        /// <summary>
        /// Determines the blocksize for image diff.
        /// </summary>
        private int blockSize;
        /// <summary>
        /// Stores the last change-id for each block of the last couple captures.
        /// </summary>
        private long[] changedBlocks;
        /// <summary>
        /// Stores which blocks have been checked already.
        /// </summary>
        private bool[] checkedBlocks;
        /// <summary>
        /// Iterations in the y-direction
        /// </summary>
        private int blockCountVert;
        /// <summary>
        /// Iterations in the x-direction
        /// </summary>
        private int blockCountHoriz;
        /// <summary>
        /// Determines the time when the last capture ocurred.
        /// </summary>
        private long prevChange;
        /// <summary>
        /// Determines the time when the current capture has been done.
        /// </summary>
        private long currentChange;
        /// <summary>
        /// Stopwatch used to keep track of the time between captures.
        /// </summary>
        private Stopwatch clock;
        /// <summary>
        /// Resembles the current capturemode.
        /// </summary>
        private CaptureMode mCapMode;

        /// <summary>
        /// Forces the capture code to transfer the entire (resized) screen area.
        /// </summary>
        private bool mFullUpdate;

        // ----------------------------------- (some) memory management
        private bool combinedDataAllocated; // true if memory for combined data has been actually allocated
        private GCHandle combinedDataHandle; // handle to pinned "combinedData"
        private byte[] combinedData; // preallocated buffer for latest copied blocks
        private int combinedDataSize; // size of the "combinedData" block
        private Bitmap combinedBitmap; // faked bitmap (pointing to "combinedData")
        // -----------------------------------

        // "video" -related properties
        private DateTime mSequentalLargeUpdateStartTime;    // time when some sequental area has been changed
        /// <summary>
        /// This is 500 while video mode is on and 0 otherwise. It is subtracted together with
        /// Common.HighQualityDelay from currentChange, so during video a block must stay unchanged
        /// longer before the high-quality pass takes it.
        /// </summary>
        private int mVideoModeExtraDelay;                   // delay

        /// <summary>
        /// Only AutodetectVideoMode switches this. While it is set, low-quality output uses
        /// Common.QualityVideo at half resolution and unforced full updates are deferred.
        /// </summary>
        private bool mVideoMode;                            // current mode
        /// <summary>
        /// A saturating counter from 0 to 3: each large change raises it and each small change
        /// lowers it. Video mode needs it above zero and falls back only at zero.
        /// </summary>
        private int mChangesForVideo;                       // number of changes when checked & video has been enabled
        /// <summary>
        /// The JPEG encoder found by InitCapture, or null if none is installed.
        /// </summary>
        private ImageCodecInfo mCodec;
        /// <summary>
        /// Set when DoFullUpdate is called without force during video mode; UpdateChangedBlocks
        /// turns it into a real full update once video mode has ended.
        /// </summary>
        private bool mFullUpdateAfterVideo;
        #endregion

        #region Constructor
        /// <summary>
        /// Initialize a new instance of the ScreenCapture class.
        /// </summary>
        /// <param name="blockSize"></param>
        public ScreenCapture(int blockSize)
        {
            // blockSize is the side of a square block, in pixels of the scaled image. Every grid
            // count, buffer size and copy offset below is derived from it.
            this.blockSize = blockSize;
            
            // video
            mChangesForVideo = 0;
            mVideoMode = false;
            mVideoModeExtraDelay = 0;

            // allocate buffers
            buffer1 = null;
            buffer2 = null;
            buffers = null;
            captureGraphics1 = null;
            captureGraphics2 = null;
            captureTmpBuffer1 = null;
            captureTmpBuffer2 = null;
            currentBuffer = 0;
            changedBlocks = null;
            checkedBlocks = null;
            blockCountHoriz = 0;
            blockCountVert = 0;

            combinedDataAllocated = false;
            combinedBitmap = null;
            // A zero-length pinned array keeps combinedDataHandle valid before the grid is known;
            // InitChangedBlocks later replaces it with a full-size one.
            AllocateCombinedMemory(0);

            mFullUpdate = false;
            mFullUpdateAfterVideo = false;

            prevChange = 0;
            currentChange = 0;

            // The mode is read once. InitCapture rejects MirrorDriver, so construction throws in
            // that mode.
            mCapMode = Common.CaptureMode;
            // Change stamps are this stopwatch's elapsed milliseconds since construction, so they
            // only grow and are never negative, which leaves -1 free as the cleared marker.
            clock = new Stopwatch();
            clock.Start();

            InitCapture();
        }

        public void Dispose()
        {
            // Only the pinned combined buffer and its bitmap are released here. FreeCombinedData
            // clears combinedDataAllocated, so a second call from the finalizer does not free the
            // handle twice.
            FreeCombinedData();
        }

        ~ScreenCapture()
        {
            Dispose();
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Initializes all capturemodes.
        /// </summary>
        private void InitCapture()
        {
            // MaxValue means no large-update run has started; AutodetectVideoMode replaces it with
            // the current time on its next pass.
            mSequentalLargeUpdateStartTime = DateTime.MaxValue;
            if (mCapMode == CaptureMode.MirrorDriver)
            {
                throw new NotSupportedException("MirrorDriver is not supported in this build!");
            }

            // initialize this only once, not forever...
            mCodec = getEncoderInfo("image/jpeg");
        }

        /// <summary>
        /// Reset capture to allow changes in resolution.
        /// </summary>
        public void ResetCapture()
        {
            // Graphics objects and wrapper bitmaps are disposed before buffer1 and buffer2,
            // because in the unscaled case the wrappers draw into those buffers' memory.
            // captureBuffer is kept, and InitBuffer reuses it when its size still matches.
            if (captureGraphics1 != null)
                captureGraphics1.Dispose();
            if (captureGraphics2 != null)
                captureGraphics2.Dispose();

            if (captureTmpBuffer1 != null)
                captureTmpBuffer1.Dispose();
            if (captureTmpBuffer2 != null)
                captureTmpBuffer2.Dispose();

            if (buffer1 != null)
                buffer1.Dispose();
            if (buffer2 != null)
                buffer2.Dispose();

            captureGraphics1 = null;
            captureGraphics2 = null;

            // With captureTmpBuffer1 null, the next CaptureScreenChanges rebuilds the buffers and
            // wrappers and rechecks the block grid.
            captureTmpBuffer1 = null;
            captureTmpBuffer2 = null;

            buffer1 = null;
            buffer2 = null;

            InitCapture();
        }
        /// <summary>
        /// Initializes a graphics object from a bitmap.
        /// </summary>
        /// <param name="buffer">The bitmap to initialize the graphics object from.</param>
        /// <param name="graphics">The graphics object to initialize/reinitialize/unitialize.</param>
        /// <returns>True if the object was created/reinitialized, false if it was not done.</returns>
        private bool InitGraphics(Bitmap buffer, ref Graphics graphics)
        {
            // no buffer -> error
            if (buffer == null) return false;
            // graphics already set, needs to be changed -> destroy first
            if (graphics != null) { graphics.Dispose(); graphics = null; }

            // Init new graphics object from buffer
            graphics = Graphics.FromImage(buffer);
            // Drawing through this Graphics uses no smoothing, no pixel offset and
            // nearest-neighbour interpolation.
            graphics.SmoothingMode = SmoothingMode.None;
            graphics.PixelOffsetMode = PixelOffsetMode.None;
            graphics.InterpolationMode = InterpolationMode.NearestNeighbor;

            return true;
        }
        /// <summary>
        /// Initializes a buffer to be of size screenSize.
        /// </summary>
        /// <param name="buffer">Buffer to be initialized.</param>
        /// <param name="screenSize">The screensize to initialize the bitmap to.</param>
        /// <returns>True if the bitmap has been (re)initialized, false if it is still intact.</returns>
        private bool InitBuffer(ref RawBitmap buffer, Size screenSize)
        {

	        // check if allocation is really needed
            if(buffer != null && buffer.Size == screenSize) return false;

            // destroy old one
            if(buffer != null) { buffer.Dispose(); buffer = null; }

	        // allocate buffer
            try
            {
                // The buffer uses 4 bytes per pixel, which the block comparison and the combined
                // buffer size both assume.
                buffer = new RawBitmap(screenSize.Width, screenSize.Height, PixelFormat.Format32bppRgb);
            }
            catch (Exception)
            {
                Logging.LogError("ScreenTransfer_General",
                    "Bitmap create failed. w=" + screenSize.Width.ToString() + " h=" + screenSize.Height.ToString() + " pix=" + System.Drawing.Imaging.PixelFormat.Format32bppRgb.ToString());
                // The failure is logged with the requested size and then rethrown, so the capture
                // call fails instead of running without a buffer.
                throw;
            }

            return true;
        }
        /// <summary>
        /// Initializes a buffer to be of size screenSize.
        /// </summary>
        /// <param name="buffer">Buffer to be initialized.</param>
        /// <param name="screenSize">The screensize to initialize the bitmap to.</param>
        /// <returns>True if the bitmap has been (re)initialized, false if it is still intact.</returns>
        private bool InitBuffer(ref Bitmap buffer, Size screenSize)
        {
	        // check if allocation is really needed
            if (buffer != null && buffer.Size == screenSize) return false;

            // destroy old one
            if (buffer != null) { buffer.Dispose(); buffer = null; }

	        // allocate buffer
            try
            {
                buffer = new Bitmap(screenSize.Width, screenSize.Height, PixelFormat.Format32bppRgb);
            }
            catch (Exception)
            {
                Logging.LogError("ScreenTransfer_General",
                    "Bitmap create failed. w=" + screenSize.Width.ToString() + " h=" + screenSize.Height.ToString() + " pix=" + System.Drawing.Imaging.PixelFormat.Format32bppRgb.ToString());
                throw;
            }

            return true;
        }
        /// <summary>
        /// Initializes arrays once screen size changes.
        /// </summary>
        /// <param name="screenSize">Size of the screen.</param>
        private bool InitChangedBlocks(Size screenSize)
        {
  	        int newCountHoriz, newCountVert;

	        // Partial edge blocks count as whole ones. For example, 1920x1080 with blockSize 64
	        // gives 30 by 17 blocks, because 1080/64 = 16.875 rounds up.
	        newCountHoriz = (int)Math.Ceiling((double)screenSize.Width / (double)blockSize);
	        newCountVert = (int)Math.Ceiling((double)screenSize.Height / (double)blockSize);

	        // no change - do nothing, just for speed-up
            if (blockCountHoriz == newCountHoriz && blockCountVert == newCountVert)
            {
                // An unchanged grid means the stamp arrays and the combined buffer still fit, so
                // nothing is reallocated.
                return false;
            }
            blockCountHoriz = newCountHoriz;
            blockCountVert = newCountVert;

	        // allocate changed blocks
            changedBlocks = new long[newCountHoriz * newCountVert];
            checkedBlocks = new bool[newCountHoriz * newCountVert];
            // force is true so that the fresh arrays get every block stamped on the next pass,
            // even while video mode would otherwise defer it.
            DoFullUpdate(true);
            // This leaves room for every block side by side at 4 bytes per pixel. For example, 510
            // blocks of 64x64 need 510*64*64*4 = 8,355,840 bytes.
            AllocateCombinedMemory(newCountHoriz * newCountVert * blockSize * blockSize * 4);
            
            return true;
        }
        private void AllocateCombinedMemory(int size)
        {
            FreeCombinedData();

            combinedDataSize = size;
            combinedData = new byte[combinedDataSize];
            // Pinning holds the array at one address, so the pointer from AddrOfPinnedObject stays
            // valid for the unsafe copies and for bitmaps built over this memory.
            combinedDataHandle = GCHandle.Alloc(combinedData, GCHandleType.Pinned);

            combinedDataAllocated = true;
        }
        private void FreeCombinedData()
        {
            // combinedBitmap points into combinedData, so it is disposed before the pin is
            // released.
            if (combinedBitmap != null)
            {
                combinedBitmap.Dispose();
            }
            combinedBitmap = null;
            
            if (combinedDataAllocated)
            {
                combinedDataHandle.Free();
            }
            combinedDataAllocated = false;
            combinedData = null;
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Capture cursor location.
        /// </summary>
        /// <param name="aLocation">Current location of mouse cursor.</param>
        public void CaptureCursor(ref Point aLocation, Rectangle captureArea)
        {
            int x = 0, y = 0;
            GDINative.Capture.CaptureCursor(ref x, ref y);
            // The coordinates from GDINative.Capture.CaptureCursor are made relative to the
            // capture area; a cursor left of or above the area gets negative values.
            aLocation = new Point(x - captureArea.Left, y - captureArea.Top);
        }
		
		/// <summary>
        /// Forces transfer of (resized) whole screen in all-screen-regions.
        /// </summary>
        public void DoFullUpdate(bool force)
        {
            // force skips the video-mode deferral, as InitChangedBlocks needs its fresh arrays
            // stamped right away.
            if (mVideoMode && !force)
            {
                mFullUpdateAfterVideo = true;
            }
            else
            {
                mFullUpdate = true;
            }
        }

        /// <summary>
        /// Captures a part of the screens and checks for changes in it.
        /// </summary>
        /// <param name="resizeTo"></param>
        /// <param name="captureArea"></param>
        public void CaptureScreenChanges(Rectangle resizeTo, Rectangle captureArea)
        {
            // A change in either the source area size or the target size tears everything down, so
            // the block below rebuilds at the new sizes.
            if ((captureTmpBuffer1 != null && !captureTmpBuffer1.Size.Equals(captureArea.Size)) ||
                (buffer1 != null && !buffer1.Size.Equals(resizeTo.Size)))
            {
                ResetCapture();
            }

            // Scaling is needed whenever the target size differs from the area size. It decides
            // whether frames land in buffer1 and buffer2 directly or pass through captureBuffer.
            bool resize = !resizeTo.Size.Equals(captureArea.Size);
            if (captureTmpBuffer1 == null)
            {
                InitBuffer(ref buffer1, resizeTo.Size);
                InitBuffer(ref buffer2, resizeTo.Size);
                buffers = new RawBitmap[] { buffer1, buffer2 };

                if (resize)
                {
                    // When scaling, every frame goes into the single captureBuffer through one
                    // Graphics. That Graphics is listed twice so either currentBuffer index
                    // reaches it, and the scaled result then goes into buffers[currentBuffer].
                    InitBuffer(ref captureBuffer, captureArea.Size);

                    captureTmpBuffer1 = new Bitmap(captureArea.Width, captureArea.Height,
                        captureBuffer.Stride, captureBuffer.PixelFormat, captureBuffer.Scan0);
                    InitGraphics(captureTmpBuffer1, ref captureGraphics1);
                    captures = new Graphics[] { captureGraphics1, captureGraphics1 };
                    captureTmpBuffers = new Bitmap[] { captureTmpBuffer1, captureTmpBuffer1 };
                }

                else
                {
                    // Without scaling, the two wrapper bitmaps share memory with buffer1 and
                    // buffer2, so CopyFromScreen writes straight into the frame being compared.
                    captureTmpBuffer1 = new Bitmap(captureArea.Width, captureArea.Height,
                        buffer1.Stride, buffer1.PixelFormat, buffer1.Scan0);
                    captureTmpBuffer2 = new Bitmap(captureArea.Width, captureArea.Height,
                        buffer2.Stride, buffer2.PixelFormat, buffer2.Scan0);

                    InitGraphics(captureTmpBuffer1, ref captureGraphics1);
                    InitGraphics(captureTmpBuffer2, ref captureGraphics2);

                    captures = new Graphics[] { captureGraphics1, captureGraphics2 };
                    captureTmpBuffers = new Bitmap[] { captureTmpBuffer1, captureTmpBuffer2 };
                }

                // The block counts follow the target size, because comparison and compression run
                // on the scaled buffers.
                InitChangedBlocks(resizeTo.Size);

                mSequentalLargeUpdateStartTime = DateTime.MaxValue;
            }

            // Flipping before the capture keeps the previous frame intact in the other buffer for
            // comparison. The first call moves from 0 to 1, so buffer2 receives the first frame.
            currentBuffer = currentBuffer == 0 ? 1 : 0;

            List<Rectangle> changes = null;

            switch (mCapMode)
            {
                case CaptureMode.GDI:
                    try
                    {
                        // The area is copied from its screen position to the bitmap origin, so
                        // pixel (0,0) of the frame is the area's top-left corner.
                        captures[currentBuffer].CopyFromScreen(
                            captureArea.X, captureArea.Y, 0, 0, 
                            captureArea.Size, 
                            CopyPixelOperation.SourceCopy);
                    }
                    catch (Exception)
                    {
                        // Any capture error drops the frame: the buffers are released for
                        // rebuilding, and the stamps and currentChange stay as they were.
                        ResetCapture();
                        return;
                    }
                    // Jumps into the shared code that scales the frame and stamps changed blocks.
                    goto default;

                case CaptureMode.MirrorDriver:
                default:
                    if (resize)
                    {
                        if (Common.ResizeInterpolation == InterpolationMode.NearestNeighbor)
                        {
                            BitmapTools.ResizeBitmapQuick(captureBuffer, buffers[currentBuffer]);
                        }
                        else
                        {
                            BitmapTools.ResizeBitmapBilinear(captureBuffer, buffers[currentBuffer]);
                        }
                    }
                    // The stamp for this capture is set before UpdateChangedBlocks, so changed
                    // blocks are marked with it.
                    prevChange = currentChange;
                    currentChange = clock.ElapsedMilliseconds;
                    UpdateChangedBlocks(changes);
                    break;
            }
        }

        /// <summary>
        /// Updates the array of change-timestamps for each block.
        /// </summary>
        private unsafe void UpdateChangedBlocks(List<Rectangle> changes)
        {
            // check for changes in "full update after video" -flag
            if (mFullUpdateAfterVideo &&
                !mVideoMode)
            {
                mFullUpdateAfterVideo = false;
                mFullUpdate = true;
            }
            
            if (mFullUpdate)
            {
                mFullUpdate = false;
                // A full update stamps every block with this capture's time and skips the pixel
                // comparison for this frame.
                for (int i = 0; i < blockCountHoriz * blockCountVert; i++)
                {
                    changedBlocks[i] = currentChange;
                }
                return;
            }
            
            switch (mCapMode)
            {
                case CaptureMode.GDI:
                    for (int x = 0; x < blockCountHoriz; x++)
                    {
                        for (int y = 0; y < blockCountVert; y++)
                        {
                            // buffer1 and buffer2 take turns as current and previous frame, so
                            // comparing them always compares the latest capture with the one
                            // before. Block (x, y) is stored at y * blockCountHoriz + x; for
                            // example, x=3, y=2 in a 30-wide grid sits at index 63.
                            if (BitmapTools.HasChangedNative((byte*)buffer1.Scan0, (byte*)buffer2.Scan0,
                                buffer1.Stride, buffer1.Size, new Rectangle(x * blockSize, y * blockSize, blockSize, blockSize), 4))
                            {
                                changedBlocks[y * blockCountHoriz + x] = currentChange;
                            }
                        }
                    }
                    break;
                    
                case CaptureMode.MirrorDriver:
                    // Each changed rectangle is mapped to every block it touches, end inclusive,
                    // so x=0 with width 64 at blockSize 64 reaches blocks 0 and 1. checkedBlocks
                    // keeps overlapping rectangles from comparing a block twice. With changes
                    // null, nothing is stamped.
                    if (changes != null)
                    {
                        // reset checked-blocks
                        for (int i = 0; i < checkedBlocks.Length; i++)
                        {
                            checkedBlocks[i] = false;
                        }

                        foreach (Rectangle change in changes)
                        {
                            int startBlockGridX = change.X / blockSize;
                            int endBlockGridX = (change.X + change.Width) / blockSize;
                            int startBlockGridY = change.Y / blockSize;
                            int endBlockGridY = (change.Y + change.Height) / blockSize;

                            for (int y = startBlockGridY; y <= endBlockGridY; y++)
                            {
                                int yi = y * blockCountHoriz;
                                for (int x = startBlockGridX; x <= endBlockGridX; x++)
                                {
                                    int i = yi + x;
                                    
                                    // this block was checked already -> skip
                                    if (checkedBlocks[i])
                                    {
                                        continue;
                                    }
                                    
                                    if (BitmapTools.HasChangedNative((byte*)buffer1.Scan0, (byte*)buffer2.Scan0,
                                        buffer1.Stride, buffer1.Size, new Rectangle(x * blockSize, y * blockSize, blockSize, blockSize), 4))
                                    {
                                        changedBlocks[i] = currentChange;
                                    }
                                    
                                    checkedBlocks[i] = true;
                                }
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Returns the identifier of the latest screen capture.
        /// </summary>
        public long CurrentChange
        {
            // This is the milliseconds since construction at the latest capture; the compress and
            // reset methods measure their stamp ranges from it.
            get
            {
                return currentChange;
            }
        }

        #region video->low->high quality -related code
        /// <summary>
        /// Switches the video mode on or off depending on how large the latest changes were.
        /// </summary>
        /// <param name="enabled">True if video mode is active.</param>
        public void AutodetectVideoMode(out bool enabled)
        {
            // A TimeToVideoMode of zero or less turns detection off, and the mode then stays as it
            // is.
            if (Common.TimeToVideoMode > 0)
            {
                int[] copyMap = new int[blockCountHoriz * blockCountVert];
                int changes = 0;
                // Counting only blocks stamped exactly currentChange gives the blocks changed by
                // the latest capture.
                GetChangeMap(currentChange, currentChange, ref copyMap, out changes);

                DateTime tmpDateTime = DateTime.Now;
                // A large change means at least 640*480 = 307,200 changed pixels. With blockSize
                // 64, or 4096 pixels per block, that is 75 blocks.
                if (changes * blockSize * blockSize >= 640 * 480)
                {
                    if (++mChangesForVideo > 3) mChangesForVideo = 3;
                    // The run start is taken when a large change raises the counter to 1. It is
                    // also taken when a small change finds the counter at 1, just before it drops
                    // to 0, so that time marks the start of the calm spell.
                    if (mChangesForVideo == 1)
                    {
                        mSequentalLargeUpdateStartTime = tmpDateTime;
                    }
                }
                else
                {
                    if (mChangesForVideo == 1)
                    {
                        mSequentalLargeUpdateStartTime = tmpDateTime;
                    }
                    if (--mChangesForVideo < 0) mChangesForVideo = 0;
                }

                // On the first pass after InitCapture the run start is still MaxValue; setting it
                // to now makes the elapsed time 0 rather than negative.
                if (mSequentalLargeUpdateStartTime.Equals(DateTime.MaxValue)) mSequentalLargeUpdateStartTime = tmpDateTime;
                double diffMs = (tmpDateTime - mSequentalLargeUpdateStartTime).TotalMilliseconds;
                // For example, with TimeToVideoMode 2000, large changes keep the counter above
                // zero, and 2000 ms after the run start video mode turns on. It turns off only
                // after the counter has stayed at 0 for longer than TimeToFallFromVideoMode.
                if (mChangesForVideo == 0)
                {
                    if (diffMs > Common.TimeToFallFromVideoMode)
                    {
                        mVideoMode = false;
                    }
                }
                else
                {
                    if (diffMs > Common.TimeToVideoMode)
                    {
                        mVideoMode = true;
                    }
                }
                mVideoModeExtraDelay = mVideoMode ? 500 : 0;
            }

            // enabled reports the mode after this pass, even when detection is off.
            enabled = mVideoMode;
        }
        /// <summary>
        /// Compressts the data in the buffer for transfer with low quality.
        /// </summary>
        public void CompressLowQuality(byte[] saveTo, int index, int length, out int used, out bool fullUpdate)
        {
            int[] copyMap = new int[blockCountHoriz * blockCountVert];
            int changes = 0;

            used = 0;

            // Low quality takes only blocks changed by the latest capture, and fullUpdate is true
            // when that is every block. The stamps are left as they are, so the same blocks come
            // back in CompressHighQuality once they are old enough.
            GetChangeMap(currentChange, currentChange, ref copyMap, out changes);
            fullUpdate = (changes == copyMap.Length);

            if (changes != 0)
            {
                int qualityCurrent = mVideoMode ? Common.QualityVideo : Common.QualityLow;

                // if higher-quality transfer will occur
                if ((Common.HighQualityDelay != 0) ||
                    ((Common.HighQualityDelay == 0) && mVideoMode)) // only in case when no HQ where set
                {
                    // This runs only when HighQualityDelay is nonzero or video mode is on. With a
                    // zero delay outside video mode, used stays 0 and CompressHighQuality alone
                    // sends changes.
                    CompressScreenBitmaps(saveTo, index, length, out used, copyMap, changes, qualityCurrent, true, mVideoMode);
                }
            }
        }
        /// <summary>
        /// Compresses the data in the buffer for transfer with high quality.
        /// </summary>
        public void CompressHighQuality(byte[] saveTo, int index, int length, out int used, out bool fullUpdate)
        {
            int[] copyMap = new int[blockCountHoriz * blockCountVert];
            int changes = 0;
            // High quality takes every block stamped from 0 up to this bound, meaning blocks
            // unchanged for at least the delay. For example, currentChange 10000 with
            // HighQualityDelay 1000 and no video selects stamps 0 to 9000; blocks cleared to -1
            // fall outside.
            long toChange = currentChange - Common.HighQualityDelay - mVideoModeExtraDelay;

            used = 0;

            GetChangeMap(0, toChange, ref copyMap, out changes);
            fullUpdate = (changes == copyMap.Length);

            if (changes != 0)
            {
                int qualityCurrent = mVideoMode ? Common.QualityVideo : Common.QualityHigh;
                // Video mode still lowers the quality here but keeps full resolution, because
                // lowQuality is passed as false.
                CompressScreenBitmaps(saveTo, index, length, out used, copyMap, changes, qualityCurrent, false, false);
            }
        }
        /// <summary>
        /// Compresses the data in the buffer for transfer with specified quality.
        /// </summary>
        private unsafe void CompressScreenBitmaps(byte[] saveTo, int index, int length, out int used, int[] copyMap, int changedCount, int imageQuality, bool lowQuality, bool videoMode)
        {
            int combinedDataUsed = 0; // stride of the combined data

            // combine all changed blocks to one bitmap
            int height, stride;
            // The frames are 32-bit, so this is 4 bytes per pixel.
            int pixelBytes = BitmapTools.GetBytesPerPixel(buffers[currentBuffer].PixelFormat);
            // The strip is one block tall with the changed blocks side by side, so its stride is
            // changedCount * blockSize * pixelBytes. For example, 3 blocks of 64 at 4 bytes give
            // 768 bytes, a 192x64 image.
            combinedDataUsed = changedCount * blockSize * pixelBytes;
            // The changed blocks of the current frame are gathered into the pinned buffer; the
            // stride tells GetScreenBitmaps how far apart strip rows lie.
            GetScreenBitmaps(
                (byte*)combinedDataHandle.AddrOfPinnedObject(), // combinedData
                combinedDataUsed, // stride
                buffers[currentBuffer], 
                blockSize, copyMap);

            height = blockSize;
            stride = combinedDataUsed;
            // half-resolution: [optimization for video-mode, decrease size of "image" by 4]
            if (lowQuality && videoMode) // videomode
            {
                // Halving both values turns each block into a quarter-size block, shrunk in place
                // into the start of the same buffer with the halved stride. For example, 3 blocks
                // become a 96x32 strip.
                height /= 2;
                stride /= 2;
                BitmapTools.ShrinkBitmapBy2Quick(
                    (void*)combinedDataHandle.AddrOfPinnedObject(), combinedDataUsed,
                    new Size(changedCount * blockSize, blockSize),
                    (void*)combinedDataHandle.AddrOfPinnedObject(), stride,
                    new Size(changedCount * height, height), buffers[currentBuffer].PixelFormat);
            }

            // compress that bitmap				
	        try
	        {
		        // NOTE: Each image can hold max 2^15 pixels in width -> split it up in several images!
                int current = 10;
		        int imageDone = 0;
		        int maxPixels = 0, partWidth = 0;
                // Blocks are square, so the strip width in pixels is changedCount * height. For
                // example, 600 blocks of 64 give 38,400 pixels, split across 2 images of 32,768
                // and 5,632.
                int remainingWidth = changedCount * height;
                int imagesNeeded;

		        maxPixels = (int)Math.Pow(2, 15);
                imagesNeeded = (int)Math.Ceiling((double)remainingWidth / (double)maxPixels);

		        // save changemap
		        CompressChangeMap(copyMap, blockCountHoriz, 
                    saveTo, index + current, length, out used);
		        current += used;
		        for(int i = 0; i < imagesNeeded; i++)
		        {
			        partWidth = Math.Min(remainingWidth, maxPixels);

			        // Each part is a bitmap over the same pinned memory with the full strip
			        // stride, starting imageDone pixels in, so it views a column slice without
			        // copying.
			        IntPtr dataPtr = new IntPtr((byte*)combinedDataHandle.AddrOfPinnedObject() + (imageDone * pixelBytes));
			        // The previous part's bitmap is released first; the last one stays in
			        // combinedBitmap until the next call or FreeCombinedData.
			        if (combinedBitmap != null) combinedBitmap.Dispose();
			        combinedBitmap = new Bitmap(partWidth, height, stride, buffers[currentBuffer].PixelFormat, dataPtr);

			        // save length (don't know in advance)
			        current += 4;
			        
                    CompressBitmap(combinedBitmap, mCodec, imageQuality, 
                        saveTo, index + current, length, out used);
			        Buffer.BlockCopy(BitConverter.GetBytes(used), 0, saveTo, index + current-4, 4);
			        current += used;

			        imageDone += partWidth;
			        remainingWidth -= partWidth;
		        }
                // These 10 bytes at index are written last, once the total is known: an int total
                // length, then short blockSize, short block height and short image count. The
                // change map follows them, then each image as a 4-byte length and its JPEG bytes.
                Buffer.BlockCopy(BitConverter.GetBytes(current), 0, saveTo, index, 4);
                Buffer.BlockCopy(BitConverter.GetBytes((short)blockSize), 0, saveTo, index + 4, 2);
                Buffer.BlockCopy(BitConverter.GetBytes((short)height), 0, saveTo, index + 6, 2);
                Buffer.BlockCopy(BitConverter.GetBytes((short)imagesNeeded), 0, saveTo, index + 8, 2);
		        // used covers everything written from index, header included, and equals the total
		        // stored in the first 4 bytes.
		        used = current;
	        }
	        catch(Exception)
	        {
                Logging.LogError("ScreenTransfer_General", "Bitmap compress failed. w=" + (changedCount * height).ToString() +
                    " h=" + height.ToString() + " stride=" + stride.ToString() + " pix=" + buffers[currentBuffer]?.PixelFormat.ToString());
		        // Any failure, including running out of room in saveTo, reports 0 bytes used;
		        // bytes already written stay in place.
		        used = 0;
	        }
        }
        /// <summary>
        /// Gets the map of which blocks have been changed between fromChange and toChange.
        /// 
        /// NOTE: For implementational reasons, -1 is not a valid change-value!
        /// </summary>
        /// <returns>Map of blocks with 1 for changed and 0 for unchanged area.</returns>
        private void GetChangeMap(long fromChange, long toChange, ref int[] copyMap, out int changeCount)
        {
            int current;
            for (int i = 0; i < copyMap.GetLength(0); i++)
            {
                copyMap[i] = 0;
            }

            current = 0;
            for (int i = 0; i < changedBlocks.GetLength(0); i++)
            {
                // Both bounds are inclusive, so a range of 0 to 9000 takes a block stamped 9000
                // but not one stamped 9001 or cleared to -1.
                if (changedBlocks[i] >= fromChange &&
                    changedBlocks[i] <= toChange)
                {
                    current++;
                    copyMap[i] = 1;
                }
            }
            changeCount = current;
        }
        /// <summary>
        /// Resets/overwrites changes so that the compression won't handle them as a change.
        /// </summary>
        public void ResetChanges()
        {
            // This clears exactly the range CompressHighQuality selects, so blocks just sent at
            // high quality are not sent again until they change.
            ResetChanges(0, currentChange - Common.HighQualityDelay - mVideoModeExtraDelay);
        }

        /// <summary>
        /// Resets/overwrites changes, so that the compression won't handle them as changes.
        /// </summary>
        /// <param name="fromChange"></param>
        /// <param name="toChange"></param>
        public void ResetChanges(long fromChange, long toChange)
        {
            for (int i = 0; i < changedBlocks.GetLength(0); i++)
            {
                if (changedBlocks[i] >= fromChange && changedBlocks[i] <= toChange)
                {
                    // -1 lies below every clock stamp, so a cleared block falls outside any range
                    // that starts at 0 or later.
                    changedBlocks[i] = -1;
                }
            }
        }

	    /// <summary>
	    /// Copies all changed blocks side by side into one combined raw image.
	    /// </summary>
	    /// <param name="rawFrom">Raw bitmap to copy from.</param>
	    private unsafe void GetScreenBitmaps(byte* ptrTo, int strideTo, RawBitmap rawFrom, int blockSize, int[] changeMap)
        {
            byte* from = (byte*)rawFrom.Scan0.ToPointer();
            int fromStride = rawFrom.Stride;
            // This is the byte offset just past the last pixel row; it stops the copy at the
            // bottom of a partial last row of blocks.
            int fromMaxHeight = rawFrom.Stride * rawFrom.Height;

            int copyToX = 0;

            int pixelBytes = BitmapTools.GetBytesPerPixel(rawFrom.PixelFormat);

            for (int gridy = 0; gridy < blockCountVert; gridy++)
            {
                int gridx = 0;
                int gridi = gridy * blockCountHoriz;
                // Changed blocks keep row-major order in the strip. For example, a row map 0 1 1 0
                // 1 copies blocks 1 and 2 into strip slots 0 and 1 and block 4 into slot 2, and
                // later grid rows continue at the next free slot.
                while (gridx < blockCountHoriz)
                {
                    // 1.) find block that needs copying
                    // #1 changed-flag
                    if (changeMap[gridi + gridx] == 1)
                    {
                        // 2.) copy all following blocks that need copying
                        int partWidth = 0;
                        for (int gridxi = gridx; gridxi < blockCountHoriz; gridxi++)
                        {
                            if (changeMap[gridi + gridxi] == 1)
                            {
                                partWidth++;
                            }
                            else
                            {
                                break;
                            }
                        }

                        // 3.) copy these blocks row by row as one area
                        if (partWidth > 0)
                        {
                            // calculate copy sizes for a row
                            int copyFromX = gridx * blockSize * pixelBytes;
                            int copyBytesPerRow = (blockSize * partWidth) * pixelBytes;
                            // A run reaching a partial last column is cut at the stride so it
                            // never reads past the row. For example, with stride 7600 and
                            // blockSize 64, a run starting at column 29 begins at byte 7424 and
                            // copies 176 bytes per row.
                            if (copyFromX + copyBytesPerRow > fromStride)
                            {
                                copyBytesPerRow = fromStride - copyFromX;
                            }

                            // copy rows from 'block-start-row' to 'block-start-row + blockSize' (if exceeds, copy to bottom)
                            int fromPos = 0;
                            int toPos = 0;
                            for (int row = 0; row < blockSize; row++)
                            {
                                // Source rows start at the block row's top pixel row, and
                                // destination rows are strideTo apart, offset by the slot's byte
                                // position.
                                fromPos = ((blockSize * gridy) + row) * fromStride;
                                toPos = (copyToX * blockSize * pixelBytes) + (row * strideTo);

                                if (fromPos >= fromMaxHeight)
                                {
                                    break;
                                }

                                Common.MemCpy(
                                    (byte*)ptrTo + toPos,
                                    (byte*)from + (fromPos + copyFromX),
                                    copyBytesPerRow);
                            }

                            // consumes "copied" blocks
                            copyToX += partWidth;
                            // Together with gridx++ below, this also skips the block that ended
                            // the run, which is unchanged or past the end of the row.
                            gridx += partWidth;
                        }
                    }
                    gridx++;
                }
            }
        }

	    /// <summary>
	    /// Compresses changemap into position in the buffer.
	    /// </summary>
	    /// <param name="copyMap">Changemap that shows which boxes have changed.</param>
	    /// <param name="stride">Stride of the drawn bitmap in number of boxes.</param>
	    private unsafe void CompressChangeMap(int[] copyMap, int stride, byte[] saveTo, int index, int length, out int used)
        {
            int current = 0;
            int group=0, groupcount=copyMap.Length;

            fixed(int* copyMap_pinned = copyMap) {
                int* copyMap_pos = copyMap_pinned;

                // Eight map entries go into each byte, the first entry in the lowest bit. For
                // example, 510 entries give 64 bytes, the last holding 6 entries. A length that is
                // a multiple of 8 adds one trailing zero byte, because the loop also runs at
                // groupcount 0.
                while(groupcount>=0)
                {
                    group = 0;
                    int untilcount = (groupcount<8) ? groupcount : 8;
                    for(int i=0;i<untilcount;i++)
                    {
                        group += (*copyMap_pos++) << i;
                    }
                    // The bytes start 4 past index, leaving room for the header written below.
                    saveTo[index + current + 4] = (byte)group;
                    current++;

                    groupcount -= 8;
                }
            }

            // used includes the 4 header bytes: a short byte count followed by a short grid width
            // in blocks.
            used = current+4;
            Buffer.BlockCopy(BitConverter.GetBytes((short)current), 0, saveTo, index, 2);	// save real array length
            Buffer.BlockCopy(BitConverter.GetBytes((short)stride), 0, saveTo, index + 2, 2); // save stride
        }
        /// <summary>
        /// Compresses the contents of raw into the stream.
        /// </summary>
        private void CompressBitmap(Bitmap bmp, ImageCodecInfo encoder, long quality, byte[] saveTo, int index, int length, out int used)
        {
            EncoderParameter qualityParam = new EncoderParameter(Encoder.Quality, quality);
            // The stream covers saveTo from index up to position length, so length acts as an end
            // offset. Writing past it throws, and CompressScreenBitmaps catches that.
            MemoryStream s = new MemoryStream(saveTo, index, length - index);
            EncoderParameters encoderParams = new EncoderParameters(1);
            encoderParams.Param[0] = qualityParam;
            long usedpre = s.Position;
            bmp.Save(s, encoder, encoderParams);
            // The stream starts at 0 inside its slice, so used is the number of encoded bytes.
            used = (int)(s.Position - usedpre);
        }
        /// <summary>
        /// Gets the encoder associated with the mime-type.
        /// </summary>
        private ImageCodecInfo getEncoderInfo(string mimeType)
        {
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            // Returns the first installed encoder whose MIME type matches, or null if none does.
            for (int i = 0; i < encoders.Length; i++)
            {
                if (encoders[i].MimeType == mimeType)
                {
                    return encoders[i];
                }
            }
            return null;
        }
        #endregion
        #endregion
    }
}

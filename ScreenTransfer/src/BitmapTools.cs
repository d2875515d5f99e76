/*
 * Copies, rescales, compares and blends raw pixel buffers, working either on System.Drawing
 * Bitmaps or on RawBitmap views of memory. The Bitmap overloads lock the bitmap's bits, wrap the
 * locked pointer in a RawBitmap that does not own it, call the RawBitmap overload and unlock
 * afterwards, so the pointer is only used while the lock is held. Most pixel loops read and write
 * whole 32-bit ints and so expect 4 bytes per pixel; CopyAndResizeBitmap also handles 24-bit
 * buffers, sized through GetBytesPerPixel. Methods that take rectangles first clip them against
 * the buffer size, through FixRectLimits or the same test written inline, before computing
 * pointers.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
namespace ScreenTransfer 
{
	class BitmapTools
	{
		public static void CopyAndResizeBitmap(Bitmap source, RawBitmap dest, Rectangle destRect)
		{
			CopyAndResizeBitmap(source, new Rectangle(0, 0, source.Width, source.Height), dest, destRect);
		}

		public static void CopyAndResizeBitmap(Bitmap srcBitmap, Rectangle srcRect, RawBitmap dstBitmap, Rectangle rect)
		{
			// The whole bitmap is locked even when srcRect covers only part of it, because srcRect
			// is applied later as an offset into the full locked buffer.
			var scan0 = srcBitmap.LockBits(new Rectangle(0, 0, srcBitmap.Width, srcBitmap.Height), ImageLockMode.ReadOnly, srcBitmap.PixelFormat);

			CopyAndResizeBitmap(
				new RawBitmap(scan0.Width, scan0.Height, scan0.Stride, scan0.PixelFormat, scan0.Scan0),
				srcRect, dstBitmap, rect);

			// Unlocking only after the call returns keeps the wrapped Scan0 valid for the whole
			// copy.
			srcBitmap.UnlockBits(scan0);
		}

		public static void CopyAndResizeBitmap(RawBitmap source, RawBitmap dest, Rectangle destRect)
		{
			CopyAndResizeBitmap(source, new Rectangle(0, 0, source.Width, source.Height), dest, destRect);
		}

		/// <summary>
		/// Copies sourceRect of source into destRect of dest with nearest-pixel scaling, choosing
		/// each destination pixel's source by truncating its scaled coordinate. Handled format
		/// pairs are 4 to 4, 3 to 4 and 3 to 3 bytes per pixel; any other pair, including formats
		/// for which GetBytesPerPixel returns 0, falls through and leaves dest untouched.
		/// </summary>
		public static unsafe void CopyAndResizeBitmap(RawBitmap source, Rectangle sourceRect, RawBitmap dest, Rectangle destRect)
		{
			// The scale factors come from the requested rectangles before clipping, so clipping
			// crops the picture instead of changing its scale.
			var xRatio = (double)sourceRect.Width / destRect.Width;
			var yRatio = (double)sourceRect.Height / destRect.Height;

			FixRectLimits(source, ref sourceRect);
			FixRectLimits(dest, ref destRect);

			// Number of destination pixels written per row and column: the clipped destination
			// size, or fewer when the clipped source runs out first. Example: sourceRect 200x100
			// into destRect 100x50 gives ratios 2.0; if the source is clipped to 150 wide, cX =
			// min(100, 150 / 2.0) = 75.
			var cX = Math.Min(destRect.Width, (int)(sourceRect.Width / xRatio));
			var cY = Math.Min(destRect.Height, (int)(sourceRect.Height / yRatio));

			var bppSource = GetBytesPerPixel(source.PixelFormat);
			var bppDest = GetBytesPerPixel(dest.PixelFormat);

			if (bppSource == 4 && bppDest == 4)
			{
				// Stride is in bytes, so it is divided by 4 to step whole 32-bit pixels; both
				// pointers start at their rectangle's top-left pixel.
				var scan0 = (int*)source.Scan0.ToPointer() + (sourceRect.Y * (source.Stride / 4) + sourceRect.X);
				var scan1 = (int*)dest.Scan0.ToPointer() + (destRect.Y * (dest.Stride / 4) + destRect.X);

				// Exact equality holds only when both requested rectangles have identical sizes;
				// rows are then copied as memory blocks instead of pixel by pixel.
				if (yRatio == 1.0 && xRatio == 1.0)
				{
					var destStride = dest.Stride / 4;
					var sourceStride = source.Stride / 4;
					// Row size comes from cX, so each row copies only the width both clipped rects
					// can hold.
					var rowSize = cX * 4;

					// simple copy when source and dest are exactly the same size
					for (var y = 0; y < cY; y++)
					{
						Common.MemCpy.Invoke(scan1 + y * destStride, scan0 + y * sourceStride, rowSize);
					}
					return;
				}

				// cached_ratio[cx] is how far the source pointer moves after writing destination
				// pixel cx: (int)xRatio first, then the difference between consecutive truncated
				// positions. With xRatio 2.0 every step is 2, so source pixels 0, 2, 4 are read;
				// with xRatio 1.5 the steps are 1, 1, 2, 1, 2.
				var cached_ratio = new int[cX];
				cached_ratio[0] = (int)xRatio;
				for (var cx = 1; cx < cX; cx++)
					cached_ratio[cx] = (int)(cx * xRatio) - (int)((cx - 1) * xRatio);

				for (var y = 0; y < cY; y++)
				{
					var destd = y * (dest.Stride / 4);
					// Each destination row reads source row (int)(y * yRatio), so with yRatio 2.0
					// destination rows 0, 1, 2 take source rows 0, 2, 4.
					var sourceRowOffset = ((int)(y * yRatio) * (source.Stride / 4));
					var row_dest = scan1 + destd;
					var row_source = scan0 + sourceRowOffset;

					for (var cx = 0; cx < cX; cx++)
					{
						*row_dest = *row_source;
						row_dest++;
						row_source += cached_ratio[cx];
					}
				}
			}
			else if (bppSource == 3 && bppDest == 4)
			{
				// The 24-bit source is addressed in bytes, 3 per pixel, while the destination is
				// still stepped in 32-bit pixels.
				var scan0 = (byte*)source.Scan0.ToPointer() + (sourceRect.Y * source.Stride + sourceRect.X * 3);
				var scan1 = (int*)dest.Scan0.ToPointer() + (destRect.Y * (dest.Stride / 4) + destRect.X);

				if (yRatio == 1.0 && xRatio == 1.0)
				{
					for (var y = 0; y < cY; y++)
					{
						var destd = y * dest.Stride / 4;
						var sourceRowOffset = y * source.Stride;
						var row_dest = scan1 + destd;
						var row_source = scan0 + sourceRowOffset;
						// Each pixel is read as a 4-byte int from a 3-byte pixel, so the top byte
						// of the written int is the first byte of the next source pixel. The loop
						// stops one pixel early because that read would go past the row's last
						// pixel; the last pixel is built from its three bytes, leaving its top
						// byte zero.
						for (var cx = 0; cx < cX - 1; cx++)
						{
							*row_dest = *((int*)row_source);
							row_source += 3;
							row_dest++;
						}
						*row_dest = *(row_source) + ((*(row_source + 1)) << 8) + ((*(row_source + 2)) << 16);
					}
					return;
				}
				var cached_ratio = new int[cX];
				// Steps are multiplied by 3 to move in bytes; (int)xRatio is truncated before the
				// multiply, so a ratio of 1.5 gives a first step of 3 bytes, one pixel.
				cached_ratio[0] = (int)xRatio * 3;
				for (var cx = 1; cx < cX; cx++)
					cached_ratio[cx] = (int)(cx * xRatio) * 3 - (int)((cx - 1) * xRatio) * 3;

				for (var y = 0; y < cY; y++)
				{
					var destd = y * dest.Stride / 4;
					var sourceRowOffset = ((int)(y * yRatio) * source.Stride);
					var row_dest = scan1 + destd;
					var row_source = scan0 + sourceRowOffset;
					// Same split as the unscaled loop: every pixel but the last through a 4-byte
					// read, the last assembled from its three bytes.
					for (var cx = 0; cx < cX - 1; cx++)
					{
						*row_dest = *((int*)row_source);
						row_source += cached_ratio[cx];
						row_dest++;
					}
					*row_dest = *(row_source) + ((*(row_source + 1)) << 8) + ((*(row_source + 2)) << 16);
				}
			}
			else if (bppSource == 3 && bppDest == 3)
			{
				var scan0 = (byte*)source.Scan0.ToPointer() + (sourceRect.Y * source.Stride + sourceRect.X * 3);
				var scan1 = (byte*)dest.Scan0.ToPointer() + (destRect.Y * dest.Stride + destRect.X * 3);
			
				if (yRatio == 1.0 && xRatio == 1.0)
				{
					for (var y = 0; y < cY; y++)
					{
						var destd = y * dest.Stride;
						var sourceRowOffset = y * source.Stride;
						var row_dest = scan1 + destd;
						var row_source = scan0 + sourceRowOffset;
						// Writing an int over a 3-byte pixel also writes one byte of the next
						// destination pixel, which that pixel's own write then overwrites; the
						// last pixel is copied byte by byte so no write reaches past it.
						for (var cx = 0; cx < cX - 1; cx++)
						{
							*((int*)row_dest) = *((int*)row_source);
							row_source += 3;
							row_dest += 3;
						}
						*(row_dest++) = *(row_source++);
						*(row_dest++) = *(row_source++);
						*(row_dest++) = *(row_source++);
					}
					return;
				}
				var cached_ratio = new int[cX];
				cached_ratio[0] = (int)xRatio * 3;
				for (var cx = 1; cx < cX; cx++)
					cached_ratio[cx] = (int)(cx * xRatio) * 3 - (int)((cx - 1) * xRatio) * 3;

				for (var y = 0; y < cY; y++)
				{
					var destd = y * dest.Stride;
					var sourceRowOffset = ((int)(y * yRatio) * source.Stride);
					var row_dest = scan1 + destd;
					var row_source = scan0 + sourceRowOffset;
					for (var cx = 0; cx < cX - 1; cx++)
					{
						*((int*)row_dest) = *((int*)row_source);
						row_source += cached_ratio[cx];
						row_dest += 3;
					}
					*(row_dest++) = *(row_source++);
					*(row_dest++) = *(row_source++);
					*(row_dest++) = *(row_source++);
				}
			}
		}

		/// <summary>
		/// Copies Stride * Height bytes as one block, so destination must hold at least that many
		/// bytes and share the stride for rows to line up; width and format are not checked.
		/// </summary>
		public static unsafe void CopyBitmap(RawBitmap source, RawBitmap destination)
		{
			Common.MemCpy.Invoke(destination.Scan0.ToPointer(), source.Scan0.ToPointer(), source.Stride * source.Height);
		}

		public static unsafe void CopyBitmap(Bitmap source, RawBitmap destination)
		{
			// The whole locked buffer is copied as one block, with the same size and stride
			// requirement on destination as the RawBitmap overload.
			var scan0 = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, source.PixelFormat);

			Common.MemCpy.Invoke(destination.Scan0.ToPointer(), scan0.Scan0.ToPointer(), scan0.Stride * scan0.Height);

			source.UnlockBits(scan0);
		}

		/// <summary>
		/// Shrinks a's width and height so they do not exceed b's; a's position is left as it is.
		/// </summary>
		public static void FixRectLimits(ref Rectangle a, Rectangle b)
		{
			a.Width = Math.Min(a.Width, b.Width);
			a.Height = Math.Min(a.Height, b.Height);
		}

		/// <summary>
		/// Only the right and bottom edges are clipped; X and Y are not adjusted. Example: a bitmap
		/// 100 wide with X = 80 and Width = 50 ends with Width = 20.
		/// </summary>
		public static void FixRectLimits(RawBitmap bmp, ref Rectangle rect)
		{
			// clip visible area to actual source bitmap size for copying
			if (rect.X + rect.Width > bmp.Width)
				rect.Width = bmp.Width - rect.X;
			if (rect.Y + rect.Height > bmp.Height)
				rect.Height = bmp.Height - rect.Y;
		}

		/// <summary>
		/// Unlisted formats return 0, which the copy method skips and the blend method rejects with
		/// an exception.
		/// </summary>
		public static int GetBytesPerPixel(PixelFormat format)
		{
			switch (format)
			{
				case PixelFormat.Format24bppRgb:
					return 3;
				case PixelFormat.Format32bppArgb:
				case PixelFormat.Format32bppPArgb:
				case PixelFormat.Format32bppRgb:
					return 4;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Alpha-blends srcRect of srcBitmap onto dstBitmap at dstRect, changing dstBitmap in place
		/// and returning that same object. Only 32-bit on 32-bit is handled; any other pair throws
		/// NotSupportedException.
		/// </summary>
		public static unsafe RawBitmap DrawBitmap(RawBitmap srcBitmap, Rectangle srcRect, RawBitmap dstBitmap, Rectangle dstRect)
		{
			FixRectLimits(srcBitmap, ref srcRect);
			FixRectLimits(dstBitmap, ref dstRect);

			// After clipping each rectangle to its bitmap, the source size is also capped by the
			// destination rectangle, so loops driven by srcRect stay inside both areas.
			FixRectLimits(ref srcRect, dstRect);

			var srcBpp = GetBytesPerPixel(srcBitmap.PixelFormat);
			var dstBpp = GetBytesPerPixel(dstBitmap.PixelFormat);

			if (srcBpp == 4 && dstBpp == 4)
			{
				var destPointer = dstBitmap.Scan0;
				var srcPointer = srcBitmap.Scan0;

				var srcPixelSize = GetBytesPerPixel(srcBitmap.PixelFormat);
				var scan0 = destPointer.ToPointer();
				var scan1 = srcPointer.ToPointer();
				var dest_row = (byte*)scan0 + (dstRect.Y * dstBitmap.Stride + dstRect.X * srcPixelSize);
				var src_row = (byte*)scan1 + (srcRect.Y * srcBitmap.Stride + srcRect.X * srcPixelSize);
				for (var y = 0; y < srcRect.Height; y++)
				{
					var src_pixel = src_row + y * srcBitmap.Stride;
					var dest_pixel = dest_row + y * dstBitmap.Stride;
					for (var x = 0; x < srcRect.Width; x++)
					{
						// Byte 3 of each source pixel is its alpha. Each of the first three bytes
						// becomes dest * (1 - alpha) + src * alpha: alpha 255 replaces the
						// destination, alpha 0 keeps it, and alpha 128 with dest 0 and src 200
						// gives (byte)100.39 = 100. The destination's own alpha byte is skipped
						// and left unchanged.
						var alpha = src_pixel[3] / 255.0;
						for (var i = 0; i < 3; i++)
						{
							*(dest_pixel) = (byte)(((*dest_pixel) * (1 - alpha)) + ((*src_pixel++) * alpha));
							dest_pixel++;
						}
						dest_pixel++;
						src_pixel++;
					}
				}
			}
			else
				throw new NotSupportedException("Pixel format not supported!");

			return dstBitmap;
		}

		/// <summary>
		/// Returns the largest size with the source's aspect ratio that fits inside aDestSize,
		/// truncating the computed side. Example: source 1000x500 into 800x600: the destination
		/// ratio 1.33 is not greater than 2.0, so the width stays 800 and the height is (int)(800 *
		/// 0.5) = 400. Equal sizes return aDestSize unchanged.
		/// </summary>
		public static Size GetRefittedSize(Size aDestSize, Size aSourceSize)
		{
			if (aDestSize.Equals(aSourceSize))
				return aDestSize;

			Size refittedSize = new Size(0, 0);

			var destRR = (double)aDestSize.Width / aDestSize.Height;
			var sourceRR = (double)aSourceSize.Width / aSourceSize.Height;
			if (destRR > sourceRR)
			{
				refittedSize.Height = aDestSize.Height;
				refittedSize.Width = (int)(aDestSize.Height * sourceRR);
			}
			else
			{
				refittedSize.Width = aDestSize.Width;
				refittedSize.Height = (int)(aDestSize.Width * (1d / sourceRR));
			}
			return refittedSize;
		}

		/// <summary>
		/// Compares the rect region of two buffers sharing one stride, row by row with
		/// Common.memcmp over rect.Width * bytesPerPixel bytes, and returns true at the first row
		/// whose result is nonzero.
		/// </summary>
		public static unsafe bool HasChangedNative(byte* scan1, byte* scan2, int stride, Size imageSize, Rectangle rect, int bytesPerPixel)
		{
			// clip visible area to actual image size
			if (rect.Y + rect.Height > imageSize.Height)
				rect.Height = imageSize.Height - rect.Y;
			if (rect.X + rect.Width > imageSize.Width)
				rect.Width = imageSize.Width - rect.X;

			int xOffset = rect.X * bytesPerPixel;
			int cX = rect.Width * bytesPerPixel;
			int cY = rect.Height;

			// i is the byte offset of each row's start; end is the offset just past the rect's
			// last row.
			int end = stride * (rect.Y + cY);
			for (int i = rect.Y * stride; i < end; i += stride)
			{
				var dst1 = scan1 + i + xOffset;
				var dst2 = scan2 + i + xOffset;

				if (Common.memcmp(dst1, dst2, cX) != 0)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Same comparison as HasChangedNative but pixel by pixel as 32-bit ints, so stride and X
		/// are counted in ints and the buffers must hold 4-byte pixels; it returns at the first
		/// differing pixel.
		/// </summary>
		public static unsafe bool HasChanged(byte* scan1, byte* scan2, int stride, Size imageSize, Rectangle rect, int bytesPerPixel)
		{
			// clip visible area to actual image size
			if (rect.Y + rect.Height > imageSize.Height)
				rect.Height = imageSize.Height - rect.Y;
			if (rect.X + rect.Width > imageSize.Width)
				rect.Width = imageSize.Width - rect.X;

			int xOffset = rect.X;
			int cX = rect.Width;
			int cY = rect.Height;

			var dst1 = (int*)scan1;
			var dst2 = (int*)scan2;
			int wStride = stride / 4;
			int* dst1Pixel, dst2Pixel;

			int max = wStride * (rect.Y + cY);
			for (int i = rect.Y * wStride; i < max; i += wStride)
			{
				dst1Pixel = dst1 + i + xOffset;
				dst2Pixel = dst2 + i + xOffset;

				for (var x = 0; x < cX; x++)
				{
					if (*(dst1Pixel++) != *(dst2Pixel++))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Locks only the clipped rect of each bitmap, so each Scan0 already points at the rect's
		/// top-left and rows are indexed from 0 with each bitmap's own stride. Pixels are compared
		/// as 32-bit ints; bitmaps of different size throw InvalidDataException before anything is
		/// locked.
		/// </summary>
		public static unsafe bool HasChangedSlow(Bitmap bmp1, Bitmap bmp2, Rectangle rect)
		{
			if (bmp1.Size != bmp2.Size)
				throw new System.IO.InvalidDataException("Bitmaps aren't equal in size");

			// clip visible area to actual image size
			if (rect.Y + rect.Height > bmp1.Height)
				rect.Height = bmp1.Height - rect.Y;
			if (rect.X + rect.Width > bmp1.Width)
				rect.Width = bmp1.Width - rect.X;

			var bmpData1 = bmp1.LockBits(rect, ImageLockMode.ReadOnly, bmp1.PixelFormat);
			var bmpData2 = bmp2.LockBits(rect, ImageLockMode.ReadOnly, bmp2.PixelFormat);
			try
			{
				var dst1 = (int*)bmpData1.Scan0.ToPointer();
				var dst2 = (int*)bmpData2.Scan0.ToPointer();

				int wStride1 = bmpData1.Stride / 4;
				int wStride2 = bmpData2.Stride / 4;

				for (var y = 0; y < rect.Height; y++)
				{
					int pixelRow1 = y * wStride1;
					int pixelRow2 = y * wStride2;
					for (var x = 0; x < rect.Width; x++)
					{
						if (dst1[pixelRow1 + x] != dst2[pixelRow2 + x])
							return true;
					}
				}
			}
			finally
			{
				// The finally block releases both locks even when the loop returns early on a
				// difference.
				bmp1.UnlockBits(bmpData1);
				bmp2.UnlockBits(bmpData2);
			}

			return false;
		}

		/// <summary>
		/// Fills destination by taking source pixel (2x, 2y) for each destination pixel (x, y),
		/// with no averaging. Both bitmaps are read as 4-byte pixels, so the source must be at
		/// least twice the destination size in each direction.
		/// </summary>
		public static unsafe void ShrinkBitmapBy2Slow(Bitmap source, Bitmap destination)
		{
			var scan0 = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, source.PixelFormat);
			var scan1 = destination.LockBits(new Rectangle(0, 0, destination.Width, destination.Height), ImageLockMode.WriteOnly, destination.PixelFormat);

			int cX = destination.Width;
			int cY = destination.Height;

			var dst1 = (int*)scan0.Scan0.ToPointer();
			var dst2 = (int*)scan1.Scan0.ToPointer();
			int hWStride = scan0.Stride / 4;
			int wStride = scan1.Stride / 4;

			int max = cY * wStride;
			// j advances two source rows per destination row, and k two source pixels per
			// destination pixel.
			int row1 = hWStride * 2;

			int i = 0;
			int j = 0;
			while (i < max)
			{
				int x = 0;
				int k = 0;

				while (x < cX)
				{
					dst2[i + x] = dst1[j + k];

					x++;
					k += 2;
				}

				i += wStride;
				j += row1;
			}

			destination.UnlockBits(scan1);
			source.UnlockBits(scan0);
		}

		public static void ResizeBitmapQuick(Bitmap source, RawBitmap destination)
		{
			var scan0 = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, source.PixelFormat);

			ResizeBitmapQuick(
				new RawBitmap(scan0.Width, scan0.Height, scan0.Stride, scan0.PixelFormat, scan0.Scan0),
				destination);

			source.UnlockBits(scan0);
		}

		// no interpolation
		public static unsafe void ResizeBitmapQuick(RawBitmap source, RawBitmap destination)
		{
			// Destination pixel (x, y) takes source pixel ((int)(x * xRatio), (int)(y * yRatio)),
			// with both index tables built once so the inner loop only looks them up. Example:
			// 1920 wide to 640 gives xRatio 3.0, so destination column 5 reads source column 15.
			int cX = destination.Width;
			int cY = destination.Height;
			var xRatio = (double)source.Width / cX;
			var yRatio = (double)source.Height / cY;

			var dst1 = (int*)source.Scan0.ToPointer();
			var dst2 = (int*)destination.Scan0.ToPointer();

			var cached_ratio = new int[cX];
			int x, y;
			for (x = 0; x < cX; x++)
			{
				cached_ratio[x] = (int)(x * xRatio);
			}
			var cached_yRatio = new int[cY];
			for (y = 0; y < cY; y++)
			{
				cached_yRatio[y] = (int)(y * yRatio);
			}

			int wStride1 = source.Stride / 4;
			int wStride2 = destination.Stride / 4;

			int max = wStride2 * cY;
			int i, yIndex;
			int* dstPixel;
			int* rowSource;
			// i is the start of each destination row in ints and yIndex its row number; the loop
			// ends after cY rows.
			for (i = 0, yIndex = 0; i < max; i += wStride2, yIndex++)
			{
				dstPixel = dst2 + i;
				rowSource = dst1 + cached_yRatio[yIndex] * wStride1;

				for (x = 0; x < cX; x++)
				{
					*(dstPixel++) = rowSource[cached_ratio[x]];
				}
			}
		}

		public static void ResizeBitmapBilinear(Bitmap source, RawBitmap destination)
		{
			var scan0 = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, source.PixelFormat);

			ResizeBitmapBilinear(
				new RawBitmap(scan0.Width, scan0.Height, scan0.Stride, scan0.PixelFormat, scan0.Scan0),
				destination);

			source.UnlockBits(scan0);
		}

		// Using bilinear-filtering
		public static unsafe void ResizeBitmapBilinear(RawBitmap source, RawBitmap destination)
		{
			// Resizes a whole 32-bit buffer, blending each destination pixel from the 2x2 source
			// block at its scaled position, byte by byte over all four channels including alpha.
			int cX = destination.Width;
			int cY = destination.Height;
			int sX = source.Width;
			int sY = source.Height;
			var xRatio = (double)sX / cX;
			var yRatio = (double)sY / cY;

			var dst1 = (int*)source.Scan0.ToPointer();
			var dst2 = (int*)destination.Scan0.ToPointer();

			var cached_ratio = new int[cX];
			int x;
			for (x = 0; x < cX; x++)
			{
				cached_ratio[x] = (int)(x * xRatio);
			}

			int wStride1 = source.Stride / 4;
			int wStride2 = destination.Stride / 4;

			for (int y = 0; y < cY; y++)
			{
				int dstRow = y * wStride2;
				var srcy = (int)(y * yRatio);
				var srcyWStride = srcy * wStride1;

				double yPos = y * yRatio;
				for (x = 0; x < cX; x++)
				{
					double xPos = x * xRatio;
					// ydiff and xdiff are the weights of the top row and left column: one minus
					// the fractional part of the position. Example: xPos 2.25 gives xdiff 0.75, so
					// the left pixel counts three quarters and the right one quarter.
					double ydiff = 1 - (yPos - Math.Floor(yPos));
					double xdiff = 1 - (xPos - Math.Floor(xPos));

					int spixel = 0;
					// p aliases the four bytes of spixel, so each channel is written into place
					// and the int is stored whole.
					var p = (byte*)&spixel;
					int srcx = cached_ratio[x];
					byte* pa = (byte*)&dst1[srcyWStride + srcx];
					byte* pb = (byte*)&dst1[srcyWStride + srcx + 1];
					// On the last source row there is no row below, so only the horizontal blend
					// of pa and pb is used.
					if (srcy < sY - 1)
					{
						byte* pc = (byte*)&dst1[srcyWStride + wStride1 + srcx];
						byte* pd = (byte*)&dst1[srcyWStride + wStride1 + srcx + 1];
						for (var i = 0; i < 4; i++)
							p[i] = (byte)((pa[i] * xdiff + pb[i] * (1 - xdiff)) * ydiff + (pc[i] * xdiff + pd[i] * (1 - xdiff)) * (1 - ydiff));
					}
					else
					{
						for (var i = 0; i < 4; i++)
							p[i] = (byte)(pa[i] * xdiff + pb[i] * (1 - xdiff));
					}

					dst2[dstRow + x] = spixel;
				}
			}
		}

		/// <summary>
		/// Averages each 2x2 block of 4-byte source pixels into one destination pixel, channel by
		/// channel. Each byte is shifted right by 2 before the four are added, so low bits are
		/// dropped: four values of 255 give 63 * 4 = 252.
		/// </summary>
		public static unsafe void ShrinkBitmapBy2Smooth(void* sourceData, int sourceStride, Size sourceSize, void* destData, int destStride, Size destSize, PixelFormat format)
		{
			int cX = destSize.Width;
			int cY = destSize.Height;

			var src = (byte*)sourceData;
			var dest = (byte*)destData;

			var max = cY * destStride;
			int hStride = sourceStride * 2;

			int destIndex = 0;
			int srcIndex = 0;
			while (destIndex < max)
			{
				var src1 = src + srcIndex;
				var src2 = src + srcIndex + 4; // RGBA is 4 bytes
				var src3 = src + srcIndex + sourceStride;
				var src4 = src + srcIndex + 4 + sourceStride;
				var destPixel = dest + destIndex;

				for (var x = 0; x < cX; x++)
				{
					for (var i = 0; i < 4; i++)
						*(destPixel++) = (byte)((*(src1++) >> 2) + (*(src2++) >> 2) + (*(src3++) >> 2) + (*(src4++) >> 2));
					// The inner loop already moved each pointer 4 bytes; 4 more makes 8, two
					// source pixels per destination pixel.
					src1 += 4;
					src2 += 4;
					src3 += 4;
					src4 += 4;
				}

				destIndex += destStride;
				srcIndex += hStride;
			}
		}

		// one pixel from each 
		public static unsafe void ShrinkBitmapBy2Quick(void* sourceData, int sourceStride, Size sourceSize, void* destData, int destStride, Size destSize, PixelFormat format)
		{
			// Keeps the top-left pixel of each 2x2 source block: src1 advances two ints per
			// destination pixel and srcIndex two source rows per destination row, with pixels
			// copied as 4-byte ints.
			int cX = destSize.Width;
			int cY = destSize.Height;

			var src = (byte*)sourceData;
			var dest = (byte*)destData;

			int* src1;
			int* destPixel;
			var max = cY * destStride;
			int hStride = sourceStride * 2;

			int destIndex = 0;
			int srcIndex = 0;
			while (destIndex < max)
			{
				src1 = (int*)(&src[srcIndex]);
				destPixel = (int*)(&dest[destIndex]);

				var x = 0;
				while (x < cX)
				{
					*(destPixel++) = *(src1++);
					x++;
					src1++;
				}

				destIndex += destStride;
				srcIndex += hStride;
			}

		}

		// one pixel from each 
		public static unsafe void ShrinkBitmapBy4Quick(void* sourceData, int sourceStride, Size sourceSize, void* destData, int destStride, Size destSize, PixelFormat format)
		{
			// Keeps the top-left pixel of each 4x4 source block: src1 advances 1 + 3 = 4 ints per
			// destination pixel and srcIndex four source rows per destination row.
			int cX = destSize.Width;
			int cY = destSize.Height;

			var src = (byte*)sourceData;
			var dest = (byte*)destData;

			int* src1;
			int* destPixel;
			var max = cY * destStride;
			int hStride = sourceStride * 4;

			int destIndex = 0;
			int srcIndex = 0;
			while (destIndex < max)
			{
				src1 = (int*)(&src[srcIndex]);
				destPixel = (int*)(&dest[destIndex]);

				int x = 0;
				while (x < cX)
				{
					*(destPixel++) = *(src1++);
					x++;
					src1 += 3;
				}

				destIndex += destStride;
				srcIndex += hStride;
			}

		}
	}
}

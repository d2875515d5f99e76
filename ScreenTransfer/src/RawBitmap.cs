/*
 * Holds a pixel buffer as a pointer with width, height, stride and format, either owning unmanaged
 * memory from Marshal.AllocHGlobal or wrapping memory owned elsewhere, such as a locked Bitmap.
 * The allocated flag records ownership: Dispose, also run by the finalizer, frees only owned
 * memory and then clears the pointer, so later calls free nothing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ScreenTransfer
{
	public class RawBitmap
	{
		#region Constructors
		public RawBitmap(int w, int h, PixelFormat f)
		{
			width = w;
			height = h;
			size = new Size(width, height);
			// Rows are packed with no padding, so stride is width times bytes per pixel.
			stride = width * BitmapTools.GetBytesPerPixel(f);
			format = f;
			scan0 = Marshal.AllocHGlobal(stride * height);
			allocated = true;
		}

		/// <summary>
		/// Wraps s0 without copying; this object never frees it, so it must stay valid while the
		/// wrapper is used.
		/// </summary>
		public RawBitmap(int w, int h, int s, PixelFormat f, IntPtr s0)
		{
			width = w;
			height = h;
			size = new Size(width, height);
			stride = s;
			format = f;
			scan0 = s0;
			allocated = false;
		}

		public RawBitmap(Bitmap bmp)
		{
			CopyBitmap(bmp);
		}

		unsafe private void CopyBitmap(Bitmap bmp)
		{
			var scan0 = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, bmp.PixelFormat);

			width = scan0.Width;
			height = scan0.Height;
			size = new Size(width, height);
			stride = scan0.Stride;
			format = scan0.PixelFormat;
			// The copy keeps the bitmap's own stride, including any row padding.
			this.scan0 = Marshal.AllocHGlobal(stride * height);

			Common.MemCpy.Invoke(this.scan0.ToPointer(), scan0.Scan0.ToPointer(), stride * height);

			bmp.UnlockBits(scan0);

			allocated = true;
		}

		~RawBitmap()
		{
			Dispose();
		}

		public void Dispose()
		{
			if (allocated && scan0 != IntPtr.Zero)
				Marshal.FreeHGlobal(scan0);

			scan0 = IntPtr.Zero;
		}

		unsafe public Bitmap ToBitmap()
		{
			Bitmap bmp = new Bitmap(width, height, format);
			var bmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, bmp.PixelFormat);

			// The new Bitmap may pad rows differently, so rows are copied one by one using the
			// shorter of the two row lengths.
			int rowBytes = Math.Min(Math.Abs(stride), Math.Abs(bmpData.Stride));
			for (int y = 0; y < height; y++)
				Common.MemCpy.Invoke((byte*)bmpData.Scan0.ToPointer() + y * bmpData.Stride, (byte*)scan0.ToPointer() + y * stride, rowBytes);

			bmp.UnlockBits(bmpData);

			return bmp;
		}
		#endregion

		#region Properties
		public PixelFormat PixelFormat { get { return format; } }
		public IntPtr Scan0 { get { return scan0; } }
		public int Stride { get { return stride; } }
		public int Width { get { return width; } }
		public int Height { get { return height; } }
		public Size Size { get { return size; } }
		#endregion

		#region Members
		private Size size;
		private int stride;
		private int width, height;
		private IntPtr scan0;
		private PixelFormat format;

		private bool allocated;
		#endregion
	}
}

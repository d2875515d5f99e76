using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Threading;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Diagnostics;
using Input;

namespace ScreenTransfer
{
	public class ScreenView : Panel
	{
		#region ScreenView private members

		private bool                mCanInvoke;
		private List<Input.INPUT>     mListInputs;
		private Point               mPrevPoint;
		private DateTime            mPrevMoveTime;
		private bool                mCapture;
		private ImageList imageList;
		private System.ComponentModel.IContainer components;
		private bool mTrace = false;
		#endregion

		#region Direct3D member variables

		private bool				mD3DBadFail;
		private object				syncDrawSurface;
		private bool				mResetDevice;
		private Device				mDevice;		
		private Surface				mBuffer;
		/// <summary>
		/// Back buffer is sized to the whole primary display, not the panel, so one device can
		/// present into the panel at any size up to that display without a reset.
		/// </summary>
		private PresentParameters	mPresentParams;
		private object				syncDevice;
		private Size				mOldViewSize;
		private Size				mOldImageSize;
		private Size				mImageSize;
		private Rectangle			mRectRender;

		private PictureBox			mPicBuffer;
		private Label				mErrorLabel;
		private DateTime			prevPicBoxDraw;

		/// <summary>
		/// The buffer that we transfer our screenshots to for rendering
		/// </summary>
		private RawBitmap mImage = null;
		#endregion

		#region Constructor and Init

		public ScreenView()
		{
			Logging.LogInformation("Screen_Client", "Screen view object initializing");

			// Reset the screensaver
			if(ScreenSaver.IsScreenSaverActive())
			{
				ScreenSaver.KillScreenSaver();
			}

			//make the render glitch out less
			ResizeRedraw = true;

			//sync the render pause state to the inits so no blank checkerboard is drawn at first
			pauseRender = true;

			mCanInvoke = true;
			mListInputs = new List<INPUT>();

			Logging.LogInformation("Screen_Client", "Hook window events");

			LostFocus += new EventHandler(ScreenView_LostFocus);
			KeyDown += new KeyEventHandler(ScreenView_KeyDown);
			KeyUp += new KeyEventHandler(ScreenView_KeyUp);
			MouseClick += new MouseEventHandler(ScreenView_MouseClick);
			MouseMove += new MouseEventHandler(ScreenView_MouseMove);
			MouseDown += new MouseEventHandler(ScreenView_MouseDown);
			MouseUp += new MouseEventHandler(ScreenView_MouseUp);
			MouseWheel += new MouseEventHandler(ScreenView_MouseWheel);

			syncDrawSurface		= new object();
			mOldImageSize		= new Size(0, 0);
			mOldViewSize		= new Size(0, 0);
			mRectRender			= new Rectangle(0, 0, 0, 0);
			syncDevice			= new object();
			mImage				= null;
			mTrace				= false;
			mCapture			= false;
			mPrevMoveTime		= DateTime.Now;
			mPrevPoint			= new Point(0, 0);

			BackColor = Color.Black;

			Logging.LogInformation("Screen_Client", "Initialize form controls");

			InitializeComponent();

			mBuffer				= null;
			mD3DBadFail			= false;
			mDevice				= null;

			InitDirect3D();
			
			Logging.LogInformation("Screen_Client", "Create bitmap for cursor");

			// Create bitmap object for the arrow
			CursorBitmap = new RawBitmap(new Bitmap(imageList.Images[0]));
		}

		private void InitDirect3D()
		{
			Logging.LogInformation("Screen_Client", "Initialize Direct3D");

			mBuffer				= null;
			mPicBuffer			= null;
			mErrorLabel			= null;

			Rectangle primaryScreenBounds = User32.GetPrimaryDisplayRect();
			
			mPresentParams						= new PresentParameters();
			mPresentParams.BackBufferFormat		= Format.X8R8G8B8;
			mPresentParams.Windowed				= true;
			mPresentParams.DeviceWindow			= this;
			mPresentParams.SwapEffect			= SwapEffect.Flip;
			mPresentParams.BackBufferWidth		= primaryScreenBounds.Width;
			mPresentParams.BackBufferHeight		= primaryScreenBounds.Height;
			mPresentParams.PresentationInterval	= PresentInterval.One;
			mPresentParams.PresentFlag			= PresentFlag.Video;

			mResetDevice						= false;
			
			// Each entry pairs with the entry at the same index in deviceTypes, so both arrays
			// must keep the same length and order. They run from the fastest hardware setup down
			// to the reference rasterizer.
			CreateFlags[] initFlags = new CreateFlags[]	{ CreateFlags.HardwareVertexProcessing | CreateFlags.PureDevice | CreateFlags.MultiThreaded,
				CreateFlags.HardwareVertexProcessing | CreateFlags.MultiThreaded,
				CreateFlags.HardwareVertexProcessing,
				CreateFlags.SoftwareVertexProcessing | CreateFlags.MultiThreaded,
				CreateFlags.SoftwareVertexProcessing,
				CreateFlags.SoftwareVertexProcessing | CreateFlags.MultiThreaded,
				CreateFlags.SoftwareVertexProcessing,
				CreateFlags.SoftwareVertexProcessing | CreateFlags.MultiThreaded,
				CreateFlags.SoftwareVertexProcessing,
				CreateFlags.DisableDriverManagement | CreateFlags.MultiThreaded,
				CreateFlags.DisableDriverManagement};

			DeviceType[] deviceTypes = new DeviceType[] {DeviceType.Hardware,
				DeviceType.Hardware                    ,
				DeviceType.Hardware                    ,
				DeviceType.Hardware                    ,
				DeviceType.Hardware                    ,
				DeviceType.Software                    ,
				DeviceType.Software                    ,
				DeviceType.Reference                   ,
				DeviceType.Reference                   ,
				DeviceType.Reference                   ,
				DeviceType.Reference                   } ;

			// Each failed creation costs 200 ms of the 3000 ms budget, so at most 15 attempts are
			// made before the picture box fallback below is used.
			InitD3D(initFlags, deviceTypes, 3000);

			// If we can't initialize Direct3D - make
			// a picturebox with error message in it
			if(mD3DBadFail)
			{
				Logging.LogInformation("Screen_Client", "Could not open D3D device!");

				prevPicBoxDraw			= DateTime.MinValue;

				mPicBuffer				= new PictureBox();
				mPicBuffer.Anchor		= AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				mPicBuffer.BackColor	= Color.Black;
				mPicBuffer.Location		= new Point(0, 0);
				mPicBuffer.Name			= "mPicBuffer";
				mPicBuffer.Size			= Size;
				mPicBuffer.SizeMode		= PictureBoxSizeMode.Zoom;
				mPicBuffer.Paint		+= new PaintEventHandler(mPicBuffer_Paint);
				// The picture box covers the view: the pointer's events on it are the view's
				// (same place, same size), for the remote control.
				mPicBuffer.MouseClick	+= new MouseEventHandler(ScreenView_MouseClick);
				mPicBuffer.MouseMove	+= new MouseEventHandler(ScreenView_MouseMove);
				mPicBuffer.MouseDown	+= new MouseEventHandler(ScreenView_MouseDown);
				mPicBuffer.MouseUp		+= new MouseEventHandler(ScreenView_MouseUp);

				mErrorLabel				= new Label();
				mErrorLabel.BackColor	= Color.Black;
				mErrorLabel.ForeColor	= Color.Red;
				mErrorLabel.Location	= new Point(10, 10);
				mErrorLabel.AutoSize	= true;
				mErrorLabel.Anchor		= AnchorStyles.Top | AnchorStyles.Left;
				mErrorLabel.Font		= new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold);
				mErrorLabel.Text		= "Direct3D problem! Please update your display drivers and DirectX.";
				mErrorLabel.Visible		= false;

				Controls.Add(mPicBuffer);
				Controls.Add(mErrorLabel);

				mErrorLabel.BringToFront();
			}
			else
			{
				Logging.LogInformation("Screen_Client", "Hook D3D device events");

				mDevice.DeviceLost		+= new EventHandler(mDevice_DeviceLost);
				mDevice.DeviceResizing	+= new System.ComponentModel.CancelEventHandler(mDevice_DeviceResizing);
			}
		}

		private delegate void delegateInitDirect3D();

		/// <summary>
		/// Tries each flag and type pair in order and stops at the first device that is created.
		/// mD3DBadFail stays true only if every attempt fails before the timeout runs out.
		/// </summary>
		private void InitD3D(CreateFlags[] initFlags, DeviceType[] initTypes, int timeout)
		{
			mD3DBadFail = true;

			while (mD3DBadFail && timeout > 0 )
			{
				for (int i = 0; i < initFlags.Length; ++i)
				{
					try
					{
						mDevice = new Device( 0, initTypes[ i ], this, initFlags[ i ], new PresentParameters[] { mPresentParams });
						mD3DBadFail = false;
						break;
					}
					catch (System.Exception)
					{
						// The budget shrinks only on failures, so a success on the first pass
						// returns at once.
						timeout -= 200;
						Thread.Sleep(200);
						continue;
					}
				}
			}
		}
   
		private void DrawText(Graphics graphics, string text, Font font, Color color, Point position)
		{
			graphics.DrawString(text, font, new SolidBrush(Color.Black), position.X + 1, position.Y + 1);
			graphics.DrawString(text, font, new SolidBrush(color), position.X, position.Y);
		}

		private void mPicBuffer_Paint(object sender, PaintEventArgs e)
		{
			DrawText(e.Graphics, "Direct3D problem! Please update your display drivers and DirectX.", mErrorLabel.Font, Color.Red, new Point(10, 10));
		}

		/// <summary>
		/// Cancels the automatic reset Direct3D would do on resize. It records the new size and
		/// sets mResetDevice instead, so the reset happens later in CheckDevice under the device
		/// lock.
		/// </summary>
		private void mDevice_DeviceResizing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;

			mPresentParams.BackBufferWidth	= Size.Width;
			mPresentParams.BackBufferHeight	= Size.Height;

			mResetDevice					= true;
		}

		/// <summary>
		/// Surfaces in Pool.Default have to be released before the device can be reset. This is
		/// also called directly from ResetDevice.
		/// </summary>
		private void mDevice_DeviceLost(object sender, EventArgs e)
		{
			DisposeSurfaces();
		}

		/// <summary>
		/// Dispose all device dependant surfaces.
		/// Do not invoke any methods on items that are
		/// enclosed in the syncDrawSurface lock
		/// </summary>
		private void DisposeSurfaces()
		{
			lock(syncDrawSurface)
			{
				if (mBuffer != null) 
				{
					try
					{
						mBuffer.Dispose();
					}
					catch (Exception)
					{
						// Yeah we really don't care
						// about any errors here
					}
				}
				mBuffer						= null;
			}
		}


		/// <summary>
		/// Create the surface used for drawing
		/// </summary>
		private void CreateScreenSurface()
		{
			lock (syncDrawSurface)
			{
				Logging.LogInformation("Screen_Client", "Create offscreen plain surface");

				DisposeSurfaces();
				mBuffer	= mDevice.CreateOffscreenPlainSurface(
					mImageSize.Width,
					mImageSize.Height,
					Format.X8R8G8B8,
					Pool.Default);
			}
		}

		/// <summary>
		/// Changing the size drops both the copied image and the surface, and GetDrawSurface
		/// creates a new surface on the next render. The device lock is taken before the surface
		/// lock, the same order Render uses. Keep that order to avoid a deadlock.
		/// </summary>
		public Size ImageSize
		{
			get
			{
				return mImageSize;
			}

			set
			{
				lock (syncDevice)
				{
					lock (syncDrawSurface)
					{
						mImageSize = value;
						mImage = null;
						DisposeSurfaces();
					}
				}
			}
		}
		#endregion
		
		#region Drawing code

		/// <summary>
		/// Calculate the render target rectangle
		/// </summary>
		/// <param name="aView"></param>
		/// <param name="aImage"></param>
		/// <returns></returns>
		private Rectangle GetDrawRectangle(Size aView, Size aImage)
		{
			// Check if we can reuse the old rectangle
			if (aView == mOldViewSize &&
				aImage == mOldImageSize)
			{
				// Cached by input sizes, because it is called on every frame.
				return mRectRender;
			}
			// If not - do the calculations
			double viewAspect			= (double) aView.Width / (double) aView.Height;
			double imageAspect			= (double) aImage.Width / (double) aImage.Height;
			
			if (viewAspect > imageAspect)
			{
				mRectRender.Y			= 0;
				mRectRender.Height		= aView.Height;
				mRectRender.Width		= (int)(aView.Height * imageAspect);
				mRectRender.X			= (int)(aView.Width / 2.0 - mRectRender.Width / 2.0);
			}
			else
			{
				mRectRender.X			= 0;
				mRectRender.Width		= aView.Width;
				mRectRender.Height		= (int)(aView.Width * (1.0/imageAspect));
				mRectRender.Y			= (int)(aView.Height / 2.0 - mRectRender.Height / 2.0);
			}

			mOldViewSize				= aView;
			mOldImageSize				= aImage;

			return mRectRender;
		}

		/// <summary>
		/// Reset the D3D device - will dispose all device
		/// dependant surfaces and textures
		/// </summary>

		private delegate void ResetDelegate();

		/// <summary>
		/// Reset must run on the UI thread that owns the device window, so calls from other threads
		/// are queued with BeginInvoke and the reset runs later on the UI thread under the device lock.
		/// </summary>
		private void ResetDevice()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new ResetDelegate(ResetDeviceQueued));
				return;
			}
			lock (syncDevice)
			{
				if (!mResetDevice)
					return;

				Logging.LogInformation("Screen_Client", "Reset device!");

				mDevice_DeviceLost(null, null);
				mDevice.Reset(new PresentParameters[] { mPresentParams });
				// Cleared only after Reset returns. If Reset throws, the flag stays set and
				// CheckDevice tries again on the next frame.
				mResetDevice					= false;
			}
		}

		private void ResetDeviceQueued()
		{
			try
			{
				ResetDevice();
			}
			catch (Exception e)
			{
				Trace.WriteLine("ScreenView.Render(): Device reset failed");
				Trace.WriteLine("ScreenView.Render(): " + e.Message + ": " + e.StackTrace);
			}
		}

		/// <summary>
		/// A helper function that makes sure that
		/// no matter what, we always have a proper
		/// target to draw the input data into.
		/// 
		/// Call only within device lock
		/// </summary>
		/// <returns></returns>
		private Surface GetDrawSurface()
		{
			// The buffer variable that is sure to contain the surface
			// that we want to draw into and that we want to render
			Surface buffer			= null;

			lock(syncDrawSurface)
			{
				// Check whether we need to create a new render surface
				if (mBuffer == null)
				{
					// If our target image size is 0 no point in creating surfaces
					if (mImageSize.Height == 0 || mImageSize.Width == 0)
					{
						return null;
					}

					// Try to create the buffer
					try
					{
						CreateScreenSurface();
					}					
					catch (Exception)
					{
						Trace.WriteLine("ScreenView.Render(): Surface create failed");
						return null;
					}
				}
				
				// Whatever the case, if we have a surface
				// we want, make that the target for drawing the input
				if (mBuffer != null)
				{
					buffer = mBuffer;
				}
			}

			return buffer;
		}

		/// <summary>
		/// Check the levels of the D3D device for problems,
		/// and if ready to render but a reset is needed, do it.
		/// 
		/// Call only within device lock
		/// </summary>
		private void CheckDevice()
		{
			if (mD3DBadFail)
				return;

			lock (syncDevice)
			{
				// Check the device if it needs to
				// be reset
				try
				{
					int result			= 0;

					if (!mResetDevice)
					{
						mDevice.CheckCooperativeLevel(out result);

						if (result == unchecked((int) 0x88760869))
						{
							mResetDevice	= true;
						}
					}

					// If we are ready to render, reset will be anytime after this check
				}
				catch (Exception e)
				{
					Trace.WriteLine("ScreenView.Render(): CheckCooperativeLevel failed.");
					Trace.WriteLine("ScreenView.Render(): "+e.Message+": "+e.StackTrace);
				}

				// Check whether the device needs to be reset
				try
				{
					if (mResetDevice)
					{
						ResetDevice();
					}
				}
				catch (Exception e)
				{	
					// We'll get here too often
					
					// One of the likely reasons for this
					// to happen:
					//
					// The resize event will call reset a couple
					// of times (20-30 times). One of them will
					// not go through. This is considered normal
					Trace.WriteLine("ScreenView.Render(): Device reset failed");
					Trace.WriteLine("ScreenView.Render(): " + e.Message + ": " + e.StackTrace);
				}
			}
		}

		/// <summary>
		/// Update the image fed to render
		/// </summary>
		/// <param name="bmp">The bitmap to draw. This can be null</param>
		public void Render(RawBitmap bmp)
		{
			if (pauseRender) return;

			// Check the D3D device
			if (mD3DBadFail)
			{
				RenderPictureBox(bmp);
				return;
			}

			CheckDevice();

			// If the given bitmap is null, clear the screen
			// and the working picture.
			if (bmp == null)
			{
				mImage = null;
				RenderSurface(null);
				return;
			}

			Surface buffer = null;

			try
			{
				lock (syncDevice)
				{
					lock (syncDrawSurface)
					{
						// Double check we are ready to draw
						buffer = GetDrawSurface();
						//copy the rendered image to our local image
						if (mImage == null || mImage.Size != bmp.Size)
							mImage = new RawBitmap(bmp.Width, bmp.Height, bmp.PixelFormat);

						//Only copy again if the new image is different to our original image
						//(currently used when updating the mouse pointer position/gif status)
						if (mImage != bmp)
							BitmapTools.CopyBitmap(bmp, mImage);

						// Call the copy method
						CopyBitmapToSurface(bmp, buffer);

						// Draw the result
						RenderSurface(buffer);
					}
				}
			}
			catch (DeviceLostException)
			{
				Trace.WriteLine("ScreenView.Render(): Device lost at viewport update");
				return;
			}
			catch (DeviceNotResetException)
			{
				Trace.WriteLine("ScreenView.Render(): Device is not reset");
				return;
			}
			catch (Exception e)
			{
				Trace.WriteLine("ScreenView.Render(): "+e.Message);
				return;
			}
		}

		/// <summary>
		/// Copy the bitmap to the supplied surface
		/// </summary>
		/// <param name="bmp"></param>
		/// <param name="buffer"></param>
		unsafe private void CopyBitmapToSurface(RawBitmap bmp, Surface buffer)
		{
			lock (buffer)
			{
				GraphicsStream pBits = null;
				int pitch = 0;

				try
				{
					// Discard tells the driver the whole old content may be thrown away, since
					// every row is overwritten.
					pBits = buffer.LockRectangle(LockFlags.Discard, out pitch);
				}
				catch (Exception)
				{
					Trace.WriteLine("ScreenView.Render(): Surface lock failed");
					return;
				}

				IntPtr destPtr = pBits.InternalData;

				// If the surface is lost
				if (destPtr == IntPtr.Zero)
				{
					Trace.WriteLine("ScreenView.Render(): Surface has been lost");
					return;
				}

				try
				{
					byte* pixelPtrDest = (byte*) destPtr.ToPointer();
					byte* pixelPtrSrc = (byte*) bmp.Scan0.ToPointer();
					
					// Copy data
					for (int y = 0; y < bmp.Height; y++)
					{
						Common.MemCpy(&pixelPtrDest[y * pitch], &pixelPtrSrc[y * bmp.Stride], bmp.Width*4);
					}
				}				
				catch (Exception)
				{
					Trace.WriteLine("ScreenView.Render(): Render data copy failed");
					return;
				}
				buffer.UnlockRectangle();
			}
		}
		
		/// <summary>
		/// Stretch render the target surface
		/// </summary>
		/// <param name="buffer"></param>
		private void RenderSurface(Surface buffer)
		{
			if (pauseRender) return;

			lock (syncDevice)
			{
				try
				{
					if(ScreenSaver.IsScreenSaverActive())
					{
						ScreenSaver.KillScreenSaver();
					}
					
					ScreenSaver.SetThreadExecutionState(ScreenSaver.EXECUTION_STATE.ES_DISPLAY_REQUIRED | ScreenSaver.EXECUTION_STATE.ES_SYSTEM_REQUIRED);

					// If we don't have any image to draw, clear the screen
					// with black
					if (buffer == null)
					{
						// With no surface, the back buffer is still cleared and presented, so
						// stale content is not left on screen.
						mDevice.BeginScene();
						mDevice.Clear(ClearFlags.Target, Color.Black, 0, 0);
						mDevice.EndScene();
						mDevice.Present();
						return;
					}

					// Lock the buffer while we are drawing
					lock (buffer)
					{
						// The target rectangle
						Rectangle dest;
						// The source rectangle is mImageSize
						Rectangle src = new Rectangle(0, 0,
							buffer.Description.Width, 
							buffer.Description.Height);
						
						// Start drawing the result
						mDevice.BeginScene();

						// Clear the old stuff from the back buffer
						mDevice.Clear(ClearFlags.Target, Color.Black, 0f, 0);
						
						// Get the back buffer to draw into
						Surface backBuffer = mDevice.GetBackBuffer(0, 0, BackBufferType.Mono);

						// Calculate the destination rectangle
						dest = GetDrawRectangle(
							new Size(backBuffer.Description.Width, backBuffer.Description.Height),
							new Size(src.Width, src.Height));

						// Stretch render into the back buffer
						mDevice.StretchRectangle(buffer, src, backBuffer, dest, TextureFilter.Linear);
						
						// End the drawing operation
						mDevice.EndScene();

						// Present the result on screen
						mDevice.Present();

						// Dispose of the old back buffer
						backBuffer.Dispose();
					}
				}
				catch (DeviceLostException)
				{
					Trace.WriteLine("ScreenView.Render(): Device lost at viewport update");
					// Just to be sure
					mResetDevice = true;
					return;
				}
				catch (DeviceNotResetException)
				{
					Trace.WriteLine("ScreenView.Render(): Device is not reset");
					mResetDevice = true;
					return;
				}
				catch (Exception e)
				{
					Trace.WriteLine("ScreenView.Render(): "+e.Message);
					mResetDevice = true;
					return;
				}
			}
		}

		/// <summary>
		/// Fallback path for when Direct3D could not start. It shows at most one frame per second,
		/// because each update builds a new Bitmap.
		/// </summary>
		private void RenderPictureBox(RawBitmap bmp)
		{
			if (mPicBuffer == null)
				return;

			DateTime now = DateTime.Now;

			// Limit updates for the picturebox
			if ((now - prevPicBoxDraw).TotalMilliseconds < 1000)
				return;
			prevPicBoxDraw		= now;

			mPicBuffer.Image	= bmp == null ? null : bmp.ToBitmap();
			mPicBuffer.Refresh();
			mPicBuffer.Invalidate();
		}

		/// <summary>
		/// Paint event
		/// 
		/// Render() should be always called when updating
		/// the scene, this is just a safeguard.
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			if (!Monitor.TryEnter(syncDevice))
				return;
			try
			{
				if (mD3DBadFail)
				{
					base.OnPaint(pe);
					return;
				}

				// Check for readyness
				if (mDevice == null)
					return;
			}
			catch (Exception) { }
			finally
			{
				Monitor.Exit(syncDevice);
			}

			try
			{
				// Render the image to the device
				Render(mImage);
			}
			catch (Exception) { }
		}

		#endregion

		#region Misc

		/// <summary>
		/// This is hardcoded for testing purposes. This value
		/// will always be returned, and it cannot be set.
		/// 
		/// If needed, this can be redone later, unless it is
		/// not needed at all :)
		/// </summary>
		public PictureBoxSizeMode SizeMode
		{
			get
			{
				return PictureBoxSizeMode.Zoom;
			}
			set
			{
				// This does not change the picturebox size mode,
				// it is hardcoded.
				return;
			}
		}

		/// <summary>
		/// Make sure that there is no warnings etc. on form
		/// </summary>
		/// <param name="pevent"></param>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{}

		#endregion

		#region Property Members - CanInvoke

		/// <summary>
		/// Makes CanInvoke return false and raises OnScreenViewDisposing so owners can stop calling
		/// in.
		/// </summary>
		public void GetOut()
		{
			mCanInvoke = false;

			if (OnScreenViewDisposing != null)
			{
				OnScreenViewDisposing();
			}
		}

		protected override void Dispose(bool disposing)
		{
			Logging.LogInformation("Screen_Client", "Disposing...");

			// Unhook window events
			Logging.LogInformation("Screen_Client", "Unhook window events");

			LostFocus		-= new EventHandler(ScreenView_LostFocus);
			KeyDown			-= new KeyEventHandler(ScreenView_KeyDown);
			KeyUp			-= new KeyEventHandler(ScreenView_KeyUp);
			MouseClick		-= new MouseEventHandler(ScreenView_MouseClick);
			MouseMove		-= new MouseEventHandler(ScreenView_MouseMove);
			MouseDown		-= new MouseEventHandler(ScreenView_MouseDown);
			MouseUp			-= new MouseEventHandler(ScreenView_MouseUp);
			MouseWheel		-= new MouseEventHandler(ScreenView_MouseWheel);
			
			// Inform the client program so it can shut down
			Logging.LogInformation("Screen_Client", "Inform screentransfer client of disposal");

			GetOut();
						
			// Dispose inherited objects etc.
			if (components != null)
			{
				Logging.LogInformation("Screen_Client", "Dispose form components");

				components.Dispose();
				components = null;
			}

			Logging.LogInformation("Screen_Client", "Dispose cursor bitmap");

			// Dispose cursor bitmap
			CursorBitmap.Dispose();
			CursorBitmap = null;

			// Dispose d3d device
			if (mDevice != null)
			{
				Logging.LogInformation("Screen_Client", "Unhook device events");

				// Unhook device events
				mDevice.DeviceLost			-= new EventHandler(mDevice_DeviceLost);
				mDevice.DeviceResizing		-= new System.ComponentModel.CancelEventHandler(mDevice_DeviceResizing);
				
				Logging.LogInformation("Screen_Client", "Dispose D3D device");

				mDevice.Dispose();
				mDevice = null;
			}

			//Enable screensaver system
			// Set the thread status flags - basically clear
			ScreenSaver.SetThreadExecutionState(ScreenSaver.EXECUTION_STATE.ES_CONTINUOUS);

			Logging.LogInformation("Screen_Client", "Call base.Dispose("+disposing+")");

			base.Dispose(disposing);
		}
		
		public bool CanInvoke
		{
			get
			{
				return mCanInvoke;
			}
		}
		
		#endregion
		
		#region Delegate - Method - KeyPressed

		public delegate void delegateScreenViewDisposing();

		public event delegateScreenViewDisposing OnScreenViewDisposing;
		
		/// <summary>
		/// Returning true for every key sends arrows, Tab and the like to KeyDown instead of
		/// letting them move focus, so they can be forwarded.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			// At least arrow keys useful here
			return true;
		}

		#endregion

		#region Event listener - ScreenView - LostFocus

		private void ScreenView_LostFocus(object sender, EventArgs e)
		{
			// Custom events are encoded as type 3 + msg, so losing focus queues type 4. Types 0
			// and 1 are mouse and keyboard.
			HandleCustomEvent(0x0001);
		}

		#endregion

		#region Input device methods
		
		#region Typedefs

		public delegate void delegateKeyPressed(KeyEventArgs e);

		public event delegateKeyPressed KeyPressed;
		#endregion
		
		#region Public members - CaptureMouse - DisplayMouseMarker - GetInputs

		public bool CaptureInputs
		{
			get
			{
				return mCapture;
			}
			// When capture changes, GetInputs is called and its result is not used, so everything
			// queued before the change is dropped.
			set
			{
				if (mCapture != value)
				{
					GetInputs();
				}

				mCapture			= value;
			}
		}
		
		public bool DebugTrace
		{
			get
			{
				return mTrace;
			}
			set
			{
				mTrace				= value;
			}
		}

		/// <summary>
		/// Drains the queue: it returns all pending events in arrival order and empties the list.
		/// Returns an empty array when nothing is queued.
		/// </summary>
		public INPUT[] GetInputs()
		{
			lock (mListInputs)
			{
				Monitor.Enter(mListInputs);

				try
				{
					INPUT[] mi			= new INPUT[mListInputs.Count];

					mListInputs.CopyTo(mi);
					mListInputs.Clear();

					return mi;
				}
				finally
				{
					Monitor.Exit(mListInputs);
				}
			}
		}
		#endregion
		
		#region Private members - CheckIfPointOutOfImage - CalcMousePosition - MouseOutOfImage - HandleMouseEvent - HandleKeyboardEvent


		/// <summary>
		/// Maps a panel point to image coordinates normalized to [0, 1), taking the letterbox bars
		/// into account. Example: panel 1000x500 and image 800x600 give multiplier 0.8333 and side
		/// bars of 166.7 px. Point (500,250) maps to image (400,300), which normalizes to (0.5,
		/// 0.5).
		/// </summary>
		private PointF CalcMousePosition(Point aPoint)
		{
			// A zero size would divide by zero, so those cases return the top left corner.
			if (Width == 0 || Height == 0 ||
				mImageSize.Width == 0 || mImageSize.Height == 0)
			{
				return new PointF(0, 0);
			}

			double imageAspect = (double) mImageSize.Width / (double) mImageSize.Height;
			double ourAspect = (double) Width / (double) Height;

			// Start from the point
			double x = aPoint.X;
			double y = aPoint.Y;

			if (imageAspect > ourAspect)
			{
				//What part of original image is overlapping with our client area
				double actualWidth = (double)mImageSize.Width / (double)Width;

				x *= actualWidth;

				// Padding part
				double aspectMultiplier = (double)Width / (double)mImageSize.Width;

				double yAspect = aspectMultiplier * mImageSize.Height;

				double yOut = Height - yAspect;
				yOut = yOut / 2.0;
				y = y - yOut;

				// Usable part
				y /= aspectMultiplier;

			}
			else
			{
				//What part of original image is overlapping with our client area
				double actualHeight = (double)mImageSize.Height / (double)Height;

				y *= actualHeight;

				// Padding part
				double aspectMultiplier = (double)Height / (double)mImageSize.Height;

				double xAspect = aspectMultiplier * mImageSize.Width;

				double xOut = Width - xAspect;
				xOut = xOut / 2.0;
				x = x - xOut;

				// Usable part
				x /= aspectMultiplier;
			}

			// Limit points
			x = Math.Min(Math.Max(x, 0.0), (double)(mImageSize.Width - 1));
			y = Math.Min(Math.Max(y, 0.0), (double)(mImageSize.Height - 1));
						
			// Normalize an return the point
			x /= mImageSize.Width;
			y /= mImageSize.Height;

			return new PointF((float) x, (float) y);
		}

		private bool MouseOutOfImage(Point mouseLocation)
		{
			if (!mCapture)
			{
				return true;
			}

			Size clientSize = Size;

			if (mouseLocation.X >= 0 && mouseLocation.X < clientSize.Width &&
				mouseLocation.Y >= 0 && mouseLocation.Y < clientSize.Height)
			{
				return false;
			}
			return true;
		}

		private void HandleMouseEvent(int msg, MouseEventArgs e, int data)
		{
			if (!mCapture)
			{
				return;
			}

			lock (mListInputs)
			{
				Monitor.Enter(mListInputs);

				try
				{
					INPUT mi			= new INPUT();
					PointF	pos			= CalcMousePosition(e.Location);

					mi.type				= 0;
					// Scales the normalized position to the int range used for absolute
					// coordinates. For example, 0.5 becomes about 1073741823.
					mi.mi.dx			= (int) (pos.X * 2147483647f);
					mi.mi.dy			= (int) (pos.Y * 2147483647f);
					mi.mi.dwFlags		= msg | 0x8000;	// MOUSEEVENTF_ABSOLUTE
					mi.mi.dwExtraInfo	= 21069;
					mi.mi.time			= 0;
					// For wheel events this holds the delta. For X buttons it holds 1 or 2 to name
					// the button. Otherwise it is 0.
					mi.mi.mouseData		= data;

					mListInputs.Add(mi);
				}
				finally
				{
					Monitor.Exit(mListInputs);
				}
			}
		}

		private void HandleCustomEvent(int msg)
		{
			try
			{
				// Add only if capturing has been successful
				if (!mCapture)
				{
					return;
				}

				lock (mListInputs)
				{
					Monitor.Enter(mListInputs);

					try
					{
						INPUT mi			= new INPUT();

						mi.type				= 3 + msg;
						
						mListInputs.Add(mi);
					}
					finally
					{
						Monitor.Exit(mListInputs);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.WriteLine(exception.ToString());
			}
		}

		
		private void HandleKeyboardEvent(int msg, KeyEventArgs e)
		{
			if (!mCapture)
			{
				return;
			}

			lock(mListInputs)
			{
				Monitor.Enter(mListInputs);

				try
				{
					INPUT mi		= new INPUT();

					mi.type			= 1;
					mi.ki.wVk		= (ushort) e.KeyValue;
					mi.ki.wScan		= 0;
					mi.ki.time		= 0;
					mi.ki.dwExtraInfo	= 0;
					// 0 means key down and 0x0002 means key up, as passed by the KeyDown and KeyUp
					// handlers.
					mi.ki.dwFlags	= msg;

					mListInputs.Add(mi);
				}
				finally
				{
					Monitor.Exit(mListInputs);
				}
			}
		}
		#endregion
		
		#region Event listener - ScreenView (also UI) - Click - MouseWheel - MouseUp - MouseDown - MouseMove - KeyUp - KeyDown

		/// <summary>
		/// Clicking takes focus so the following key events reach this panel.
		/// </summary>
		private void ScreenView_MouseClick(object sender, MouseEventArgs e)
		{
			if (!Focused)
			{
				Focus();
			}
		}

		private void ScreenView_MouseWheel(object sender, MouseEventArgs e)
		{
			// Handle this separately
			HandleMouseEvent(0x0800, e, e.Delta);
		}

		private void ScreenView_MouseUp(object sender, MouseEventArgs e)
		{
			int	xButton		= 0;
			int msg;
			switch(e.Button)
			{
			case MouseButtons.Left:
				msg			= 0x0004;// MOUSEEVENTF_LEFTUP
				break;
			case MouseButtons.Right:
				msg			= 0x0010;// MOUSEEVENTF_RIGHTUP
				break;
			case MouseButtons.Middle:
				msg			= 0x0040;// MOUSEEVENTF_MIDDLEUP
				break;
			case MouseButtons.XButton1:
				xButton		= 1;
				msg			= 0x0100;// MOUSEEVENTF_XUP
				break;
			case MouseButtons.XButton2:
				xButton		= 2;
				msg			= 0x0100;// MOUSEEVENTF_XUP
				break;
			default:
				return;
			}

			HandleMouseEvent(msg, e, xButton);
		}

		private void ScreenView_MouseDown(object sender, MouseEventArgs e)
		{
			int	xButton		= 0;
			int msg;
			switch(e.Button)
			{
			case MouseButtons.Left:
				msg			= 0x0002;// MOUSEEVENTF_LEFTDOWN
				break;
			case MouseButtons.Right:
				msg			= 0x0008;// MOUSEEVENTF_RIGHTDOWN
				break;
			case MouseButtons.Middle:
				msg			= 0x0020;// MOUSEEVENTF_MIDDLEDOWN
				break;
			case MouseButtons.XButton1:
				xButton		= 1;
				msg			= 0x0080;// MOUSEEVENTF_XDOWN
				break;
			case MouseButtons.XButton2:
				xButton		= 2;
				msg			= 0x0080;// MOUSEEVENTF_XDOWN
				break;
			default:
				return;
			}

			HandleMouseEvent(msg, e, xButton);
		}

		private void ScreenView_MouseMove(object sender, MouseEventArgs e)
		{
			// Moves are dropped when capture is off or the pointer is outside the panel.
			if (MouseOutOfImage(e.Location))
			{
				return;
			}

			DateTime now			= DateTime.Now;

			if (e.Location != mPrevPoint)
			{
				// Moves are limited to one every 50 ms and only when the point changed, which
				// keeps the queue from filling with small moves.
				if ((now - mPrevMoveTime).TotalMilliseconds > 50)
				{
					// Save current values
					mPrevMoveTime	= now;
					mPrevPoint		= e.Location;
					
					HandleMouseEvent(0x0001, e, 0);	// MOUSEEVENTF_MOVE
				}
			}
		}

		private void ScreenView_KeyUp(object sender, KeyEventArgs e)
		{
			HandleKeyboardEvent(0x0002, e);
		}

		private void ScreenView_KeyDown(object sender, KeyEventArgs e)
		{
			if(mTrace)
				Trace.WriteLine(e.KeyValue.ToString());

			HandleKeyboardEvent(0x0000, e);

			if (KeyPressed != null)
			{
				KeyPressed(e);
			}
		}
		#endregion

		#region Initialize form with WFD

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScreenView));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "mouse.png");
            this.SizeChanged += new System.EventHandler(this.ScreenView_SizeChanged);
            this.ResumeLayout(false);

		}
		#endregion
		#endregion

		//to stop rendering when started to save CPU usage
		bool pauseRender;
		/// <summary>
		/// Created in the constructor from the first imageList image and disposed in Dispose.
		/// </summary>
		public RawBitmap CursorBitmap;

		/// <summary>
		/// Update the paused state of the render pipeline
		/// </summary>
		private void ScreenView_SizeChanged(object sender, EventArgs e)
		{
			// Rendering stays paused from construction until the panel has a non-empty size.
			// Minimizing to zero size pauses it again.
			pauseRender = Size.IsEmpty;
		}
	}
}

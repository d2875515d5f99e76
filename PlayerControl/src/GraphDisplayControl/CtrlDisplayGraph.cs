using System;
using System.Drawing;
using System.Windows.Forms;
using NCommon;

namespace GraphDisplayControl
{
	/// <summary>
	/// Arguments of the graph display's events: the part that raised it, the kind of event and a
	/// position in milliseconds.
	/// </summary>
	public class MyEventArgs : EventArgs
	{
		EventTypeDisplayGraph _myEventType;
		DGControlType _lControl;
		long _lParameter;

		public MyEventArgs(DGControlType localControl, EventTypeDisplayGraph type, long parameter)
		{
			_myEventType = type;
			_lControl = localControl;
			_lParameter = parameter;
		}

		public EventTypeDisplayGraph Event
		{
			get { return _myEventType; }
			set { _myEventType = value; }
		}

		public DGControlType Control
		{
			get { return _lControl; }
			set { _lControl = value; }
		}

		public long Parameter
		{
			get { return _lParameter; }
			set { _lParameter = value; }
		}
	}

	/// <summary>
	/// Audio graph of the program track (upper half) and the student track (lower half), one bar
	/// per level sample, with a line at the current position. A click asks for the position under
	/// the pointer.
	/// </summary>
	public class CtrlDisplayGraph : System.Windows.Forms.UserControl
	{
		private TGraphData _program;
		private TGraphData _student;
		private long _lPosition;
		private Label CurrentTimeLabel;

		public CtrlDisplayGraph()
		{
			CurrentTimeLabel = new Label();
			CurrentTimeLabel.BackColor = Color.Transparent;
			CurrentTimeLabel.Location = new Point(264, 8);
			CurrentTimeLabel.Name = "CurrentTimeLabel";
			CurrentTimeLabel.Size = new Size(48, 16);
			CurrentTimeLabel.TextAlign = ContentAlignment.MiddleRight;
			this.Controls.Add(CurrentTimeLabel);
			this.Name = "CtrlDisplayGraph";
			this.Size = new Size(325, 123);
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		public event DisplayGraphEventHandler EventDisplayGraph;

		/// <summary>
		/// GraphDataProgram and GraphDataStudent take a TGraphData, BackgroundImage an Image.
		/// </summary>
		public void SetControlProperty(DGControlProperty property, object data)
		{
			switch (property)
			{
				case DGControlProperty.GraphDataProgram:
					_program = (TGraphData)data;
					break;
				case DGControlProperty.GraphDataStudent:
					_student = (TGraphData)data;
					break;
				case DGControlProperty.BackgroundImage:
					this.BackgroundImage = (Image)data;
					break;
			}
			Invalidate();
		}

		/// <summary>
		/// CurrentPositionGraph takes the position in milliseconds.
		/// </summary>
		public void SetControlProperty(DGControlProperty property, long data)
		{
			if (property == DGControlProperty.CurrentPositionGraph)
			{
				_lPosition = data;
				Invalidate();
			}
		}

		public void SetControlProperty(DGControlProperty property, string text)
		{
			if (property == DGControlProperty.CurrentTime)
				CurrentTimeLabel.Text = text;
		}

		/// <summary>
		/// The graph spans the longer of the two tracks; a track's samples together cover its
		/// iPeriod milliseconds (the length the host checks).
		/// </summary>
		private long spanMilliseconds()
		{
			long program = (_program.iData == null) ? 0 : _program.iPeriod;
			long student = (_student.iData == null) ? 0 : _student.iPeriod;
			return Math.Max(program, student);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			long span = spanMilliseconds();
			if (span <= 0)
				return;
			int half = Height / 2;
			drawTrack(e.Graphics, _program, span, half, true);
			drawTrack(e.Graphics, _student, span, half, false);
			int x = (int)(_lPosition * Width / span);
			e.Graphics.DrawLine(Pens.Red, x, 0, x, Height);
		}

		/// <summary>
		/// Levels are bytes; 255 fills the half height. Program bars grow up from the middle,
		/// student bars down.
		/// </summary>
		private void drawTrack(Graphics g, TGraphData track, long span, int half, bool upper)
		{
			if (track.iData == null)
				return;
			for (int i = 0; i < track.iData.Length; i++)
			{
				int x = (int)(i * track.iPeriod / track.iData.Length * Width / span);
				int h = track.iData[i] * half / 255;
				if (upper)
					g.DrawLine(Pens.DarkGreen, x, half - h, x, half);
				else
					g.DrawLine(Pens.DarkBlue, x, half, x, half + h);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			long span = spanMilliseconds();
			if (e.Button != MouseButtons.Left || span <= 0 || Width <= 0)
				return;
			long position = Math.Max(0, Math.Min(span, e.X * span / Width));
			if (EventDisplayGraph != null)
				EventDisplayGraph(this, new MyEventArgs(DGControlType.CurrentPositionSlider, EventTypeDisplayGraph.NewPosition, position));
		}
	}
}

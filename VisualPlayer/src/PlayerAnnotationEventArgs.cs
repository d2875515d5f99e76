using System;
using NCommon;
namespace VisualPlayer
{
	/// <summary>
	/// Represents a annotation eventargs for annotation switching related operations.
	/// </summary>
	public class PlayerAnnotationEventArgs : EventArgs
	{
		#region private fields
		private TAnnotationCallType type;
		private IPlayerAnnotation annotation;
		// Video files are opened by default.
		private bool openVideoFiles = true;
		#endregion
		/// <summary>
		/// Arguments are stored as given with no null check, so Annotation may be null.
		/// </summary>
		public PlayerAnnotationEventArgs(TAnnotationCallType typeParameter, IPlayerAnnotation annotationParameter)
		{
			this.type = typeParameter;
			this.annotation = annotationParameter;
		}

		#region public properties
		/// <summary>
		/// Public setters let any code holding this instance change the call type or annotation
		/// after construction.
		/// </summary>
		public TAnnotationCallType Event
		{
			get { return type; }
			set { type = value; }
		}
		public IPlayerAnnotation Annotation
		{
			get { return annotation; }
			set { annotation = value; }
		}
		/// <summary>
		/// Whether video files are to be opened: true (the default) opens them.
		/// </summary>
		public bool ShowVideo
		{
			get { return openVideoFiles; }
			set { openVideoFiles = value; }
		}
		#endregion
	}
}

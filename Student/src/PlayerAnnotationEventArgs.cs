/*
 * Event argument carrying an annotation call type and the IPlayerAnnotation it refers to, both set
 * at construction. ShowVideo is a separate writable flag that the constructor leaves alone, so it
 * reads true unless a handler or the raiser sets it false.
 */
using System;
using NCommon;

namespace StudentApplication
{
	public class PlayerAnnotationEventArgs : EventArgs
	{
		private TAnnotationCallType			type;
		private IPlayerAnnotation			annotation;
		  
		//Videodateien standartmaeßig öffnen
		private bool						openVideoFiles = true;

		public PlayerAnnotationEventArgs(TAnnotationCallType typeParameter, IPlayerAnnotation annotationParameter)
		{
			type = typeParameter;
			annotation = annotationParameter;
		}

		public TAnnotationCallType Event
		{
			get
			{
				return type;	
			}
			set
			{
				type = value;
			}
		}
		public IPlayerAnnotation Annotation
		{
			get
			{
				return annotation;
			}
			set
			{
				annotation = value;
			}
		}

		//Zeigt an, ob Videodateien geoeffnet werden sollen
		//true = oeffne Videodateien
		//false = oeffne Videodateien nicht
		public bool ShowVideo
		{
			set
			{
				openVideoFiles = value;
			}
			get
			{
				return openVideoFiles;
			}
		}
	}
}

// Names of four utilities that SYNEVELMultimediaClient drives and that the commit does not hold:
// ThumbCapture (thumbnails and snapshots), MarkerTool, WorkstationUtil and Streamer. Only the
// types and members the client names are declared, so that it builds; the classes are abstract
// and nothing creates them. InitUtility leaves their fields null, so every call that goes to one
// of them answers as a utility that is not available (2).
using System.Collections;
using System.Drawing;

using SYNEVELCommon;

namespace ThumbCapture
{
	public delegate void ThumbCaptureDataCallback(object aClassroom, object aUser, object aData);
	public delegate void ThumbnailReceivedCallback(object aClassroom, object aUser, Bitmap aThumb);
	public delegate void SnapshotReceivedCallback(object aClassroom, object aUser, Bitmap aSnap);

	public abstract class Capture
	{
		public abstract event ThumbCaptureDataCallback OnData;
		public abstract event ThumbnailReceivedCallback OnThumbnail;
		public abstract event SnapshotReceivedCallback OnSnapshot;
		public abstract long ThumbnailWidth { set; }
		public abstract long ThumbnailHeight { set; }
		public abstract double Interval { set; }
		public abstract void Start(object aClassroom, object aUser);
		public abstract void Stop();
		public abstract void GetSnapshot(object aClassroom, object aUser, int aWidth, int aHeight);
		public abstract void PassData(object aClassroom, object aDestination, object aSender, object aData);
	}
}

namespace MarkerTool
{
	public abstract class Marker
	{
		public abstract void Start();
		public abstract void Stop();
		public abstract void SetProperty(SYNEVELCommonDefs.MarkerProperty aProperty, object aValue);
	}
}

namespace WorkstationUtil
{
	public abstract class CWorkstationUtil
	{
		// Releases the utility; the client calls it before it drops its reference.
		public abstract void Release();
		public abstract void TCMProcessDocPropertySet(SYNEVELPropertyBag aPropertyBag);
		public abstract void TCMProcessPgrPropertySet(SYNEVELPropertyBag aPropertyBag);
		public abstract void TCMProcessWksPropertySet(SYNEVELPropertyBag aPropertyBag);
		public abstract void GetApplicationList(ref SYNEVELApplicationList aList);
	}
}

namespace Streamer
{
	public enum Commands
	{
		GetStreams,
		GetFiles,
		GetSDP,
		StopStream
	}

	public enum Properties
	{
		source,
		id,
		sdpaddress,
		servername,
		Type
	}

	public static class HttpTexts
	{
		public static class Values
		{
			public static class Source
			{
				public static readonly string All;
			}
		}
	}

	// A streamer reply read by property name.
	public class StreamerProperties
	{
		private readonly Hashtable m_Properties;

		public StreamerProperties(Hashtable aProperties)
		{
			m_Properties = aProperties;
		}

		public string this[Properties aProperty]
		{
			get { return m_Properties[aProperty] as string; }
		}
	}

	public abstract class StreamerControl
	{
		public abstract ArrayList StreamStatusList { get; }
		public abstract ArrayList StreamFileList { get; }
		public abstract void ShowLocalStreamerSettingsForm(int aStreamerId);
		public abstract void SetLocalStreamerConfigFilePath(string aPath);
		public abstract ArrayList GetServers();
		public abstract void AddServer(Hashtable aServerProperties);
		public abstract void RemoveServer(string aServer);
		public abstract void Dispose();
	}
}

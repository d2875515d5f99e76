using System.Windows.Forms;

namespace NCommon
{
    /// <summary>
    /// An annotation on the player's timeline, as the timeline hands it on.
    /// </summary>
    public interface IAnnotation
    {
        TAnnotationType iType { get; }
    }

    /// <summary>
    /// An annotation as the player reports it to the application: where it sits on the timeline,
    /// what it holds and, for a video, the form it is shown in.
    /// </summary>
    public interface IPlayerAnnotation : IAnnotation
    {
        short iId { get; }
        short iGuiSlot { get; }
        long iStartPos { get; }
        long iPeriod { get; }
        string iFilename { get; }
        string iData { get; }
        string iLabel { get; }
        TAVQTrackType iAVQTrackType { get; }
        Form iForm { get; }
        Control iOwner { get; }
        int VideoWidth { get; }
        int VideoHeight { get; }
    }

    /// <summary>
    /// An annotation a host builds and hands to the timeline through a property container.
    /// </summary>
    public class CAnnotation : IPlayerAnnotation
    {
        public short iId { get; set; }
        public short iGuiSlot { get; set; }
        public TAnnotationType iType { get; set; }
        public TAnnotationState iState { get; set; }
        public TAVQTrackType iAVQTrackType { get; set; }
        public long iStartPos { get; set; }
        public long iPeriod { get; set; }
        public long iSeekPosition { get; set; }
        public string iFilename { get; set; }
        public string iData { get; set; }
        public string iLabel { get; set; }
        public Form iForm { get; set; }
        public Control iOwner { get; set; }
        public int VideoWidth { get; set; }
        public int VideoHeight { get; set; }
    }
}

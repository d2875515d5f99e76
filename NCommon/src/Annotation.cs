using System.Windows.Forms;
using NSubtitles;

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
        public CSubtitles iSubtitles { get; set; }
    }

    /// <summary>
    /// An annotation as the player engine holds it on its timeline and hands it to its callers:
    /// the engine's own copy of what a host gave it.
    /// </summary>
    public class TAnnotation : CAnnotation
    {
        public TAnnotation()
        {
        }

        /// <summary>
        /// Copies what the source carries: everything of an IPlayerAnnotation, plus the state, seek
        /// position and subtitles of a CAnnotation.
        /// </summary>
        public TAnnotation(IAnnotation aSource)
        {
            iType = aSource.iType;
            IPlayerAnnotation player = aSource as IPlayerAnnotation;
            if (player != null)
            {
                iId = player.iId;
                iGuiSlot = player.iGuiSlot;
                iAVQTrackType = player.iAVQTrackType;
                iStartPos = player.iStartPos;
                iPeriod = player.iPeriod;
                iFilename = player.iFilename;
                iData = player.iData;
                iLabel = player.iLabel;
                iForm = player.iForm;
                iOwner = player.iOwner;
                VideoWidth = player.VideoWidth;
                VideoHeight = player.VideoHeight;
            }
            CAnnotation annotation = aSource as CAnnotation;
            if (annotation != null)
            {
                iState = annotation.iState;
                iSeekPosition = annotation.iSeekPosition;
                iSubtitles = annotation.iSubtitles;
            }
        }
    }
}

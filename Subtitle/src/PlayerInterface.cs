using System.Collections.Generic;
using NCommon;

namespace Subtitle
{
    public delegate void AnnotationListCompleteHandler(List<IPlayerAnnotation> a_Annotations);
    public delegate void AnnotationsUpdatedHandler();
    public delegate void PlayerPositionChangedHandler(long a_Position);

    /// <summary>
    /// What the subtitle client needs of the player it edits the subtitles of (the student's main
    /// window implements it).
    /// </summary>
    public interface PlayerInterface
    {
        /// <summary>
        /// Raised with the subtitle (scene) and text annotations of the open file, in answer to
        /// QuerySubtitleAnnotations.
        /// </summary>
        event AnnotationListCompleteHandler OnAnnotationListComplete;

        /// <summary>
        /// Raised when the player has taken the annotations handed to SetSubtitleAnnotations.
        /// </summary>
        event AnnotationsUpdatedHandler OnAnnotationsUpdated;

        /// <summary>
        /// Raised with the playing position, in ms.
        /// </summary>
        event PlayerPositionChangedHandler OnPlayerPositionChanged;

        void QuerySubtitleAnnotations();

        /// <summary>
        /// Replaces the subtitle, text and image annotations of the open file with these.
        /// </summary>
        void SetSubtitleAnnotations(List<IPlayerAnnotation> a_Annotations);

        void PlayerPlay(long a_StartPosition);

        void PlayerStop();
    }
}

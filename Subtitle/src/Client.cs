using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NCommon;
using NSubtitles;
using StudentLocalization;
using SubtitleEditor;

namespace Subtitle
{
    /// <summary>
    /// The subtitle editor of the student's player ("Add Subtitles..."). It opens its view at once
    /// and asks the player for the subtitle and text annotations of the open file; the view lists
    /// the subtitles for editing, plays a subtitle's passage through the player and marks the
    /// subtitle at the playing position. Saving hands the player, through m_eSubtitlesReady, one
    /// subtitle annotation built from the view together with the text annotations it got, which
    /// are handed back as they came. HasChanged tells of edits the player has not taken yet.
    /// </summary>
    public class Client
    {
        public delegate void delegateSubtitlesReady(List<IPlayerAnnotation> a_Annotations);
        public delegate void delegateDispose();

        public event delegateSubtitlesReady m_eSubtitlesReady;
        public event delegateDispose m_eDisposed;

        private readonly PlayerInterface m_Player;
        private readonly SubtitleForm m_View;
        private readonly Localization m_Texts = new Localization();
        private readonly List<IPlayerAnnotation> m_Kept = new List<IPlayerAnnotation>();
        private short m_SubtitleId;
        private bool m_bChanged;
        private bool m_bSaving;

        public Client(PlayerInterface a_Player, Point a_Location, string a_Culture)
        {
            m_Player = a_Player;
            m_Texts.Init("StudyLocalization", Application.StartupPath);

            m_View = new SubtitleForm();
            m_View.StartPosition = FormStartPosition.Manual;
            m_View.Location = a_Location;
            m_View.SaveRequested += view_SaveRequested;
            m_View.PlayRequested += m_Player.PlayerPlay;
            m_View.StopRequested += m_Player.PlayerStop;
            m_View.Changed += view_Changed;
            m_View.Disposed += view_Disposed;
            Culture = a_Culture;

            m_Player.OnAnnotationListComplete += player_AnnotationListComplete;
            m_Player.OnAnnotationsUpdated += player_AnnotationsUpdated;
            m_Player.OnPlayerPositionChanged += player_PositionChanged;

            m_View.Show();
            m_Player.QuerySubtitleAnnotations();
        }

        public SubtitleForm View
        {
            get { return m_View; }
        }

        public bool HasChanged
        {
            get { return m_bChanged; }
        }

        /// <summary>
        /// The language of the view's texts.
        /// </summary>
        public string Culture
        {
            set
            {
                if (value == null)
                    return;
                m_Texts.Culture = value;
                if (!m_View.IsDisposed)
                    m_View.ApplyTexts(m_Texts);
            }
        }

        public bool Enabled
        {
            set
            {
                if (!m_View.IsDisposed)
                    m_View.Enabled = value;
            }
        }

        /// <summary>
        /// Closes the view. With a_bDiscardChanges the edits the player has not taken are dropped;
        /// without it HasChanged still tells of them.
        /// </summary>
        public void Close(bool a_bDiscardChanges)
        {
            if (a_bDiscardChanges)
                m_bChanged = false;
            if (!m_View.IsDisposed)
                m_View.Close();
        }

        private void player_AnnotationListComplete(List<IPlayerAnnotation> a_Annotations)
        {
            if (m_View.IsDisposed)
                return;
            if (m_View.InvokeRequired)
            {
                m_View.BeginInvoke(new AnnotationListCompleteHandler(player_AnnotationListComplete), a_Annotations);
                return;
            }

            // The subtitles of every subtitle annotation go into the one list of the view.
            CSubtitles subtitles = new CSubtitles();
            m_Kept.Clear();
            m_SubtitleId = 0;
            foreach (IPlayerAnnotation annotation in a_Annotations)
            {
                CAnnotation scene = annotation as CAnnotation;
                if (annotation.iType == TAnnotationType.SceneAnnotation && scene != null)
                {
                    m_SubtitleId = scene.iId;
                    if (scene.iSubtitles != null)
                        foreach (CSubtitle subtitle in scene.iSubtitles)
                            subtitles.Add(subtitle.iStart, subtitle.iEnd, subtitle.iText);
                }
                else
                {
                    m_Kept.Add(annotation);
                }
            }
            m_View.LoadSubtitles(subtitles);
            m_bChanged = false;
        }

        private void player_AnnotationsUpdated()
        {
            // Only the update that follows a save takes the edits.
            if (m_bSaving)
            {
                m_bSaving = false;
                m_bChanged = false;
            }
        }

        private void player_PositionChanged(long a_Position)
        {
            if (m_View.IsDisposed)
                return;
            if (m_View.InvokeRequired)
            {
                m_View.BeginInvoke(new PlayerPositionChangedHandler(player_PositionChanged), a_Position);
                return;
            }
            m_View.ShowPosition(a_Position);
        }

        private void view_Changed()
        {
            m_bChanged = true;
        }

        private void view_SaveRequested(CSubtitles a_Subtitles)
        {
            List<IPlayerAnnotation> annotations = new List<IPlayerAnnotation>(m_Kept);
            if (a_Subtitles.Count > 0)
            {
                CAnnotation scene = new CAnnotation();
                scene.iId = m_SubtitleId;
                scene.iType = TAnnotationType.SceneAnnotation;
                scene.iAVQTrackType = TAVQTrackType.AVQTrackType_Audio;
                scene.iSubtitles = a_Subtitles;
                annotations.Add(scene);
            }
            // The player takes the annotations only when there are edits.
            m_bSaving = m_bChanged;
            if (m_eSubtitlesReady != null)
                m_eSubtitlesReady(annotations);
        }

        private void view_Disposed(object sender, System.EventArgs e)
        {
            m_Player.OnAnnotationListComplete -= player_AnnotationListComplete;
            m_Player.OnAnnotationsUpdated -= player_AnnotationsUpdated;
            m_Player.OnPlayerPositionChanged -= player_PositionChanged;
            if (m_eDisposed != null)
                m_eDisposed();
        }
    }
}

/*
 * Declares what a study content window offers its controller: opening, saving and emptiness checks
 * for content, content size, enabling and closing, and basic window operations. It also carries
 * the events the controller subscribes to, from change and saving progress notices to bookmark,
 * voice and player requests, with delegate types for some of them declared here.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ContentWindow
{
    /// <summary>
    /// Player notifications carry no data; each only signals the request.
    /// </summary>
    public delegate void StudyContentWindowdelegatePlayerPlay();
    public delegate void StudyContentWindowdelegatePlayerSpeak();
    public delegate void StudyContentWindowdelegatePlayerPause();

    /// <summary>
    /// Lesson progress arrives as a single XML string.
    /// </summary>
    public delegate void StudyContentWindowdelegateLessonProgressInfo(string lessonInfoXml);
    public delegate void StudyContentWindowdelegateEnableSubtitles();
    public delegate void StudyContentWindowdelegateDisableSubtitles();
    public delegate void StudyContentWindowdelegateExerciseChanged();

    /// <summary>
    /// Carries the id of the bookmark to jump to.
    /// </summary>
    public delegate void StudyContentWindowdelegateGotoBookmark(int id);

    public interface IStudyContentWindow
    {
        /// <summary>
        /// ExerciseForm writes its package only when ContainsNonEmptyDocument is true.
        /// </summary>
        void Save();
        bool ContainsNonEmptyDocument();
        void OpenContent(string file);
        Rectangle ContentSize { get; }
        /// <summary>
        /// Write-only; ExerciseForm uses true to close without saving.
        /// </summary>
        bool bClosing { set; }

        bool FormEnabled { set; get; }
        string StudentName { set; get; }

        event EventHandler DocumentCompleted;
        event EventHandler WebBrowserContentChanged;
        event StudyContentWindowdelegateSavingFinished m_SavingFinished;
        event StudyContentWindowdelegateSavingInProgress m_SavingInProgress;
        event StudyContentWindowdelegateSavingStarted m_SavingStarted;
        event StudyContentWindowdelegateSaveRequest m_SaveRequest;
        event StudyContentWindowdelegateGotoBookmark eGotoBookmark;
        event StudyContentWindowdelegateSetBookmarkLimits eSetBookmarkLimits;
        event StudyContentWindowdelegateResetLimits eResetLimits;
        event StudyContentWindowdelegateSetVoiceInsert eSetVoiceInsert;

        event StudyContentWindowdelegatePlayerPlay ePlayerPlay;
        event StudyContentWindowdelegatePlayerStop ePlayerStop;
        event StudyContentWindowdelegatePlayerSpeak ePlayerSpeak;
        event StudyContentWindowdelegatePlayerPause ePlayerPause;
        event StudyContentWindowdelegateLessonProgressInfo eLessonProgressInfo;
        event StudyContentWindowdelegateEnableSubtitles eEnableSubtitles;
        event StudyContentWindowdelegateDisableSubtitles eDisableSubtitles;
        event StudyContentWindowdelegateExerciseChanged eExerciseChanged;

        FormWindowState WindowState { set; get; }
        bool IsDisposed { get; }
        Point Location { get; }
        Size Size { get; }
        Size ClientSize { get; }
        int Width { set; get; }
        int Height { set; get; }
        void Show();
        void BringToFront();
        void Close();
        void UnLock();
        void ApplyStudentName();

        event FormClosedEventHandler FormClosed;
    }
}

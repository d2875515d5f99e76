using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using STM;

namespace InterpretingControl
{
    /// <summary>
    /// The interpreting booth of the conference interpreting (STS) activity, the panel that takes
    /// the chat's place while the activity runs. The booth opens on StartExercise, the student is
    /// on air from StartExercise2 (the interactive part) until StopExercise. Going on or off air
    /// raises OnActivityStateChanged.
    /// </summary>
    public class STSView : UserControl
    {
        public delegate void ActivityStateChangedHandler(MainState state);
        public event ActivityStateChangedHandler OnActivityStateChanged;

        private IStateManager stm;
        private ResourceManager rm;
        private MainState mainstate = MainState.Off;
        private bool boothOpen;

        private Label labelTitle;
        private Label labelState;

        public STSView()
        {
            InitializeComponent();
            UpdateTexts();
        }

        /// <summary>
        /// The state manager of the classroom the view belongs to; null detaches it.
        /// </summary>
        public void SetSTMInterface(IStateManager istm)
        {
            stm = istm;
        }

        /// <summary>
        /// The view's texts come from this resource manager, with English ones where it has none.
        /// </summary>
        public void SetResourceManager(ResourceManager resourceManager)
        {
            rm = resourceManager;
            UpdateTexts();
        }

        public void SetCommand(CommandType cmd)
        {
            switch (cmd)
            {
                case CommandType.StartExercise:
                    boothOpen = true;
                    ActivityState = MainState.Off;
                    break;
                case CommandType.StartExercise2:
                    boothOpen = true;
                    ActivityState = MainState.On;
                    break;
                case CommandType.StopExercise:
                    boothOpen = false;
                    ActivityState = MainState.Off;
                    break;
            }
        }

        /// <summary>
        /// Shows the view at a place on its parent.
        /// </summary>
        public void Show(Point point)
        {
            this.Location = point;
            this.Show();
        }

        /// <summary>
        /// OnActivityStateChanged is raised only on a real change.
        /// </summary>
        private MainState ActivityState
        {
            set
            {
                bool changed = (mainstate != value);
                mainstate = value;
                UpdateTexts();
                if (!changed)
                    return;
                if (OnActivityStateChanged != null)
                {
                    OnActivityStateChanged(mainstate);
                }
            }
        }

        private void UpdateTexts()
        {
            labelTitle.Text = GetLocalizedString("ACT_TYPE_INTERPRETING_STS", "Conference interpreting");
            if (!boothOpen)
                labelState.Text = "";
            else if (mainstate == MainState.On)
                labelState.Text = GetLocalizedString("STS_STATE_ON", "You are on air: interpret now.");
            else
                labelState.Text = GetLocalizedString("STS_STATE_READY", "Listen: the interpreting starts soon.");
            labelState.ForeColor = (mainstate == MainState.On) ? Color.FromArgb(192, 0, 0) : SystemColors.ControlText;
        }

        private string GetLocalizedString(string id, string defaultstr)
        {
            string s = (rm == null) ? null : rm.GetString(id);
            return s ?? defaultstr;
        }

        private void InitializeComponent()
        {
            labelTitle = new Label();
            labelState = new Label();
            SuspendLayout();
            // 
            // labelTitle
            // 
            labelTitle.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            labelTitle.Location = new Point(3, 3);
            labelTitle.Name = "labelTitle";
            labelTitle.Size = new Size(353, 24);
            labelTitle.TabIndex = 0;
            // 
            // labelState
            // 
            labelState.Font = new Font("Microsoft Sans Serif", 9.75F);
            labelState.Location = new Point(3, 40);
            labelState.Name = "labelState";
            labelState.Size = new Size(353, 175);
            labelState.TabIndex = 1;
            labelState.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // STSView
            // 
            Controls.Add(labelState);
            Controls.Add(labelTitle);
            Name = "STSView";
            Size = new Size(359, 220);
            ResumeLayout(false);
        }
    }
}

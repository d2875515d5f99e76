/*
 * Suspends a control's layout for the length of a using block and resumes it on disposal, with
 * performLayout forcing a pending layout pass.
 */
using System.Windows.Forms;

namespace StudentApplication
{
    public class SuspendReleaseHelper : System.IDisposable
    {
        public enum _init_state
        {
            none = 0,
            alreadySuspended=1,
            performLayout =2
        }

        protected Control _ctrl;
        protected _init_state _state;
        public SuspendReleaseHelper(Control ctrl, _init_state state = _init_state.performLayout)
        {
            _ctrl = ctrl;
            _state = state;
            // Flags are tested bitwise; alreadySuspended skips this suspend call.
            if ((_state & _init_state.alreadySuspended) != _init_state.alreadySuspended)
            {
                _ctrl.SuspendLayout();
            }
        }
        public void Dispose()
        {
            _ctrl?.ResumeLayout(((_state & _init_state.performLayout) == _init_state.performLayout));
        }
        /// <summary>
        /// Lets a plain control start a using block with the default performLayout.
        /// </summary>
        public static implicit operator SuspendReleaseHelper(Control ctrl)
        {
            return new SuspendReleaseHelper(ctrl);
        }
    }
}

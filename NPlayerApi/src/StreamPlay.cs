/*
 * A form with no controls that stays invisible to the user, with zero opacity and no taskbar
 * button. Apart from designer setup and disposing of its component container, it adds no behaviour
 * of its own.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using NCommon;

namespace NPlayerApi
{    
    public class StreamPlay : System.Windows.Forms.Form
    {        
        private System.ComponentModel.Container components;

        public StreamPlay()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }        
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "StreamPlay";
            this.Opacity = 0;
            this.ShowInTaskbar = false;
            this.Text = "StreamPlay";
        }
    }
}

/*
 * Prompts for a server address in an editable combo box and reports it through DialogResult and
 * GetServer. DialogResult starts as Cancel and becomes OK only when Enter is pressed or the apply
 * button is clicked with non-empty text. Escape and the cancel button close the window without
 * changing it. With style and bitmap objects, the constructor fixes the window size and adds the
 * button area whose events drive closing. SetProperty, which marshals itself onto the UI thread,
 * supplies the texts and the server list.
 */
namespace StudentApplication.Forms
{
  using System;
  using System.ComponentModel;
  using System.Collections;
  using System.Drawing;
  using System.Windows.Forms;

  public class LiteServerQuery : System.Windows.Forms.Form
  {
    private PopupWindowButtonAreaControl cpopwba;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ComboBox comboBoxServerName;
    private System.Windows.Forms.Label labelPrompt;
    private System.Windows.Forms.Label label1;
    /// <summary>
    /// Lets SetProperty re-invoke itself on the UI thread through BeginInvoke.
    /// </summary>
    private delegate void delegateSetProperty(QueryWindowPropertyType type, object obj);

    public LiteServerQuery(ref StyleGuide styleGuide, ref BitmapBmpLibraryControl.BitmapBmpControl bmpLibrary, QueryWindowType type)
    {
      using (SuspendReleaseHelper srh = (SuspendReleaseHelper)this) // don't want to update until we're done!
      {
        InitializeComponent();

        // default value for return -- will not be changed unless the user clicks ok
        DialogResult = DialogResult.Cancel;
        this.comboBoxServerName.KeyDown += new System.Windows.Forms.KeyEventHandler(comboBoxServerName_KeyDown);

        // Returning here leaves cpopwba null and adds no buttons, so only Enter and Escape can
        // close the window.
        if (styleGuide == null || bmpLibrary == null)
          return;
		
        //set size of the window.  It is based on the strangth points in the style guide.
        Size size = ClientSize;
        // Height is the combo's bottom plus three style-guide values. At the designer layout the
        // combo's bottom is 106 + 21 = 127; with 40, 10 and 5 from the style guide, the client
        // height becomes 182.
        ClientSize = new Size(size.Width, (comboBoxServerName.Bottom + styleGuide.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight) + styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom)) + styleGuide.GetPropertyInt(StyleGuideType.PopupExtraSpaceBottom));
        // Equal minimum and maximum sizes stop the user from resizing.
        MinimumSize = MaximumSize = this.Size;


        // set some colours
        this.BackColor = styleGuide.GetPropertyColor(StyleGuideType.PopupMainBackgroundColor);

        // build up the button area
        cpopwba = new PopupWindowButtonAreaControl(PopupControlButton.ApplyWord, styleGuide, bmpLibrary);
        cpopwba.EventButton += new PopupButtonControlEventHandler(cpopwba_EventButton);

        // add in everything
        this.Controls.Add(this.cpopwba);
      }
    }

    /// <summary>
    /// Text starting with a CR LF pair is cleared before the key is handled. Enter accepts only
    /// non-empty text.
    /// </summary>
    private void comboBoxServerName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (this.comboBoxServerName.Text.StartsWith("\r\n"))
        this.comboBoxServerName.Text = null; 
			
      switch (e.KeyCode)
      {
        case Keys.Return:
          if (this.comboBoxServerName.Text != null && this.comboBoxServerName.Text.Length > 0)
          {
            DialogResult = DialogResult.OK;
            this.Close();
          }
          break;
        case Keys.Escape:
          this.Close();
          break;
      }
    }

    /// <summary>
    /// Apply with empty text shows a warning and keeps the window open. Only an exactly empty
    /// string is rejected, so " " is accepted.
    /// </summary>
    private void cpopwba_EventButton(object sender, PopupWindowEventArgs e)
    {
      switch (e.Event)
      {
        //close the window
        case PopupControlEventType.CancelButtonClicked:
          Close();
          break;

          // ok button -- they want to save
        case PopupControlEventType.ApplyButtonClicked:
          if (this.comboBoxServerName.Text == "")
          {
            MessageBox.Show(this, "You need to provide a crossroad address",
              "PRIDELIO Study Student - Select Crossroad Server",
              MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
          }
          DialogResult = DialogResult.OK;
          Close();
          break;
      }
    }

    /// <summary>
    /// Returns the combo text, which may be typed rather than chosen from the list.
    /// </summary>
    public string GetServer()
    {
      return this.comboBoxServerName.Text;
    }

    /// <summary>
    /// From another thread, the call is queued and returns before the change is applied. For
    /// ServerList, an empty array is ignored and the old items stay. Otherwise the items are merged
    /// to match the new list: items {a,b} with new {b,c} gain c and lose a, ending as {b,c}.
    /// </summary>
    public void SetProperty(QueryWindowPropertyType type, object obj)
    {
      if (this.InvokeRequired == true)
      {
        this.BeginInvoke(new delegateSetProperty(this.SetProperty), new object[] { type, obj });
        return;
      }

      switch (type)
      {
        case QueryWindowPropertyType.CancelText:
          cpopwba.SetPropertyString(PopupControlPropertyType.CancelButtonText, (string)obj);
          break;
        case QueryWindowPropertyType.OkText:
          cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonText, (string)obj);
          break;
        case QueryWindowPropertyType.TitleText:
          this.Text = (string)obj;
          break;
        case QueryWindowPropertyType.PromptText:
          this.labelPrompt.Text = (string)obj;
          break;
        case QueryWindowPropertyType.HelpText:
          this.label1.Text = (string)obj;
          break;
        case QueryWindowPropertyType.ServerList:
          string[] serverList = (string[])obj;
          if(serverList.Length < 1) return;
          foreach(string newItem in serverList)
          {
            if (!this.comboBoxServerName.Items.Contains(newItem))
                this.comboBoxServerName.Items.Add(newItem);
          }
          System.Collections.Generic.List<string> newServerList = new System.Collections.Generic.List<string>(serverList);
          // Iterates over a copy because removing from Items while enumerating it would throw.
          foreach(string oldItem in new ArrayList(comboBoxServerName.Items))
          {
            if(!newServerList.Contains(oldItem))
              this.comboBoxServerName.Items.Remove(oldItem);
          }
          break;
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.comboBoxServerName = new System.Windows.Forms.ComboBox();
      this.labelPrompt = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // comboBoxServerName
      // 
      this.comboBoxServerName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.comboBoxServerName.FormattingEnabled = true;
      this.comboBoxServerName.Location = new System.Drawing.Point(13, 106);
      this.comboBoxServerName.Name = "comboBoxServerName";
      this.comboBoxServerName.Size = new System.Drawing.Size(408, 21);
      this.comboBoxServerName.TabIndex = 3;
      // 
      // labelPrompt
      // 
      this.labelPrompt.Location = new System.Drawing.Point(13, 9);
      this.labelPrompt.Name = "labelPrompt";
      this.labelPrompt.Size = new System.Drawing.Size(411, 62);
      this.labelPrompt.TabIndex = 34;
      this.labelPrompt.Text = "label1";
      // 
      // label1
      // 
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(13, 88);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(35, 13);
      this.label1.TabIndex = 35;
      this.label1.Text = "label1";
      // 
      // LiteServerQuery
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(431, 173);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.labelPrompt);
      this.Controls.Add(this.comboBoxServerName);
      this.Name = "LiteServerQuery";
      this.Text = "frmLiteServerQuery";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}

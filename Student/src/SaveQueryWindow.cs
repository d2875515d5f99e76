/*
 * A top-most fixed dialog that asks whether to save. Its question and Yes/No labels are set
 * through SetProperty, and its colours and margins come from a StyleGuide. The Cancel and Apply
 * buttons of an embedded button-area control become NoButtonClicked and YesButtonClicked events
 * for EventButton subscribers. No closes the window at once. Yes closes it only when a ReturnValue
 * of true has been set, which a subscriber can do inside its handler because the event is raised
 * synchronously. The owner passes its own rectangle through SetProperty Location, and each paint
 * re-centres the dialog on that rectangle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Logger;

namespace StudentApplication
{
  // ==========================================================================
  // class SaveQueryWindow
  // 
  // Save query window (-> "do you want to save your changes?")
  //  Yes Cancel
  // ==========================================================================

  // ==========================================
  //  CLASS SaveQueryWindow
  // ==========================================
  public class SaveQueryWindow : System.Windows.Forms.Form
  {
    /// <summary>
    /// Raised synchronously on the button-click thread with the Yes or No outcome.
    /// </summary>
    public event DoYouWantToSaveWindowEventHandler EventButton;

    /// <summary>
    /// Defaults to false and persists between clicks; it is read after the Yes event, so a handler
    /// setting it decides whether Yes closes the window.
    /// </summary>
    private bool     eventReturnValue;      // return value of caller of want to save button

    private PopupWindowButtonAreaControl cpopwba;
    /// <summary>
    /// These three stay zero when the constructor gets a null style guide.
    /// </summary>
    private int  ctrlButtonDY;              // Height of popup window's button area
    private int  ctrlRightMargin;
    private int  ctrlBottomMargin;

    /// <summary>
    /// The parent rectangle written by SetProperty Location and read by OnPaint; while all four are
    /// zero the dialog is centred on the screen origin.
    /// </summary>
    private int  xParent;                   // Location of parent
    private int  yParent;                   //   - again, if dynamic window resizing is supported
    private int  widthParent;               //   - again, if dynamic window resizing is supported
    private int  heightParent;              //   - again, if dynamic window resizing is supported

    // Window parts...
    private System.Windows.Forms.Label infoTextLabel;

    // Required designer variable.
    private System.ComponentModel.Container components = null;



    // ----------------------------------------------
    //  SaveQueryWindow
    // ----------------------------------------------
    public SaveQueryWindow(ref StyleGuide styleGuide,
                           ref BitmapBmpLibraryControl.BitmapBmpControl bmpLibrary)
    {
      // The using block disposes the helper at the end, including on the early return below.
      using ((SuspendReleaseHelper)this)
      {

        // Required designer support...
        InitializeComponent();
        // Set after InitializeComponent, so the 96 DPI design dimensions given there become the
        // scaling base.
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
  

        // With a null style guide, the label keeps its designer position and no button area is
        // created, so the button-text properties below have no control to write to.
        if (styleGuide == null) return;


        //
        // Window location
        //
        infoTextLabel.Location = new System.Drawing.Point(styleGuide.GetPropertyInt(StyleGuideType.PopupMarginLeft),
                                                          styleGuide.GetPropertyInt(StyleGuideType.PopupMarginTop));


        // Window colors
        BackColor = styleGuide.GetPropertyColor(StyleGuideType.PopupMainBackgroundColor);

        //
        // button area
        // -----------
        cpopwba = new PopupWindowButtonAreaControl(PopupControlButton.CancelApplyButton, styleGuide, bmpLibrary);
        // The handler is attached before the control is added, so every click reaches
        // cpopwba_EventButton.
        cpopwba.EventButton += new PopupButtonControlEventHandler(cpopwba_EventButton);
        Controls.Add(cpopwba);  // Add "Button area" control


        // Other initialisations
        ctrlButtonDY      = styleGuide.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight);
        ctrlRightMargin   = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight);
        ctrlBottomMargin  = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom);

        // Zero until the owner calls SetProperty Location.
        xParent           = 0;
        yParent           = 0;
        widthParent       = 0;
        heightParent      = 0;
      }
    }
    // ^^^ SaveQueryWindow


    protected override void Dispose( bool disposing )
    {
      // The base call disposes child controls such as the label and the button area.
      if (disposing && (components != null) ) components.Dispose();
      base.Dispose( disposing );
    }


    /// <summary>
    /// Centres the dialog on the stored parent rectangle using integer division. For example, a
    /// parent at (100,50) sized 600x400 and a dialog sized 330x130 give x = 100+300-165 = 235 and y
    /// = 50+200-65 = 185.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      // Dynamic window location (keep in center of parent)
      Location = new System.Drawing.Point(xParent + widthParent/2 - Size.Width/2,
                                          yParent + heightParent/2 - Size.Height/2);

      // Call base OnPaint
      base.OnPaint(e);
    }


    #region Windows Form Designer generated code
    /// <summary>
    /// The label has AutoSize on and width 0, so it grows with its text. Its position (16,16) is
    /// replaced by the style-guide margins when a style guide is given. With no control box and a
    /// fixed dialog border, only the buttons close the window.
    /// </summary>
    private void InitializeComponent()
    {
      this.infoTextLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // infoTextLabel
      // 
      this.infoTextLabel.AutoSize = true;
      this.infoTextLabel.Location = new System.Drawing.Point(16, 16);
      this.infoTextLabel.Name = "infoTextLabel";
      this.infoTextLabel.Size = new System.Drawing.Size(0, 16);
      this.infoTextLabel.TabIndex = 0;
      // 
      // SaveQueryWindow
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.ClientSize = new System.Drawing.Size(320, 102);
      this.ControlBox = false;
      this.Controls.Add(this.infoTextLabel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SaveQueryWindow";
      this.ShowInTaskbar = false;
      this.TopMost = true;
      this.ResumeLayout(false);

    }
    #endregion


    // ---------------------------------------------------
    //  Event raising for the window's button events
    // ---------------------------------------------------
    protected virtual void OnMyEvent(WantSaveWindowEventArgs e)
    {
      // Subscribers run before this method returns, which is what lets them set ReturnValue before
      // the close check.
      if (EventButton != null) EventButton(this, e);
    }


    // ----------------------------------------------
    // cpopwba_EventButton
    // 
    private void cpopwba_EventButton(object sender, PopupWindowEventArgs e)
    {
      // Any other button-area event is ignored.
      switch (e.Event)
      {
        case PopupControlEventType.CancelButtonClicked:
          // Notify others about the event (No button was clicked)
          OnMyEvent(new WantSaveWindowEventArgs(WantSaveWindowEventType.NoButtonClicked));
          // No always closes the window, after subscribers have been told.
          closeWindow();
          break;

        case PopupControlEventType.ApplyButtonClicked:
          // Notify others about the event (Yes button was clicked)
          OnMyEvent(new WantSaveWindowEventArgs(WantSaveWindowEventType.YesButtonClicked));

          // A handler that leaves ReturnValue false keeps the dialog open after Yes.
          if (eventReturnValue == true) closeWindow();
          break;
      }
    }


    // ----------------------------------------------
    // closeWindow()
    // 
    private void closeWindow()
    {
      Close();
    }


    // ---------------------------------------------------
    //  Set... zone
    // ---------------------------------------------------

    // ----------------------------------------------
    //  SetProperty (string)
    // ------------------------------------------------
    public void SetProperty(WantSaveWindowProperty property, string text)
    {
      // Properties not listed here are ignored by this overload.
      switch (property)
      {
        case WantSaveWindowProperty.DoYouWantToSaveText:
          infoTextLabel.Text = text;
          break;

        case WantSaveWindowProperty.YesText:
          cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonText, text);
          break;

        case WantSaveWindowProperty.NoText:
          cpopwba.SetPropertyString(PopupControlPropertyType.CancelButtonText, text);
          break;

        case WantSaveWindowProperty.YesTooltipText:
          cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonTooltipText, text);
          break;

        case WantSaveWindowProperty.NoTooltipText:
          cpopwba.SetPropertyString(PopupControlPropertyType.CancelButtonTooltipText, text);
          break;
      }
    }


    // ---------------------------------------------------
    //  SetProperty (int - for window location)
    // ---------------------------------------------------
    public void SetProperty(WantSaveWindowProperty property, int x, int y,
                            int width, int height)
    {
      // Only Location is accepted. The window does not move now; the new position takes effect at
      // the next OnPaint.
      if (property == WantSaveWindowProperty.Location)
      {
        xParent = x;
        yParent = y;
        widthParent = width;
        heightParent = height;
      }
    }
    // ^^^ SetProperty


    // ---------------------------------------------------
    //  SetProperty (Object parameter - in this case, bool)
    // ---------------------------------------------------
    public void SetProperty(WantSaveWindowProperty property, object objParameter)
    {
      //
      // SetProperty (BOOL)
      // --------------
      if (property == WantSaveWindowProperty.ReturnValue)
      {
        // The cast throws if the object is not a boxed bool, including when it is null.
        eventReturnValue = (bool)objParameter;
      }
    }
    // ^^^ SetProperty
  }


  // ==========================================
  //  CLASS WantSaveWindowEventArgs
  // ==========================================
  public class WantSaveWindowEventArgs : EventArgs
  {
    /// <summary>
    /// The event kind given at construction; a handler may overwrite it through the setter.
    /// </summary>
    private WantSaveWindowEventType type;

    public WantSaveWindowEventArgs(WantSaveWindowEventType typeParameter)
    {
      type = typeParameter;
    }

    // Get/set the Event type parameter...
    public WantSaveWindowEventType Event
    {
      get { return type; }
      set { type = value; }
    }
  }
}

using System.Collections;

using Logger;

namespace StudentApplication
{
  // ==========================================
  //  CLASS ComponentStateMachineUI
  // ==========================================
  public class ComponentStateMachineUI
  {
  // Constructor, Open and Close
  // ---------------------------

    // Constructor
    public ComponentStateMachineUI()
    {
      // There is one bit per MainStateUI value, indexed by its integer value. A value of 4 or more
      // makes BitArray throw ArgumentOutOfRangeException.
      stateUiMain = new BitArray(4, false);
      screenHeight = DEFAULT_SCREEN_H;
      screenWidth = DEFAULT_SCREEN_W;
      this.FileChanged = false;
    }
    // ^^^ Constructor


    // ---------------------------------------------------
    public bool FileChanged
    {
      get { return changedWorkingFile; }
      set { changedWorkingFile = value; }
    }


    /// <summary>
    /// Reading this property consumes the flag: the first read after a change returns true, and
    /// later reads return false.
    /// </summary>
    public bool NeedRedraw
    {
      get
      {
        if (needRedraw)
        {
          needRedraw = false;
          return true;
        }
        return false;
      }
      // The setter ignores the assigned value; assigning false still requests a redraw.
      set { needRedraw = true; }
    }


    // ----------------------------------------------
    // Open
    // 
    public int Open()
    {
      // Open sets only the Startup bit; other state bits are left as they were.
      SetState(MainStateUI.Startup);
      NeedRedraw = true;
      return 0;
    }
    // ^^^ Open


    // ----------------------------------------------
    // Close
    // 
    public int Close()
    {
      return 0;
    }
    // ^^^ Close
  // ^^^ "Constructor, Open and Close"


  /**
   * Query functions
   *
   *
   */
    public void SetState(MainStateUI state)
    {
      // Setting or clearing a state always requests a redraw, even if the bit already had that
      // value.
      stateUiMain.Set((int)state, true);
      NeedRedraw = true;
    }

    public bool GetState(MainStateUI state)
    {
      return stateUiMain.Get((int)state);
    }

    public void ClearState(MainStateUI state)
    {
      stateUiMain.Set((int)state, false);
      NeedRedraw = true;
    }
  // ^^^ "Query functions"


  // ---------------------------------------------------
  // Set... zone
  // ---------------------------------------------------

    // ----------------------------------------------
    // setHeight
    // ----------------------------------------------
    public int SetHeight(int height)
    {
      // Make sure new screen height is correctly maintained.
      screenHeight = height;

      // The height is not clamped. Values below DEFAULT_SCREEN_H shrink the stretched components
      // and move them up.
      return screenHeight;
    }
    // ^^^ setHeight


    // ----------------------------------------------
    // setWidth
    // ----------------------------------------------
    public int SetWidth(int width)
    {
      // Make sure new screen width is correctly maintained.
      screenWidth = width;

      return screenWidth;
    }
    // ^^^ setWidth
  // ^^^ Set... zone


  // Components/Widgets zone
  // -----------------------
    public int ClientScreenWidth
    {
        get { return screenWidth; }
        set { screenWidth = value; }
    }
  // ^^^ Components/Widgets zone

  
    public int ClientScreenHeight
    {
        get { return screenHeight; }
        set { screenHeight = value; }
    }
  // ^^^ Components/Widgets zone


  // Special functions zone
  // ----------------------
  /**
   * selectBackgroundImage
   *
   * This function decides which background image is suitable for this UI design
   */
    public int SelectBackgroundImage()
    {
      // The result is a 0..3 index: nothing open gives 0, chat only 1, player only 2, and both 3.
      int image = 0;
      if (GetState(MainStateUI.Player)) image += 2;
      if (GetState(MainStateUI.Chat  )) image += 1;

      return image;
    }


    public int SelectPlayerBackgroundImage()
    {
      int tmp = 0;

      if (GetState(MainStateUI.Chat)) tmp += 1;
      return tmp;
    }
    public int SelectChatBackgroundImage()
    {
      int tmp = 0;

      if (GetState(MainStateUI.Player)) tmp += 1;
      return tmp;
    }


    /// <summary>
    /// The window uses the wide layout when the player or chat is open; the lesson-files state does
    /// not count.
    /// </summary>
    public bool FullSizeX()
    {
      if ((GetState(MainStateUI.Player) == true) ||
          (GetState(MainStateUI.Chat  ) == true))
      {
        return true;
      }
      return false;
    }
  // ^^^ Special functions zone


    // ------------------------------------------
    // ** Resize overall form component **
    //
    // Please note, that this function is the only one that defines
    // app. specific positions and sizes. The internal control types
    // (i.e. classes) does not use app. specific positions and sizes in any
    // way, and this allows them to be used in other apps/windows with
    // radically different layout. Please keep them general !!!   :-)
    //
    // Q: Why do I emphasis this ??
    // A: Because we should, due to for performance reasons, not call
    //    the component layout function for all components for all resize changes.
    //    We should instead only re-layout components IF AND ONLY IF they have been
    //    affected by the resize change.
    //
    //    Can you see the importance ?  :-)
    // ------------------------------------------

  // Component query function zone
  // -----------------------------
    // ------------------------------------------
    // componentQuery
    // 
    public int ComponentQuery(ComponentId component, PropertyId property)
    {
      // Unknown components and properties return 0 rather than failing.
      switch (component)
      {
        case ComponentId.ButtonareaId:
          return subQueryButtonArea(property);

        case ComponentId.VolumebarId:
          return subQueryVolumebar(property);

        case ComponentId.StatusareaId:
          return subQueryStatusarea(property);

        case ComponentId.LessonfilesClosedId:
          return subQueryLessonfilesclosed(property);

        case ComponentId.LessonfilesopenId:
          return subQueryLessonfilesopen(property);

        case ComponentId.PlayerId:
          return subQueryPlayer(property);

        case ComponentId.ChatId:
          return subQueryChat(property);

        case ComponentId.ButtonMinimizeId:
          return subQueryMinimizebutton(property);

        case ComponentId.ButtonClosedId:
          return subQueryClosebutton(property);

        default:
          return 0;
      }
    }
    // ^^^ componentQuery


    // ------------------------------------------
    // subQueryButtonArea
    // 
    private int subQueryButtonArea(PropertyId property)
    {
      switch (property)
      {
        case PropertyId.LocationX:
          return BUTTONAREA_X;

        case PropertyId.LocationY:
          return BUTTONAREA_Y;

        case PropertyId.Width:
          return BUTTONAREA_WIDTH;

        case PropertyId.Height:      // stretch adapts button area to screen
          // The height grows by the extra screen height. For example, a screen height of 390 gives
          // 141+100 = 241, and 149 gives 0.
          return BUTTONAREA_HEIGHT + (screenHeight - DEFAULT_SCREEN_H);

        case PropertyId.ButtonareaPlayerButtonX:
          return BUTTONAREA_PLAYER_X;

        case PropertyId.ButtonareaPlayerButtonY:
          return BUTTONAREA_PLAYER_Y;

        // With both player and chat open, this is the chat's Y minus 49: (60+311) - 49 = 322.
        // Otherwise it is 49.
        case PropertyId.ButtonareaChatButtonY:
          // Again, dynamic expansion is a feature!!!
          if (GetState(MainStateUI.Player) == true)
          {
            if (GetState(MainStateUI.Chat) == true)
            {
              return ComponentQuery(ComponentId.ChatId,
                                    PropertyId.LocationY)-BUTTONAREA_CHAT_Y;
            }
          }
          return BUTTONAREA_CHAT_Y;

        // For example, a screen height of 390 gives 112+100 = 212, and the follow-left button
        // below gives 82+100 = 182.
        case PropertyId.ButtonareaCallButtonY:
          // Dynamic vertical stretching adaptation.
          return BUTTONAREA_CALL_Y + (screenHeight - DEFAULT_SCREEN_H);
        case PropertyId.ButtonareaFollowLeftY:
          // Dynamic vertical stretching adaptation.
          return BUTTONAREA_FOLLOWLEFT_Y + (screenHeight - DEFAULT_SCREEN_H);

        default:
          return 0;
      }
    }
    // ^^^ subQueryButtonArea


    // ------------------------------------------
    // subQueryVolumebar
    // 
    private int subQueryVolumebar(PropertyId property)
    {
      switch (property)
      {
        case PropertyId.LocationX:
          return VOLUMEBAR_X;

        case PropertyId.LocationY:
          // The volume bar moves down with the extra height; a screen height of 390 gives 200+100
          // = 300.
          return VOLUMEBAR_Y + (screenHeight - DEFAULT_SCREEN_H);

        case PropertyId.Width:
          return VOLUMEBAR_WIDTH;

        case PropertyId.Height:
          return VOLUMEBAR_HEIGHT;

        default:
          return 0;
      }
    }
    // ^^^ subQueryVolumebar


    // ------------------------------------------
    // subQueryStatusarea
    // 
    private int subQueryStatusarea(PropertyId property)
    {
      switch (property)
      {
        case PropertyId.LocationX:
          return STATUSAREA_X;

        case PropertyId.LocationY:
          // The status area moves down with the extra height; a screen height of 390 gives 235+100
          // = 335.
          return STATUSAREA_Y + (screenHeight - DEFAULT_SCREEN_H);

        case PropertyId.Width:
          return STATUSAREA_WIDTH;

        case PropertyId.Height:
          return STATUSAREA_HEIGHT;

        default:
          return 0;
      }
    }
    // ^^^ subQueryStatusarea


    // ------------------------------------------
    // subQueryLessonfilesclosed
    // 
    private static int subQueryLessonfilesclosed(PropertyId property)
    {
      switch (property)
      {
        case PropertyId.LocationX:
          return LESSONFILES_X;

        case PropertyId.LocationY:
          return LESSONFILES_Y;

        case PropertyId.Width:
          return LESSONFILESCLOSE_WIDTH;

        // This component's height is served under Height and also under ButtonareaPlayerButtonY.
        case PropertyId.Height:
        case PropertyId.ButtonareaPlayerButtonY:
          return LESSONFILESCLOSE_HEIGHT;

        default:
          return 0;
      }
    }
    // ^^^ subQueryLessonfilesclosed


    // ------------------------------------------
    // subQueryLessonfilesopen
    // 
    private static int subQueryLessonfilesopen(PropertyId property)
    {
      switch (property)
      {
        case PropertyId.LocationX:
          return LESSONFILES_X;

        case PropertyId.LocationY:
          return LESSONFILES_Y;

        case PropertyId.Width:
          return LESSONFILESOPEN_WIDTH;

        // As with the closed state, the height is served under Height and ButtonareaPlayerButtonY;
        // here it is 116.
        case PropertyId.Height:
        case PropertyId.ButtonareaPlayerButtonY:
          return LESSONFILESOPEN_HEIGHT;

        default:
          return 0;
      }
    }
    // ^^^ subQueryLessonfilesopen


    // ------------------------------------------
    // subQueryPlayer
    // 
    private static int subQueryPlayer(PropertyId property)
    {
      switch (property)
      {
        case PropertyId.LocationX:
          return PLAYER_X;

        case PropertyId.LocationY:
          return PLAYER_Y;

        case PropertyId.Width:
          return PLAYER_WIDTH;

        case PropertyId.Height:
          return PLAYER_HEIGHT;

        default:
          return 0;
      }
    }
    // ^^^ subQueryPlayer


    // ------------------------------------------
    // subQueryChat
    // 
    private int subQueryChat(PropertyId property)
    {
      int h = 0;
      switch (property)
      {
        case PropertyId.LocationX:
          return CHAT_X;

        // The chat sits below the player when the player is open: 60+311 = 371, otherwise 60.
        case PropertyId.LocationY:
          // This is a (possibly paranoid?) example of that the application
          // does call for layouting of components that have not been affeced
          // by the resize "event"...
          // This is solved by dynamic for calculating "y" here...
          if (GetState(MainStateUI.Player) == true) h += PLAYER_HEIGHT;

          return CHAT_Y + h;

        case PropertyId.Width:
          return CHAT_WIDTH;

        case PropertyId.Height:
          return CHAT_HEIGHT;

        default:
          return 0;
      }
    }
    // ^^^ subQueryChat


    // ------------------------------------------
    // subQueryMinimizebutton
    // 
    private int subQueryMinimizebutton(PropertyId property)
    {
      switch (property)
      {
        case PropertyId.LocationX:
          // The minimize button moves from x 155 to 518 in the wide layout, and the close button
          // from 172 to 535. Both stay at y 11.
          if (FullSizeX() == true)
          {
            return MINIMIZE_X_FULL;
          }
          else
          {
            return MINIMIZE_X_STARTUP;
          }

        case PropertyId.LocationY:
          if (FullSizeX() == true)
          {
            return MINIMIZE_Y_FULL;
          }
          else
          {
            return MINIMIZE_Y_STARTUP;
          }

        default:
          return 0;
      }
    }
    // ^^^ subQueryMinimizebutton


    // ------------------------------------------
    // subQueryClosebutton
    // 
    private int subQueryClosebutton(PropertyId property)
    {
      switch (property)
      {
        case PropertyId.LocationX:
          if (FullSizeX() == true )
          {
            return CLOSE_X_FULL;
          }
          else
          {
            return CLOSE_X_STARTUP;
          }

        case PropertyId.LocationY:
          if (FullSizeX() == true)
          {
            return CLOSE_Y_FULL;
          }
          else
          {
            return CLOSE_Y_STARTUP;
          }

        default:
          return 0;
      }
    }
    // ^^^ subQueryClosebutton
  // ^^^ "Component query function zone"


    // Member variables
    // -----------------
    private bool changedWorkingFile;
    private bool needRedraw;

    // Client area variables
    private int screenHeight;      // Height of client area in pixels
    private int screenWidth;       // Width of client area in pixels

    // Client areas UI state
    private System.Collections.BitArray stateUiMain;

    /// <summary>
    /// Stretching offsets are measured from the default height of 290. At exactly this height,
    /// every expandable value equals its constant.
    /// </summary>
    const int DEFAULT_SCREEN_W    = 190;
    const int DEFAULT_SCREEN_H    = 290;

    const int MAX_SCREEN_W    = 555;
    const int MAX_SCREEN_H    = 602;

    const int BANNER_H           = 60;

    const int BUTTONAREA_X       = 8;
    const int BUTTONAREA_Y       = 56;
    const int BUTTONAREA_WIDTH   = 170;
    /// <summary>
    /// Constants marked expandable are increased by (screenHeight - DEFAULT_SCREEN_H) when queried.
    /// </summary>
    const int BUTTONAREA_HEIGHT  = 141;  // expandable
    const int BUTTONAREA_PLAYER_X    = 12;
    const int BUTTONAREA_PLAYER_Y    = 16;
    const int BUTTONAREA_CHAT_X      = 12;
    const int BUTTONAREA_CHAT_Y      = 49;
    const int BUTTONAREA_CALL_X      = 12;
    const int BUTTONAREA_CALL_Y      = 112;    // expandable
    const int BUTTONAREA_FOLLOWLEFT_X = 12;
    const int BUTTONAREA_FOLLOWLEFT_Y = 82;    // expandable

    const int VOLUMEBAR_X        = 10;
    const int VOLUMEBAR_Y        = 200;    // expandable
    const int VOLUMEBAR_WIDTH    = 170;
    const int VOLUMEBAR_HEIGHT   = 34;

    const int STATUSAREA_X       = 10;
    const int STATUSAREA_Y       = 235;    // expandable
    const int STATUSAREA_WIDTH   = 170;
    const int STATUSAREA_HEIGHT  = 33;

    const int LESSONFILES_X      = 190;
    const int LESSONFILES_Y      = 60;

    const int LESSONFILESCLOSE_WIDTH  = 359;
    const int LESSONFILESCLOSE_HEIGHT = 26;

    const int LESSONFILESOPEN_WIDTH   = 359;
    const int LESSONFILESOPEN_HEIGHT  = 116;

    const int PLAYER_X           = 190;
    const int PLAYER_Y           = 60;
    const int PLAYER_WIDTH       = 359;
    const int PLAYER_HEIGHT      = 311;

    const int CHAT_X             = 190;
    const int CHAT_Y             = 60;
    const int CHAT_WIDTH         = 350;
    const int CHAT_HEIGHT        = 220;

    const int MINIMIZE_X_STARTUP = 155;
    const int MINIMIZE_Y_STARTUP = 11;

    const int MINIMIZE_X_FULL    = 518;
    const int MINIMIZE_Y_FULL    = 11;

    const int CLOSE_X_STARTUP    = 172;
    const int CLOSE_Y_STARTUP    = 11;

    const int CLOSE_X_FULL       = 535;
    const int CLOSE_Y_FULL       = 11;
  }
}

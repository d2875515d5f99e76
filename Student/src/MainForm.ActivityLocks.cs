/*
 * Handles the commands that reach the student main window: activity changes, product and module
 * updates, lock and unlock requests, disc events, save completion and connection status. Most
 * methods pass work on to cApi, playerUI, the button area, the volume bar and the status area. The
 * lock handlers mostly go through disableGUIControls, and their unlock partners through
 * enableGUIControls. applyGUILockState instead reads a bit mask in which each set GUIControlType
 * bit locks one control. Shared state lives in uiData (product ID, module type, feature bits,
 * pending save action) and in myActivity. ModuleInfoChange decodes its value by uiData.ProductID,
 * so it must run after ProductIdInfoChange.
 */
using System;
using System.IO;
using System.Threading;
// The volume bar, message window and button area commands are the student window's own.
using GUIMsg = StudentApplication;
using ButtonArea = StudentApplication;

namespace StudentApplication
{
	/// <summary>
	/// Event processing
    /// The event handler calls the PDC Information reception processing function
    /// required for each operation event.
	/// </summary>
    public partial class MainForm : StudentApplication.Forms.LockNotificationForm, Subtitle.PlayerInterface
	{
		/// <summary>
		/// Store the application location
		/// </summary>
		private void writeApplicationLocation(string xStr, string yStr)
        {
            // Both coordinates are stored as the strings given. With no data reader, the location
            // is not stored at all.
            if (myDataReader != null)
            {
                myDataReader.Set(StudentApplication.Class.DataReader.ReaderDataType.LocationX, xStr);
                myDataReader.Set(StudentApplication.Class.DataReader.ReaderDataType.LocationY, yStr);
            }
		}
		/// <summary>
		/// Show the tutor message
		/// </summary>
        private void TutorMessage()
        {
            frmTutorMessagedowShow();
        }

		private void ClassRoomChange(string newContext)
		{
            // The context string is passed on unchanged to the connectivity API.
            cApi.ChangeContext(newContext);
		}

        private void reConnectToCorridor( string newContext )
        {
            cApi.ReConnectToCorridor( newContext );
        }


		/// <summary>
		/// Show the personal data window for a tutor query
		/// </summary>
		private void TutorQuery(GUIMessages.Message message)
        {
            personaldataWindowShow( message );
        }
				/// <summary>
        /// Update the module type according to the product
		/// </summary>
        private void ModuleInfoChange(int moduleinfo)
        {
            // The switch reads uiData.ProductID, so a product ID change must already be applied
            // before module info for that product is decoded. Product IDs not listed leave both
            // ModuleType and DSLLModuleType unchanged.
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm ModuleInfoChange:" + moduleinfo);

            switch (this.uiData.ProductID)
            {
                case GUICommon.Enums.ProductID.PridelioStudyAndSpeakDSLL91:
                case GUICommon.Enums.ProductID.PridelioStudyAndSpeakDSLL92:
                    // For the two DSLL IDs the value goes into the separate DSLL module field, and
                    // ModuleType is not touched.
                    this.uiData.DSLLModuleType = (GUICommon.Enums.ModuleTypesDSLL)moduleinfo;
                    break;
                case GUICommon.Enums.ProductID.PridelioStudyAndSpeak: //super
                    // The full product always gets the three listed module bits on top of what was
                    // sent. For example, if moduleinfo has only LanguageLab, the result also has
                    // VoiceThreads and OnLine. Because of the OR, this message can never clear
                    // those three bits.
                    this.uiData.ModuleType = (GUICommon.Enums.ModuleTypes)(moduleinfo |
                        (int)GUICommon.Enums.ModuleTypes.LanguageLab |
                        (int)GUICommon.Enums.ModuleTypes.VoiceThreads |
                        (int)GUICommon.Enums.ModuleTypes.OnLine);
                    break;
                case GUICommon.Enums.ProductID.PridelioStudyAndSpeakDSLL95:
                case GUICommon.Enums.ProductID.PridelioStudyAndSpeakDSLL96:
                case GUICommon.Enums.ProductID.PridelioStudyAndSpeakJapanese:
                case GUICommon.Enums.ProductID.PridelioStudyAndSpeakFinnish:
                case GUICommon.Enums.ProductID.PridelioStudyAndSpeakSwedish:
                case GUICommon.Enums.ProductID.PridelioStudyAndSpeakNorwegian:
                case GUICommon.Enums.ProductID.PridelioStudyAndSpeakDanish:
                    // These products take the module bits exactly as sent, with nothing added.
                    this.uiData.ModuleType = (GUICommon.Enums.ModuleTypes)moduleinfo;
                    Logger.LoggerClient.Log.LogInformation("Student_action", "MainForm ModuleInfoChange: this.uiData.ModuleType = " + moduleinfo);
                    break;
            }
        }

        private void ProductIdInfoChange( int productIdInfo )
        {
            Logger.LoggerClient.Log.LogInformation("Student_main", "ProductIdInfoChanged: " + productIdInfo);

            // With no brand the method returns before ProductID is assigned. The previous product
            // ID, the graph setting and the player all stay as they were.
            if (Brand.Brand.BrandId == Brand.BrandType.none)
            {
                // DSLL with no brand.rmi info
                return;
            }

            // DSLL brand.rmi info exists and has been passed here; could have be something else if in a Finnish/Norwegian/Swedish custom brand
            this.uiData.ProductID = (GUICommon.Enums.ProductID)productIdInfo;
            Logger.LoggerClient.Log.LogInformation("Student_main", "ProductIdInfoChanged: this.uiData.ProductID = " + this.uiData.ProductID);

            // The audio graph setting depends on the module features, so it is read only after the
            // new product ID is in place.
            playerUI.GraphEnabled = this.InThisModule(moduleFeatureTypes.audioGraph);

            // Only these four product IDs open the player at once, and only when a connectivity
            // API exists.
            if (this.cApi != null)
            {
                // DSLL etc. no StudentList => play from start
                if ( this.uiData.ProductID == GUICommon.Enums.ProductID.PridelioStudyAndSpeakDSLL95 ||
                     this.uiData.ProductID == GUICommon.Enums.ProductID.PridelioStudyAndSpeakDSLL96 ||
                     this.uiData.ProductID == GUICommon.Enums.ProductID.PridelioStudyAndSpeakDSLL91 ||
                     this.uiData.ProductID == GUICommon.Enums.ProductID.PridelioStudyAndSpeakSwedish )
                {
                    this.openPlayer( true );
                }
            }
        }

		/// <summary>
		/// Driver enable/disable by PDT Request
		/// </summary>
		/// <param name="target"></param>
		/// <param name="dev"></param>
		private void EnableDisableDriver(UserInterfaceEvent target , string dev )
		{
			// While no connectivity API exists, the driver request is ignored.
			if ( this.cApi == null )
				return ;

			// Change Driver enable/disable property
			this.cApi.SetEnableDisableDriverProperty( target , dev );
		}


		/// <summary>
		/// PDT Request lock unlock mouse and Keyboard or screen GUI via CaptureThread
		/// </summary>
		/// <param name="target"></param>
		private void LockMouseKeyboardOrScreen(UserInterfaceEvent target)
		{
			// As with the driver request, the lock is ignored while no connectivity API exists.
			// The target says what is to be locked.
			if ( this.cApi != null )
				this.cApi.SetLockProperty( target );
		}

		/// <summary>
		/// Start or stop a service by PDT Request
		/// </summary>
		/// <param name="idOperation"></param>
		/// <param name="serviceName"></param>
		private void ChangeServiceControl(string idOperation, string serviceName)
		{
            Logger.LoggerClient.Log.LogInformation("Student_main", "ChangeServiceControl " + idOperation + " " + serviceName);

			// The operation name is compared case-sensitively, so only exactly "Start" or "Stop"
			// has an effect; any other string does nothing. A failure from the service control is
			// logged with its full text and then swallowed, so the caller never sees it.
			try
			{
				if (idOperation == "Start")
                    STM.Helper.Client.ServiceControl.Start(serviceName);
				if (idOperation == "Stop")
                    STM.Helper.Client.ServiceControl.Stop(serviceName);
			}
			catch (Exception xe)
			{
                Logger.LoggerClient.Log.LogError("Student_main", "!! ChangeServiceControl failed");
                Logger.LoggerClient.Log.LogError("Student_main", xe.ToString());
			}
		}

		/// <summary>
		/// Send a test response
		/// </summary>
        private void testResponseFromUserInterface()
		{
			// The test response always carries the value 0, and it is sent only when the
			// connectivity API exists.
			if ( this.cApi != null )
				this.cApi.SetTestResponse( 0 );
		}


		/// <summary>
		/// Create a window that lists the groups the student belongs to and the group members
		/// </summary>
		private void groupMembersWindowLoad(bool show)
		{
			// For show, the window is created first and its member list is requested afterwards,
			// so the request comes after the window exists. For false, the window is removed
			// instead.
			if (show)
			{
				groupMembersWindowShow();
				this.groupMembersWindowUpdateRequest();
			}
			else
			{
				groupMembersWindowRemove();
			}
		}

		private void SessionActivityChange()
        {
			// Any activity other than StudyAndSpeak closes the group members window, and that
			// includes the StudyAndSpeak variants handled further down.
			if (myActivity.SessionActivity != GUICommon.Enums.ActivityTypes.StudyAndSpeak)
			{
				groupMembersWindowLoad(false);
			}

			//Release mike button, when not in audio conferencing activity (EAA-54734)
			if ((myActivity.SessionActivity != GUICommon.Enums.ActivityTypes.AudioConferencing) && (!playerUI.GetPropertyBool(PlayerControl.PropertyType.MuteWhileRecording)))
			{
				// Outside audio conferencing, and unless mute-while-recording is on, the speech
				// record toggle is released in the UI and voice insert is turned off in the
				// player, so the two stay in step.
				playerUI.SetProperty(PlayerControl.PropertyType.SpeechRecordToggle_Hooked, false);
				cApi.PlayerSetVoiceInsert(false);
			}

            // For the listed activities, a hidden window is brought back before the player opens.
            // Other activities leave the window's visibility alone. The two-way conference also
            // releases the speech toggle and voice insert again, whatever the check above decided.
            switch (myActivity.SessionActivity)
            {
                case GUICommon.Enums.ActivityTypes.TwoWayAudioConferencing:
					if (!this.Visible)
						this.toggleHidden(false, true);

					openPlayer(true);
					playerUI.SetProperty(PlayerControl.PropertyType.SpeechRecordToggle_Hooked, false);
					cApi.PlayerSetVoiceInsert(false);
					break;

				case GUICommon.Enums.ActivityTypes.StudyAndSpeak:
				case GUICommon.Enums.ActivityTypes.StudyAndSpeakWithSS:
				case GUICommon.Enums.ActivityTypes.ModeratedStudyAndSpeak:
				case GUICommon.Enums.ActivityTypes.ListenAttentively:
				case GUICommon.Enums.ActivityTypes.PairWork:
                case GUICommon.Enums.ActivityTypes.SmallGroupWork:
					if (!this.Visible)
						this.toggleHidden(false, true);
					openPlayer(true);
                    break;
                // Scheduling assessment only unhides the window; it does not open the player.
                case GUICommon.Enums.ActivityTypes.SchedulingAssessment:
					if (!this.Visible)
						this.toggleHidden(false, true);
					break;
            }

            // Every activity change ends by closing the vocabulary GUI, provided a connectivity
            // API exists.
            if (this.cApi != null)
                this.cApi.CloseVocabGUI();
		}

		/// <summary>
		/// Returns true only when every bit of the mask is set in value. For value 0b0110, bits
		/// 0b0100 gives true and bits 0b0011 gives false. A mask of 0 always gives true.
		/// </summary>
		private bool AndCheck(int value, int bits)
		{
			return (value & bits) == bits;
		}

		/// <summary>
		/// Clears the mask with XOR only when all of its bits are set, so the XOR can never turn a
		/// bit on. For value 0b0110, bits 0b0110 gives 0, while bits 0b0011 leaves 0b0110
		/// unchanged.
		/// </summary>
		private int RemoveBits(int value, int bits)
		{
			if (AndCheck(value, bits))
				return value ^ bits;
			return value;
		}

		/// <summary>
		/// When add is true the mask is set; otherwise it is cleared through RemoveBits. For
		/// example, add with value 0b0001 and bits 0b0100 gives 0b0101.
		/// </summary>
		private int CondAddRemoveBits(bool add, int value, int bits)
		{
			if (add)
				return value | bits;
			return RemoveBits(value, bits);
		}

		/// <summary>
		/// Apply the GUI lock state
		/// </summary>
		/// <param name="state"></param>
		private void applyGUILockState(int state)
		{
			// The teacher control logo is shown whenever any lock bit is set, that is, for every
			// nonzero state.
			this.StatusAreaWindow1.SetPropertyBool( StudentApplication.StatusAreaProperty.TeacherControlLogo , ( state != 0 ) );

			// Each flag below is true when its GUIControlType bit is clear in state, so a set bit
			// means that control is locked. For example, with only the File bit set, fileState is
			// false and every other flag is true.
			bool minimizeMaximize = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.MinimizeMaximize ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.MinimizeMaximize);
			bool fileState = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.File ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.File ) ;
			bool buttonState = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.Buttons ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.Buttons);
			bool minMaxClose = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.MinMaxClose ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.MinMaxClose);
			bool paintWindow = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.PaintWindow ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.PaintWindow);
			// Even with its lock bit set, chat stays allowed when the active chat mode is STS, Off
			// or Roundtable.
			bool chatMode    = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.ChatMode ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.ChatMode) ||
				( this.uiData.ActiveChatMode == StudentApplication.Class.UserInterfaceData.ChatMode.STS) || 
				( this.uiData.ActiveChatMode == StudentApplication.Class.UserInterfaceData.ChatMode.Off ) ||  this.uiData.ActiveChatMode == StudentApplication.Class.UserInterfaceData.ChatMode.Roundtable;
			bool studentMessage = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.StudentMessage ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.StudentMessage);
			bool playerOpen  = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.PlayerOpen ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.PlayerOpen);
			bool mute        = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.Mute ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.Mute);
			bool sideTone    = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.SideTone ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.SideTone);
			bool volumeBar   = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.VolumeBar ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.VolumeBar);
			bool playerTabsState = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.PlayerTabs ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.PlayerTabs);
			bool readWrite   = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.ReadWrite ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.ReadWrite);
			bool openFiles   = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.OpenFiles ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.OpenFiles);
			bool saveFiles   = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.SaveFiles ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.SaveFiles);
			bool collect     = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.Collect ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.Collect);
			bool fileStrings = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.FileStrings ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.FileStrings);
			bool waveform    = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.WaveForm ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.WaveForm);
			bool tools       = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.Tools ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.Tools);
			bool verifierLogo= !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.VerifierLogo ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.VerifierLogo);
			bool seedTime    = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.SeedTime ) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.SeedTime);
			bool seedText    = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.SeedText) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.SeedText);
			bool repeat      = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.Repeat) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.Repeat);
			bool loopCount   = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.LoopTimes) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.LoopTimes);
			bool dynamic     = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.Dynamic) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.Dynamic);
			bool pagination     = !((state & (int)StudentApplication.Class.UserInterfaceData.GUIControlType.Pagination) == (int)StudentApplication.Class.UserInterfaceData.GUIControlType.Pagination);

			// The feature bits start from the current system feature set. Each unlocked flag adds
			// its mapped feature bit and each locked flag removes it. FeatureMapTable turns a
			// feature index into its bit. The Buttons flag drives three menu features, and
			// OpenFiles drives two.
			int newState = this.uiData.FeatureSystem;

			newState = CondAddRemoveBits( minimizeMaximize , newState , uiData.FeatureMapTable[(int)StudentApplication.Class.FeatureTypes.MinimizeMaximize] );
			newState = CondAddRemoveBits( minMaxClose ,  newState , uiData.FeatureMapTable[(int)StudentApplication.Class.FeatureTypes.Close] );
			newState = CondAddRemoveBits( tools ,        newState , uiData.FeatureMapTable[(int)StudentApplication.Class.FeatureTypes.Tools] );
			newState = CondAddRemoveBits( readWrite ,    newState , uiData.FeatureMapTable[(int)StudentApplication.Class.FeatureTypes.ReadWriteControl] );
			newState = CondAddRemoveBits( buttonState ,  newState , uiData.FeatureMapTable[(int)StudentApplication.Class.FeatureTypes.DiscussionChatMenu] );
			newState = CondAddRemoveBits( buttonState ,  newState , uiData.FeatureMapTable[(int)StudentApplication.Class.FeatureTypes.CallSessionLeaderMenu] );
			newState = CondAddRemoveBits( buttonState ,  newState , uiData.FeatureMapTable[(int)StudentApplication.Class.FeatureTypes.Roundtable] );
			newState = CondAddRemoveBits( verifierLogo , newState , uiData.FeatureMapTable[(int)StudentApplication.Class.FeatureTypes.Verifier] );
			newState = CondAddRemoveBits( pagination ,   newState , uiData.FeatureMapTable[(int)StudentApplication.Class.FeatureTypes.Pagination] );
			newState = CondAddRemoveBits( openFiles ,    newState , uiData.FeatureMapTable[(int)StudentApplication.Class.FeatureTypes.OpenWindow] );
			newState = CondAddRemoveBits( openFiles ,    newState , uiData.FeatureMapTable[(int)StudentApplication.Class.FeatureTypes.OpenFolder] );
			newState = CondAddRemoveBits( collect ,      newState , uiData.FeatureMapTable[(int)StudentApplication.Class.FeatureTypes.CreateCollect] );

			// The rebuilt mask is written back before featureLaunch is called with the player
			// feature set.
			this.uiData.FeatureSystem = newState;
			this.featureLaunch(this.uiData.FeaturePlayer);
			
			// The File lock disables the whole menu bar, including the tools and help labels, not
			// only the file menu.
			this.fileLabel.Enabled = fileState;
			this.toolsLabel.Enabled = fileState;
			this.menuItem4.Enabled = fileState;
			this.menuItem12.Enabled = fileState;
			this.helpLabel.Enabled = fileState;

			// MinMaxClose controls the minimize and close buttons. The separate MinimizeMaximize
			// bit only changes the feature mask above.
			if ( minMaxClose )
			{
				this.minimizeButton.Enabled = true;
				this.closeButton.Enabled = true;
			}
			else
			{
				this.minimizeButton.Enabled = false;
				this.closeButton.Enabled = false;
			}

			if ( playerOpen )
			{
				this.ButtonAreaControl1.SetCommand( ButtonArea.ControlAreaCommand.EnablePlayerButton );
			}
			else
			{
				this.ButtonAreaControl1.SetCommand( ButtonArea.ControlAreaCommand.DisablePlayerButton );
			}

			// Locking chat also closes any open chat before its button is disabled.
			if ( chatMode )
			{
				this.ButtonAreaControl1.SetCommand( ButtonArea.ControlAreaCommand.EnableChatButton );
			}
			else
			{
				this.closeChat();
				this.ButtonAreaControl1.SetCommand( ButtonArea.ControlAreaCommand.DisableChatButton );
			}

			// The send button is changed only if the student message window already exists; a
			// window created later does not receive this state from here.
			if ( studentMessage )
			{
				if ( this.frmStudentMessage != null )
					this.frmStudentMessage.SetCommand(GUIMsg.MessageWindowControlAction.EnableSendButton);
			}
			else
			{
				if ( this.frmStudentMessage != null )
					this.frmStudentMessage.SetCommand(GUIMsg.MessageWindowControlAction.DisableSendButton);
			}

			// Side tone is changed only when the module has the side tone feature. When it is
			// locked, the connectivity API's side tone mute is set from the flag as well.
			if ( sideTone )
			{
				if (this.InThisModule(moduleFeatureTypes.sideTone))
					this.volumebar1.SetProperty(GUIMsg.VolumeBarProperty.EnableSideTone);
			}
			else
			{
				if (this.InThisModule(moduleFeatureTypes.sideTone))
				{
					this.cApi.SetSidetoneMute( sideTone );
					this.volumebar1.SetProperty(GUIMsg.VolumeBarProperty.DisableSideTone, sideTone);
					this.volumebar1.SetProperty(GUIMsg.VolumeBarProperty.DisableSideTone);
				}
			}

			if ( mute )
			{
				this.volumebar1.SetProperty(GUIMsg.VolumeBarProperty.EnableMute);
			}
			else
			{
				this.volumebar1.SetProperty(GUIMsg.VolumeBarProperty.DisableMute);
			}

			// The volume bar and the player tabs take their flags directly as their Enabled state.
			this.volumebar1.Enabled   = volumeBar ;
			this.playerTabs.Enabled   = playerTabsState ;

			// The SeedTime bit controls whether the balance control is enabled.
			if ( seedTime )
			{
				this.playerUI.balance.SetProperty(PlayerControl.BalanceControl.BalanceStatus.Enabled );
			}
			else
			{
				this.playerUI.balance.SetProperty(PlayerControl.BalanceControl.BalanceStatus.Disabled );
			}

			// Save and Save As are shown or hidden together.
			if (saveFiles)
			{
				this.playerUI.lessonFiles.SetCommand(PlayerControl.LFCommandType.ShowSaveAs);
				this.playerUI.lessonFiles.SetCommand(PlayerControl.LFCommandType.ShowSave);
			}
			else
			{
				this.playerUI.lessonFiles.SetCommand(PlayerControl.LFCommandType.HideSaveAs);
				this.playerUI.lessonFiles.SetCommand(PlayerControl.LFCommandType.HideSave);
			}

			if ( fileStrings )
			{
				this.playerUI.lessonFiles.SetCommand(PlayerControl.LFCommandType.Show );
			}
			else
			{
				this.playerUI.lessonFiles.SetCommand(PlayerControl.LFCommandType.Hide );
			}

			// These four player commands receive the flags directly. True allows looping, repeat,
			// the dynamic waveform mode and the seed button; false turns each of them off.
			this.playerUI.SetCommand(PlayerControl.CommandType.SetPlayLoop , loopCount );
			this.playerUI.SetCommand(PlayerControl.CommandType.ActiveRepeat , repeat );
			this.playerUI.SetCommand(PlayerControl.CommandType.SetDynamicWaveFormMode , dynamic );
			this.playerUI.SetCommand(PlayerControl.CommandType.SetSeedButton , seedText );

			// The waveform mode and the waveform viewer both follow the WaveForm bit.
			if ( waveform )
			{
				this.playerUI.basicDisplay.SetControlProperty(PlayerControl.BasicDisplayControl.DBControlType.WaveFormMode ,PlayerControl.BasicDisplayControl.DBControlProperty.Enable);
				this.playerUI.basicDisplay.SetControlProperty(PlayerControl.BasicDisplayControl.DBControlType.WaveFormViewer , PlayerControl.BasicDisplayControl.DBControlProperty.Enable) ;
			}
			else
			{
				this.playerUI.basicDisplay.SetControlProperty(PlayerControl.BasicDisplayControl.DBControlType.WaveFormMode ,PlayerControl.BasicDisplayControl.DBControlProperty.Disabled);
				this.playerUI.basicDisplay.SetControlProperty(PlayerControl.BasicDisplayControl.DBControlType.WaveFormViewer , PlayerControl.BasicDisplayControl.DBControlProperty.Disabled) ;
			}

			// Only a set PaintWindow bit has an effect here: the display switches to text and the
			// annotation file is hidden. A clear bit changes nothing.
			if ( !paintWindow )
			{
				this.playerUI.SetProperty(PlayerControl.DisplayType.Text );
				this.playerUI.SetCommand(PlayerControl.CommandType.showAnnotationFile, false );
			}
		}

        /// <summary>
        /// Lock (Mult Play Stop Record) by PDT Request
        /// </summary>
		private void lockMultiActivity()
		{
			// Turns off play, stop, record, repeat and the seed button. unLockMultiActivity sets
			// the same five back to true.
			this.playerUI.SetCommand(PlayerControl.CommandType.ActivePlay, false);
			this.playerUI.SetCommand(PlayerControl.CommandType.ActiveStop, false);
			this.playerUI.SetCommand(PlayerControl.CommandType.ActiveRecord, false);
			this.playerUI.SetCommand(PlayerControl.CommandType.ActiveRepeat, false);
			//set operation status in the mult act.
			this.playerUI.SetCommand( PlayerControl.CommandType.SetSeedButton , false );
		}

		/// <summary>
		/// UnLockt Mult by PDT Request (Play Stop Record)
		/// </summary>		
		private void unLockMultiActivity()
		{
			this.playerUI.SetCommand(PlayerControl.CommandType.ActivePlay, true);
			this.playerUI.SetCommand(PlayerControl.CommandType.ActiveStop, true);
			this.playerUI.SetCommand(PlayerControl.CommandType.ActiveRecord, true);
			this.playerUI.SetCommand(PlayerControl.CommandType.ActiveRepeat, true);
			this.playerUI.SetCommand( PlayerControl.CommandType.SetSeedButton , true );
		}

        private void lockTelephone()
        {
            // The telephone lock disables the windows and, if a primary browser exists, hides it.
            // The main GUI controls are left as they are.
            actionDisableWindows();
            if (this.mPrimaryBrowser != null)
                this.PrimaryContentBrowserHide();
        }

        private void unlockTelephone()
        {
        }
		private void lockSTS()
		{
			// Unlike the listening comprehension lock, the STS lock passes false, so chat stays
			// open and its button stays enabled.
			actionDisableWindows();

            disableGUIControls(false);
            if (this.mPrimaryBrowser != null)
                this.PrimaryContentBrowserHide();
        }

        /// <summary>
        /// Clears the audio graph flag, then disables the windows and all GUI controls, chat
        /// included. enableGUIControls later restores the graph flag from playerUI.GraphEnabled.
        /// </summary>
        private void lockListeningComp()
        {
			//Visualizer retracts before a new file begins to be played (EAA-70916)
			if (this.uiData.AudioGraphShowing)
				this.uiData.AudioGraphShowing = false;

			actionDisableWindows();
            disableGUIControls( true );
            if ( this.mPrimaryBrowser != null )
                this.PrimaryContentBrowserHide();
        }

        private void unlockListeningComp()
        {
			// Reverses the listening comprehension lock. The discussion, model imitation, reading
			// practice and tutor discuss unlocks all come through here.
			actionEnableWindows();
            enableGUIControls();
        }

		/// <summary>
		/// Disable the GUI controls on a lock by PDT Request
		/// </summary>	
		private void disableGUIControls(bool disablechat = true )
		{
			// Maximize/Minimize, close function to deactivate the application
			this.minimizeButton.Enabled = false;
			// The minimize and close buttons are disabled together. The menu bar labels follow.
			this.closeButton.Enabled    = false;

			// deactivate the menubar
			this.fileLabel.Enabled      = false;
			this.toolsLabel.Enabled     = false;
			this.menuItem4.Enabled      = false;
			this.menuItem12.Enabled     = false;
			this.helpLabel.Enabled      = false;

			// deactivate the playerButton and chatButton, 
			this.ButtonAreaControl1.SetCommand( ButtonArea.ControlAreaCommand.DisablePlayerButton );

			// With disablechat false, the chat window and its button stay as they are. The default
			// closes chat and disables its button.
			if ( disablechat )
			{
				this.closeChat();
				this.ButtonAreaControl1.SetCommand( ButtonArea.ControlAreaCommand.DisableChatButton );
			}

			// deactivate the buttons in StudentMessage
			if (this.frmStudentMessage != null)
				this.frmStudentMessage.SetCommand(GUIMsg.MessageWindowControlAction.DisableSendButton);
            // Side tone is touched only for modules that have the side tone feature.
            if (this.InThisModule(moduleFeatureTypes.sideTone))
                this.volumebar1.SetProperty(GUIMsg.VolumeBarProperty.DisableSideTone);

			// deactivate the button of mute on the volumebar
			this.volumebar1.SetProperty(GUIMsg.VolumeBarProperty.DisableMute);

			// deactivate the fileStrings in the playerform
			StatusAreaWindow1.SetPropertyBool( StudentApplication.StatusAreaProperty.TeacherControlLogo , true );
			this.playerUI.SetCommand(PlayerControl.CommandType.ActiveFileStrings);
			
			// Player tabs are disabled last; enableGUIControls re-enables them.
			this.playerTabs.Enabled = false;
		}

		/// <summary>
		/// GUI Press when UnLock GUI by PDT Request
		/// </summary>
		private void enableGUIControls()
		{
			// Restores the audio graph flag that the lock methods cleared, taking it from whether
			// the player graph is enabled.
			this.uiData.AudioGraphShowing = playerUI.GraphEnabled;

			// recover the default setting of the menu
			this.minimizeButton.Enabled = true;
			this.closeButton.Enabled    = true;
			this.fileLabel.Enabled      = true;
			this.toolsLabel.Enabled     = true;
			this.menuItem4.Enabled      = true;
			this.menuItem12.Enabled     = true;
			this.helpLabel.Enabled      = true;

			// Active the playerButton and chatButton
			this.ButtonAreaControl1.SetCommand( ButtonArea.ControlAreaCommand.EnablePlayerButton );
			// The player and chat buttons are enabled unconditionally, whatever lock bits
			// applyGUILockState applied before.
			this.ButtonAreaControl1.SetCommand( ButtonArea.ControlAreaCommand.EnableChatButton );

			// Active the button in the StudentMessage
			if (this.frmStudentMessage != null)
				this.frmStudentMessage.SetCommand(GUIMsg.MessageWindowControlAction.EnableSendButton);
			if (this.InThisModule(moduleFeatureTypes.sideTone))
				this.volumebar1.SetProperty(GUIMsg.VolumeBarProperty.EnableSideTone);

			// Active the button of mute on the volumebar
			this.volumebar1.SetProperty(GUIMsg.VolumeBarProperty.EnableMute);

			// Hide the tool of teacher press release
			this.StatusAreaWindow1.SetPropertyBool( StudentApplication.StatusAreaProperty.TeacherControlLogo , false );

			// Active the filestrings in the lessonFile
			this.playerUI.SetCommand(PlayerControl.CommandType.ShowFileStrings);

			this.playerTabs.Enabled = true;
		}

        /// <summary>
        /// Works like the listening comprehension lock, except that the other windows are not
        /// disabled.
        /// </summary>
        private void lockContentExercise()
        {
			//Visualizer retracts before a new file begins to be played (EAA-70916)
			if (this.uiData.AudioGraphShowing)
				this.uiData.AudioGraphShowing = false;

            disableGUIControls( true );
			if (this.mPrimaryBrowser != null)
				this.PrimaryContentBrowserHide();
        }

		private void lockWebBrowsing()
		{
			//Visualizer retracts before a new file begins to be played (EAA-70916)
			if (this.uiData.AudioGraphShowing)
				this.uiData.AudioGraphShowing = false;
			
			// The web browsing lock closes the other windows rather than disabling them, and it
			// does not hide the primary browser.
			actionCloseWindows();
			disableGUIControls( true );
		}

        private void lockOnTutorDiscuss()
        {
        }

        private void unlockOnTutorDiscuss()
        {
            unlockListeningComp();
        }

        private void lockDiscussionComp()
        {
            // The discussion, model imitation and reading practice locks all reuse the listening
            // comprehension lock.
            lockListeningComp();
        }

        private void unlockDiscussionComp()
        {
            unlockListeningComp();
        }

        private void lockModelImitation()
        {
            lockListeningComp();
        }

        private void unlockModelImitation()
        {
            unlockListeningComp();
        }

        private void lockReadingPractice()
        {
            lockListeningComp();
        }

        private void unlockReadingPractice()
        {
            unlockListeningComp();
        }

		private void ShowScreentransferWindow()
		{
			// Remember the visibility state before the Screentransfer window is shown
			visibleStatesScTr = this.Visible;

			// visibleStatesScTr records the visibility from before the transfer screen is shown,
			// so that earlier state is known while the screen is up.
			screenTransferScreenShow();
		}

		private void RemoveScreentransferWindow()
		{
			// After the screen is removed, the field is overwritten with the current visibility.
			// The connectivity API then re-enables Metro, so cApi must be set when this runs.
			screenTransferScreenRemove();

			// Remember the visibility state after the Screentransfer window is removed
			visibleStatesScTr = this.Visible;

			this.cApi.EnableMetro();
		}

		/// <summary>
		/// Refresh the application layout
		/// </summary>
		private void RefreshApplication()
		{
			// reposition the UI elements for the current client size
			this.RepositionUIElements( ClientSize );

			// recover the original setting of the Student
			this.Refresh();
		}

        /// <summary>
        /// When connect to tutor, could be the first connection or reconnection
        /// </summary>
        private void ConnectedTextChanges()
        {
            statusAreaTexts();
        }
        /// <summary>
        /// Lost connection, will try to reconnect automatically
        /// </summary>
        private void DisconnectedTextChanges()
        {
            loadDisconnectedTexts();
        }

        /// <summary>
        /// When CD loaded, cd controlButtons will show and AudioMenuContentControl will enable
        /// </summary>
        private void actionAudioCDOn()
        {
            // While an audio CD is active, side tone is disabled and the subtitle, instruction and
            // text-to-speech menus are turned off. actionAudioCDOff switches side tone and those
            // menus back.
            volumebar1.SetProperty(VolumeBarProperty.DisableSideTone);
            playerUI.SetCommand(PlayerControl.CommandType.ActivateCD);
            menuItemSubtitles.Enabled = false; // cd will not need this
            menuItemInstructions.Enabled = false; // cd will not need this
            menuItemTTS.Enabled = false;
        }
        /// <summary>
        /// When Disc is ejected, cd controlButtons will hide 
        /// </summary>
        private void actionAudioCDOff()
        {
            volumebar1.SetProperty(VolumeBarProperty.EnableSideTone);
            playerUI.SetCommand(PlayerControl.CommandType.DeActivateCD);
            menuItemSubtitles.Enabled = true;
            menuItemInstructions.Enabled = true;
            menuItemTTS.Enabled = (int)GUICommon.Enums.ModuleTypes.TextToSpeech > 0;
        }

        /// <summary>
        /// When DVD loaded, dvdcontrolButtons will show and MenuContentControl will enable
        /// </summary>
        private void actionVideoDVDOn()
        {
            // The player UI activates the DVD before the connectivity API starts it, and time seek
            // is enabled afterwards. On eject, the API closes the DVD before the UI deactivates
            // it.
            volumebar1.SetProperty(VolumeBarProperty.DisableSideTone);
            playerUI.SetCommand(PlayerControl.CommandType.ActivateDVD);
            cApi.VideoDvdCommand(ConnectivityApi.VideoDvdCommandType.Start);
            playerUI.SetCommand(PlayerControl.CommandType.ActivateTimeSeek, true);
        }
        /// <summary>
        /// When DVD is ejecteded, dvdcontrolButtons will hide 
        /// </summary>
        private void actionVideoDVDOff()
        {
            volumebar1.SetProperty(VolumeBarProperty.EnableSideTone);
            cApi.VideoDvdCommand(ConnectivityApi.VideoDvdCommandType.Close);
            playerUI.SetCommand(PlayerControl.CommandType.DeActivateDVD);
        }

        /// <summary>
        /// Show Player on startup
        /// </summary>
        private void StartupFile()
        {//EAA-146 Show text as speech content .txt/.stxt on startup
            // The extension check ignores case, so ".TXT" also matches. A text file is opened as
            // speech only when the module has text-to-speech and OpenTextAsSpeech succeeds, and
            // that path returns before the balance reset. If either condition fails, the file
            // falls through to the normal player load.
            if (uiData.StartUpFile.ToLowerInvariant().EndsWith(".txt") || uiData.StartUpFile.ToLowerInvariant().EndsWith(".stxt"))
            {
                if (InThisModule(moduleFeatureTypes.TextToSpeech) && OpenTextAsSpeech(uiData.StartUpFile))
                    return;
            }
            action_SetPlayerFile(uiData.StartUpFile);
            // After the normal load, the balance is set to 0 through longToInt32.
            cApi.SetBalance(longToInt32(0L));//EAA-162 Fix seek to 0 on startup for only first time in study and speak
        }

        private void StmPropertyFile()
        {
            //the file is in pending,so the fileChanged should be false
            sM.FileChanged = false;
            // The change flag is cleared and the action is marked as tutor-opened before
            // action_SetPlayerFile runs, so both are already set when loading begins.
            uiData.FileChangeAction = StudentApplication.Class.FileChangeActionType.TutorOpened;
            action_SetPlayerFile(uiData.StartUpFile);
        }

		/// <summary>
		/// Remove Open window
		/// </summary>
        private void OpeningPopupRemove()
        {
            removeWaitPopup();
        }

		/// <summary>
		/// Displays the Save window
		/// </summary>
        private void SavingPopupShow()
        {
            showWaitPopup( waitPopupType.Save );
        }
		/// <summary>
		/// Hides the saving window
		/// </summary>
        private void SavingPopupRemove()
        {
            // Only a save-type popup is removed; an open popup or any other wait popup stays. The
            // file is marked unchanged even when no popup was shown.
            if (frmWaitPopup != null && frmWaitPopup.Type == WaitEventWindowType.Save)
            {
                removeWaitPopup();
            }

            sM.FileChanged = false;
        }

        /// <summary>
        /// after saving action, do that action
        /// </summary>
        private void savingDoneAction()
        {
			Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm savingDoneAction:" + uiData.SavingEndAction);
			Logger.LoggerClient.Log.LogInformation("Student_main", "savingDoneAction() for " + uiData.SavingEndAction);

			// Every path through this switch resets SavingEndAction to None, so the follow-up
			// stored for a save runs only once.
			switch (uiData.SavingEndAction)  
			{
				case StudentApplication.Class.UserInterfaceData.SaveEndActionType.OpenFile:
					this.menuaction_openfile( openFileDialogType.none );
					uiData.SavingEndAction = StudentApplication.Class.UserInterfaceData.SaveEndActionType.None;
					break;
				case StudentApplication.Class.UserInterfaceData.SaveEndActionType.NewFile:
					this.action_newfile();
					uiData.SavingEndAction = StudentApplication.Class.UserInterfaceData.SaveEndActionType.None;
					break;
				case StudentApplication.Class.UserInterfaceData.SaveEndActionType.CloseApplication:
					this.closeButton_EventContinue();
					uiData.SavingEndAction = StudentApplication.Class.UserInterfaceData.SaveEndActionType.None;
					break;
				case StudentApplication.Class.UserInterfaceData.SaveEndActionType.MyFilesOpen:
				case StudentApplication.Class.UserInterfaceData.SaveEndActionType.SessionFilesOpen:
					// Was saved when opening "My Files" or "Session Files" in the file lookup window
					this.newFileDoYouWantToSaveContinue();
					uiData.SavingEndAction = StudentApplication.Class.UserInterfaceData.SaveEndActionType.None;
					break;
				case StudentApplication.Class.UserInterfaceData.SaveEndActionType.TutorCollect:
					Logger.LoggerClient.Log.LogInformation("Student_main",
						"TutorCollect previousError : " + m_PreviousPlayerError);

					// A return collect whose previous player error was an empty folder file name
					// has nothing to send. The collect status is reported as Sent and nothing is
					// copied.
					if ((m_CollectType == CollectType.Return)
						&& (m_PreviousPlayerError == NCommon.TError.slFolderFileNameIsEmpty))
					{
						string errorTxt = "savingDoneAction: nothing to collect, skipping remaining operations...";

						Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", errorTxt);
						Logger.LoggerClient.Log.LogError("Student_main", errorTxt);

						this.cApi.SetStmProperty(StateManagerApi.StmProperty.PlayerCollectStatus, (int)CollectState.Sent);
						uiData.SavingEndAction = StudentApplication.Class.UserInterfaceData.SaveEndActionType.None;
						break;
					}

					object collectFileInfo = this.cApi.GetUserProperty(CommonDataApi.UserProperty.PlayerCollectFileInfo);
					// Without collect file info, the action is cleared but no collect status is
					// reported.
					if (collectFileInfo == null)
					{
						string errorTxt2 = "savingDoneAction: collectFileInfo == null, skipping remaining operations...";

						Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", errorTxt2);
						Logger.LoggerClient.Log.LogError("Student_main", errorTxt2);
						uiData.SavingEndAction = StudentApplication.Class.UserInterfaceData.SaveEndActionType.None;
						break;
					}
						
					// The target path is kept in m_FileCollectPathName. The status moves to
					// PropertyTransferring before any copy starts.
					m_FileCollectPathName = collectFileInfo.ToString();

					//just so that the state is properly ended immediately, e.g. in case copy of  "saved" ACAA file fails
					this.cApi.SetStmProperty(StateManagerApi.StmProperty.PlayerCollectStatus, (int)CollectState.PropertyTransferring);
					uiData.SavingEndAction = StudentApplication.Class.UserInterfaceData.SaveEndActionType.None;

					// For a share path, the share name is the text before the first backslash with
					// the share prefix removed. For example, the prefix followed by
					// Share1\sub\a.wav gives Share1. The temp save file is then sent to that
					// share, and currentFileUtilUser records the tutor collect as the user of the
					// transfer.
					if (this.isStmFilePath(collectFileInfo.ToString()))
					{
						string fileCollectShare = collectFileInfo.ToString();
						fileCollectShare = fileCollectShare.Substring(0, fileCollectShare.IndexOf(@"\"));
						fileCollectShare = fileCollectShare.Replace(STM.Names.File._SharePrefix, "");
						m_FileTransferCollectShare = fileCollectShare;

						currentFileUtilUser = CurrentFileUtilUser.TutorCollect;
						this.cApi.SendFileToShare(m_FileTransferTempSave, m_FileTransferCollectShare);
					}
					else
					{											
						// Any other path is copied by threadCollectCopy on a new named thread, and
						// only if the temp save file exists; otherwise the status becomes
						// CopyFailed. The thread is not joined, so this method returns before the
						// copy finishes.
						if (System.IO.File.Exists(m_FileTransferTempSave))
						{
							Logger.LoggerClient.Log.LogInformation("Student_main", "Starting thread for copying file ");
							Thread threadCollectCopy = new Thread(new ThreadStart(this.threadCollectCopy));
							threadCollectCopy.Name = "threadCollectCopy";
							threadCollectCopy.Start();
						}
						else
						{
							Logger.LoggerClient.Log.LogError("Student_main", "Copy fails, source file " + m_FileTransferTempSave + " does not exist");
							this.cApi.SetStmProperty(StateManagerApi.StmProperty.PlayerCollectStatus, (int)CollectState.CopyFailed);

						}
					}
					break;
				default:
					uiData.SavingEndAction = StudentApplication.Class.UserInterfaceData.SaveEndActionType.None;
					break;
			}
        }

        /// <summary>
        /// Distribution connection module connected to State Manager
        /// </summary>
        private void UserConnected()
        {
            // Fills the status area with the session label and classroom position held in uiData.
            saTextChange( saTextType.SessionLabel , uiData.SessionLabel );
            saTextChange( saTextType.ClassroomPosition , uiData.ClassroomPosition );
        }

        /// <summary>
        /// Show file name
        /// </summary>
        private void showCurrentFileName( string name )
        {
            if (this.playerUI == null)
                return;

            // Only the name part returned by config.GetFileName is shown. Each & is doubled, which
            // is the Windows Forms escape for a literal ampersand in text.
            string realName = config.GetFileName(name);
            realName = realName.Replace("&", "&&");

            playerUI.SetText(PlayerControl.ControlType.filename, realName);   
        }

        private void showCurrentFileLength( string length  )
        {
            if (this.playerUI == null)
                return;

            playerUI.SetText(PlayerControl.ControlType.length, length);   
        }

        private int getUpdatePositionInterval( playerActionType type )
        {
			int tempValue = 0;
			switch( type )
			{
				case playerActionType.Playback :

					// The reader value is used when it is nonzero. With no reader, or with a value
					// of 0, the uiData default is used; for example, a configured playback
					// interval of 0 gives PlaybackDefaultUpdateInterval.
					if( this.myDataReader != null )
						tempValue = Convert.ToInt32( this.myDataReader.Get( StudentApplication.Class.DataReader.ReaderDataType.UpdateIntervalPlayback ,null));

					if( tempValue != 0 )
						return tempValue;
					else
						return uiData.PlaybackDefaultUpdateInterval;

				// Speak-record and record share the speak interval and its default.
				case playerActionType.SpeakRecord :
				case playerActionType.Record :

					if( this.myDataReader != null )
						tempValue = Convert.ToInt32( this.myDataReader.Get( StudentApplication.Class.DataReader.ReaderDataType.UpdateIntervalSpeak ,null ));

					if( tempValue != 0 )
						return tempValue;
					else
						return uiData.SpeakRecordDefaultUpdateInterval;

				// Any other action type uses the playback default without consulting the reader.
				default:
					return uiData.PlaybackDefaultUpdateInterval;
			}
        }

		/// <summary>
		/// Show a text in the status area
		/// </summary>
		/// <param name="type"></param>
		/// <param name="text"></param>
        private void saTextChange( saTextType type , string text )
        {
            // Nothing happens until the status area exists. Types other than the four handled
            // below are only logged.
            if ( this.StatusAreaWindow1 == null )
                return;

            Logger.LoggerClient.Log.LogInformation("Student_main", "STATUS " + type + " : " + text );

            switch( type )
            {
                case saTextType.SessionLabel:
                    StatusAreaWindow1.SetPropertyString( StatusAreaProperty.SessionNameText , text );
                    break;
                case saTextType.ClassroomPosition:
                    StatusAreaWindow1.SetPropertyString( StatusAreaProperty.ClassroomPositionText , text );
                    break;
                // The connected name and the activity name are also made visible; the session
                // label and the position only change their text.
                case saTextType.ConnectedName:
                    StatusAreaWindow1.SetPropertyString( StatusAreaProperty.ConnectedNameText , text );
                    StatusAreaWindow1.SetPropertyBool( StatusAreaProperty.ConnectedNameText , true );
                    break;
                case saTextType.ActivityName:
                    StatusAreaWindow1.SetPropertyString( StatusAreaProperty.ActivityNameText , text );
                    StatusAreaWindow1.SetPropertyBool( StatusAreaProperty.ActivityNameText , true );
                    break;
            }
        }

		/// <summary>
		/// Configure GUI according to State Manager CM status
		/// </summary>
		private void setStatusConnectedDisconnected()
		{
			if ( cApi == null )
				return;

			// The connection state is read once. It decides both branches below and the menuItem15
			// setting after them.
			StateManagerStateType connectionState = cApi.ConnectionManagerState;

			if (connectionState == StateManagerStateType.ConnectedToTutor)
			{
				this.ConnectedTextChanges();
				
				// When connected, the call button is shown, enabled and put in its up state, and
				// the message and chat buttons are shown.
				this.ButtonAreaControl1.SetCommand(ButtonArea.ControlAreaCommand.ShowCallButton);
				this.ButtonAreaControl1.SetCommand(ButtonArea.ControlAreaCommand.EnableCallButton);
				this.ButtonAreaControl1.SetCommand(ButtonArea.ControlAreaCommand.UpCallButton);
				this.ButtonAreaControl1.SetCommand(ButtonArea.ControlAreaCommand.ShowMessageButton);
                this.ButtonAreaControl1.SetCommand(ButtonArea.ControlAreaCommand.ShowChatButton);
                UserConnected();

				if ( this.frmStudentMessage != null )
					this.frmStudentMessage.SetCommand(GUIMsg.MessageWindowControlAction.EnableSendButton);
				if ( this.frmTutorMessage != null )
					this.frmTutorMessage.SetCommand(GUIMsg.MessageWindowControlAction.EnableReplyButton);

				//for dsll, control connect menus
				if(this.initialProgramIdentity == (int) GUICommon.Enums.ProductID.PridelioStudyAndSpeakDSLL95 )
				{
					// The two DSLL product IDs set their connect menus the same way: while
					// connected, connect is off and disconnect and server change are on; while
					// disconnected, the reverse. The check uses initialProgramIdentity, and other
					// products leave these menus alone.
					this.menuConnectTo.Enabled = false;
					this.menuDisconnect.Enabled = true;
					this.menuChangeServer.Enabled = true;
				}
				else if( this.initialProgramIdentity == (int) GUICommon.Enums.ProductID.PridelioStudyAndSpeakDSLL96 )
				{
					this.menuConnectTo.Enabled = false;
					this.menuDisconnect.Enabled = true;
					this.menuChangeServer.Enabled = true;
				}
			}
			else
			{
				this.DisconnectedTextChanges();
				this.ButtonAreaControl1.SetCommand(ButtonArea.ControlAreaCommand.DisableCallButton);
				this.ButtonAreaControl1.SetCommand(ButtonArea.ControlAreaCommand.DisableFollowButtons);

                // The call file list is activated, then hidden again if the session file list is
                // the one shown.
                this.playerUI.SetCommand(PlayerControl.CommandType.ActiveCallFileListForm);
				if ( this.playerUI.ListType == PlayerControl.LFFileListDirectory.SessionFile )
				{
					this.playerUI.SetCommand(PlayerControl.CommandType.HideCallFileListForm);
				}
				// On disconnect the chat control is told to make its chat mode visible.
				this.chatUI.SetCommand(ChatControl.ChatCommandType.VisibleChatMode);

				if ( this.frmStudentMessage != null )
					this.frmStudentMessage.SetCommand(GUIMsg.MessageWindowControlAction.DisableSendButton);
				if ( this.frmTutorMessage != null )
					this.frmTutorMessage.SetCommand(GUIMsg.MessageWindowControlAction.DisableReplyButton);

				//for dsll, control connect menus
				if(this.initialProgramIdentity == (int) GUICommon.Enums.ProductID.PridelioStudyAndSpeakDSLL95 )
				{
					this.menuConnectTo.Enabled = true;
					this.menuDisconnect.Enabled = false;
					this.menuChangeServer.Enabled = false;
				}
				else if( this.initialProgramIdentity == (int) GUICommon.Enums.ProductID.PridelioStudyAndSpeakDSLL96 )
				{
					this.menuConnectTo.Enabled = true;
					this.menuDisconnect.Enabled = false;
					this.menuChangeServer.Enabled = false;
				}
			}

			//Enable/Disable the CallFileList Display menu according the player button status.
			this.menuItem10.Enabled = this.playerUI.GetControlStatus(PlayerControl.ControlType.CallFileListButton);
			
			//Switch on and off call windows for Speak And Study mode
			this.menuItem15.Enabled = ( connectionState == StateManagerStateType.ConnectedToTutor );

			/*
			 * Disable student message send button if infoRequest is locked
			 * in the study and speak activities (EAA-25)
			 */
			if (this.frmStudentMessage !=null)
			{
				// This check runs after the connection branches. In the StudyAndSpeak activities,
				// an InfoRequest lock therefore overrides the send button state set above, even
				// while connected. Other activities keep that state.
				if ( this.myActivity.SessionActivity == GUICommon.Enums.ActivityTypes.StudyAndSpeak || 
					 this.myActivity.SessionActivity == GUICommon.Enums.ActivityTypes.StudyAndSpeakWithSS)
				{
					if ((this.myActivity.SessionActivityLock & (int)GUICommon.Enums.ActivityLockType.InfoRequest) == (int)GUICommon.Enums.ActivityLockType.InfoRequest)
						this.frmStudentMessage.SetCommand(GUIMsg.MessageWindowControlAction.DisableSendButton);
					else
						this.frmStudentMessage.SetCommand(GUIMsg.MessageWindowControlAction.EnableSendButton);
				}
			}
		}

        /// <summary>
        /// check files under My Files
        /// if can not find My Files directory, provide an error message
        /// otherwise do the same as clicking read button in lessonfiles Form
        /// </summary>
        private void readMyFilesDirectory()
        {
            // A missing My Files directory is only logged, and no list is read.
            if (!uiData.MyFilesDirectoryExist)
            {
                Logger.LoggerClient.Log.LogError(
                    logIdPrefix + "_error", 
                    "Main readMyFilesDirectory, My Files directory does not exist.");
            }
            else
            {
                // The files are read only while the My Files list is the one displayed.
                if (playerUI.ListType == PlayerControl.LFFileListDirectory.MyFile)
                {
                    actionReadFiles();
                }
            }
        }

        //check files under Session Files
        //do the same as clicking read button in lessonfiles Frame when the session file list is shown
        private void readSessionFilesDirectory()
        {
            // The files are read only while the session file list is the one displayed.
            if (playerUI.ListType == PlayerControl.LFFileListDirectory.SessionFile)
            {
                actionReadFiles();
            }
        }
	}

}

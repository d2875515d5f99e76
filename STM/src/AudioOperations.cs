/*
 * Turns audio requests from callers into packets for a state manager, and into direct property
 * writes on a local audio object reached through the shared Utils object. Most public methods
 * check their arguments, reduce items, rooms or sessions to their simple forms, and pass them to a
 * private Send helper. Each helper builds a SERVER/AUDIO packet with a command and operation, adds
 * data in a fixed order and sends it through Utils.Communication. An optional global property bag,
 * stored by SetGlobalProperties, is combined with per-call properties when discuss, monitor,
 * instruct, start-audio and join-group packets are built. Setting it before those calls is what
 * makes it part of the packets they send.
 */
using System;

namespace STM
{
   class AudioOperations : STM.OperationInterfaces.IAudioOperations, IDisposable
   {
   	/// <summary>
   	/// Starts with no global property bag, so packets carry only the properties each caller passes
   	/// until SetGlobalProperties is called.
   	/// </summary>
   	public AudioOperations()
   	{
   		m_pGlobalProperties = null;
   	}
   	
      //---------------------------------------------------------------------------
	    public virtual STM.Events.IAudioEvents Events
	    {
	        get
	        {
	            STM.Events.IAudioEvents pEvents;   
	            pEvents = Utils.Events;
	            GC.KeepAlive(this);
	            return pEvents;
	        }
	    }
	    //---------------------------------------------------------------------------
	    public virtual int AudioLevelInterval
	    { 
	        set
	        {
	            Utils.Camelot.Audio.SetAudioProperty("", SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_AUDIO_VU_INTERVAL, value);
	            GC.KeepAlive(this);
	        }
	    }
	    
	    //---------------------------------------------------------------------------
		public virtual bool SetGain(double a_dDecibels)
		{
		    Utils.Camelot.Audio.SetAudioProperty("", SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_AUDIO_OUTPUT_GAIN, a_dDecibels);
		    GC.KeepAlive(this);
		    return true;
		}

		//---------------------------------------------------------------------------
		public virtual void Discuss(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination, STM.Objects.IPropertyBag a_PropertiesSource, STM.Objects.IPropertyBag a_PropertiesDestination)
		{
		    if ((a_pSource != null) && (a_pDestination != null))
		    {
		        SendStartDiscuss(a_pClassRoom, a_pSource.SimpleItem, a_pDestination.SimpleItem, a_PropertiesSource, a_PropertiesDestination);
		        GC.KeepAlive(this);
		    }
		}
		//---------------------------------------------------------------------------
		public virtual void Discuss(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination, STM.Objects.IPropertyBag a_Properties)
		{
		    if ((a_pSource != null) && (a_pDestination != null))
		    {
		        SendStartDiscuss(a_pClassRoom, a_pSource.SimpleItem, a_pDestination.SimpleItem, a_Properties, null);
		        GC.KeepAlive(this);
		    }
		}
		//---------------------------------------------------------------------------
		public virtual void Discuss(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination)
		{
		    // Passes null properties, so the packet carries only the global bag, or null if no
		    // global bag has been set.
		    this.Discuss(a_pClassRoom, a_pSource, a_pDestination, null);
		} 
		
		//---------------------------------------------------------------------------
		public virtual void Monitor(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination, STM.Objects.IPropertyBag a_PropertiesSource, STM.Objects.IPropertyBag a_PropertiesDestination)
		{
		    if ((a_pSource != null) && (a_pDestination != null))
		    {
		        SendStartMonitor(a_pClassRoom, a_pSource.SimpleItem, a_pDestination.SimpleItem, a_PropertiesSource, a_PropertiesDestination);
		        GC.KeepAlive(this);
		    }
		}
		//---------------------------------------------------------------------------
		public virtual void Monitor(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination, STM.Objects.IPropertyBag a_Properties)
		{
		    if ((a_pSource != null) && (a_pDestination != null))
		    {
		        SendStartMonitor(a_pClassRoom, a_pSource.SimpleItem, a_pDestination.SimpleItem, a_Properties, null);
		        GC.KeepAlive(this);
		    }
		}
		//---------------------------------------------------------------------------
		public virtual void Monitor(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination)
		{
		    // Passes null properties, so only the global bag, if set, reaches the packet.
		    this.Monitor(a_pClassRoom, a_pSource, a_pDestination, null);
		}

		//---------------------------------------------------------------------------
		public virtual void Instruct(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination, STM.Objects.IPropertyBag a_PropertiesSource, STM.Objects.IPropertyBag a_PropertiesDestination)
		{
			  if ((a_pSource != null) && (a_pDestination != null))
			  {
			     SendStartInstruct(a_pClassRoom, a_pSource.SimpleItem, a_pDestination.SimpleItem, a_PropertiesSource, a_PropertiesDestination);
			     GC.KeepAlive(this); 
			  }              
		}
		//---------------------------------------------------------------------------
		public virtual void Instruct(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination, STM.Objects.IPropertyBag a_Properties)
		{
			  if ((a_pSource != null) && (a_pDestination != null))
			  {
				    SendStartInstruct(a_pClassRoom, a_pSource.SimpleItem, a_pDestination.SimpleItem, a_Properties, null);
				    GC.KeepAlive(this);
			  }     		
		}
		//---------------------------------------------------------------------------
		public virtual void Instruct(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination)
		{
		    // Passes null properties, so only the global bag, if set, reaches the packet.
		    this.Instruct(a_pClassRoom, a_pSource, a_pDestination, null);
		}    
		
		//---------------------------------------------------------------------------
		public virtual void StartSIPCall(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination, string a_strSIPAddress)
		{
		    Packet pPacket;
		    
		    if ((a_pSource != null) && (a_pDestination != null))
		    {
		    	 pPacket                  = new Packet();
		       pPacket.Class            = STM.Enums.PacketClass.SERVER;
		       pPacket.Type             = STM.Enums.PacketType.AUDIO;
		       pPacket.Command          = STM.Enums.PacketCommand.SIPCALL;
		       pPacket.Operation        = STM.Enums.StateOperation.UPDATE;
		       pPacket.FromClassRoom    = a_pClassRoom;
		       pPacket.AddData(a_pSource.SimpleItem);
		       pPacket.AddData(a_pDestination.SimpleItem);
		       pPacket.AddData(a_strSIPAddress);
		       Utils.Communication.SendToStateManager(pPacket);
		       GC.KeepAlive(this);
		    }
		}
		
		//---------------------------------------------------------------------------
		public virtual void StartAudio(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IPropertyBag a_Properties)
		{
		    if (a_pClassRoom != null)
		    {
		        SendStartAudio(a_pClassRoom, a_pClassRoom.Simple, a_Properties);
		        GC.KeepAlive(this);
		    }
		}
		//---------------------------------------------------------------------------
		public virtual void StartAudio(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.ISession a_pSession, STM.Objects.IPropertyBag a_Properties)
		{
			  if ((a_pClassRoom != null) && (a_pSession != null))
			  {
				    SendStartAudio(a_pClassRoom, a_pSession.Simple, a_Properties);
				    GC.KeepAlive(this);
			  }      
		}
		//---------------------------------------------------------------------------
		public virtual void StartAudio(STM.Objects.IClassRoom a_pClassRoom)
		{
		    // The cast to IPropertyBag is needed: a bare null would match both this (IClassRoom,
		    // IPropertyBag) overload and the (IClassRoom, ISession) overload, and the call would
		    // be ambiguous.
		    this.StartAudio(a_pClassRoom, (STM.Objects.IPropertyBag)null);
		}
		//---------------------------------------------------------------------------
		public virtual void StartAudio(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.ISession a_pSession)
		{
		    // With a null bag, the helper sends only the global properties, or null.
		    this.StartAudio(a_pClassRoom, a_pSession, null);
		}
		
		//---------------------------------------------------------------------------
		public virtual void JoinGroupAudio(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.ISession a_pSession)
		{
            // Delegates with null properties, so only the global bag, if set, reaches the packet.
            this.JoinGroupAudio(a_pClassRoom, a_pSession, null);
        }
        //---------------------------------------------------------------------------
        public virtual void JoinGroupAudio(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.ISession a_pSession, STM.Objects.IPropertyBag a_Properties)
	    {
	        Packet pPacket;
	        
	        if ((a_pClassRoom != null) && (a_pSession != null))
	        {
	        	 // Same merge as in the Send helpers. With no global bag, the caller's bag,
	        	 // possibly null, is sent unchanged. With a global bag and no caller bag, the
	        	 // global bag is sent as is. With both, a new bag gets the global entries first
	        	 // and the caller's after, so neither original bag is changed.
	        	 STM.Objects.IPropertyBag pProperties = m_pGlobalProperties;
	        	 // Add global properties if they were set
	        	 if (pProperties != null)
	        	 {
	        	 	  // Merge the attributes if they are both set
	        	 	  if (a_Properties != null)
	        	 	  {
	        	 	  	STM.Objects.IPropertyBag pMerged = new STM.Objects.PropertyBag();
	        	 	  	pMerged.Add(m_pGlobalProperties);
	        	 	  	pMerged.Add(a_Properties);
	        	 	  	a_Properties = pMerged;
	        	 	  }
	        	 	  // Else use the global properties as the props
	        	 	  else
	        	 	  {
	        	 	  	a_Properties = pProperties;
	        	 	  }
	        	 }
	        	 pPacket                  = new Packet();
		         pPacket.Class            = STM.Enums.PacketClass.SERVER;
		         pPacket.Type             = STM.Enums.PacketType.AUDIO;
		         pPacket.Command          = STM.Enums.PacketCommand.JOIN;
		         pPacket.Operation        = STM.Enums.StateOperation.UPDATE;
		         pPacket.FromClassRoom    = a_pClassRoom;
		         pPacket.AddData(a_pSession);
		         pPacket.AddData(a_Properties);
		         Utils.Communication.SendToStateManager(pPacket);
		         GC.KeepAlive(this);
	        }
	    }
	    //---------------------------------------------------------------------------
	    public virtual void LeaveGroupAudio(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.ISession a_pSession)
	    {
	        Packet pPacket;
		    
		    if ((a_pClassRoom != null) && (a_pSession != null))
		    {
		    	 pPacket                  = new Packet();
		       pPacket.Class            = STM.Enums.PacketClass.SERVER;
		       pPacket.Type             = STM.Enums.PacketType.AUDIO;
		       pPacket.Command          = STM.Enums.PacketCommand.JOIN;
		       pPacket.Operation        = STM.Enums.StateOperation.REMOVE;
		       pPacket.FromClassRoom    = a_pClassRoom;
		       pPacket.AddData(a_pSession);
		       Utils.Communication.SendToStateManager(pPacket);
		       GC.KeepAlive(this);
		    }
	    }
		
		//---------------------------------------------------------------------------
		//---------------------------------------------------------------------------
		public virtual void EndAudio(STM.Objects.IClassRoom a_pClassRoom)
		{
		    if (a_pClassRoom != null)
		    {
		        SendEndAudio(a_pClassRoom, a_pClassRoom.Simple);
		        GC.KeepAlive(this);
		    }
		}
		//---------------------------------------------------------------------------
		public virtual void EndAudio(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.ISession a_pSession)
		{
		    if (a_pSession != null)
		    {
		        SendEndAudio(a_pClassRoom, a_pSession.Simple);
		        GC.KeepAlive(this);
		    }
		}
		//---------------------------------------------------------------------------
		public virtual void EndAudio(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination)
		{
		    this.SendEndAudio(a_pClassRoom, a_pSource.SimpleItem, a_pDestination.SimpleItem);
		    GC.KeepAlive(this);
		}

		//---------------------------------------------------------------------------
		public virtual bool SetAudioPropertiesUnderSession(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.ISession a_pSession, STM.Objects.IItem a_pDestination, STM.Objects.IPropertyBag a_pProperties)
		{
		    bool bRet;
		    Packet pPacket = new Packet();
		    if (a_pClassRoom == null)
		    {
		        return false;
		    }
		    if (a_pProperties == null)
		    {
		        return false;
		    }
		    
		    Converting.PropertyBagToStateList(a_pProperties, STM.Enums.StateOperation.UPDATE);
		    
		    pPacket.Class            = STM.Enums.PacketClass.SERVER;
		    pPacket.Type             = STM.Enums.PacketType.AUDIO;
		    pPacket.Command          = STM.Enums.PacketCommand.PROPERTIES_SESSION;
	      pPacket.Operation        = STM.Enums.StateOperation.UPDATE;
		    pPacket.FromClassRoom    = a_pClassRoom;
		    pPacket.AddData(((STM.Objects.IItem)a_pSession).SimpleItem);
		    pPacket.AddData(a_pDestination.SimpleItem);
		    pPacket.AddData(a_pProperties);
		    
		    bRet = Utils.Communication.SendToStateManager(pPacket);
		    
		    GC.KeepAlive(this);
		    return bRet;
		}
		
		//---------------------------------------------------------------------------
		public virtual bool SetProperties(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination, STM.Objects.IPropertyBag a_pProperties, STM.Enums.UtilPropertySetType a_SetType)
		{
		    bool bRet;
		    Packet pPacket = new Packet();
		    if (a_pClassRoom == null)
		    {
		      return false;
		    }
		    if (a_pProperties == null)
		    {
		      return false;
		    }
		    
		    Converting.PropertyBagToStateList(a_pProperties, STM.Enums.StateOperation.UPDATE);
		    
		    pPacket.Class            = STM.Enums.PacketClass.SERVER;
		    pPacket.Type             = STM.Enums.PacketType.AUDIO;
		    pPacket.Command          = STM.Enums.PacketCommand.PROPERTIES;
	      pPacket.Operation        = STM.Enums.StateOperation.UPDATE;
		    pPacket.FromClassRoom    = a_pClassRoom;
		    pPacket.AddData(a_pSource.SimpleItem);
		    pPacket.AddData(a_pDestination.SimpleItem);
		    pPacket.AddData(a_pProperties);
		    pPacket.AddData(a_SetType);
		    
		    bRet = Utils.Communication.SendToStateManager(pPacket);
		    
		    GC.KeepAlive(this);
		    return bRet;
		}
	  
	  //---------------------------------------------------------------------------
		public virtual bool SetLocalProperties(STM.Objects.IPropertyBag a_pProperties)
		{ 
			  Int32 i;
			  object oProperties;
			  String strItem;
			  
			  strItem     = null;
			  oProperties  = null;
			  
			  if (a_pProperties == null)
			  {
			     return false;
			  }
			  
			  i = 0;
			  // The guard is needed because do-while runs its body once before testing. Without
			  // it, an empty bag would still call Get(0).
			  if (0 < a_pProperties.Count)
			  {
			  		do
			      {
	              // Get fills the name and value through the ref arguments. Count is read again on
	              // every pass of the loop.
	              a_pProperties.Get(i, ref strItem, ref oProperties);
				        Utils.Camelot.Audio.SetAudioProperty("", strItem, oProperties);
				        i++;
			      } while(i < a_pProperties.Count);
		     }
		     
		     GC.KeepAlive(this);
		     return true;
		}
		
		//---------------------------------------------------------------------------
		public virtual bool SetGlobalProperties(STM.Objects.IPropertyBag a_pProperties)
		{
			m_pGlobalProperties = a_pProperties;
			return true;
		}

		//---------------------------------------------------------------------------
		public virtual bool IsPhoneSystemEnabled
		{
		   get
		   {
		      bool bRet;
		      bRet = Utils.m_pSYNEVEL.IsPhoneSystemEnabled;
		      GC.KeepAlive(this);
		      return bRet;
		   }
		}

		//---------------------------------------------------------------------------
		private void SendStartDiscuss(STM.Objects.IClassRoom a_pClassRoom, object a_pSource1, object a_pSource2, STM.Objects.IPropertyBag a_Properties, STM.Objects.IPropertyBag a_PropertiesDestination)
		{
		    Packet pPacket;
		    
        STM.Objects.IPropertyBag pProperties = m_pGlobalProperties;
	      // Add global properties if they were set
	      if (pProperties != null)
	      {
	        	// Merge the attributes if they are both set
	        	if (a_Properties != null)
	        	{
	        	 	  STM.Objects.IPropertyBag pMerged = new STM.Objects.PropertyBag();
	        	    pMerged.Add(m_pGlobalProperties);
	        	    pMerged.Add(a_Properties);
	        	    a_Properties = pMerged;
	          }
	          // Else use the global properties as the props
	          else
	          {
	          	a_Properties = pProperties;
	          }
	      
	          // Add the attributes to destination group if passed
	          if (a_PropertiesDestination != null)
	          {
	 	           STM.Objects.IPropertyBag pMerged = new STM.Objects.PropertyBag();
	        	   pMerged.Add(m_pGlobalProperties);
	        	   pMerged.Add(a_PropertiesDestination);
	        	   a_PropertiesDestination = pMerged;
	          }
	      }
	      
		    pPacket                  = new Packet();
		    pPacket.Class            = STM.Enums.PacketClass.SERVER;
		    pPacket.Type             = STM.Enums.PacketType.AUDIO;
		    pPacket.Command          = STM.Enums.PacketCommand.DISCUSS;
		    pPacket.Operation        = STM.Enums.StateOperation.UPDATE;
		    pPacket.FromClassRoom    = a_pClassRoom;
		    pPacket.AddData(a_pSource1);
		    pPacket.AddData(a_pSource2);
		    pPacket.AddData(a_Properties);
		    // The destination bag is added only when present, so the state manager sees either
		    // three data items (source, destination, properties) or four.
		    if (a_PropertiesDestination != null)
		    {
		    	 pPacket.AddData(a_PropertiesDestination);
		    }
		    Utils.Communication.SendToStateManager(pPacket);
		    GC.KeepAlive(this);
		}
		//---------------------------------------------------------------------------
		private void SendStartMonitor(STM.Objects.IClassRoom a_pClassRoom, object a_pSource1, object a_pSource2, STM.Objects.IPropertyBag a_Properties, STM.Objects.IPropertyBag a_PropertiesDestination)
		{
		    Packet pPacket;
		    
        STM.Objects.IPropertyBag pProperties = m_pGlobalProperties;
	      // Add global properties if they were set
	      if (pProperties != null)
	      {
	        	// Merge the attributes if they are both set
	        	if (a_Properties != null)
	        	{
	        	 	  STM.Objects.IPropertyBag pMerged = new STM.Objects.PropertyBag();
	        	    pMerged.Add(m_pGlobalProperties);
	        	    pMerged.Add(a_Properties);
	        	    a_Properties = pMerged;
	          }
	          // Else use the global properties as the props
	          else
	          {
	          	a_Properties = pProperties;
	          }
	      
	          // Add the attributes to destination group if passed
	          if (a_PropertiesDestination != null)
	          {
	 	           STM.Objects.IPropertyBag pMerged = new STM.Objects.PropertyBag();
	        	   pMerged.Add(m_pGlobalProperties);
	        	   pMerged.Add(a_PropertiesDestination);
	        	   a_PropertiesDestination = pMerged;
	          }
	      }
	      
		    pPacket                  = new Packet();
		    pPacket.Class            = STM.Enums.PacketClass.SERVER;
		    pPacket.Type             = STM.Enums.PacketType.AUDIO;
		    pPacket.Command          = STM.Enums.PacketCommand.MONITOR;
		    pPacket.Operation        = STM.Enums.StateOperation.UPDATE;
		    pPacket.FromClassRoom    = a_pClassRoom;
		    pPacket.AddData(a_pSource1);
		    pPacket.AddData(a_pSource2);
		    pPacket.AddData(a_Properties);
		    if (a_PropertiesDestination != null)
		    {
		    	 pPacket.AddData(a_PropertiesDestination);
		    }
		    Utils.Communication.SendToStateManager(pPacket);
		    GC.KeepAlive(this);
		}
		//---------------------------------------------------------------------------
		private void SendStartInstruct(STM.Objects.IClassRoom a_pClassRoom, object a_pSource1, object a_pSource2, STM.Objects.IPropertyBag a_Properties, STM.Objects.IPropertyBag a_PropertiesDestination)
		{
		    Packet pPacket;
		    
        STM.Objects.IPropertyBag pProperties = m_pGlobalProperties;
	      // Add global properties if they were set
	      if (pProperties != null)
	      {
	        	// Merge the attributes if they are both set
	        	if (a_Properties != null)
	        	{
	        	 	  STM.Objects.IPropertyBag pMerged = new STM.Objects.PropertyBag();
	        	    pMerged.Add(m_pGlobalProperties);
	        	    pMerged.Add(a_Properties);
	        	    a_Properties = pMerged;
	          }
	          // Else use the global properties as the props
	          else
	          {
	          	a_Properties = pProperties;
	          }
	      
	          // Add the attributes to destination group if passed
	          if (a_PropertiesDestination != null)
	          {
	 	           STM.Objects.IPropertyBag pMerged = new STM.Objects.PropertyBag();
	        	   pMerged.Add(m_pGlobalProperties);
	        	   pMerged.Add(a_PropertiesDestination);
	        	   a_PropertiesDestination = pMerged;
	          }
	      }
	      
		    pPacket                  = new Packet();
		    pPacket.Class            = STM.Enums.PacketClass.SERVER;
		    pPacket.Type             = STM.Enums.PacketType.AUDIO;
		    pPacket.Command          = STM.Enums.PacketCommand.INSTRUCT;
		    pPacket.Operation        = STM.Enums.StateOperation.UPDATE;
		    pPacket.FromClassRoom    = a_pClassRoom;
		    pPacket.AddData(a_pSource1);
		    pPacket.AddData(a_pSource2);
		    pPacket.AddData(a_Properties);
		    if (a_PropertiesDestination != null)
		    {
		    	 pPacket.AddData(a_PropertiesDestination);
		    }
		   
		    Utils.Communication.SendToStateManager(pPacket);
		    GC.KeepAlive(this);
		}
		
		//---------------------------------------------------------------------------
		private void SendStartAudio(STM.Objects.IClassRoom a_pClassRoom, object a_pGroup, STM.Objects.IPropertyBag a_Properties)
		{
		    Packet pPacket;
		    STM.Objects.IPropertyBag pProperties = m_pGlobalProperties;
		    // Add global properties if they were set
		    if (pProperties != null)
		    {
		        // Merge the attributes if they are both set
		        if (a_Properties != null)
		        {
		            STM.Objects.IPropertyBag pMerged = new STM.Objects.PropertyBag();
		            pMerged.Add(m_pGlobalProperties);
		            pMerged.Add(a_Properties);
		            a_Properties = pMerged;
		        }
		        // Else use the global properties as the props
		        else
		        {
		            a_Properties = pProperties;
		        }
		    }
		    
		    pPacket                  = new Packet();
		    pPacket.Class            = STM.Enums.PacketClass.SERVER;
		    pPacket.Type             = STM.Enums.PacketType.AUDIO;
		    pPacket.Command          = STM.Enums.PacketCommand.DISCUSS;
		    pPacket.Operation        = STM.Enums.StateOperation.UPDATE;
		    pPacket.FromClassRoom    = a_pClassRoom;
		    pPacket.AddData(a_pGroup);
		    pPacket.AddData(a_Properties);
		    Utils.Communication.SendToStateManager(pPacket);
		    GC.KeepAlive(this);
		}
		//---------------------------------------------------------------------------
		private void SendEndAudio(STM.Objects.IClassRoom a_pClassRoom, object a_pGroup)
		{
		    Packet pPacket;
		    pPacket                  = new Packet();
		    pPacket.Class            = STM.Enums.PacketClass.SERVER;
		    pPacket.Type             = STM.Enums.PacketType.AUDIO;
		    pPacket.Command          = STM.Enums.PacketCommand.NONE;
		    pPacket.Operation        = STM.Enums.StateOperation.REMOVE;
		    pPacket.FromClassRoom    = a_pClassRoom;
		    pPacket.AddData(a_pGroup);
		    Utils.Communication.SendToStateManager(pPacket);
		    GC.KeepAlive(this);
		}
		//---------------------------------------------------------------------------
		private void SendEndAudio(STM.Objects.IClassRoom a_pClassRoom, object a_pSource1, object a_pSource2)
		{
		    Packet pPacket;
		    pPacket                  = new Packet();
		    pPacket.Class            = STM.Enums.PacketClass.SERVER;
		    pPacket.Type             = STM.Enums.PacketType.AUDIO;
		    pPacket.Command          = STM.Enums.PacketCommand.NONE;
		    pPacket.Operation        = STM.Enums.StateOperation.REMOVE;
		    pPacket.FromClassRoom    = a_pClassRoom;
		    pPacket.AddData(a_pSource1);
		    pPacket.AddData(a_pSource2);
		    Utils.Communication.SendToStateManager(pPacket);
		    GC.KeepAlive(this);
		}

    #region IDisposable Members
    //--------------------------------------------------------------------------
    protected virtual void Dispose(bool disposing)
    {
      // Only an explicit Dispose call passes true. ReleaseManaged is not reached from any other
      // path here.
      if( disposing)
      {
         // Free any other managed objects here.
         ReleaseManaged();
      }
    }
    //--------------------------------------------------------------------------
    public void Dispose()
    {
      Dispose(true);
      // Tells the runtime that no finalization is needed once managed cleanup has run.
      GC.SuppressFinalize(this);
      
      GC.KeepAlive(this); 
    }
		#endregion
		
		/// <summary>
		/// Called only from Dispose(true).
		/// </summary>
		private void ReleaseManaged()
		{

		}
		
		/// <summary>
		/// Optional property bag shared by every packet that merges properties. It is null until
		/// SetGlobalProperties is called, and it is read at send time, never copied.
		/// </summary>
		STM.Objects.IPropertyBag   m_pGlobalProperties;
   }
}

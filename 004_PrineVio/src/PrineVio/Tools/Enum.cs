namespace PrineVio.Tools
{
	#region Brand
	/// <summary>
	/// UNKNOWN is 0xFF, so zero is a real type. default(ACTIVETYPE) is PLUS, not unknown.
	/// </summary>
	public enum ACTIVETYPE: byte
	{
		BRAND_ACTIVETYPE_UNKNOWN 				= 0xFF,
		BRAND_ACTIVETYPE_PLUS		 			= 0x00,
		BRAND_ACTIVETYPE_LIGHT		 			= 0x01,
		BRAND_ACTIVETYPE_MATRIX		 			= 0x02,
		BRAND_ACTIVETYPE_SERVICE_TIRE			= 0x03,
		BRAND_ACTIVETYPE_MATRIXPLUS				= 0x04,
		BRAND_ACTIVETYPE_PLUSINFO				= 0x05,
		BRAND_ACTIVETYPE_PLUSINFOMATRIX			= 0x06,
		BRAND_ACTIVETYPE_PREMIUM				= 0x07,
		BRAND_ACTIVETYPE_BASIC					= 0x08,	
		BRAND_ACTIVETYPE_SERVICE_FAST_FIT		= 0x09,
		BRAND_ACTIVETYPE_SERVICE_FAST_PTI		= 0x0A
	}

	public enum INSTALLTYPE: byte
	{
		/// <summary>
		/// Only 0x03 and 0x04 are defined besides UNKNOWN. Other byte values cast in unchecked.
		/// </summary>
		BRAND_INSTALLTYPE_UNKNOWN = 0xFF,
		BRAND_INSTALLTYPE_SERVICE = 0x03,
		BRAND_INSTALLTYPE_UNIQUE = 0x04
	}

	#endregion

 	#region Tread Depth

	public enum COMPONENT: byte
	{
   		/// <summary>
   		/// Unlike ACTIVETYPE and PLATFORM, UNKNOWN here is 0x00, so an unset value reads as
   		/// unknown.
   		/// </summary>
   		BRAND_COMPONENT_UNKNOWN = 0x00,
    	BRAND_COMPONENT_COMMON	= 0x01,
    	BRAND_COMPONENT_CAR	    = 0x02,
   		BRAND_COMPONENT_TRUCK	= 0x03,
		BRAND_COMPONENT_BIKE	= 0x04,
		BRAND_COMPONENT_AGRI	= 0x05,
		BRAND_COMPONENT_MARINE	= 0x06,
	}

	#endregion

	#region Tester gas

	public enum GAS_COMPLIANT: byte
	{
		NOT_COMPATIBLE  = 0x00,
		COMPATIBLE      = 0x01,
		UNKNOWN			= 0xFF
	}

	#endregion	
	
	#region AxonePlatform
	public enum PLATFORM:byte
	{
		/// <summary>
		/// default(PLATFORM) is AXONE3, not UNKNOWN, because AXONE3 has value 0x00.
		/// </summary>
		BRAND_PLATFORM_UNKNOWN					= 0xFF,
		BRAND_PLATFORM_AXONE3					= 0x00,
		BRAND_PLATFORM_PEGASO_MOBILE			= 0x01,
		BRAND_PLATFORM_PC						= 0x02,
		BRAND_PLATFORM_PEGASO_EXPANDER			= 0x03,
		BRAND_PLATFORM_MULTI_PEGASO				= 0x04,
		BRAND_PLATFORM_AXONE4					= 0x05,
		BRAND_PLATFORM_MULTIPEGASO2				= 0x06,	
	}
	#endregion
	
	#region UIcolor
    internal enum ThemeStyle
    {
    	RALMETEC3,
    	RALMETEC4
    }
    
	/// <summary>
	/// Values are explicit and out of declaration order (62–71 are scattered across groups). A new
	/// colour needs the next free number, currently 76. A repeated number would silently alias two
	/// keys.
	/// </summary>
	public enum LIST_COLOR
	{
		// Panel Header
		HEADER_PNLDOCKPADDING_BKG = 0,
		HEADER_LBLBTITLE_FORE = 1,
		HEADER_LBLBTITLE_BKG = 2,
		HEADER_PNLIMG_BKG = 3,
		HEADER_BORDER_BKG = 70,
		
		//Info Confirmation
		INFOC_LBLTITLE_BKG = 4,
		INFOC_LBLTITLE_FORE = 5,
		INFOC_BKG = 6,
		
		//Panel Wizard Page 
		WIZPAGE_BKG = 7,
		WIZ_BKG = 8,
		
		WIZ_PNLBUTTON_BKG = 9,
        
		WIZ_PNLBUTTON_BT_BKG = 10,
		WIZ_PNLBUTTON_BT_FORE = 11,
        
		WIZ_PNLBUTTON_BTCLICK_BKG = 12,
		WIZ_PNLBUTTON_BTCLICK_FORE = 13,
		
		WIZ_PNLBUTTON_BTDISABLED_BKG = 66,
		WIZ_PNLBUTTON_BTDISABLED_FORE = 67,
		WIZ_BORDER_BKG = 71,
		
		//PRODIMG
		PRODIMG_RADIO_BKG = 14,
		PRODIMG_CHECKBOX_BKG = 15,
		PRODIMG_RADIO_FORE = 62,
		PRODIMG_CHECKBOX_FORE = 63,
		PRODIMG_LABEL_FORE = 64,
		PRODIMG_LABELCLICK_FORE = 65,
		
		//Wizard Page  
		WF_INFOC_BKG = 16,
		WF_LBLTITLE_BKG = 17,
		WF_LBLTITLE_FORE = 18,
		WF_LBLDESCRIPTION_BKG = 19,
		WF_LBLDESCRIPTION_FORE = 20,
		WF_LBLGENERIC_BKG = 21,
		WF_LBLGENERIC_FORE = 22,
		WF_BTQUIK_BKG = 23,
		WF_BTQUIK_FORE = 24,
		WF_BTQUIKCLICK_BKG = 25,
		WF_BTQUIKCLICK_FORE = 26,
		WF_PNLIMAGE_BKG = 27,
		WF_CKGENERIC_BKG = 28,
		WF_CKGENERIC_FORE = 29,
		WF_BTNLOGO_FORE = 30,
		WF_BTNLOGO_BKG = 31,
		WF_BTNLOGO_BORDER = 68,
		WF_BTNCOM_FORE = 32,
		WF_BTNCOM_BKG = 33,
		WF_BTNCOM_BORDER = 69,
		WF_TEXTBOX_FORE = 34,
		WF_TEXTBOX_BKG = 35,
		WF_COMBOBOX_FORE = 36,
		WF_COMBOBOX_BKG = 37, 
		
		//frmManualSelection 
		BTMANUAL_PNLHEADER_BKG = 38,
		BTMANUAL_LBLTITLE_FORE = 39,
		BTMANUAL_LBLTITLE_BKG = 40,
		BTMANUAL_PNLPADDING_BKG = 41, 
		BTMANUAL_BUTTON_FORE = 42,
		BTMANUAL_BUTTON_BKG = 43,
		BTMANUAL_BUTTONCLICK_FORE = 44,
		BTMANUAL_BUTTONCLICK_BKG = 45,
		BTMANUAL_COMBOBOX_FORE = 46,
		BTMANUAL_COMBOBOX_BKG = 47, 
		BTMANUAL_BKG = 48,
		BTMANUAL_LBLGENERIC_BKG = 49,
		BTMANUAL_LBLGENERIC_FORE = 50,
		
		//Btn Next
		BTNEXT_FORE = 51,
		BTNEXT_BKG = 52,
		BTNEXTCLICK_FORE = 53,
		BTNEXTCLICK_BKG = 54,
		
		//MessageBoxExt
		MSGBOXEXT_BKG = 55,
		MSGBOXEXT_PNLTOP_FORE = 56,
		MSGBOXEXT_PNLTOP_BKG = 57,
		MSGBOXEXT_PNLBOTTOM_FORE = 58,
		MSGBOXEXT_PNLBOTTOM_BKG = 59,
		MSGBOXEXT_LBLGENERIC_BKG = 60,
		MSGBOXEXT_LBLGENERIC_FORE = 61,
		
		// Production
		BTSHOWALL_BKG = 72,
		BTSHOWALL_FORE = 73,
		BTSHOWALLCLICK_BKG = 74,
		BTSHOWALLCLICK_FORE = 75
	}
	#endregion
	
	#region FlagProduct

    public enum FLAG_IMAGE
    {
        D,
        A,
        AX
    }

	#endregion

}

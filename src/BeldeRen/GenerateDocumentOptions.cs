namespace BeldeRen
{
	/// <summary>
	/// Contained whatever control that will be shown/hidden/readonly in the GenerateDocument form
	/// </summary>
	public class GenerateDocumentOptions
	{
		/// <summary>
		/// Every bool here starts false, so a new instance shows no optional control and leaves
		/// response items read-only. Only the two permission flags below start true.
		/// </summary>
		public bool	ShowNegotiationHistory;
		public int	LanguageID = 1;
		public string CSSFile="";
		public bool	IsPreview;
		public bool	ShowPricing;
		public bool	ShowHeadingSettings;
		public bool	ResponseItemEditable;
		public bool ShowHeadingPreviewButton;	//show preview button
		public bool ShowSubmissionEditButton;	//show response item edit button
		public bool ShowAddResponseButton;	
		public bool ShowPricingQuotation;		
		public bool ShowFullyCompliant; 
		public bool ShowSubmissions;  
		public bool ShowInternal;
		public bool ShowExternal;	
		public bool ShowAsAddendum;
		public bool ShowExclusion;
		
		//Only used by generate Client Printout
		public string ClientID = "TMP";
		public bool   PermissionToViewSubmissionPrice = true;
		public bool   PermissionToViewSubmissionContent = true;
		public bool PrintOnTop;

		//Package by Seller
		public bool ShowAcceptCheckbox ;
	}
}

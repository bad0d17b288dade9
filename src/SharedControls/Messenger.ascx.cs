namespace SharedControls
{
    using System;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using BeldeRen.BaseClasses;
    #region Events handler delegate
    public delegate void OnClickEventHandler(object sender, SharedControls.ClickEventArgs e);
#if ORIGINAL_DUPLICATE
    public delegate void OnChangeEventHandler(object sender, SharedControls.ChangeEventArgs e);
#endif
    #endregion
    public class Messenger : BaseUserControl
    {
        #region Controls
        protected Panel Panel1;
        protected HtmlGenericControl UploadFrame;
        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected HtmlInputHidden SavePath;
        protected HtmlInputHidden hdWorkingMode;
        protected HtmlInputHidden hdModuleType;
        protected HtmlInputHidden hdHeadingID;
        protected HtmlInputHidden hdInspectionID;
        protected HtmlInputHidden hdUnitID;
        protected HtmlInputHidden hdSelectedVendorID;
        protected Button ButtonAction;
        protected HtmlInputHidden hdButtonAction;
        #endregion

        #region Events declaration
        public event OnChangeEventHandler CorrespondenceSent;

        protected virtual void OnCorrespondenceSent(ChangeEventArgs e)
        {
            if (CorrespondenceSent != null)
            {
                CorrespondenceSent(this, e);
            }
        }
        #endregion

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

        protected void ButtonAction_Click(object sender, System.EventArgs e)
        {
            string[] ButtonActionParam = this.hdButtonAction.Value.Split('|');
            string[] ButtonActionValues = ButtonActionParam[1].Split(',');

            switch (ButtonActionParam[0])
            {
                case "MESSAGEPOSTED":
                    this.OnCorrespondenceSent(new ChangeEventArgs());
                    break;
            }
        }

        #region Public Methods
        public void Initialize(BeldeRen.ModuleType moduleType, BeldeRen.WorkingMode workingMode, int iProjectID, int iDocumentID, int iHeadingID,
                               int iUnitID, int iUserID, int iSelectedVendorID, int iInspectionID, bool bPopup)
        {
            this.hdHeadingID.Value = iHeadingID.ToString();
            this.hdInspectionID.Value = iInspectionID.ToString();
            this.hdModuleType.Value = ((int)moduleType).ToString();
            this.hdWorkingMode.Value = ((int)workingMode).ToString();
            this.hdUnitID.Value = iUnitID.ToString();
            this.hdSelectedVendorID.Value = iSelectedVendorID.ToString();

            string sPopUpValue = string.Empty;
            if (bPopup)
            {
                sPopUpValue = "&isPopup=true";
            }
            else
            {
                sPopUpValue = "&isPopup=false";
            }

            this.UploadFrame.Attributes.Add("src", string.Format("{0}/Messengerframe.aspx?WorkingMode={1}&ModuleType={2}&ProjectID={3}&DocumentID={4}&HeadingID={5}&UserID={6}&UnitID={7}&SelectedVendorID={8}&InspectionID={9}" + sPopUpValue,
                                                           this.Page.ResolveUrl("~/Controls"),((int)workingMode).ToString(),
                                                           ((int)moduleType).ToString(), iProjectID, iDocumentID,
                                                           iHeadingID, iUserID, iUnitID, iSelectedVendorID, iInspectionID));
        }

        public void Initialize(BeldeRen.ModuleType moduleType, BeldeRen.WorkingMode workingMode, int iProjectID, int iDocumentID, int iHeadingID,
                               int iUnitID, int iUserID, int iSelectedVendorID, int iInspectionID)
        {
            this.hdHeadingID.Value = iHeadingID.ToString();
            this.hdInspectionID.Value = iInspectionID.ToString();
            this.hdModuleType.Value = ((int)moduleType).ToString();
            this.hdWorkingMode.Value = ((int)workingMode).ToString();
            this.hdUnitID.Value = iUnitID.ToString();
            this.hdSelectedVendorID.Value = iSelectedVendorID.ToString();

            this.UploadFrame.Attributes.Add("src", string.Format("{0}/Messengerframe.aspx?WorkingMode={1}&ModuleType={2}&ProjectID={3}&DocumentID={4}&HeadingID={5}&UserID={6}&UnitID={7}&SelectedVendorID={8}&InspectionID={9}",
                                                           this.Page.ResolveUrl("~/Controls"),((int)workingMode).ToString(),
                                                           ((int)moduleType).ToString(), iProjectID, iDocumentID,
                                                           iHeadingID, iUserID, iUnitID, iSelectedVendorID,iInspectionID));
        }

        #endregion

        #region Override
        protected override void OnInit(EventArgs e)
        {
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }

        #endregion (OVERRIDES)      	
        #region Event Handlers

        protected void ImageButtonExpand_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
        }

        protected void LinkButtonShowHide_Click(object sender, System.EventArgs e)
        {
            ImageButtonExpand_Click(sender, null);
        }
        #endregion
        #region Data Binding Methods

        #endregion
        #region Build Docs Methods
        #endregion
    }
}

/*
 * Builds the function-role permission matrix for one user type. Initialize assembles lists of
 * integer IDs, hands each list to an ItemsAssociate control found inside the RadPanelbar1 items,
 * and then sets which panel items are visible based on product features, licensed modules, the
 * HideReport flag and whether the user type is a vendor. ButtonAction_Click handles a postback
 * that carries one checkbox change packed into the hidden field hdButtonAction, and inserts or
 * deletes the matching FunctionUserTypes row. HideReport must be set before Initialize runs,
 * because Initialize reads it only then.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using BeldeRen;
using BeldeRen.Utils;
namespace SharedControls
{
public class GroupsPermissions : BaseUserControl
{
    protected Telerik.Web.UI.RadGrid RadGrid1;
    protected System.Web.UI.HtmlControls.HtmlImage Img5;
    protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
    protected Telerik.Web.UI.RadPanelBar RadPanelbar1;
    protected Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;
    protected System.Web.UI.WebControls.Button ButtonAction;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;

    #region Properties
    /// <summary>
    /// Read only inside Initialize, so setting it after Initialize has run leaves the REPORTS item
    /// visibility unchanged until Initialize is called again.
    /// </summary>
    public bool HideReport
    {
        get { return _bHideReport; }
        set { _bHideReport = value; }
    }
    #endregion

    #region events
    protected bool _bHideReport = false;

		protected override void OnInit(EventArgs e)
        {
        	    //
        	    // CODEGEN: This call is required by the ASP.NET Web Form Designer.
        	    //
        	    InitializeComponent();
        	    base.OnInit(e);
        	}
        	    /// <summary>
        	    ///		Required method for Designer support - do not modify
        	    ///		the contents of this method with the code editor.
        	    /// </summary>
        	    private void InitializeComponent()
        	    {  }
    protected void Page_Load(object sender, EventArgs e)
    {
        this.RadPanelbar1.Skin = Skin(false, false);
    }
    
    /// <summary>
    /// Must run after the panel bar's items exist, because it finds the nested ItemsAssociate
    /// controls through those items. Each permission group is an int array passed to one
    /// ItemsAssociate, always with a trailing 0 argument.
    /// </summary>
    public void Initialize(int UserTypeID)
    {
			// The list grows in an ArrayList because its length depends on feature checks, and is
			// then copied into a fixed int array. With the document manager feature on,
			// SystemConfig gets two entries; otherwise it gets one.
			System.Collections.ArrayList ofRoles = new System.Collections.ArrayList();
			ofRoles.Add(10001);
			if(Globals.isProductFeature(ProductFeatures.DocumentManger))
			{
				ofRoles.Add(10059);
			}
			int[] SystemConfig = new int[ofRoles.Count];
			for (int i = 0; i < ofRoles.Count; i++)
			{
				SystemConfig[i] = (int)ofRoles[i];
			}

			// The order of Add calls is the order the control receives: unconditional IDs come
			// first, then license- and feature-gated ones. The Spec-only IDs are added only when
			// the Spec module is licensed, and the evaluation-tool pair also needs that feature.
			System.Collections.ArrayList ofProject = new System.Collections.ArrayList();
			ofProject.Add(10154);
			ofProject.Add(10088);
			if(LicenseManager.isLicensedModule(ModuleType.Costs))
			{
				ofProject.Add(10149);
			}
			ofProject.Add(10095);
			if(Globals.isProductFeature(ProductFeatures.DocumentManger))
			{
				ofProject.Add(10027);
			}
			if(LicenseManager.isLicensedModule(ModuleType.Spec))
			{
				if(Globals.isProductFeature(ProductFeatures.SpecCheckObsoletePhrases))
				{
					ofProject.Add(10028);
				}
				if(Globals.isProductFeature(ProductFeatures.SpecDisplayRationale))
				{
					ofProject.Add(10005);
				}
				ofProject.Add(10085);
				ofProject.Add(10097);
				ofProject.Add(10031);
				ofProject.Add(10032);
				ofProject.Add(10169);
				if(Globals.isProductFeature(ProductFeatures.EvaluationTool))
				{
					ofProject.Add(10158);
					ofProject.Add(10159);
				}
			}
			if(Globals.isProductFeature(ProductFeatures.UseLocation))
			{
				ofProject.Add(10072);
			}
			ofProject.Add(10003);
			ofProject.Add(10004);
			ofProject.Add(10080);
			ofProject.Add(10078);
			ofProject.Add(10079);
			ofProject.Add(10168);
			int[] Project = new int[ofProject.Count];
			for (int i = 0; i < ofProject.Count; i++)
			{
				Project[i] = (int)ofProject[i];
			}

			// Vendor user types replace both SystemConfig and Users with a single-entry array
			// each, so any feature-gated SystemConfig entries built above are discarded for
			// vendors.
			int[] Users = new int[2]{10006,				10007};
			if(UserType.isVendor(UserTypeID))			{				int[] tmpUsers = new int[1]{10001};
				SystemConfig = tmpUsers;
				int[] tmpUsers2 = new int[1]{10025};
				Users = tmpUsers2;
			}

			int[] Document = new int[]{10009,10010,							10011,							10012,							10071
															   };
			int[] EvalPermissions = new int[2]{10156,												   10157};

			// GetAllItems returns every panel item, so the lookups below find each control
			// whichever item holds it.
			IList<Telerik.Web.UI.RadPanelItem> oRadPanelbar1Items = RadPanelbar1.GetAllItems();

			ItemsAssociate oCtrlSystemConfigurationItems = GetCtlBusinessUnit(oRadPanelbar1Items, "ItemsAssociate1");
			ItemsAssociate oCtrlProjectItems = GetCtlBusinessUnit(oRadPanelbar1Items, "ItemsAssociate2");
			ItemsAssociate oCtrlUsersItems = GetCtlBusinessUnit(oRadPanelbar1Items, "ItemsAssociate3");
			ItemsAssociate oCtrlDocumentItems = GetCtlBusinessUnit(oRadPanelbar1Items, "ItemsAssociate5");
			ItemsAssociate oCtrlEvalItems = GetCtlBusinessUnit(oRadPanelbar1Items, "ItemsAssociateCostDatabase");

			oCtrlSystemConfigurationItems.Initialize(UserTypeID, SystemConfig, 0);
			oCtrlProjectItems.Initialize(UserTypeID, Project, 0);
			oCtrlUsersItems.Initialize(UserTypeID, Users, 0);
			oCtrlDocumentItems.Initialize(UserTypeID, Document, 0);
			oCtrlEvalItems.Initialize(UserTypeID, EvalPermissions, 0);

            // Visibility is set in stages, and later steps override earlier ones. REPORTS follows
            // HideReport, the feature-gated items follow their features, and the vendor block at
            // the end hides five items whatever was set before.
            if (this.HideReport && this.RadPanelbar1.FindItemByValue("REPORTS") != null)
            {
                this.RadPanelbar1.FindItemByValue("REPORTS").Visible = false;
            }

            if(this.RadPanelbar1.FindItemByValue("SYSTEMCONFIGURATION") != null)
            {
                this.RadPanelbar1.FindItemByValue("SYSTEMCONFIGURATION").Visible = true;
            }

            if (Globals.isProductFeature(ProductFeatures.DocumentManger))
            {
                if (this.RadPanelbar1.FindItemByValue("DOCUMENTLIBRARY") != null)
                {
                    this.RadPanelbar1.FindItemByValue("DOCUMENTLIBRARY").Visible = true;
                }
            }
            else
            {
                if (this.RadPanelbar1.FindItemByValue("DOCUMENTLIBRARY") != null)
                {
                    this.RadPanelbar1.FindItemByValue("DOCUMENTLIBRARY").Visible = false;
                }
            }

            if (!this.HideReport && this.RadPanelbar1.FindItemByValue("REPORTS") != null)
            {
                this.RadPanelbar1.FindItemByValue("REPORTS").Visible = true;
            }

            if (this.RadPanelbar1.FindItemByValue("PROJECTS") != null)
            {
                this.RadPanelbar1.FindItemByValue("PROJECTS").Visible = true;
            }

            if (Globals.isProductFeature(ProductFeatures.EvaluationTool))
            {
                if (this.RadPanelbar1.FindItemByValue("COSTDATABASE") != null)
                {
                    this.RadPanelbar1.FindItemByValue("COSTDATABASE").Visible = true;
                }
            }
            else
            {
                if (this.RadPanelbar1.FindItemByValue("COSTDATABASE") != null)
                {
                    this.RadPanelbar1.FindItemByValue("COSTDATABASE").Visible = false;
                }
            }

            // This block must stay last so that it overrides every visibility setting above for
            // vendor user types.
            if (UserType.isVendor( UserTypeID))
            {
                if (this.RadPanelbar1.FindItemByValue("SYSTEMCONFIGURATION") != null)
                {
                    this.RadPanelbar1.FindItemByValue("SYSTEMCONFIGURATION").Visible = false;
                }

                if (this.RadPanelbar1.FindItemByValue("DOCUMENTLIBRARY") != null)
                {
                    this.RadPanelbar1.FindItemByValue("DOCUMENTLIBRARY").Visible = false;
                }

                if (this.RadPanelbar1.FindItemByValue("REPORTS") != null)
                {
                    this.RadPanelbar1.FindItemByValue("REPORTS").Visible = false;
                }

                if (this.RadPanelbar1.FindItemByValue("PROJECTS") != null)
                {
                    this.RadPanelbar1.FindItemByValue("PROJECTS").Visible = false;
                }

                if (this.RadPanelbar1.FindItemByValue("COSTDATABASE") != null)
                {
                    this.RadPanelbar1.FindItemByValue("COSTDATABASE").Visible = false;
                }
            }
    }
    #endregion

    #region Functions

        /// <summary>
        /// Scans the items in order and returns the first control with the given ID, cast to
        /// ItemsAssociate, or null when no item contains one. The cast throws InvalidCastException
        /// if the found control is of another type. Initialize uses the result without a null
        /// check, so each named control must exist in some item.
        /// </summary>
        private ItemsAssociate GetCtlBusinessUnit( IList<Telerik.Web.UI.RadPanelItem> ar, string controlName)
        {
            for (int i = 0; i< ar.Count; i++)
            {
                ItemsAssociate oCtlAssociate = (ItemsAssociate) ar[i].FindControl(controlName);
                if (oCtlAssociate != null)
                    return oCtlAssociate;
            }
            return null;
        } 
        #endregion

    /// <summary>
    /// The hidden field holds four pipe-separated parts: department ID, user type ID, function role
    /// ID and a checked flag. For example, "5|2|7|true" calls FunctionUserTypes.Insert(2, 7, 5),
    /// and "5|2|7|false" calls Delete with the same arguments. The argument order differs from the
    /// string order. Fewer than four parts raise IndexOutOfRangeException, and a non-numeric ID or
    /// a flag other than true/false raises FormatException.
    /// </summary>
    protected void ButtonAction_Click(object sender, EventArgs e)
    {
        string strValue = hdButtonAction.Value;
        string[] values = strValue.Split('|');
        int iDepartMentid = System.Convert.ToInt32(values[0].ToString());
        int iUserTypeID = System.Convert.ToInt32(values[1].ToString());
        int iFunRoleID = System.Convert.ToInt32(values[2].ToString());
        bool bChecked= System.Convert.ToBoolean( values[3].ToString());

        if (bChecked == false) // UnChecked
        {
            FunctionUserTypes.Delete(iUserTypeID, iFunRoleID, iDepartMentid);
        }
        else // Checked
        {
            FunctionUserTypes.Insert(iUserTypeID, iFunRoleID, iDepartMentid);
        }
    }

}
}

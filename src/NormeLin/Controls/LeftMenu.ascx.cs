/*
 * Builds the left navigation menu as raw HTML list markup from app_data/LeftMenu.xml on every
 * request, because dynamically added literal controls are not kept between postbacks. Each XML row
 * becomes a MenuItem. Top-level rows (empty ParentID) are written in file order, and AddSubItems
 * recurses into their children. Two filters apply to each item: AddItem checks the row's access
 * class against the logged-in user, and HasPermission checks product features and group rights.
 * The selected item comes from the query string, then the session, then the first row, and a
 * client script highlights it.
 */
using System;
using System.Collections;
using System.Data;

using BeldeRen; 
using BeldeRen.Utils; 

namespace NormeLin.Controls
{
	public partial class LeftMenu : BaseUserControl
	{
        #region Attributes

        /// <summary>
        /// Loaded in Initialize only when a user is logged in. Otherwise it stays null, which makes
        /// AddItem refuse every access class except public.
        /// </summary>
        internal User m_LoggedInUser;
        internal string[] m_EnterpriseOnlyMenuItems;

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            Initialize();
        }

        #region Methods
        
        //Initialize left Menu
        public void Initialize()
        {
            //Get Logged In User from Session
            if (UserID != 0)
            {
                m_LoggedInUser = new User(UserID, string.Empty);
            }

            m_EnterpriseOnlyMenuItems = new string[] { 
                                                        "liCustomReports",
                                                        "liTemplates", 
                                                        "liAddNewTemplate",
                                                        "liUnderConstructionTemplates", 
                                                        "liAvailableTemplates",
                                                        "liManageUserTypes",
                                                        "liManageUserRoles", 
                                                        "liLibrary", 
                                                        "liManageLanguage", 
                                                        "liManageFrequency",
                                                        "liManageRFX", 
                                                        "liManageInspectionTemplates",
                                                        "liManageInspectionTypes",
                                                        "liManagePunchLists", 
                                                        "liManagePanels" ,
                                                        "liManageTrades", 
                                                        "liManageCostDBItems" , 
                                                        "liManageCostDBItemParams"
                                                      };

            DataSet dsMenu = new DataSet();
            // The first table of the XML holds one row per menu item. A missing file makes ReadXml
            // throw.
            dsMenu.ReadXml(Server.MapPath("app_data/LeftMenu.xml"));

            ArrayList arMenuItems = new ArrayList();
            // Rows keep their file order, which is also the display order among siblings.
            foreach (DataRow drItem in dsMenu.Tables[0].Rows)
            {
                arMenuItems.Add(new MenuItem(drItem));
            }

            if (arMenuItems.Count > 0)
            {
                // The first row is the default selection when neither the query string nor the
                // session names a known item.
                string strSelectedID = ((MenuItem)arMenuItems[0]).ID ; 
                // A MenuItem query value that matches a row wins and is saved in the session, so
                // later pages without the parameter keep it highlighted. An unmatched query value
                // keeps the default and does not fall back to the session.
                if (Request.QueryString["MenuItem"] != null)
                {
                    foreach (MenuItem mnuItem in arMenuItems)
                    {
                        if (mnuItem.ID == Request.QueryString["MenuItem"])
                        {
                            strSelectedID = mnuItem.ID;
                            Session["MenuItem"] = mnuItem.ID;
                            break;
                        }
                    }
                }
                else if (Session["MenuItem"] != null)
                {
                    foreach (MenuItem mnuItem in arMenuItems)
                    {
                        if (mnuItem.ID == Session["MenuItem"].ToString())
                        {
                            strSelectedID = mnuItem.ID;
                            break;
                        }
                    }
                }

                // The script sets class 'selected' on the element with the chosen ID. Its
                // try/catch hides the error when that item was not rendered, for example because
                // the user lacks the right.
                Page.ClientScript.RegisterStartupScript(GetType(), "selectItem", "try{document.getElementById('" + strSelectedID + "').className='selected';}catch(e){} ", true);


                PlaceHolderLeftMenu.Controls.Add(new System.Web.UI.LiteralControl("\n<ul>"));
                foreach (MenuItem mnuItem in arMenuItems)
                {
                    // Only top-level rows start a branch here. A row that fails AddItem is skipped
                    // together with its whole subtree. A row that passes AddItem but fails
                    // HasPermission loses only its own entry and still gets its children.
                    if (mnuItem.ParentID == "" && AddItem(mnuItem.Access, mnuItem.ID))
                    {
                        if (HasPermission(mnuItem.ID))
                        {
                            // The text is taken from the row in the current culture's two-letter
                            // language, e.g. "en" for en-US.
                            PlaceHolderLeftMenu.Controls.Add(new System.Web.UI.LiteralControl(string.Format("\n\t<li id='{0}'><a href='{1}'>{2}</a></li>", mnuItem.ID, mnuItem.NavigateURL, mnuItem.GetText(
                                        System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName))));
                        }

                        AddSubItems(ref PlaceHolderLeftMenu, ref arMenuItems, mnuItem.ID); 

                    }
                }
                PlaceHolderLeftMenu.Controls.Add(new System.Web.UI.LiteralControl("\n</ul>"));
            }
        }

        /// <summary>
        /// Maps the row's access class to the user. Public always passes, admin needs user ID 1,
        /// internal needs a non-vendor user and external needs a vendor user. Any other value, or
        /// no logged-in user, fails.
        /// </summary>
        public bool AddItem(string strAccess, string strItemID)
        {
                switch (strAccess)
                {
                    case "public":
                        return true;

                    case "admin":
                        if ( m_LoggedInUser != null && m_LoggedInUser.ID == 1)
                        {
                            return true;
                        }
                        break; 

                    case "internal":
                            if ( m_LoggedInUser != null && !m_LoggedInUser.isVendor )
                            {
                                return true; 
                            }
                            break; 
                            
                    case "external":
                            if ( m_LoggedInUser != null && m_LoggedInUser.isVendor )
                            {
                                return true; 
                            }
                            break; 
                }

            return false;

        }

        /// <summary>
        /// Collects the direct children of strParent in file order and, if there are any, wraps
        /// them in a nested ul. It applies the same two filters as the top level and recurses into
        /// each accepted child; a parent with no children adds no markup. The parent links in the
        /// XML must form a tree, because a row that is its own ancestor would recurse without end.
        /// </summary>
        public void AddSubItems( ref System.Web.UI.WebControls.PlaceHolder pl, ref ArrayList arMenuItems, string strParent)
        {
            ArrayList arChildMenuItems = new ArrayList(); 
            foreach (MenuItem mnuItem in arMenuItems)
            {
                if (mnuItem.ParentID == strParent)
                {
                    arChildMenuItems.Add(mnuItem); 
                }
            }

            if ( arChildMenuItems.Count > 0 )
            {
                pl.Controls.Add(new System.Web.UI.LiteralControl("\n\t<ul>"));
                foreach (MenuItem mnuItem in arChildMenuItems)
                {
                    if ( AddItem(mnuItem.Access, mnuItem.ID))
                    {
                        if (HasPermission(mnuItem.ID))
                        {
                            // Child entries are prefixed with a single right angle quote. They are
                            // added to PlaceHolderLeftMenu, which is the same control as pl in
                            // every call made from Initialize.
                            PlaceHolderLeftMenu.Controls.Add(new System.Web.UI.LiteralControl(string.Format("\n\t<li id='{0}'><a href='{1}'>&rsaquo; {2}</a></li>", mnuItem.ID, mnuItem.NavigateURL, mnuItem.GetText( System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName ))));
                        }

                        AddSubItems( ref pl , ref arMenuItems, mnuItem.ID); 
                    }
                }
                pl.Controls.Add(new System.Web.UI.LiteralControl("\n\t</ul>"));
            }
        }

		/// <summary>
		/// Answers the rights check for a menu item ID. Most cases first require a product feature
		/// and then ask GroupManager for the matching function and permission. IDs not listed here
		/// are always allowed.
		/// </summary>
		private bool HasPermission(string strMenuID)
		{
			switch(strMenuID)
			{
                // The three template lists need the TemplateDesigner feature plus Templates
                // access. Adding a template needs the Add permission instead.
                case "liTemplates":
                case "liUnderConstructionTemplates": 
                case "liAvailableTemplates" :
					if ( Globals.isProductFeature(ProductFeatures.TemplateDesigner))
					{
						return GroupManager.IsEnable( UserID , Function.Templates , Permisson.Access ); 
					}
					else
					{
						return false; 
					}

                case "liAddNewTemplate" :
					if ( Globals.isProductFeature(ProductFeatures.TemplateDesigner))
					{
						return GroupManager.IsEnable( UserID , Function.Templates , Permisson.Add ); 
					}
					else
					{
						return false; 
					}

                // Shown when either the ManageCostDatabase or the CostDatabaseReports right is
                // held, matching the two cases that follow.
                case "liCostDatabase":
                    if ( Globals.isProductFeature( ProductFeatures.CostDatabase ) )
                    {
                        return GroupManager.IsEnable(UserID, Function.ManageCostDatabase, Permisson.Access) ||
                                GroupManager.IsEnable(UserID, Function.CostDatabaseReports, Permisson.Access);
                    }
                    else
                    {
                        return false; 
                    }

                case "liManageCostDatabase":
                    if (Globals.isProductFeature(ProductFeatures.CostDatabase))
                    {
                        return GroupManager.IsEnable(UserID, Function.ManageCostDatabase, Permisson.Access);
                    }
                    else
                    {
                        return false;
                    }

                case "liCostDatabaseReports":
                    if (Globals.isProductFeature(ProductFeatures.CostDatabase))
                    {
                        return GroupManager.IsEnable(UserID, Function.CostDatabaseReports, Permisson.Access);
                    }
                    else
                    {
                        return false;
                    }

				// All of these project list views share one right, Projects access. Creating a
				// project below needs Projects add.
				case "liMyPreparationInt":
				case "liMyCurrentInt":
				case "liMyClosedInt":
				case "liMyAwardedInt":
				case "liAllMyTendersInt":
				case "liCompletedInt":
				case "liDeferredInt":
				case "liCanceledInt":
					return GroupManager.IsEnable(UserID, Function.Projects, Permisson.Access);
			
				// Profile pages are open to anyone who passed AddItem.
				case "liProfileInt":
				case "liProfile":
					return true; 
                    

                case "liAddNewProject" :
					return GroupManager.IsEnable(UserID, Function.Projects, Permisson.Add); 

                case "liManageUserTypes":
					return GroupManager.IsEnable(UserID , Function.UserTypes , Permisson.Access ); 

                case "liManageUserRoles":
					return GroupManager.IsEnable(UserID , Function.UserRoles , Permisson.Access ); 

				// The library entry appears with TemplateDesigner and any one of the five library
				// rights.
				case "liLibrary" :
					if ( Globals.isProductFeature( ProductFeatures.TemplateDesigner) )
					{
						if ( GroupManager.IsEnable(UserID, Function.UserLibrary, Permisson.Access) ||
							 GroupManager.IsEnable(UserID, Function.CompanyLibrary, Permisson.Access) || 
							 GroupManager.IsEnable(UserID, Function.PublicLibrary, Permisson.Access) ||
							 GroupManager.IsEnable(UserID, Function.SystemLibrary, Permisson.Access) ||
							 GroupManager.IsEnable(UserID, Function.ManageLibrary, Permisson.Access) )
						{
							return true;  
						}
						else
						{
							return false; 
						}
					}
					else
					{
						return false;
					}

				case "liManageLanguage" :
					if ( Globals.isProductFeature( ProductFeatures.MultiLanguage) )
					{
						return GroupManager.IsEnable( UserID , Function.ManageLanguages , Permisson.Access ); 
					}
					else
					{
						return false; 
					}

				case "liManageFrequency" :
					if ( Globals.isProductFeature( ProductFeatures.TemplateDesigner) )
					{
						return GroupManager.IsEnable( UserID , Function.ManageFrequency , Permisson.Access ); 
					}
					else
					{
						return false; 
					}
                // Currency entries depend on the CurrencyConversion feature, inspection entries on
                // Inspection and cost items on CostDatabase. Without the feature they stay hidden
                // whatever the group rights are.
                case "liManageCurrency" :
                    if ( Globals.isProductFeature( ProductFeatures.CurrencyConversion) )
                    {
                        return GroupManager.IsEnable( UserID , Function.ManageCurrency , Permisson.Access ); 
                    }
                    else
                    {
                        return false; 
                    }

				case "liManageInspectionTemplates" :
					if ( Globals.isProductFeature( ProductFeatures.Inspection) )
					{
						return GroupManager.IsEnable( UserID , Function.ManageInspectionTemplates , Permisson.Access ); 
					}
					else
					{
						return false; 
					}

				case "liManageInspectionTypes" :
					if ( Globals.isProductFeature( ProductFeatures.Inspection) )
					{
						return GroupManager.IsEnable( UserID , Function.ManageInspectionTypes , Permisson.Access ); 
					}
					else
					{
						return false; 
					}

    			case "liManagePunchLists" :
					if ( Globals.isProductFeature( ProductFeatures.Inspection) )
					{
						return GroupManager.IsEnable( UserID , Function.ManagePunchLists , Permisson.Access ); 
					}
					else
					{
						return false; 
					}

                case "liCustomReports":
                    return GroupManager.IsEnable(UserID, Function.CustomReports, Permisson.Access);

                case "liManageSettings" :
                    return GroupManager.IsEnable(UserID, Function.ManageSettings, Permisson.Access); 

                case "liManageUOM":
                    return GroupManager.IsEnable(UserID, Function.ManageUOM, Permisson.Access);

                // User management shows for holders of either the user-management or the
                // vendor-management right.
                case "liManageUsers" :
                    return GroupManager.IsEnable(UserID, Function.ManageUser, Permisson.Access) || GroupManager.IsEnable(UserID, Function.ManageVendors, Permisson.Access); 

                case "liManageCategory":
                    return GroupManager.IsEnable(UserID, Function.ManageCategory, Permisson.Access);

                case "liManageItemType":
                    return GroupManager.IsEnable(UserID, Function.ManageItemType, Permisson.Access);

                case "liManageDocumentType":
                    return GroupManager.IsEnable(UserID, Function.ManageDocumentType, Permisson.Access);


				case "liManageRFX" :
					return GroupManager.IsEnable(UserID , Function.ManageRFX , Permisson.Access ); 

                case "liManagePanels":
                    return GroupManager.IsEnable(UserID, Function.ManagePanels, Permisson.Access);

                case "liManageTrades":
                    return GroupManager.IsEnable(UserID, Function.ManageTrades, Permisson.Access);

                case "liEditMailTemplates":
                    return GroupManager.IsEnable(UserID, Function.EditEmailTemplates, Permisson.Access); 

                case "liManageCostDBItems":
                    if (Globals.isProductFeature(ProductFeatures.CostDatabase))
                    {
                        return GroupManager.IsEnable(UserID, Function.ManageCostDBItems, Permisson.Access);
                    }
                    else
                    {
                        return false;
                    }
                case "liManageCostDBItemParams":
                    if (Globals.isProductFeature(ProductFeatures.CostDatabase))
                    {
                        return GroupManager.IsEnable(UserID, Function.ManageCostDBItemParams, Permisson.Access);
                    }
                    else
                    {
                        return false;
                    }

                // Unlisted IDs are allowed, so a new XML row is visible to everyone its access
                // class admits until a case is added here.
                default:
                    return true; 
			}
		}
        #endregion

	}
}

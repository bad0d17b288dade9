/*
 * Lists the tenders linked to a project in a grid and lets the user choose which ones go into
 * their unit's bid. Initialize stores the user and project IDs in hidden fields, loads the linked
 * tenders and binds them, dropping rows a vendor user cannot access. As each row binds, the
 * include checkbox takes the stored flag, and warning icons come from ValidateUnreadEmail and
 * ValidateIncomplete. Toggling a checkbox posts back to CkBSubmit_CheckedChanged, which writes the
 * flag, may move bid status from Unknow to NoSubmit through ProjectNoSubmit, and asks the client
 * to refresh the parent control.
 */
namespace SharedControls
{
     using System;
     using System.Collections;
     using System.Web.UI;
     using System.Web.UI.WebControls;
     using BeldeRen;
     using System.Web;

     public partial class VendorSubProjectsStatus : BaseUserControl
     {
          protected void Page_Load(object sender, System.EventArgs e)
          {
               // Put user code to initialize the page here
          }

          /// <summary>
          /// The hidden fields keep both IDs across postbacks; CkBSubmit_CheckedChanged,
          /// ProjectNoSubmit and ProjectSubmit_Validation read them back from there. The tender
          /// list is loaded for iUserContextID, but the access filter in BindLinkedList uses
          /// this.UserID.
          /// </summary>
          public void Initialize(int iUserContextID, int iProjectID)
          {
               hdUserID.Value = iUserContextID.ToString();
               hdProjectID.Value = iProjectID.ToString();
               RadGridLinkedTenders.Skin = this.Skin();
               Projects oLinkedTenders = new Projects(iUserContextID);
               oLinkedTenders.LoadLinkedTenders(iProjectID);
               BindLinkedList(oLinkedTenders);
          }

          /// <summary>
          /// Vendor users get only the projects for which HasAccess passes for this.UserID; any
          /// other user gets every project. When no rows are left, the grid and LabelLinkInfo are
          /// both hidden rather than showing an empty grid.
          /// </summary>
          private void BindLinkedList(Projects oProjectList)
          {
               ArrayList oDataSource = new ArrayList();
               bool IsVendor = User.isVendorUser(this.UserID);
               foreach (Project project in oProjectList)
               {
                    if (IsVendor)
                    {
                         if (project.HasAccess(this.UserID))
                         { 
                              oDataSource.Add(project);    
                         }
                    }
                    else
                    {

                         oDataSource.Add(project);
                    }

               }

               if (oDataSource.Count > 0)
               {
                    RadGridLinkedTenders.DataSource = oDataSource;
                    RadGridLinkedTenders.DataBind();
                    RadGridLinkedTenders.Visible = true;
                    LabelLinkInfo.Visible = true; 
               }
               else
               {
                    RadGridLinkedTenders.Visible = false;
                    LabelLinkInfo.Visible = false; 
               }
          }

          /// <summary>
          /// Returns the IDs of rows whose CkBSubmit box is checked, joined by commas with no
          /// trailing comma. Rows 12 and 40 checked give "12,40"; none checked gives an empty
          /// string. Each row's ID data key must be present and numeric for int.Parse.
          /// </summary>
          public string getSelectedSubTenders()
          {
               string ProjectIDs = "";
               foreach (Telerik.Web.UI.GridDataItem oItem in this.RadGridLinkedTenders.Items)
               {
                    int ProjectID = int.Parse(((((Telerik.Web.UI.GridDataItem)(oItem)).GetDataKeyValue("ID")).ToString()));
                    CheckBox ckb_temp = (CheckBox)oItem.FindControl("CkBSubmit");
                    if (ckb_temp != null)
                    {
                         if (ckb_temp.Checked)
                         {
                              ProjectIDs = (ProjectIDs.Length > 0) ? ProjectIDs + "," + ProjectID.ToString() : ProjectID.ToString();
                         }

                    }

               }

               return ProjectIDs;
          }

          /// <summary>
          /// Returns false as soon as the project's correspondence or its inspection correspondence
          /// is reported not done for this user. The inspection check runs only when the first one
          /// passes.
          /// </summary>
          private bool ValidateUnreadEmail(int iProjectID)
          {
               if (!Project.ValidateCorrespondenceDone(iProjectID, this.UserID))
               {
                    return false;
               }

               if (!Project.ValidateInspectionCorrespondenceDone(iProjectID, this.UserID))
               {
                    return false;
               }

               return true;
          }

          /// <summary>
          /// Picks which Project.GetValidation checks to run from the project kind, its approval
          /// status and whether the current user is a vendor, and returns the first error or Ok.
          /// Template projects are checked for OtherInfo only. The last GetValidation argument
          /// depends on the branch: 0, the vendor's UnitID, or the awarded vendor ID for closed
          /// projects. Statuses the switch does not list, and every branch that skips validation,
          /// give Ok.
          /// </summary>
          private ValidateError ValidateIncomplete(int iProjectID)
          {
               ValidateError oValidateErrorID = ValidateError.Ok;
                   
               // Built for the current user whether or not that user is a vendor; isVendor chooses
               // the branch below.
               User VendorUser = new User(this.UserID, "");
                    
               if (Project.isTemplate(iProjectID))
               {
                    oValidateErrorID = Project.GetValidation(ValidateOption.OtherInfo, iProjectID, this.UserID, 0);
                    if (oValidateErrorID != ValidateError.Ok)
                    {
                         return oValidateErrorID;
                    }

               }
               else
               {
                    switch (Project.GetApprovalStatus(iProjectID))
                    {
                         case BeldeRen.ApprovalStatus.Returned:
                         case BeldeRen.ApprovalStatus.InProgress:
                         case BeldeRen.ApprovalStatus.Rejected:
                         // Before submission, only a non-vendor with access is checked, against
                         // the minimum requirements. Vendors, and users without access, get Ok.
                         case BeldeRen.ApprovalStatus.Pending:
                         {
                              if (!VendorUser.isVendor)
                              {
                                   if (Project.HasAccess(VendorUser.ID, iProjectID))
                                   {
                                        oValidateErrorID = Project.GetValidation
                                             ((ValidateOption.MinOtherInfo
                                             | ValidateOption.MinLineItems
                                             | ValidateOption.MinWeightRating
                                             | ValidateOption.TermsAndConditions
                                             | ValidateOption.Unit), iProjectID, this.UserID, 0);

                                        if (oValidateErrorID != ValidateError.Ok)
                                        {
                                             return oValidateErrorID;
                                        }
               
                                   }
                                   else
                                   {
                                        return ValidateError.Ok;
                                   }
                              }
                              else
                              {
                                   return ValidateError.Ok;
                              }

                              break;
                         }
                         case BeldeRen.ApprovalStatus.Submited:
                         {
                              if (VendorUser.isVendor)
                              {
                                   if (Project.HasAccess(VendorUser.ID, iProjectID))
                                   {
                                        // A vendor is validated only for a top-level tender
                                        // (parent ID 0), or when the unit's submission status on
                                        // the parent is CompletedNoSubmitted. Otherwise the case
                                        // breaks and the initial Ok is returned.
                                        if (Project.GetParentID(iProjectID) == 0 ||
                                             (Project.GetParentID(iProjectID) > 0 &&
                                             UnitProjectLink.GetSubmissionStatus(Project.GetParentID(iProjectID), VendorUser.UnitID) == BidSubmissionStatus.CompletedNoSubmitted))
                                        {

                                             oValidateErrorID = Project.GetValidation
                                                  ((ValidateOption.OtherInfo
                                                  | ValidateOption.Unit
                                                  | ValidateOption.BOQQuoted), iProjectID, this.UserID, VendorUser.UnitID);

                                             if (oValidateErrorID != ValidateError.Ok)
                                             {
                                                  return oValidateErrorID;
                                             }

                                             return ValidateError.Ok;
                                        }
                                   }
                                   else
                                   {
                                        return ValidateError.Ok;
                                   }
                              }
                              else
                              {
                                   // oValidateErrorID still holds Ok here, so non-vendors are
                                   // never flagged for submitted projects.
                                   return oValidateErrorID;
                              }
                              break;
                         }
                         case BeldeRen.ApprovalStatus.ReadyToAward:
                         case BeldeRen.ApprovalStatus.Awarded:
                         {
                              // Vendors with access are checked against their own unit with
                              // BOQQuoted, and vendors without access get Ok. Non-vendors are
                              // checked with MaxLineItems and no unit.
                              if (VendorUser.isVendor)
                              {
                                   if (Project.HasAccess(VendorUser.ID, iProjectID))
                                   {
                                        oValidateErrorID = Project.GetValidation
                                             (ValidateOption.Unit
                                             | ValidateOption.Vendor
                                             | ValidateOption.BOQQuoted
                                             , iProjectID, this.UserID, VendorUser.UnitID);

                                        if (oValidateErrorID != ValidateError.Ok)
                                        {
                                             return oValidateErrorID;
                                        }
                                   }
                                   else
                                   {
                                        return ValidateError.Ok;
                                   }
                              }
                              else
                              {
                                   oValidateErrorID = Project.GetValidation
                                        (ValidateOption.Unit
                                        | ValidateOption.Vendor
                                        | ValidateOption.MaxLineItems
                                        , iProjectID, this.UserID, 0);

                                   if (oValidateErrorID != ValidateError.Ok)
                                   {
                                        return oValidateErrorID;
                                   }

                              }
                              break;
                         }
                         case BeldeRen.ApprovalStatus.Closed:
                         {
                              // Users for whom isTPIUser is true take the non-vendor branch even
                              // when they are vendors. Both branches validate against the ID from
                              // Project.GetAwardedVendorID.
                              if (VendorUser.isVendor && !User.isTPIUser(UserID, iProjectID))
                              {
                                   if (Project.HasAccess(VendorUser.ID, iProjectID))
                                   {
                                        oValidateErrorID = Project.GetValidation
                                             (ValidateOption.Unit
                                             | ValidateOption
                                             .Vendor
                                             | ValidateOption
                                             .BOQQuoted
                                             , iProjectID, this.UserID, Project.GetAwardedVendorID(iProjectID));

                                        if (oValidateErrorID != ValidateError.Ok)
                                        {
                                             return oValidateErrorID;
                                        }
                                   }
                                   else
                                   {
                                        return ValidateError.Ok;
                                   }
                              }
                              else
                              {
                                   oValidateErrorID = Project.GetValidation
                                        (ValidateOption.Unit
                                        | ValidateOption.Vendor
                                        | ValidateOption.MaxLineItems
                                        , iProjectID, this.UserID, Project.GetAwardedVendorID(iProjectID));

                                   if (oValidateErrorID != ValidateError.Ok)
                                   {
                                        return oValidateErrorID;
                                   }

                              }
                              break;
                         }
                    }

               }
                    
               return oValidateErrorID;
          }

          protected void RadGridLinkedTenders_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
          {
               // Only data rows hold the template controls; header, footer and other item types
               // are left alone.
               if (e.Item.ItemType == Telerik.Web.UI.GridItemType.AlternatingItem ||
                    e.Item.ItemType == Telerik.Web.UI.GridItemType.Item ||
                    e.Item.ItemType == Telerik.Web.UI.GridItemType.SelectedItem
                    )
               {
                    System.Web.UI.WebControls.Image ImageEmail = (Image)e.Item.FindControl("ImageEmail");
                    ImageEmail.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/mail24.gif", this.Page.Theme);
                    System.Web.UI.WebControls.Image ImageIncomplete = (Image)e.Item.FindControl("ImageIncomplete");
                    ImageIncomplete.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/YelowAlert24.gif", this.Page.Theme);
                    // Both icons start hidden and only the checks further down can show them.
                    ImageEmail.Visible = false;
                    ImageIncomplete.Visible = false;
                    
                    Project oProject = new Project((int)DataBinder.Eval(e.Item.DataItem, "ID"), this.UserID);

                    HyperLink HypOpenProject = (HyperLink)e.Item.FindControl("HyperlinkOpenProject");
                    CheckBox CheckBoxSubmit = (CheckBox)e.Item.FindControl("CkBSubmit");
                    // The checkbox can be used only for a tender with status
                    // AwardedSubProjectTender and approval status Submited, and then only if the
                    // user has Update permission on its project details.
                    CheckBoxSubmit.Enabled = (oProject.Status == ProjectStatusType.AwardedSubProjectTender && oProject.ApprovalStatus == BeldeRen.ApprovalStatus.Submited);

                    	//Delegation//
				    if (CheckBoxSubmit.Enabled)
				    {
					    CheckBoxSubmit.Enabled = RoleManager.IsEnable(this.UserID, oProject.ID, Function.WorkTabProjectDetails, Permisson.Update);
				    }
                    
                    

                    // The checked state comes from the stored include-in-bid flag for the user's
                    // unit, whether or not the box is enabled.
                    CheckBoxSubmit.Checked =UnitProjectLink.GetIncludeInBid(oProject.ID, User.GetUnitID(this.UserID));

                    if (HypOpenProject != null)
                    {
                         // HTML-encoded because HyperLink.Text is written to the page as is.
                         HypOpenProject.Text = HttpUtility.HtmlEncode(oProject.Name);
                         if (oProject.HasAccess(this.UserID))
                         {
                              HypOpenProject.NavigateUrl = string.Format("~/ShowProject.aspx?ProjectID={0}", oProject.ID);
                              if (!this.ValidateUnreadEmail(oProject.ID))
                              {
                                   ImageEmail.Visible = true;
                                   ImageEmail.ToolTip = GetValidationText(ValidateError.EmailsUnread); 
                              } 

                              // Validation runs for every accessible row, but its result is shown
                              // only when the tender is included in the bid.
                              ValidateError oValidateError = ValidateIncomplete(oProject.ID);
                              if (CheckBoxSubmit.Checked)
                              {
                                   if (oValidateError != ValidateError.Ok)
                                   {
                                        ImageIncomplete.Visible = true;
                                        ImageIncomplete.ToolTip = GetValidationText(oValidateError);
                                   }
                              }

                         }
                         else
                         {
                              // Without access, the link is disabled and the checkbox hidden, so
                              // the user can neither open nor include the tender.
                              HypOpenProject.Enabled = false;
                              CheckBoxSubmit.Visible = false;
                         }

                    }
               }
          }
        
          /// <summary>
          /// Handles a checkbox toggle on one grid row and writes that row's include-in-bid flag
          /// for the user's unit. While the parent project (hdProjectID) still has BidSubmitStatus
          /// Unknow, it sends every listed sub-project through ProjectNoSubmit and alerts the user.
          /// Both branches then register a refresh of the parent control.
          /// </summary>
          protected void CkBSubmit_CheckedChanged(object sender, EventArgs e)
          {
               CheckBox ckb_temp = (CheckBox) sender;
               if(ckb_temp != null)
               {
                    // Assumes the checkbox sits directly in a grid cell, whose parent is the
                    // GridDataItem that holds the row's ID data key.
                    Telerik.Web.UI.GridDataItem oItem  = (Telerik.Web.UI.GridDataItem) ckb_temp.Parent.Parent;

                    if(ckb_temp.Checked)
                    {
					   UnitProjectLink.SetIncludeInBid(int.Parse(((((Telerik.Web.UI.GridDataItem)(oItem)).GetDataKeyValue("ID")).ToString())), User.GetUnitID(UserID), true);

                        Project oProject = new Project(int.Parse(hdProjectID.Value), Convert.ToInt32(hdUserID.Value));
                        if (oProject.BidSubmitStatus == BidSubmissionStatus.Unknow)      // 초기 상태, 즉 아직 BID된 적이 없는 상태라면
                        {
                             foreach (Telerik.Web.UI.GridDataItem oSubProejctItem in RadGridLinkedTenders.Items)
                             {
                                  int SubProjectID = int.Parse(((((Telerik.Web.UI.GridDataItem)(oSubProejctItem)).GetDataKeyValue("ID")).ToString()));
                                  ProjectNoSubmit(SubProjectID);
                             }

                             RegisterJavaScript("alert('" + GetLocalResourceObject("LabelResubmission") + "'); ");

                        }

                        // The raw URL is passed through JavaScriptStringEncode so quotes in it
                        // cannot end the script string.
                        RegisterJavaScript("RefreshParentControl('" + HttpUtility.JavaScriptStringEncode(Request.RawUrl) + "'); ");
                        
                    }
                    else
                    {

                        Project oProject = new Project(int.Parse(hdProjectID.Value), int.Parse(hdUserID.Value));
                         
					UnitProjectLink.SetIncludeInBid(int.Parse(((((Telerik.Web.UI.GridDataItem)(oItem)).GetDataKeyValue("ID")).ToString())), User.GetUnitID(UserID), false);

                        if (oProject.BidSubmitStatus == BidSubmissionStatus.Unknow)      // 초기 상태, 즉 아직 BID된 적이 없는 상태라면
                        {
                             foreach(Telerik.Web.UI.GridDataItem oSubProejctItem in RadGridLinkedTenders.Items)
                             {
                                  int SubProjectID = int.Parse(((((Telerik.Web.UI.GridDataItem)(oSubProejctItem)).GetDataKeyValue("ID")).ToString()));
                                  ProjectNoSubmit(SubProjectID);
                             }
                             RegisterJavaScript("alert('" + GetLocalResourceObject("LabelResubmission") + "'); ");

                        }

                        RegisterJavaScript("RefreshParentControl('" + HttpUtility.JavaScriptStringEncode(Request.RawUrl) + "'); ");
                    }

                    // Runs after the Unknow checks above, so those checks saw the parent's status
                    // as it was before this call.
                    ProjectNoSubmit(int.Parse(hdProjectID.Value));
               }
          }

          /// <summary>
          /// Changes BidSubmitStatus only from Unknow to NoSubmit; any other status is left as it
          /// is.
          /// </summary>
          private void ProjectNoSubmit(int iProjectID)        // 'Submit' 버튼을 누른 게 아니라, 단지 하위 공고들을 Checked 해 줌으로써 상위 공고의 'No Submitted' 점수를 올림
          {
               Project oProject = new Project(iProjectID, Convert.ToInt32(hdUserID.Value));
               if (oProject.BidSubmitStatus == BidSubmissionStatus.Unknow)      // 초기 상태, 즉 아직 BID된 적이 없는 상태라면
               {
                    oProject.BidSubmitStatus = BidSubmissionStatus.NoSubmit;
               }
          }

          /// <summary>
          /// For each project document the user may update, sets SelectedVendorUnitID to the user's
          /// unit and checks BOQ, Drawings and QuotedBOQ. The first failing document registers an
          /// alert naming the project, the validation message and the document, and the method
          /// returns false. It returns true when no updatable document fails, including when there
          /// are none.
          /// </summary>
          private bool ProjectSubmit_Validation(int iProjectID)
          {
               Project oProject = new Project(iProjectID, Convert.ToInt32(hdUserID.Value));
               Documents oDocumentList = new Documents(oProject.ID, Convert.ToInt32(hdUserID.Value), true);
               User User = new User(Convert.ToInt32(hdUserID.Value), "");
               ValidateError ErrorCode = ValidateError.Ok;

               foreach (Document oDoc in oDocumentList)
               {
                    //Check if the user can access access the document and if it's not hidden
                    if (RoleManager.IsEnable(User.ID, oDoc.ID, Permisson.Update))
                    {
                         oDoc.SelectedVendorUnitID = User.UnitID; 
                         ErrorCode = oDoc.GetValidation(ValidateOption.BOQ | ValidateOption.Drawings | ValidateOption.QuotedBOQ);
                         if (ErrorCode != ValidateError.Ok)
                         {
                              RegisterJavaScript("alert('" + HttpUtility.JavaScriptStringEncode(string.Format(GetLocalResourceObject("LabelNotReadyForSubmission").ToString(), oProject.Name, BeldeRen.Application.GetValidationMessage(ErrorCode), oDoc.Name)) + "'); ");
                              return false;    
                         }

                    }
               }

               return true;
          }
     }
}

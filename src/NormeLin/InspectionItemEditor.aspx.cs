/*
 * Edits one inspection item inside a popup window. On the first request it reads ProjectID and
 * ItemID from the query string, fills the equipment and punch-list type lists, and loads the
 * item's text, completion flag and attachment preview. Saving either loads the existing item and
 * calls Copy on it, or adds a new item to the project's list, then writes the form values and any
 * uploaded file onto it. The item ID kept in the hidden field is what the history grid reads to
 * list past versions, which can be opened to preview their attachments or rolled back.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using BeldeRen;

using Telerik.Web.UI;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace NormeLin
{
    public partial class InspectionItemEditor : App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Called first, ahead of every control setup and data access in this handler.
            RequireLogin();

            // Theme-based placeholder image, which BindFields replaces when the item has an image
            // attachment.
            Image1.ImageUrl = string.Format("~/App_Themes/{0}/img/Camera.gif", this.Page.Theme);

            RadUpload1.Skin = Skin();

            RadGrid1.Skin = Skin();

            // Only on the first request, because postbacks keep control state from view state and
            // rebinding here would overwrite the user's edits before the save handler reads them.
            if (!this.Page.IsPostBack)
            {
                LinkButtonHistory.Visible = Globals.ShowHistory;

                HttpCookie cookie = Request.Cookies["SelLang"];
                if (cookie != null)
                {
                    string Lang = cookie.Value;
                }

                PanelHistory.Visible = false;

                // Both keys must be present, but 0 is accepted: ItemID 0 opens an empty form for a
                // new item, and ProjectID 0 skips loading equipment; non-numeric values make
                // Convert.ToInt32 throw FormatException.
                if (Request.QueryString["ProjectID"] != null && Request.QueryString["ItemID"] != null)
                {
                    this.BindFields(Convert.ToInt32(Request.QueryString["ProjectID"]), Convert.ToInt32(Request.QueryString["ItemID"]));

                    // Kept so BindGrid can load the history without the query string; the save
                    // handler overwrites it with the saved item's ID.
                    hdItemID.Value = Request.QueryString["ItemID"];
                }
                else
                {
                    //There was an error on page
                    RegisterJavaScript("alert('" + GetStringFromResource("ErrorOnPage") + "');");
                    // Without both IDs the popup shows the resource message and closes itself.
                    RegisterJavaScript("window.close(false);");
                }
            }
        }

        /// <summary>
        /// The lists are bound and the "all" entry is inserted before SelectedValue is assigned,
        /// because assigning a value that no list item holds throws ArgumentOutOfRangeException.
        /// </summary>
        protected void BindFields(int iProjectID, int iItemID)
        {
            // Restores the close-after-save choice that LinkButtonSave_Click stores in the
            // session.
            if (Session["CloseOnSave"] != null)
            {
                CheckBoxClose.Checked = Convert.ToBoolean(Session["CloseOnSave"].ToString());
            }

            PunchLists pPunchList = new PunchLists();

            pPunchList.SortField = "Name";
            pPunchList.Sort();

            DropDownListPunchListType.DataValueField = "ID";
            DropDownListPunchListType.DataTextField = "Name";

            DropDownListPunchListType.DataSource = pPunchList;

            DropDownListPunchListType.DataBind();

            // Cleared because with ProjectID 0 no DataBind replaces the items, so repeated calls
            // from the history toggle would otherwise stack extra "all" entries.
            DropDownListEquipment.Items.Clear();



            EquipmentList pEquipmentList = null;

            if (iProjectID != 0)
            {
                pEquipmentList = new EquipmentList(iProjectID, this.UserID);
                DropDownListEquipment.DataTextField = "Name";
                DropDownListEquipment.DataValueField = "ID";
                DropDownListEquipment.DataSource = pEquipmentList;
                DropDownListEquipment.DataBind();
            }

            // Value "0" at index 0, so an item with EquipmentID 0 selects it and saving converts
            // it back to 0.
            DropDownListEquipment.Items.Insert(0, new ListItem(GetStringFromResource("AllInspectionItem"), "0"));

            if (iItemID != 0)
            {
                InspectionItem pPunchListItem = new InspectionItem(iItemID, "");

                // An empty ContentType means no attachment, and the camera placeholder stays.
                if (pPunchListItem.ContentType != "")
                {
                    string type = "gif";
                    if (pPunchListItem.Path != "")
                    {
                        // Takes the last three characters of the file name in lower case:
                        // "Photo.JPEG" gives "peg" and "scan.PNG" gives "png"; a Path shorter than
                        // three characters makes Substring throw.
                        type = pPunchListItem.Path.Substring(pPunchListItem.Path.Length - 3).ToLower();
                    }

                    // Image types are shown inline at 380 pixels from GetFile.aspx; any other type
                    // becomes a link labelled with the file name.
                    if (type == "jpg" || type == "peg" || type == "gif" || type == "bmp" || type == "png" || type == "jpg")
                    {
                        Image1.Width = Unit.Pixel(380);
                        Image1.ImageUrl = string.Format("GetFile.aspx?INSPECATTACHMENTID={0}", iItemID);
                        HyperLink1.Visible = false;
                        Image1.Visible = true;

                    }
                    else
                    {
                        Image1.Visible = false;
                        HyperLink1.Visible = true;
                        HyperLink1.Text = pPunchListItem.Path;
                        HyperLink1.NavigateUrl = string.Format("GetFile.aspx?INSPECATTACHMENTID={0}", iItemID);
                    }
                }

                TextBoxLocation.Text = pPunchListItem.Location;
                TextBoxDescription.Text = pPunchListItem.Description;
                TextBoxCorrectionResults.Text = pPunchListItem.ActionTaken;
                CheckBoxCompleted.Checked = pPunchListItem.Complete;
                // Zero-pads the ID to five digits, so ID 42 shows as "PL00042"; IDs above 99999
                // print all their digits.
                LabelPunchListID.Text = string.Format("PL{0:00000}", pPunchListItem.ID);
                LabelPunchListID2.Text = string.Format("PL{0:00000}", pPunchListItem.ID);
                DropDownListEquipment.SelectedValue = pPunchListItem.EquipmentID.ToString();
                DropDownListPunchListType.SelectedValue = pPunchListItem.PunchlistID.ToString();

                // Overrides the Globals.ShowHistory setting from Page_Load, so history is offered
                // only for an existing item.
                LinkButtonHistory.Visible = true;
            }
            else
            {
                LinkButtonHistory.Visible = false;
            }

            // Only users holding the CloseInspectionItem right on this project can change the
            // completed flag; others still see the stored value.
            CheckBoxCompleted.Enabled = BeldeRen.RoleManager.IsEnable(this.UserID, iProjectID, Function.CloseInspectionItem, Permisson.Right);
        }

        protected string GetStringForFileSize
        {
            get
            {
                // The resource text is a format string whose {0} receives
                // Globals.MaxFileUploadSize.
                return string.Format(GetStringFromResource("AlertMaxFileUpload"), Globals.MaxFileUploadSize);
            }
        }

        protected void LinkButtonSave_Click(object sender, EventArgs e)
        {
            InspectionItem pPunchListItem = null;
            // A missing ItemID or an ItemID of 0 creates a new item in the project.
            if (Request.QueryString["ItemID"] != null && Convert.ToInt32(Request.QueryString["ItemID"]) != 0)
            {
                pPunchListItem = new InspectionItem(Convert.ToInt32(Request.QueryString["ItemID"]), "");
                // Called on the freshly loaded item before any field is overwritten, so it works
                // on the stored values.
                pPunchListItem.Copy();
            }
            else
            {
                InspectionItemList pPunchListItems = new InspectionItemList(this.UserID);
                // The new item is created through the project's loaded list, not on its own.
                pPunchListItems.LoadByProjectID(Convert.ToInt32(Request.QueryString["ProjectID"]));
                
                pPunchListItem = pPunchListItems.Add();
            }

            // Points the history grid at the saved item, which matters when the item is new.
            hdItemID.Value = pPunchListItem.ID.ToString();
            pPunchListItem.Location = TextBoxLocation.Text;
            pPunchListItem.Description = TextBoxDescription.Text;
            pPunchListItem.Complete = CheckBoxCompleted.Checked;
            pPunchListItem.ActionTaken = TextBoxCorrectionResults.Text;
            // The "all" entry saves as EquipmentID 0.
            pPunchListItem.EquipmentID = Convert.ToInt32(DropDownListEquipment.SelectedValue);
            pPunchListItem.PunchlistID = Convert.ToInt32(DropDownListPunchListType.SelectedValue);

            // Only the first uploaded file is used; with no upload, the existing attachment fields
            // are left as they were.
            if (RadUploadContext.Current.UploadedFiles.Count > 0)
            {
                string sFileName = RadUploadContext.Current.UploadedFiles[0].GetName();
                // Removes apostrophes and turns question marks and hashes into underscores:
                // "a'b?#.png" becomes "ab__.png".
                sFileName = sFileName.Replace("'", "").Replace("?", "_").Replace("#", "_");
                // The buffer is sized to the whole stream and filled by one Read call.
                byte[] b = new byte[RadUploadContext.Current.UploadedFiles[0].InputStream.Length];
                RadUploadContext.Current.UploadedFiles[0].InputStream.Read(b, 0, (int)RadUploadContext.Current.UploadedFiles[0].InputStream.Length);

                pPunchListItem.AttachFile = b;
                pPunchListItem.ContentType = RadUploadContext.Current.UploadedFiles[0].ContentType;
                pPunchListItem.Path = sFileName;
            }
            // Sent on every save of an incomplete item, including edits to one that is already
            // open, using the displayed equipment and type names.
            if (!pPunchListItem.Complete)
            {
                BeldeRen.TSMail.SendInspectionOpenNotification(pPunchListItem, TextBoxLocation.Text, DropDownListEquipment.SelectedItem.Text, DropDownListPunchListType.SelectedItem.Text);
            }
            Session["CloseOnSave"] = CheckBoxClose.Checked;
            // Closing runs script on the hosting RadWindow; otherwise the redirect reloads the
            // editor with the saved IDs, so a new item reopens as an existing one.
            if (CheckBoxClose.Checked)
                RegisterJavaScript("var oWindow=GetRadWindow(); oWindow.Close(); ");
            else
                Response.Redirect(string.Format("InspectionItemEditor.aspx?ProjectID={0}&ItemID={1}", pPunchListItem.ProjectID, pPunchListItem.ID));
        }

        protected void RadGrid1_PageIndexChanged(object source, GridPageChangedEventArgs e)
        {
            // No grid data is held between requests here, so each page change reloads it.
            BindGrid();
        }

        private void BindGrid()
        {
            InspectionItemList pPunchListItemList = new InspectionItemList(this.UserID);

            // Needs a numeric hidden value, because an empty string makes Convert.ToInt32 throw
            // FormatException.
            pPunchListItemList.LoadHistory(Convert.ToInt32(hdItemID.Value));

            RadGrid1.DataSource = pPunchListItemList;
            RadGrid1.DataBind();
        }

        protected void LinkButtonHistory_Click(object sender, EventArgs e)
        {
            // Switches between the edit panel and the history panel and updates the link text to
            // match.
            if (PanelCurrent.Visible)
            {
                PanelCurrent.Visible = false;
                PanelHistory.Visible = true;
                LinkButtonHistory.Text = GetStringFromResource("ShowCurrent");
                BindGrid();

            }
            else
            {
                PanelCurrent.Visible = true;
                PanelHistory.Visible = false;
                LinkButtonHistory.Text = GetStringFromResource("LinkButtonHistoryResource2.Text");
                // Rebinds from the query string, so unsaved edits in the form are discarded.
                BindFields(Convert.ToInt32(Request.QueryString["ProjectID"]), Convert.ToInt32(Request.QueryString["ItemID"]));
            }
        }

        protected void RadGrid1_ItemCommand(object source, GridCommandEventArgs e)
        {
            // Selecting the row and setting edit mode before rebinding makes the grid render its
            // edit form, which ItemDataBound then fills with the attachment preview.
            if (e.CommandName == "RowClick" && e.Item is GridDataItem)
            {
                e.Item.Selected = true;
                e.Item.Edit = true;
                BindGrid();
            }
            if (e.CommandName == "RollBack" && e.Item is GridDataItem)
            {
                // The row ID comes from the grid's data keys, so ID must be one of the grid's key
                // fields.
                int ID = Convert.ToInt32(e.Item.OwnerTableView.DataKeyValues[e.Item.ItemIndex]["ID"]);
                InspectionItem pItem = new InspectionItem(ID, "", true);
                pItem.Rollback();
                // Reloading the same URL rebuilds the page, so the form shows the rolled-back
                // values.
                Response.Redirect(Request.RawUrl);
            }
        }

        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // Only the edit form of a row in edit mode gets an attachment preview.
            if (e.Item.ItemType == GridItemType.EditFormItem && e.Item.IsInEditMode)
            {
                GridEditFormItem formItem = (GridEditFormItem)e.Item;
                InspectionItem pPunchListItem = new InspectionItem((int)DataBinder.Eval(e.Item.DataItem, "ID"),"",true);
                if (pPunchListItem.ContentType != "")
                {
                    string type = "gif";
                    if (pPunchListItem.Path != "")
                    {
                        // Same three-character extension rule as in BindFields.
                        type = pPunchListItem.Path.Substring(pPunchListItem.Path.Length - 3).ToLower();
                    }

                    if (type == "jpg" || type == "peg" || type == "gif" || type == "bmp" || type == "png" || type == "jpg")
                    {
                        // The names must match the control IDs in the edit form template, or
                        // FindControl returns null.
                        Image image1 = (Image)formItem.FindControl("Image1");
                        HyperLink hyperlink1 = (HyperLink)formItem.FindControl("HyperLink1");
                        image1.Width = Unit.Pixel(380);
                        // Uses the INSPECHISTORYATTACHMENTID key with the history row's ID, not
                        // the INSPECATTACHMENTID key used for the current item.
                        image1.ImageUrl = string.Format("GetFile.aspx?INSPECHISTORYATTACHMENTID={0}", (int)DataBinder.Eval(e.Item.DataItem, "ID"));
                        hyperlink1.Visible = false;
                        image1.Visible = true;
                    }
                    else
                    {
                        Image image1 = (Image)formItem.FindControl("Image1");
                        HyperLink hyperlink1 = (HyperLink)formItem.FindControl("HyperLink1");
                        image1.Visible = false;
                        hyperlink1.Visible = true;
                        hyperlink1.Text = pPunchListItem.Path;
                        hyperlink1.NavigateUrl = string.Format("GetFile.aspx?INSPECHISTORYATTACHMENTID={0}", (int)DataBinder.Eval(e.Item.DataItem, "ID"));
                    }
                }
            }
        }
    }


}

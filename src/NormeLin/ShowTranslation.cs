/*
 * Lets a user edit the translations stored in the site's .resx resource files. On first load it
 * fills a language list from the XML files in App_Data\Languages and a file list with the resource
 * files for the selected language. Choosing a file binds its entries to a repeater; each row shows
 * the editable value and the value of the same key in the neutral file. Saving writes each row's
 * text back into the matching data/value elements. The selected file's full path is the value of
 * the file list item, and both binding and saving read it from there.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Resources;
using System.Xml;

namespace NormeLin
{
    public partial class ShowTranslation : NormeLin.App_Data.BasePage
    {

        public int indexNum=0;

        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();
            if (!Page.IsPostBack)
            {
                BindLanguage();
                Panel1.Visible = false;
                PanelSave.Visible = false;
                DropDownList1.Visible = true;
                DropDownList1.Items.Clear();
                BindResourceFile("aspx");
                BindResourceFile("ascx");
            }
        }

        protected void BindLanguage()
        {
            DirectoryInfo d = new DirectoryInfo(Server.MapPath("App_Data\\Languages"));
            FileInfo[] LanguageNames = d.GetFiles("*.xml");
            // in file name order (English first), as the other language lists are; the directory order differs between systems
            Array.Sort(LanguageNames, new BeldeRen.CompareFiles());

            // Each file is read into the same DataSet, so their rows accumulate in shared tables;
            // binding a DataSet with no DataMember uses its first table and that table's
            // "language" and "ID" columns.
            DataSet ds = new DataSet();
            foreach (FileInfo language in LanguageNames)
            {
                XmlTextReader r = new XmlTextReader(language.FullName);
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                r.XmlResolver = null;
                ds.ReadXml(r);
            }

            dllLanguage.DataSource = ds;
            dllLanguage.DataTextField = "language";
            dllLanguage.DataValueField = "ID";

            // After binding, the first language is selected, and the BindResourceFile calls in
            // Page_Load use that value.
            dllLanguage.DataBind();
        }

        protected void BindResourceFile(string strFileType)
        {
            string directorypath = string.Format("{0}", Server.MapPath("App_LocalResources"));
            // E.g. type "aspx" and language "fr-FR" give "*.aspx.fr-FR.resx"; for "en-US" the
            // replace leaves "*.aspx.resx", which matches the neutral files.
            string strFilter = string.Format("*.{0}.{1}.{2}", strFileType, dllLanguage.SelectedValue, "resx");

            strFilter = strFilter.Replace(".en-US","");

            // Three folders are searched in turn; each item shows the file name and carries the
            // full path as its value.
            string[] sArray = Directory.GetFiles(directorypath, strFilter);

            FileInfo f = null;
            foreach (string FileName in sArray)
            {
                f = new FileInfo(FileName);
                DropDownList1.Items.Add(new ListItem(f.Name, f.FullName, true));
            }

            directorypath = string.Format("{0}", Server.MapPath("App_GlobalResources"));
            sArray = null;
            sArray = Directory.GetFiles(directorypath, strFilter);

            foreach (string FileName in sArray)
            {
                f = new FileInfo(FileName);
                DropDownList1.Items.Add(new ListItem(f.Name, f.FullName, true));
            }

            directorypath = string.Format("{0}", Server.MapPath("Controls/App_LocalResources"));
            sArray = null;
            sArray = Directory.GetFiles(directorypath, strFilter);

            foreach (string FileName in sArray)
            {
                f = new FileInfo(FileName);
                DropDownList1.Items.Add(new ListItem(f.Name, f.FullName, true));
            }

            // This method runs twice in a row (aspx, then ascx); the second call finds the "0"
            // placeholder already at the top and does not add another.
            if (DropDownList1.Items.Count == 0 || DropDownList1.Items[0].Value != "0")
            {
                DropDownList1.Items.Insert(0, new ListItem("Please select resource file", "0", true));
            }
        }

        protected void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem || e.Item.ItemType==ListItemType.SelectedItem)
            {
                // Entries with an empty value are hidden and their Hidden1 stays empty, which
                // makes btnSaveChange_Click skip them.
                if (DataBinder.Eval(e.Item.DataItem, "Value").ToString() == "")
                {
                    e.Item.Visible = false;
                    return;
                }                
                
                TextBox  TranslateText = (TextBox)(e.Item.FindControl("TextBox1"));
                TranslateText.Text = DataBinder.Eval(e.Item.DataItem, "Value").ToString();

                string allfilepath = DropDownList1.Items[DropDownList1.SelectedIndex].Text;
                // E.g. "Default.aspx.fr-FR.resx" splits into Default, aspx, fr-FR and resx, so
                // index 2 is the culture only when the base name contains no dot.
                string[] fileFullname = allfilepath.Split('.');

                string allFilename = DropDownList1.SelectedValue;

                if (dllLanguage.SelectedIndex != 0)
                {
                    // Removing ".fr-FR" from the full path gives "...\Default.aspx.resx", the
                    // neutral file; with the first language selected the chosen file is already
                    // neutral.
                    allFilename = allFilename.Replace(string.Format(".{0}", fileFullname[2]), "");
                }
                
                FileInfo file = new FileInfo(string.Format("{0}", allFilename));

                HtmlInputHidden Hidden1 = (HtmlInputHidden)(e.Item.FindControl("Hidden1"));
                Hidden1.Value = DataBinder.Eval(e.Item.DataItem, "Key").ToString();

                // Each bound row reopens the neutral file and scans it from the start for its key.
                ResXResourceReader reader = new ResXResourceReader(file.FullName);
                foreach (DictionaryEntry item in reader)
                {
                    //英文中可能会存在相同的Key， 但是Value应该是一样的，所以这里处理成不管是否Key重复都会首次的value也显示在界面上
                    if (item.Key.ToString() == DataBinder.Eval(e.Item.DataItem, "Key").ToString())
                    {
                        // If no entry has the key, this box keeps its markup text.
                        TextBox lblEnglish = (TextBox)(e.Item.FindControl("lblEnglish"));
                        lblEnglish.Text = item.Value.ToString();
                        break;
                    }
                }         
            }
        }

        protected void btnSaveChange_Click(object sender, EventArgs e)
        {
            // Only a user with the right to edit the languages writes the resource files.
            if (!BeldeRen.GroupManager.IsEnable(UserID, BeldeRen.Function.SetupLanguages, BeldeRen.Permisson.Edit))
            {
                // Returns without any message, so the page looks the same as after a save.
                return;
            }

            string fileName = DropDownList1.SelectedValue;            

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // Rows are matched against the file still selected in the list, which is the file they
            // were bound from unless the selection has changed.
            doc.Load(fileName);

            for (int i = 0; i < Repeater1.Items.Count; i++)
            {
                if (Repeater1.Items[i].ItemType == ListItemType.Item || Repeater1.Items[i].ItemType == ListItemType.AlternatingItem || Repeater1.Items[i].ItemType == ListItemType.SelectedItem)
                {
                    TextBox line = (TextBox)Repeater1.Items[i].FindControl("TextBox1");
                    HtmlInputHidden Hidden1 = (HtmlInputHidden)Repeater1.Items[i].FindControl("Hidden1");

                    if (Hidden1.Value != "")
                    {
                        // Every data element whose name matches is updated, so all copies of a
                        // repeated key get the same text.
                        XmlNodeList xnList = doc.GetElementsByTagName("data");
                        foreach (XmlNode xn in xnList)
                        {
                            if (xn.Attributes["name"].Value == Hidden1.Value)
                            {
                                XmlNode xmlNode = xn.SelectSingleNode("value");
                                xmlNode.InnerText = line.Text;
                            }
                        }
                    }
                }
            }
            // The whole file is rewritten in place, including rows whose text did not change.
            doc.Save(fileName);
        }

        protected void dllLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing first lets the two BindResourceFile calls add the placeholder again.
            DropDownList1.Items.Clear();

            BindResourceFile("aspx");
            BindResourceFile("ascx");

            DropDownList1.Visible = true;
            // The panels are hidden because the repeater still holds rows from a file of the
            // previous language.
            Panel1.Visible = false;
            PanelSave.Visible = false;
        }

        protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            string fileName = DropDownList1.SelectedValue;
            FileInfo file = new FileInfo(string.Format("{0}", fileName));

            ResXResourceReader reader = new ResXResourceReader(file.FullName);
            // The reader yields DictionaryEntry items, whose Key and Value are read in
            // Repeater1_ItemDataBound.
            Repeater1.DataSource = reader;
            Repeater1.DataBind();

            Panel1.Visible = true;
            PanelSave.Visible = true;
        }
        protected void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e)
        {

        }
    }
}

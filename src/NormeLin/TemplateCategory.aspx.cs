/*
 * Shows a paragraph library tree whose filter depends on the user's view rights. On first load,
 * SetTypeOptions enables each radio option by permission and returns the filter of the first
 * enabled one. Page_Load uses the query-string Filter only if its item exists and is enabled,
 * otherwise that default, and initializes the tree control with it. Changing the radio choice, or
 * a REFRESH command posted from script, redirects, so every filter change runs the first-load path
 * again.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BeldeRen;	
using NormeLin.App_Data;

namespace NormeLin
{
	/// <summary>
	/// Summary description for ParagraphLibrary.
	/// </summary>
	public class ParagraphLibrary:BasePage
	{		
		protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
		protected Label LabelParagraphLibrary;
		protected RadioButtonList RadioButtonList1;
		protected Panel PanelShowLibrary;
		protected SharedControls.ParagraphLibrary ParagraphLibraryTW;
		protected Button ButtonAction;
		protected HtmlInputHidden hdButtonAction;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			RequireLogin();
			if (!IsPostBack)
			{
                Level = 1;
				ParagraphTreeFilter filter = SetTypeOptions();
                // A Filter value that matches no item, or matches an item the user may not view,
                // falls back to the default from SetTypeOptions.
                ListItem requestedItem = Request.QueryString["Filter"] != null ? RadioButtonList1.Items.FindByValue(Request.QueryString["Filter"]) : null;
                if (requestedItem != null && requestedItem.Enabled)
                {
                    // Item values are numeric strings that cast directly to ParagraphTreeFilter,
                    // the same mapping SetTypeOptions uses (index + 1).
                    int iFilter = Convert.ToInt32(requestedItem.Value);
                    RadioButtonList1.SelectedValue = requestedItem.Value;
                    ParagraphLibraryTW.Initialize(0, (ParagraphTreeFilter)iFilter, 0, 0, ModuleType.Tender);
                }
                else
                {
                    RadioButtonList1.SelectedValue = ((int)filter).ToString();
                    ParagraphLibraryTW.Initialize(0, filter, 0, 0, ModuleType.Tender);
                }
			}
		}

        protected void ButtonAction_Click(Object sender, EventArgs e)
        {
            // The hidden field is expected in the form ACTION|a,b,...; a value without a '|'
            // leaves paras with one element, and paras[1] then throws.
            String hdValue = hdButtonAction.Value;   //获得javascript传送过来的值
            string[] paras = hdValue.Split('|');   //paras是<参数>集合
            //拆分命令
            string action = paras[0];     //获得第一个参数(即提交的类型)
            //拆分参数
            string[] p2 = paras[1].Split(',');       //获得第二个参数 (即所有参数的集合)
            //根据客户端传回来的参数,作出不同的操作.
            switch (action)
            {
                // Redirecting to the same URL gives a fresh GET, so Page_Load rebuilds the tree
                // through its first-load branch.
                case "REFRESH":
                    Response.Redirect(Request.RawUrl);
                    break;
            }
            
        }

		/// <summary>
		/// Only the first five items are gated, so the list needs at least five entries. The
		/// returned filter is the first enabled index plus one: with items 0 and 1 disabled and
		/// item 2 enabled, the filter is 3. If none is enabled, ALLParagraphTemplates is returned.
		/// </summary>
		private ParagraphTreeFilter SetTypeOptions()
		{
			ParagraphTreeFilter filter = ParagraphTreeFilter.ALLParagraphTemplates;

			RadioButtonList1.Items[0].Enabled = GroupManager.IsEnable(UserID, Function.CategoryAll , Permisson.View);
            RadioButtonList1.Items[1].Enabled = GroupManager.IsEnable(UserID, Function.ScopeOfWorkCategory, Permisson.View);
            RadioButtonList1.Items[2].Enabled = GroupManager.IsEnable(UserID, Function.QuantityCategory, Permisson.View);
            RadioButtonList1.Items[3].Enabled = GroupManager.IsEnable(UserID, Function.BidCategory, Permisson.View);
            RadioButtonList1.Items[4].Enabled = GroupManager.IsEnable(UserID, Function.GeneralNotesCategory, Permisson.View);
			
			for (int i=0;i<RadioButtonList1.Items.Count;i++)
			{
				if (RadioButtonList1.Items[i].Enabled)
				{
                    filter = (ParagraphTreeFilter)(i + 1);
					break;
				}
			}
			return filter;
		}

        protected void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected value goes back through the query string, so Page_Load checks it
            // against the user's permissions again.
            Response.Redirect(string.Format("paragraphlibrary.aspx?Filter={0}", RadioButtonList1.SelectedValue));
        }
	}	
}

/*
 * Hosts the trade manager. It sets level 1 and requires login on every request. The trade manager
 * and help control are initialized on first load only.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NormeLin.App_Data;
using BeldeRen;

namespace NormeLin
{
	public class ShowManageTrades : BasePage
	{
		protected System.Web.UI.WebControls.Label LabelManageTrade;
		protected SharedControls.HelpControl HelpControl1;
		protected SharedControls.ManageTrade ManageTrade1;

		protected void Page_Load(object sender, EventArgs e)
		{
			this.Level = 1;
			RequireLogin();

			if (!Page.IsPostBack)
			{
				ManageTrade1.Initialize();
				HelpControl1.Initialize(false);
			}
		}
	}
}

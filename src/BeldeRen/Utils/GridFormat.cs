/*
 * Gives ASP.NET DataGrids one shared look and client-side row behaviour. Every ApplyFormat
 * overload resets each style block, sets the CSS classes and cell layout, and then subscribes an
 * ItemDataBound handler. That handler runs as each row binds and writes HTML attributes onto data
 * rows. It adds hover highlighting and, in the full version, a click that posts the row index and
 * the grid's naming container ID back through a form named Form1. The overloads that take a flag
 * choose between the clicking handler and the hover-only one, and the others always use the
 * clicking one.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BeldeRen.Utils
{
	public class GridFormat
	{
		static GridFormat()
		{
		}

		public static void ApplyFormat(UserControl Page, DataGrid dGrid)
		{
			// Resetting before assigning drops styles set in markup, so the grid's look depends
			// only on these classes.
			dGrid.ControlStyle.Reset();
			dGrid.CellSpacing = 0;
			dGrid.CellPadding = 3;
			dGrid.GridLines = GridLines.Both;
			dGrid.CssClass = "DataGrid";

			// Item Style
			dGrid.ItemStyle.Reset();
			dGrid.ItemStyle.CssClass = "DataGridItem";

			// Alternating Item Style
			dGrid.AlternatingItemStyle.Reset();
			dGrid.AlternatingItemStyle.CssClass = "DataGridAltItem";

			// Selected Item Style
			dGrid.SelectedItemStyle.Reset();
			dGrid.SelectedItemStyle.CssClass = "DatagridSelectedItem";

			// Header Style
			dGrid.HeaderStyle.Reset();
			dGrid.HeaderStyle.CssClass = "DataGridHeader";

			// dGrid.Footer Style
			dGrid.FooterStyle.Reset();
			dGrid.FooterStyle.CssClass = "DataGridFooter";

			// ItemDataBound Event Handler
			dGrid.ItemDataBound += new DataGridItemEventHandler(dGrid_ItemDataBound);
		}
		
		public static void ApplyFormat(Page Page, DataGrid dGrid)
		{
			dGrid.ControlStyle.Reset();
			dGrid.CellSpacing = 0;
			dGrid.CellPadding = 3;
			dGrid.GridLines = GridLines.Both;
			dGrid.CssClass = "DataGrid";

			// Item Style
			dGrid.ItemStyle.Reset();
			dGrid.ItemStyle.CssClass = "DataGridItem";

			// Alternating Item Style
			dGrid.AlternatingItemStyle.Reset();
			dGrid.AlternatingItemStyle.CssClass = "DataGridAltItem";

			// Selected Item Style
			dGrid.SelectedItemStyle.Reset();
			dGrid.SelectedItemStyle.CssClass = "DatagridSelectedItem";

			// Header Style
			dGrid.HeaderStyle.Reset();
			dGrid.HeaderStyle.CssClass = "DataGridHeader";

			// dGrid.Footer Style
			dGrid.FooterStyle.Reset();
			dGrid.FooterStyle.CssClass = "DataGridFooter";

			// ItemDataBound Event Handler
			dGrid.ItemDataBound += new DataGridItemEventHandler(dGrid_ItemDataBound);
		}

		private static void dGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header, footer, pager, separator and edit rows are skipped, so only ordinary,
			// alternating and selected data rows get the attributes.
			if ((e.Item.ItemType == ListItemType.Item) || 
				(e.Item.ItemType == ListItemType.AlternatingItem)
				|| (e.Item.ItemType == ListItemType.SelectedItem))
			{
				e.Item.Attributes.Add("id", e.Item.ItemIndex.ToString());
				// The current class is kept in the page-wide script variable OldClass so that
				// onmouseout can restore it. The status calls sit in try blocks so that pages
				// without showStatus or wipeStatus still work.
				e.Item.Attributes.Add("onmouseover", "OldClass=this.className;className='DatagridMouseOver';try{showStatus(this.statustext);}catch(er){}");
				e.Item.Attributes.Add("onmouseout", "className=OldClass;try{wipeStatus();}catch(er){}");
				// The row id, which is the item index, goes into the SelectedIndex field, and the
				// grid's naming container ID goes into FromWhere, before Form1 is submitted. If
				// writing either field fails, the page functions resolveSelectedIndex and
				// resolveFromWhere are called instead.
				e.Item.Attributes.Add("onClick", "try{document.Form1.SelectedIndex.value = this.id;}catch(er){resolveSelectedIndex(this.id);} try{document.Form1.FromWhere.value='"+ e.Item.NamingContainer.ID+"'}catch(er){resolveFromWhere('"+ e.Item.NamingContainer.ID+"');};document.Form1.submit()");
				e.Item.Attributes.Add("style", "CURSOR: hand");
			}
		}

		public static void ApplyFormat(UserControl Page, DataGrid dGrid, bool isControls)
		{
			dGrid.ControlStyle.Reset();
			dGrid.CellSpacing = 0;
			dGrid.CellPadding = 3;
			dGrid.GridLines = GridLines.Both;
			dGrid.CssClass = "DataGrid";

			// Item Style
			dGrid.ItemStyle.Reset();
			dGrid.ItemStyle.CssClass = "DataGridItem";

			// Alternating Item Style
			dGrid.AlternatingItemStyle.Reset();
			dGrid.AlternatingItemStyle.CssClass = "DataGridAltItem";

			// Selected Item Style
			dGrid.SelectedItemStyle.Reset();
			// This overload emits DataGridSelectedItem with a capital G, while the two-argument
			// overloads emit DatagridSelectedItem. The stylesheet must define the name that the
			// chosen overload produces.
			dGrid.SelectedItemStyle.CssClass = "DataGridSelectedItem";

			// Header Style
			dGrid.HeaderStyle.Reset();
			dGrid.HeaderStyle.CssClass = "DataGridHeader";

			// dGrid.Footer Style
			dGrid.FooterStyle.Reset();
			dGrid.FooterStyle.CssClass = "DataGridFooter";

			//Events
			if(isControls)
				dGrid.ItemDataBound += new DataGridItemEventHandler(dGridUC_ItemDataBound);
			else
				dGrid.ItemDataBound += new DataGridItemEventHandler(dGrid_ItemDataBound);
		}

		public static void ApplyFormat(Page Page, DataGrid dGrid, bool isControls)
		{
			dGrid.ControlStyle.Reset();
			dGrid.CellSpacing = 0;
			dGrid.CellPadding = 3;
			dGrid.GridLines = GridLines.Both;
			dGrid.CssClass = "DataGrid";

			// Item Style
			dGrid.ItemStyle.Reset();
			dGrid.ItemStyle.CssClass = "DataGridItem";

			// Alternating Item Style
			dGrid.AlternatingItemStyle.Reset();
			dGrid.AlternatingItemStyle.CssClass = "DataGridAltItem";

			// Selected Item Style
			dGrid.SelectedItemStyle.Reset();
			dGrid.SelectedItemStyle.CssClass = "DataGridSelectedItem";

			// Header Style
			dGrid.HeaderStyle.Reset();
			dGrid.HeaderStyle.CssClass = "DataGridHeader";

			// dGrid.Footer Style
			dGrid.FooterStyle.Reset();
			dGrid.FooterStyle.CssClass = "DataGridFooter";

			// ItemDataBound Event Handler
			if(isControls)
				dGrid.ItemDataBound += new DataGridItemEventHandler(dGridUC_ItemDataBound);
			else
				dGrid.ItemDataBound += new DataGridItemEventHandler(dGrid_ItemDataBound);
		}

		/// <summary>
		/// Adds the same id, hover and cursor attributes as dGrid_ItemDataBound but no onClick, so
		/// clicking a row neither fills the form fields nor submits the form.
		/// </summary>
		private static void dGridUC_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if ((e.Item.ItemType == ListItemType.Item) || 
				(e.Item.ItemType == ListItemType.AlternatingItem)
				|| (e.Item.ItemType == ListItemType.SelectedItem))
			{
				e.Item.Attributes.Add("id", e.Item.ItemIndex.ToString());
				e.Item.Attributes.Add("onmouseover", "OldClass=this.className;className='DatagridMouseOver';try{showStatus(this.statustext);}catch(er){}");
				e.Item.Attributes.Add("onmouseout", "className=OldClass;try{wipeStatus();}catch(er){}");
				
				e.Item.Attributes.Add("style", "CURSOR: hand");
			}
		}
	}
}

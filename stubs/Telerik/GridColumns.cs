// Stand-in for the column types of Telerik's ASP.NET grid (GridColumn, GridBoundColumn, GridTemplateColumn,
// GridButtonColumn, GridEditCommandColumn, GridCheckBoxColumn, GridHyperLinkColumn), written from the calls this program makes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>A grid column: fills the cell of its column in each row.</summary>
    public class GridColumn
    {
        private readonly TableItemStyle headerStyle = new TableItemStyle();
        private readonly TableItemStyle itemStyle = new TableItemStyle();
        private string uniqueName;

        public GridColumn()
        {
            Visible = true;
            Display = true;
        }

        public bool Visible { get; set; }
        public bool Display { get; set; }
        public string HeaderText { get; set; }
        public string HeaderImageUrl { get; set; }
        public string HeaderTooltip { get; set; }
        private string sortExpression;

        public string SortExpression
        {
            get { return sortExpression ?? (this is GridBoundColumn ? DataField : null); }
            set { sortExpression = value; }
        }

        public string DataField { get; set; }
        public bool ReadOnly { get; set; }

        public string UniqueName
        {
            get { return string.IsNullOrEmpty(uniqueName) ? (DataField ?? "") : uniqueName; }
            set { uniqueName = value; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TableItemStyle HeaderStyle { get { return headerStyle; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TableItemStyle ItemStyle { get { return itemStyle; } }

        /// <summary>Creates the header cell's content.</summary>
        internal virtual void InitializeHeaderCell(TableCell cell, GridTableView view, int index)
        {
            string text = RadClientHtml(HeaderText);
            if (!string.IsNullOrEmpty(HeaderImageUrl))
                text = "<img src=\"" + RadClient.Html(view.ResolveClientUrl(HeaderImageUrl)) + "\" alt=\"\" />" + text;
            string sort = SortExpression;
            if (view.AllowSorting && !string.IsNullOrEmpty(sort))
            {
                GridSortOrder order = view.GetSortOrder(sort);
                LinkButton link = new LinkButton();
                link.ID = "sort" + index;
                link.CommandName = "Sort";
                link.CommandArgument = sort;
                link.Text = text + (order == GridSortOrder.Ascending ? " &#9650;" : order == GridSortOrder.Descending ? " &#9660;" : "");
                cell.Controls.Add(link);
            }
            else
                cell.Text = string.IsNullOrEmpty(text) ? "&nbsp;" : text;
        }

        /// <summary>Creates the controls of a data or edit cell (on binding and when rebuilding after a postback).</summary>
        internal virtual void InitializeCell(TableCell cell, GridItem item, bool editing)
        {
        }

        /// <summary>Puts the data item's values into the cell (on binding only).</summary>
        internal virtual void PopulateCell(TableCell cell, GridItem item, bool editing)
        {
        }

        internal static string RadClientHtml(string s)
        {
            return s ?? "";
        }

        internal static object Eval(object dataItem, string field)
        {
            if (dataItem == null || string.IsNullOrEmpty(field)) return null;
            return DataBinder.Eval(dataItem, field);
        }

        internal static string Format(object value, string format)
        {
            if (value == null || value == DBNull.Value) return "";
            return string.IsNullOrEmpty(format) ? Convert.ToString(value) : string.Format(format, value);
        }
    }

    /// <summary>Shows a data field as text; in edit mode a text box.</summary>
    public class GridBoundColumn : GridColumn
    {
        public GridBoundColumn() { }

        public string DataFormatString { get; set; }
        public string EmptyDataText { get; set; }
        public bool HtmlEncode { get; set; }
        public Type DataType { get; set; }

        internal override void InitializeCell(TableCell cell, GridItem item, bool editing)
        {
            if (editing && !ReadOnly)
            {
                TextBox box = new TextBox();
                box.ID = "TB_" + UniqueName;
                cell.Controls.Add(box);
            }
        }

        internal override void PopulateCell(TableCell cell, GridItem item, bool editing)
        {
            object value = Eval(item.DataItem, DataField);
            if (editing && !ReadOnly)
            {
                ((TextBox)cell.Controls[0]).Text = Format(value, null);
                return;
            }
            string text = Format(value, DataFormatString);
            if (HtmlEncode) text = HttpUtility.HtmlEncode(text);
            if (text.Length == 0) text = string.IsNullOrEmpty(EmptyDataText) ? "&nbsp;" : EmptyDataText;
            cell.Text = text;
        }
    }

    /// <summary>Shows a data field as a (read-only) check box.</summary>
    public class GridCheckBoxColumn : GridColumn
    {
        internal override void InitializeCell(TableCell cell, GridItem item, bool editing)
        {
            CheckBox box = new CheckBox();
            box.ID = "CB_" + UniqueName;
            box.Enabled = editing && !ReadOnly;
            cell.Controls.Add(box);
        }

        internal override void PopulateCell(TableCell cell, GridItem item, bool editing)
        {
            object value = Eval(item.DataItem, DataField);
            ((CheckBox)cell.Controls[0]).Checked = value != null && value != DBNull.Value && Convert.ToBoolean(value);
        }
    }

    /// <summary>Instantiates the column's templates in each cell.</summary>
    public class GridTemplateColumn : GridColumn
    {
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem)), Browsable(false)]
        public ITemplate ItemTemplate { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem)), Browsable(false)]
        public ITemplate EditItemTemplate { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem)), Browsable(false)]
        public ITemplate InsertItemTemplate { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem)), Browsable(false)]
        public ITemplate HeaderTemplate { get; set; }

        internal override void InitializeHeaderCell(TableCell cell, GridTableView view, int index)
        {
            if (HeaderTemplate != null) HeaderTemplate.InstantiateIn(cell);
            else base.InitializeHeaderCell(cell, view, index);
        }

        internal override void InitializeCell(TableCell cell, GridItem item, bool editing)
        {
            ITemplate t = ItemTemplate;
            if (editing)
            {
                if (item is GridEditFormInsertItem && InsertItemTemplate != null) t = InsertItemTemplate;
                else if (EditItemTemplate != null) t = EditItemTemplate;
            }
            if (t != null) t.InstantiateIn(cell);
        }

        internal override void PopulateCell(TableCell cell, GridItem item, bool editing)
        {
            if (cell.Controls.Count == 0 && !string.IsNullOrEmpty(DataField))
                cell.Text = Format(Eval(item.DataItem, DataField), null);
        }
    }

    /// <summary>A button per row raising the grid's ItemCommand with its CommandName.</summary>
    public class GridButtonColumn : GridColumn
    {
        public GridButtonColumn() { ButtonType = GridButtonColumnType.LinkButton; }

        public string CommandName { get; set; }
        public string CommandArgument { get; set; }
        public string Text { get; set; }
        public string DataTextField { get; set; }
        public string DataTextFormatString { get; set; }
        public string ImageUrl { get; set; }
        public string ConfirmText { get; set; }
        public GridButtonColumnType ButtonType { get; set; }

        internal override void InitializeCell(TableCell cell, GridItem item, bool editing)
        {
            cell.Controls.Add(MakeButton(ButtonType, "B_" + UniqueName, CommandName, Text, ImageUrl, ConfirmText, CommandArgument));
        }

        internal override void PopulateCell(TableCell cell, GridItem item, bool editing)
        {
            if (string.IsNullOrEmpty(DataTextField)) return;
            string text = Format(Eval(item.DataItem, DataTextField), DataTextFormatString);
            IButtonControl b = (IButtonControl)cell.Controls[0];
            b.Text = text;
        }

        internal static Control MakeButton(GridButtonColumnType type, string id, string command, string text, string imageUrl, string confirm, string argument)
        {
            string click = string.IsNullOrEmpty(confirm) ? null : "if(!confirm('" + RadClient.Js(confirm) + "'))return false;";
            WebControl c;
            if (type == GridButtonColumnType.ImageButton)
            {
                ImageButton b = new ImageButton { CommandName = command, ImageUrl = imageUrl, AlternateText = text, ToolTip = text, OnClientClick = click, CommandArgument = argument };
                c = b;
            }
            else if (type == GridButtonColumnType.PushButton)
                c = new Button { CommandName = command, Text = text, OnClientClick = click, CommandArgument = argument };
            else
                c = new LinkButton { CommandName = command, Text = string.IsNullOrEmpty(imageUrl) ? text : "<img src=\"" + RadClient.Html(imageUrl) + "\" alt=\"" + RadClient.Html(text) + "\" />", OnClientClick = click, CommandArgument = argument };
            c.ID = id;
            return c;
        }
    }

    /// <summary>Edit button per row; Update and Cancel while the row is edited in place.</summary>
    public class GridEditCommandColumn : GridColumn
    {
        public GridEditCommandColumn()
        {
            EditText = "Edit";
            UpdateText = "Update";
            CancelText = "Cancel";
            InsertText = "Insert";
            UniqueName = "EditCommandColumn";
        }

        public string EditText { get; set; }
        public string UpdateText { get; set; }
        public string CancelText { get; set; }
        public string InsertText { get; set; }
        public string EditImageUrl { get; set; }
        public GridButtonColumnType ButtonType { get; set; }

        internal override void InitializeCell(TableCell cell, GridItem item, bool editing)
        {
            if (editing)
            {
                bool insert = item is GridEditFormInsertItem;
                cell.Controls.Add(GridButtonColumn.MakeButton(ButtonType, "UpdateButton", insert ? "PerformInsert" : "Update", insert ? InsertText : UpdateText, null, null, null));
                cell.Controls.Add(new LiteralControl(" "));
                cell.Controls.Add(GridButtonColumn.MakeButton(ButtonType, "CancelButton", "Cancel", CancelText, null, null, null));
            }
            else
                cell.Controls.Add(GridButtonColumn.MakeButton(ButtonType, "EditButton", "Edit", EditText, EditImageUrl, null, null));
        }
    }

    /// <summary>A link per row built from data fields.</summary>
    public class GridHyperLinkColumn : GridColumn
    {
        [TypeConverter(typeof(StringArrayConverter))]
        public string[] DataNavigateUrlFields { get; set; }
        public string DataNavigateUrlFormatString { get; set; }
        public string DataTextField { get; set; }
        public string DataTextFormatString { get; set; }
        public string NavigateUrl { get; set; }
        public string Text { get; set; }
        public string Target { get; set; }

        internal override void InitializeCell(TableCell cell, GridItem item, bool editing)
        {
            cell.Controls.Add(new HyperLink { ID = "HL_" + UniqueName, Text = Text, NavigateUrl = NavigateUrl, Target = Target });
        }

        internal override void PopulateCell(TableCell cell, GridItem item, bool editing)
        {
            HyperLink link = (HyperLink)cell.Controls[0];
            if (!string.IsNullOrEmpty(DataTextField))
                link.Text = Format(Eval(item.DataItem, DataTextField), DataTextFormatString);
            if (DataNavigateUrlFields != null && DataNavigateUrlFields.Length > 0)
            {
                object[] values = new object[DataNavigateUrlFields.Length];
                for (int i = 0; i < values.Length; i++) values[i] = Eval(item.DataItem, DataNavigateUrlFields[i]);
                link.NavigateUrl = string.Format(DataNavigateUrlFormatString ?? "{0}", values);
            }
        }
    }

    /// <summary>The grid's columns, in markup order.</summary>
    public class GridColumnCollection : List<GridColumn>
    {
        /// <summary>
        /// An unknown name gives null in this stub, unlike Telerik's grid, where FindByUniqueName
        /// throws and only FindByUniqueNameSafe returns null; here the two calls behave the same.
        /// </summary>
        public GridColumn FindByUniqueName(string uniqueName)
        {
            foreach (GridColumn c in this)
                if (string.Equals(c.UniqueName, uniqueName, StringComparison.Ordinal)) return c;
            return null;
        }

        public GridColumn FindByUniqueNameSafe(string uniqueName)
        {
            return FindByUniqueName(uniqueName);
        }
    }
}

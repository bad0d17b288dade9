// Stand-in for Telerik's ASP.NET grid (RadGrid and GridTableView), written from the calls this program makes.
// The grid renders a plain HTML table; rows, data keys, selection, edit and expand state survive postbacks in the
// view state; commands of buttons in rows raise ItemCommand and the specific command events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class GridCommandItemSettings
    {
        public GridCommandItemSettings()
        {
            ShowAddNewRecordButton = true;
            ShowRefreshButton = true;
            AddNewRecordText = "Add new record";
            RefreshText = "Refresh";
        }

        public bool ShowAddNewRecordButton { get; set; }
        public bool ShowRefreshButton { get; set; }
        public string AddNewRecordText { get; set; }
        public string RefreshText { get; set; }
    }

    public class GridEditFormSettings
    {
        private readonly GridEditCommandColumn editColumn = new GridEditCommandColumn();

        public GridEditFormType EditFormType { get; set; }
        /// <summary>
        /// CaptionFormatString and ColumnNumber are never read in this stub, so the built-in edit
        /// form has no caption and always one column of editors. Telerik uses them for the form's
        /// caption and for the number of editor columns.
        /// </summary>
        public string CaptionFormatString { get; set; }
        public int ColumnNumber { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridEditFormItem)), Browsable(false)]
        public ITemplate FormTemplate { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridEditCommandColumn EditColumn { get { return editColumn; } }
    }

    public class GridClientSelectingSettings
    {
        public bool AllowRowSelect { get; set; }
    }

    public class GridScrollingSettings
    {
        /// <summary>
        /// None of the scrolling settings is read in this stub, so the grid never gets a scroll
        /// area or fixed headers, as Telerik's does when AllowScroll and UseStaticHeaders are set.
        /// </summary>
        public bool AllowScroll { get; set; }
        public bool UseStaticHeaders { get; set; }
        public Unit ScrollHeight { get; set; }
    }

    /// <summary>Names of client functions called on row events (function(sender, args), args.getDataKeyValue(name)).</summary>
    public class GridClientEvents
    {
        public string OnRowClick { get; set; }
        public string OnRowDblClick { get; set; }
        public string OnRowSelected { get; set; }
        /// <summary>
        /// OnGridCreated is stored but never called in this stub, unlike Telerik, which calls it
        /// once the client grid object has been created.
        /// </summary>
        public string OnGridCreated { get; set; }
    }

    public class GridClientSettings
    {
        private readonly GridClientSelectingSettings selecting = new GridClientSelectingSettings();
        private readonly GridScrollingSettings scrolling = new GridScrollingSettings();
        private readonly GridClientEvents clientEvents = new GridClientEvents();

        public bool EnablePostBackOnRowClick { get; set; }
        public bool AllowRowsDragDrop { get; set; }
        /// <summary>
        /// AllowColumnsReorder is never read in this stub, so columns cannot be reordered on the
        /// client as in Telerik.
        /// </summary>
        public bool AllowColumnsReorder { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridClientSelectingSettings Selecting { get { return selecting; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridScrollingSettings Scrolling { get { return scrolling; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridClientEvents ClientEvents { get { return clientEvents; } }
    }

    /// <summary>One table of the grid (the master table or a detail table of a row).</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class GridTableView : WebControl, INamingContainer
    {
        private readonly GridColumnCollection columns = new GridColumnCollection();
        private readonly List<GridTableView> detailTables = new List<GridTableView>();
        private readonly GridDataItemCollection items = new GridDataItemCollection();
        private readonly GridCommandItemSettings commandItemSettings = new GridCommandItemSettings();
        private readonly GridEditFormSettings editFormSettings = new GridEditFormSettings();
        private readonly GridColumn expandColumn = new GridColumn { UniqueName = "ExpandColumn" };
        private readonly List<GridColumn> autoColumns = new List<GridColumn>();
        private RadGrid ownerGrid;
        private bool binding;

        public GridTableView() : base(HtmlTextWriterTag.Table)
        {
            AutoGenerateColumns = true;
            ShowHeader = true;
            PageSize = 10;
            NoMasterRecordsText = "No records to display.";
            NoDetailRecordsText = "No child records to display.";
        }

        internal GridTableView(RadGrid owner) : this() { ownerGrid = owner; }

        public RadGrid OwnerGrid
        {
            get
            {
                if (ownerGrid != null) return ownerGrid;
                for (Control c = Parent; c != null; c = c.Parent)
                    if (c is RadGrid) return ownerGrid = (RadGrid)c;
                return null;
            }
        }

        public string Name { get; set; }
        public bool AutoGenerateColumns { get; set; }
        public bool ShowHeader { get; set; }
        public bool AllowSorting { get; set; }
        /// <summary>
        /// AllowFilteringByColumn, AllowMultiColumnSorting and HierarchyLoadMode are never read in
        /// this stub. No filter row is rendered, sorting keeps a single expression, and detail
        /// tables are always bound on the server. In Telerik these settings add a filter row, allow
        /// sorting on several columns and choose how detail tables load.
        /// </summary>
        public bool AllowFilteringByColumn { get; set; }
        public bool AllowMultiColumnSorting { get; set; }
        public bool HierarchyDefaultExpanded { get; set; }
        public string NoMasterRecordsText { get; set; }
        public string NoDetailRecordsText { get; set; }
        public GridEditMode EditMode { get; set; }
        public GridCommandItemDisplay CommandItemDisplay { get; set; }
        public string HierarchyLoadMode { get; set; }

        [TypeConverter(typeof(StringArrayConverter))]
        public string[] DataKeyNames { get; set; }

        [TypeConverter(typeof(StringArrayConverter))]
        public string[] ClientDataKeyNames { get; set; }

        [Browsable(false)]
        public object DataSource { get; set; }

        public bool AllowPaging
        {
            get { object o = ViewState["AllowPaging"]; return o != null && (bool)o; }
            set { ViewState["AllowPaging"] = value; }
        }

        public int PageSize
        {
            get { return (int)ViewState["PageSize"]; }
            set { ViewState["PageSize"] = value; }
        }

        public int CurrentPageIndex
        {
            get { object o = ViewState["CurrentPageIndex"]; return o == null ? 0 : (int)o; }
            set { ViewState["CurrentPageIndex"] = value; }
        }

        public int PageCount
        {
            get { object o = ViewState["PageCount"]; return o == null ? 1 : (int)o; }
        }

        public bool IsItemInserted
        {
            get { object o = ViewState["Inserted"]; return o != null && (bool)o; }
            set { ViewState["Inserted"] = value; }
        }

        public string SortExpression
        {
            get { return (string)ViewState["SortExpression"]; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridColumnCollection Columns { get { return columns; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<GridTableView> DetailTables { get { return detailTables; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridCommandItemSettings CommandItemSettings { get { return commandItemSettings; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridEditFormSettings EditFormSettings { get { return editFormSettings; } }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridCommandItem)), Browsable(false)]
        public ITemplate CommandItemTemplate { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem)), Browsable(false)]
        public ITemplate NoRecordsTemplate { get; set; }

        public GridColumn ExpandCollapseColumn { get { return expandColumn; } }

        /// <summary>The row whose detail table this is (null for the master table).</summary>
        public GridDataItem ParentItem { get; internal set; }

        internal int DetailIndex { get; set; }

        [Browsable(false)]
        public GridDataItemCollection Items
        {
            get { EnsureChildControls(); return items; }
        }

        /// <summary>Data key values of the rows, by ItemIndex; each a Hashtable from key name to value.</summary>
        [Browsable(false)]
        public GridDataKeyArray DataKeyValues
        {
            get { return new GridDataKeyArray(KeyList("keys")); }
        }

        internal IEnumerable<GridColumn> RenderColumns
        {
            get { return columns.Concat(autoColumns); }
        }

        public GridColumn GetColumn(string uniqueName)
        {
            GridColumn c = GetColumnSafe(uniqueName);
            if (c == null) throw new InvalidOperationException("Cannot find a column with UniqueName '" + uniqueName + "'");
            return c;
        }

        public GridColumn GetColumnSafe(string uniqueName)
        {
            foreach (GridColumn c in RenderColumns)
                if (c.UniqueName == uniqueName) return c;
            return null;
        }

        public GridItem FindItemByKeyValue(string keyName, object keyValue)
        {
            foreach (GridDataItem item in Items)
            {
                object v = item.GetDataKeyValue(keyName);
                if (Equals(v, keyValue) || (v != null && keyValue != null && v.ToString() == keyValue.ToString())) return item;
            }
            return null;
        }

        public void Rebind()
        {
            if (OwnerGrid != null) OwnerGrid.Rebind();
        }

        public override void DataBind()
        {
            Bind(DataSource);
        }

        public void ClearSelectedItems() { StateClear("sel"); }
        public void ClearEditItems() { StateClear("edit"); }

        // ---- small persisted sets (selected, edited, expanded item indexes) ----

        private ArrayList KeyList(string key)
        {
            ArrayList list = ViewState[key] as ArrayList;
            if (list == null) { list = new ArrayList(); ViewState[key] = list; }
            return list;
        }

        internal bool StateContains(string key, int index)
        {
            ArrayList list = ViewState[key] as ArrayList;
            return list != null && list.Contains(index);
        }

        internal void StateSet(string key, int index, bool on)
        {
            ArrayList list = KeyList(key);
            if (on && !list.Contains(index)) list.Add(index);
            if (!on) list.Remove(index);
            ViewState[key] = list;
        }

        internal void StateClear(string key)
        {
            ViewState[key] = new ArrayList();
        }

        internal IEnumerable<int> StateItems(string key)
        {
            ArrayList list = ViewState[key] as ArrayList;
            return list == null ? new int[0] : list.Cast<int>().ToArray();
        }

        internal GridSortOrder GetSortOrder(string expression)
        {
            object o = ViewState["SortOrder"];
            return expression == SortExpression && o != null ? (GridSortOrder)o : GridSortOrder.None;
        }

        internal void SetSort(string expression, GridSortOrder order)
        {
            ViewState["SortExpression"] = order == GridSortOrder.None ? null : expression;
            ViewState["SortOrder"] = order;
        }

        // ---- building the rows ----

        internal GridTableView CloneFor(GridDataItem parent, int detailIndex)
        {
            GridTableView t = new GridTableView(OwnerGrid);
            t.Name = Name;
            t.DataKeyNames = DataKeyNames;
            t.ClientDataKeyNames = ClientDataKeyNames;
            t.AutoGenerateColumns = AutoGenerateColumns;
            t.ShowHeader = ShowHeader;
            t.AllowSorting = AllowSorting;
            t.AllowPaging = AllowPaging;
            t.PageSize = PageSize;
            t.EditMode = EditMode;
            t.CommandItemDisplay = CommandItemDisplay;
            t.CommandItemTemplate = CommandItemTemplate;
            t.NoDetailRecordsText = NoDetailRecordsText;
            t.NoMasterRecordsText = NoDetailRecordsText;
            t.Width = Width;
            t.CssClass = CssClass;
            t.columns.AddRange(columns);
            t.detailTables.AddRange(detailTables);
            t.commandItemSettings.ShowAddNewRecordButton = commandItemSettings.ShowAddNewRecordButton;
            t.commandItemSettings.ShowRefreshButton = commandItemSettings.ShowRefreshButton;
            t.commandItemSettings.AddNewRecordText = commandItemSettings.AddNewRecordText;
            t.editFormSettings.EditFormType = editFormSettings.EditFormType;
            t.editFormSettings.FormTemplate = editFormSettings.FormTemplate;
            t.ParentItem = parent;
            t.DetailIndex = detailIndex;
            t.ID = "Detail" + detailIndex;
            return t;
        }

        internal static IEnumerable Resolve(object dataSource)
        {
            if (dataSource == null) return new object[0];
            DataSet ds = dataSource as DataSet;
            if (ds != null) return ds.Tables.Count > 0 ? (IEnumerable)ds.Tables[0].DefaultView : new object[0];
            IListSource ls = dataSource as IListSource;
            if (ls != null) return ls.GetList();
            IEnumerable e = dataSource as IEnumerable;
            if (e != null) return e;
            return new[] { dataSource };
        }

        private List<object> Sorted(IEnumerable data)
        {
            string expr = SortExpression;
            bool desc = GetSortOrder(expr) == GridSortOrder.Descending;
            DataView view = data as DataView;
            if (!string.IsNullOrEmpty(expr) && view != null && view.Table != null && view.Table.Columns.Contains(expr))
            {
                DataView sorted = new DataView(view.Table, view.RowFilter, "[" + expr + "]" + (desc ? " DESC" : ""), view.RowStateFilter);
                return sorted.Cast<object>().ToList();
            }
            List<object> list = data.Cast<object>().ToList();
            if (!string.IsNullOrEmpty(expr) && view == null && list.Count > 0)
            {
                Func<object, object> key = o => { try { object v = DataBinder.Eval(o, expr); return v == DBNull.Value ? null : v; } catch { return null; } };
                Comparer<object> cmp = Comparer<object>.Default;
                list = desc ? list.OrderByDescending(key, cmp).ToList() : list.OrderBy(key, cmp).ToList();
            }
            return list;
        }

        private Dictionary<string, GridTableView> oldNested;

        internal void Bind(object dataSource)
        {
            RadGrid grid = OwnerGrid;
            binding = true;
            try
            {
                // The detail tables' insert, edit and page state, to carry over to the new copies below the same rows.
                oldNested = new Dictionary<string, GridTableView>();
                foreach (Control c in Controls)
                    if (c is GridNestedViewItem) oldNested[c.ID] = ((GridNestedViewItem)c).NestedView;
                Controls.Clear();
                // A FindControl from an ItemDataBound handler must not rebuild (and so drop) the rows bound so far.
                ChildControlsCreated = true;
                ClearChildViewState();
                items.Clear();
                ArrayList keys = new ArrayList();
                ViewState["keys"] = keys;
                ArrayList clientKeys = new ArrayList();
                ViewState["ckeys"] = clientKeys;

                List<object> all = Sorted(Resolve(dataSource));
                if (AutoGenerateColumns && all.Count > 0) GenerateColumns(all[0]);
                int pageCount = AllowPaging && PageSize > 0 ? Math.Max(1, (all.Count + PageSize - 1) / PageSize) : 1;
                ViewState["PageCount"] = pageCount;
                if (CurrentPageIndex >= pageCount) CurrentPageIndex = pageCount - 1;
                if (CurrentPageIndex < 0) CurrentPageIndex = 0;
                int start = AllowPaging ? CurrentPageIndex * PageSize : 0;
                int end = AllowPaging ? Math.Min(all.Count, start + PageSize) : all.Count;
                ViewState["Start"] = start;

                if (CommandItemDisplay == GridCommandItemDisplay.Top || CommandItemDisplay == GridCommandItemDisplay.TopAndBottom)
                    AddCommandItem(true);
                if (ShowHeader) AddHeader(true);
                if (IsItemInserted) AddEditForm(null, true, null);
                for (int i = start; i < end; i++)
                {
                    object dataItem = all[i];
                    keys.Add(ExtractKeys(dataItem, DataKeyNames));
                    clientKeys.Add(ExtractKeys(dataItem, ClientDataKeyNames));
                    GridDataItem item = AddDataItem(i - start, dataItem, true, null);
                    if (item.Edit && EditMode != GridEditMode.InPlace) AddEditForm(item, true, dataItem);
                    if (HierarchyDefaultExpanded && detailTables.Count > 0) StateSet("exp", item.ItemIndex, true);
                    if (item.Expanded) ShowDetailTables(item, true);
                }
                if (end <= start) AddNoRecords(true);
                if (AllowPaging && pageCount > 1) AddPager(-1, -1, true);
                if (CommandItemDisplay == GridCommandItemDisplay.Bottom || CommandItemDisplay == GridCommandItemDisplay.TopAndBottom)
                    AddCommandItem(true);
                ChildControlsCreated = true;
            }
            finally { binding = false; }
        }

        private static Hashtable ExtractKeys(object dataItem, string[] names)
        {
            Hashtable h = new Hashtable();
            if (names != null)
                foreach (string name in names)
                {
                    object v = DataBinder.GetPropertyValue(dataItem, name.Trim());
                    h[name.Trim()] = v == DBNull.Value ? null : v;
                }
            return h;
        }

        private void GenerateColumns(object first)
        {
            if (autoColumns.Count > 0) return;
            List<string> names = new List<string>();
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(first))
            {
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                if (t.IsPrimitive || t == typeof(string) || t == typeof(DateTime) || t == typeof(decimal) || t == typeof(Guid))
                    names.Add(p.Name);
            }
            SetAutoColumns(names.ToArray());
            ViewState["auto"] = names.ToArray();
        }

        private void SetAutoColumns(string[] names)
        {
            autoColumns.Clear();
            foreach (string n in names) autoColumns.Add(new GridBoundColumn { DataField = n, HeaderText = n });
        }

        protected override void CreateChildControls()
        {
            Controls.Clear();
            items.Clear();
            string[] rows = ViewState["rows"] as string[];
            if (rows == null) return;
            GridDataItem last = null;
            int index = 0;
            foreach (string code in rows)
            {
                switch (code[0])
                {
                    case 'C': AddCommandItem(false); break;
                    case 'H': AddHeader(false); break;
                    case 'I': AddEditForm(null, false, null); break;
                    case 'D':
                    case 'E': last = AddDataItem(index++, null, false, code[0] == 'E'); break;
                    case 'F': AddEditForm(last, false, null); break;
                    case 'N': AddNested(last, int.Parse(code.Substring(1)), Controls.Count, false); break;
                    case 'R': AddNoRecords(false); break;
                    case 'P':
                        string[] range = code.Substring(1).Split('-');
                        AddPager(int.Parse(range[0]), int.Parse(range[1]), false);
                        break;
                }
            }
        }

        private void AddLeadingCells(GridItem item, bool header)
        {
            TableCell expand = header ? new TableHeaderCell() : new TableCell();
            if (!header && item is GridDataItem && detailTables.Count > 0)
                expand.Controls.Add(new LinkButton { ID = "exp", CommandName = "ExpandCollapse", Text = "+" });
            item.Cells.Add(expand);
            item.Cells.Add(header ? new TableHeaderCell() : new TableCell());
        }

        private void Raise(GridItem item, bool bind)
        {
            RadGrid grid = OwnerGrid;
            if (grid != null) grid.RaiseItemCreated(item);
            if (!bind) return;
            item.DataBind();
            if (grid != null) grid.RaiseItemDataBound(item);
        }

        private void AddCommandItem(bool bind)
        {
            GridCommandItem item = new GridCommandItem(this);
            TableCell cell = new TableCell();
            item.Cells.Add(cell);
            if (CommandItemTemplate != null)
                CommandItemTemplate.InstantiateIn(cell);
            else
            {
                if (commandItemSettings.ShowAddNewRecordButton)
                    cell.Controls.Add(new LinkButton { ID = "add", CommandName = "InitInsert", Text = commandItemSettings.AddNewRecordText });
                if (commandItemSettings.ShowRefreshButton)
                {
                    cell.Controls.Add(new LiteralControl(" "));
                    cell.Controls.Add(new LinkButton { ID = "refresh", CommandName = "RebindGrid", Text = commandItemSettings.RefreshText });
                }
            }
            Controls.Add(item);
            Raise(item, bind);
        }

        private void AddHeader(bool bind)
        {
            GridHeaderItem item = new GridHeaderItem(this);
            AddLeadingCells(item, true);
            int i = 0;
            foreach (GridColumn c in RenderColumns)
            {
                TableHeaderCell cell = new TableHeaderCell();
                item.Cells.Add(cell);
                c.InitializeHeaderCell(cell, this, i++);
            }
            Controls.Add(item);
            Raise(item, bind);
        }

        /// <summary>Adds a data row; inPlaceEdit (when rebuilding) says whether it was built with in-place editors.</summary>
        private GridDataItem AddDataItem(int itemIndex, object dataItem, bool bind, bool? inPlaceEdit)
        {
            int start = ViewState["Start"] == null ? 0 : (int)ViewState["Start"];
            bool edited = StateContains("edit", itemIndex);
            bool selected = StateContains("sel", itemIndex);
            GridItemType type = edited ? GridItemType.EditItem : selected ? GridItemType.SelectedItem
                : itemIndex % 2 == 0 ? GridItemType.Item : GridItemType.AlternatingItem;
            GridDataItem item = new GridDataItem(this, type, itemIndex, start + itemIndex);
            bool inPlace = inPlaceEdit ?? (edited && EditMode == GridEditMode.InPlace);
            // As in Telerik: with edit forms the form item is the one in edit mode, not the data row above it.
            item.IsInEditMode = inPlace;
            item.InPlaceEdit = inPlace;
            AddLeadingCells(item, false);
            foreach (GridColumn c in RenderColumns)
            {
                TableCell cell = new TableCell();
                item.Cells.Add(cell);
                if (!string.IsNullOrEmpty(c.UniqueName)) item.NamedCells[c.UniqueName] = cell;
                c.InitializeCell(cell, item, inPlace);
            }
            Controls.Add(item);
            items.Add(item);
            OwnerGrid.RaiseItemCreated(item);
            if (bind)
            {
                item.DataItem = dataItem;
                int i = 2;
                foreach (GridColumn c in RenderColumns) c.PopulateCell(item.Cells[i++], item, inPlace);
                item.DataBind();
                OwnerGrid.RaiseItemDataBound(item);
            }
            return item;
        }

        private void AddEditForm(GridDataItem parent, bool bind, object dataItem)
        {
            GridEditFormItem form = parent == null ? new GridEditFormInsertItem(this) : new GridEditFormItem(this, parent);
            TableCell cell = new TableCell();
            form.Cells.Add(cell);
            List<KeyValuePair<GridColumn, TableCell>> editors = new List<KeyValuePair<GridColumn, TableCell>>();
            if (editFormSettings.EditFormType == GridEditFormType.Template && editFormSettings.FormTemplate != null)
                editFormSettings.FormTemplate.InstantiateIn(cell);
            else
            {
                Table table = new Table();
                cell.Controls.Add(table);
                foreach (GridColumn c in RenderColumns)
                {
                    if (c.ReadOnly || c is GridButtonColumn || c is GridEditCommandColumn || c is GridHyperLinkColumn) continue;
                    if (c is GridTemplateColumn && ((GridTemplateColumn)c).EditItemTemplate == null) continue;
                    TableRow row = new TableRow();
                    row.Cells.Add(new TableCell { Text = c.HeaderText });
                    TableCell editor = new TableCell();
                    row.Cells.Add(editor);
                    table.Rows.Add(row);
                    c.InitializeCell(editor, form, true);
                    form.NamedCells[c.UniqueName] = editor;
                    editors.Add(new KeyValuePair<GridColumn, TableCell>(c, editor));
                }
                GridEditCommandColumn ec = editFormSettings.EditColumn;
                TableRow buttons = new TableRow();
                TableCell bc = new TableCell { ColumnSpan = 2 };
                buttons.Cells.Add(bc);
                table.Rows.Add(buttons);
                bc.Controls.Add(GridButtonColumn.MakeButton(ec.ButtonType, parent == null ? "PerformInsertButton" : "UpdateButton",
                    parent == null ? "PerformInsert" : "Update", parent == null ? ec.InsertText : ec.UpdateText, null, null, null));
                bc.Controls.Add(new LiteralControl(" "));
                bc.Controls.Add(GridButtonColumn.MakeButton(ec.ButtonType, "CancelButton", "Cancel", ec.CancelText, null, null, null));
            }
            Controls.Add(form);
            OwnerGrid.RaiseItemCreated(form);
            if (bind)
            {
                form.DataItem = dataItem;
                foreach (KeyValuePair<GridColumn, TableCell> e in editors) e.Key.PopulateCell(e.Value, form, true);
                form.DataBind();
                OwnerGrid.RaiseItemDataBound(form);
            }
        }

        private void AddNoRecords(bool bind)
        {
            GridNoRecordsItem item = new GridNoRecordsItem(this);
            TableCell cell = new TableCell();
            item.Cells.Add(cell);
            if (NoRecordsTemplate != null) NoRecordsTemplate.InstantiateIn(cell);
            else cell.Text = ParentItem == null ? NoMasterRecordsText : NoDetailRecordsText;
            Controls.Add(item);
            Raise(item, bind);
        }

        private void AddPager(int first, int last, bool bind)
        {
            int count = PageCount, current = CurrentPageIndex;
            if (first < 0)
            {
                first = Math.Max(0, current - 5);
                last = Math.Min(count - 1, first + 9);
            }
            GridPagerItem item = new GridPagerItem(this, first, last);
            TableCell cell = new TableCell();
            item.Cells.Add(cell);
            cell.Controls.Add(new LinkButton { ID = "first", CommandName = "Page", CommandArgument = "First", Text = "&laquo;" });
            cell.Controls.Add(new LinkButton { ID = "prev", CommandName = "Page", CommandArgument = "Prev", Text = "&lsaquo;" });
            for (int p = first; p <= last; p++)
            {
                cell.Controls.Add(new LiteralControl(" "));
                cell.Controls.Add(new LinkButton { ID = "p" + p, CommandName = "Page", CommandArgument = (p + 1).ToString(), Text = (p + 1).ToString() });
            }
            cell.Controls.Add(new LiteralControl(" "));
            cell.Controls.Add(new LinkButton { ID = "next", CommandName = "Page", CommandArgument = "Next", Text = "&rsaquo;" });
            cell.Controls.Add(new LinkButton { ID = "last", CommandName = "Page", CommandArgument = "Last", Text = "&raquo;" });
            Controls.Add(item);
            Raise(item, bind);
        }

        private void AddNested(GridDataItem parent, int detailIndex, int at, bool bind)
        {
            GridTableView nested = detailTables[detailIndex].CloneFor(parent, detailIndex);
            GridNestedViewItem item = new GridNestedViewItem(this, parent, detailIndex, nested);
            item.ID = "nest" + parent.ItemIndex + "_" + detailIndex;
            item.Cells.Add(new TableCell());
            TableCell cell = new TableCell();
            item.Cells.Add(cell);
            cell.Controls.Add(nested);
            Controls.AddAt(at, item);
            if (!bind) return;
            GridTableView old;
            if (oldNested != null && oldNested.TryGetValue(item.ID, out old))
                foreach (string k in new[] { "Inserted", "edit", "CurrentPageIndex" }) nested.ViewState[k] = old.ViewState[k];
            GridDetailTableDataBindEventArgs e = new GridDetailTableDataBindEventArgs(nested);
            OwnerGrid.RaiseDetailTableDataBind(e);
            if (!e.Canceled) nested.Bind(nested.DataSource);
        }

        /// <summary>Adds (binding them) or removes the detail table rows below a data row.</summary>
        internal void ShowDetailTables(GridDataItem item, bool show)
        {
            int at = Controls.IndexOf(item);
            if (at < 0 || detailTables.Count == 0) return;
            at++;
            if (at < Controls.Count && Controls[at] is GridEditFormItem) at++;
            while (at < Controls.Count && Controls[at] is GridNestedViewItem && ((GridNestedViewItem)Controls[at]).ParentItem == item)
            {
                if (show) return;
                Controls.RemoveAt(at);
            }
            if (show)
                for (int j = 0; j < detailTables.Count; j++) AddNested(item, j, at + j, true);
        }

        protected override void LoadViewState(object savedState)
        {
            object[] state = savedState as object[];
            if (state == null) { base.LoadViewState(savedState); return; }
            base.LoadViewState(state[0]);
            string[] auto = ViewState["auto"] as string[];
            if (auto != null) SetAutoColumns(auto);
            object[] cols = state[1] as object[];
            if (cols != null)
                for (int i = 0; i < cols.Length && i < columns.Count; i++)
                {
                    object[] c = (object[])cols[i];
                    columns[i].Visible = (bool)c[0];
                    columns[i].Display = (bool)c[1];
                    columns[i].HeaderText = (string)c[2];
                    columns[i].HeaderImageUrl = (string)c[3];
                }
            ChildControlsCreated = false;
        }

        protected override object SaveViewState()
        {
            List<string> rows = new List<string>();
            foreach (Control c in Controls)
                if (c is GridItem) rows.Add(((GridItem)c).Code);
            ViewState["rows"] = rows.ToArray();
            object[] cols = new object[columns.Count];
            for (int i = 0; i < cols.Length; i++)
                cols[i] = new object[] { columns[i].Visible, columns[i].Display, columns[i].HeaderText, columns[i].HeaderImageUrl };
            return new object[] { base.SaveViewState(), cols };
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(CssClass)) CssClass = ParentItem == null ? "rgMasterTable" : "rgDetailTable";
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RadGrid grid = OwnerGrid;
            List<GridColumn> cols = RenderColumns.ToList();
            bool showExpand = detailTables.Count > 0 && expandColumn.Visible;
            int span = (showExpand ? 1 : 0) + cols.Count(c => c.Visible && c.Display);
            ArrayList clientKeys = ViewState["ckeys"] as ArrayList;
            foreach (Control control in Controls)
            {
                GridItem item = control as GridItem;
                if (item == null) { control.RenderControl(writer); continue; }
                if (!item.Display) item.Style["display"] = "none";
                if (item.Cells.Count == 1)
                    item.Cells[0].ColumnSpan = Math.Max(1, span);
                else if (item is GridNestedViewItem)
                {
                    item.Cells[0].Visible = showExpand;
                    item.Cells[1].ColumnSpan = Math.Max(1, span - (showExpand ? 1 : 0));
                }
                else
                {
                    item.Cells[0].Visible = showExpand;
                    item.Cells[1].Visible = false;
                    for (int i = 0; i < cols.Count && i + 2 < item.Cells.Count; i++)
                    {
                        item.Cells[i + 2].Visible = cols[i].Visible && cols[i].Display;
                        item.Cells[i + 2].MergeStyle(item is GridHeaderItem ? cols[i].HeaderStyle : cols[i].ItemStyle);
                    }
                    LinkButton exp = item.Cells[0].FindControl("exp") as LinkButton;
                    if (exp != null) exp.Text = item.Expanded ? "&ndash;" : "+";
                }
                if (item is GridDataItem && grid != null)
                    grid.AddRowAttributes((GridDataItem)item, clientKeys != null && item.ItemIndex < clientKeys.Count ? (Hashtable)clientKeys[item.ItemIndex] : null);
                string css = item.ItemType == GridItemType.Header ? "rgHeader" : item.ItemType == GridItemType.AlternatingItem ? "rgAltRow"
                    : item is GridDataItem ? "rgRow" : item.ItemType == GridItemType.Pager ? "rgPager" : item.ItemType == GridItemType.CommandItem ? "rgCommandRow" : "";
                if (item.Selected && item is GridDataItem) css += " rgSelectedRow";
                if (item.IsInEditMode) css += " rgEditRow";
                item.CssClass = (item.CssClass + " " + css).Trim();
                item.RenderControl(writer);
            }
        }
    }

    /// <summary>The grid: a master table (with optional detail tables per row), paging, sorting, selection and edit.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class RadGrid : WebControl, INamingContainer, IPostBackEventHandler
    {
        private readonly GridTableView master;
        private readonly GridClientSettings clientSettings = new GridClientSettings();
        private bool bound;

        public RadGrid() : base(HtmlTextWriterTag.Div)
        {
            master = new GridTableView(this);
            master.ID = "ctl00";
            Controls.Add(master);
        }

        public event GridNeedDataSourceEventHandler NeedDataSource;
        public event GridItemEventHandler ItemCreated;
        public event GridItemEventHandler ItemDataBound;
        public event GridCommandEventHandler ItemCommand;
        public event GridCommandEventHandler EditCommand;
        public event GridCommandEventHandler UpdateCommand;
        public event GridCommandEventHandler CancelCommand;
        public event GridCommandEventHandler DeleteCommand;
        public event GridCommandEventHandler InsertCommand;
        public event GridSortCommandEventHandler SortCommand;
        public event GridPageChangedEventHandler PageIndexChanged;
        public event GridPageSizeChangedEventHandler PageSizeChanged;
        public event GridDetailTableDataBindEventHandler DetailTableDataBind;
        public event GridDragDropEventHandler RowDrop;

        [Browsable(false)]
        public object DataSource { get; set; }

        public string Skin { get; set; }
        public bool AllowMultiRowSelection { get; set; }
        public bool AllowMultiRowEdit { get; set; }
        /// <summary>
        /// The automatic delete, insert and update flags are never read in this stub, so the
        /// commands only raise their events and rebind. Telerik performs these operations itself
        /// through a data source control when the flags are set.
        /// </summary>
        public bool AllowAutomaticDeletes { get; set; }
        public bool AllowAutomaticInserts { get; set; }
        public bool AllowAutomaticUpdates { get; set; }
        /// <summary>
        /// EnableEmbeddedSkins, ShowStatusBar, AllowFilteringByColumn and GridLines are stored but
        /// never read in this stub. Skin only forms CSS class names, and no skin stylesheet is
        /// registered as Telerik does with its embedded skins.
        /// </summary>
        public bool EnableEmbeddedSkins { get; set; }
        public bool ShowStatusBar { get; set; }
        public bool AllowFilteringByColumn { get; set; }
        public GridLines GridLines { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridTableView MasterTableView { get { return master; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridClientSettings ClientSettings { get { return clientSettings; } }

        [Browsable(false)]
        public GridColumnCollection Columns { get { return master.Columns; } }

        [Browsable(false)]
        public GridDataItemCollection Items { get { return master.Items; } }

        public bool AutoGenerateColumns { get { return master.AutoGenerateColumns; } set { master.AutoGenerateColumns = value; } }
        public bool AllowPaging { get { return master.AllowPaging; } set { master.AllowPaging = value; } }
        public bool AllowSorting { get { return master.AllowSorting; } set { master.AllowSorting = value; } }
        public int PageSize { get { return master.PageSize; } set { master.PageSize = value; } }
        public int CurrentPageIndex { get { return master.CurrentPageIndex; } set { master.CurrentPageIndex = value; } }
        public int PageCount { get { return master.PageCount; } }

        /// <summary>Indexes of the selected rows of the master table; Clear() unselects them.</summary>
        [Browsable(false)]
        public GridIndexCollection SelectedIndexes
        {
            get
            {
                GridIndexCollection c = new GridIndexCollection(() => master.ClearSelectedItems());
                foreach (int i in master.StateItems("sel")) c.Add(i.ToString());
                return c;
            }
        }

        /// <summary>Indexes of the rows in edit mode; Clear() takes them out of edit mode on the next binding.</summary>
        [Browsable(false)]
        public GridIndexCollection EditIndexes
        {
            get
            {
                GridIndexCollection c = new GridIndexCollection(() => master.ClearEditItems());
                foreach (int i in master.StateItems("edit")) c.Add(i.ToString());
                return c;
            }
        }

        [Browsable(false)]
        public List<GridDataItem> SelectedItems
        {
            get { return master.Items.Where(i => i.Selected).ToList(); }
        }

        public override void DataBind()
        {
            if (DataSource == null && NeedDataSource != null)
                NeedDataSource(this, new GridNeedDataSourceEventArgs(GridRebindReason.ExplicitRebind));
            master.Bind(DataSource ?? master.DataSource);
            bound = true;
        }

        /// <summary>Asks for the data again (NeedDataSource) and binds.</summary>
        public void Rebind()
        {
            Rebind(GridRebindReason.ExplicitRebind);
        }

        private void Rebind(GridRebindReason reason)
        {
            if (NeedDataSource != null)
            {
                NeedDataSource(this, new GridNeedDataSourceEventArgs(reason));
                master.Bind(DataSource ?? master.DataSource);
                bound = true;
            }
            else if (DataSource != null || master.DataSource != null)
            {
                master.Bind(DataSource ?? master.DataSource);
                bound = true;
            }
        }

        private void AutoRebind()
        {
            // From NeedDataSource, or from a DataSource the command handler assigned.
            if (NeedDataSource != null || DataSource != null) Rebind(GridRebindReason.PostBackEvent);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Page.IsPostBack && !EnableViewState && !bound) Rebind(GridRebindReason.PostbackViewStateNotPersisted);
        }

        protected override void OnPreRender(EventArgs e)
        {
            if (!bound && NeedDataSource != null && ViewState["once"] == null)
                Rebind(GridRebindReason.InitialLoad);
            ViewState["once"] = true;
            base.OnPreRender(e);
            // The client object registered here offers only get_masterTableView().rebind().
            // Telerik's client API is far larger, so other client calls on the grid find nothing
            // in this stub.
            RadClient.RegisterObject(this, "get_masterTableView:function(){return {rebind:function(){" + RadClient.PostBack(this, "Rebind") + ";}};}");
            if (clientSettings.AllowRowsDragDrop)
                Page.ClientScript.RegisterClientScriptBlock(typeof(RadGrid), "drag",
                    "function __radRowDrop(ev,g,dest){var s=ev.dataTransfer.getData('text');if(s&&s!=dest){ev.preventDefault();__doPostBack(g,'RowDrop|'+s+'|'+dest);}}", true);
            if (!string.IsNullOrEmpty(clientSettings.ClientEvents.OnRowClick) || !string.IsNullOrEmpty(clientSettings.ClientEvents.OnRowDblClick) || !string.IsNullOrEmpty(clientSettings.ClientEvents.OnRowSelected))
                Page.ClientScript.RegisterClientScriptBlock(typeof(RadGrid), "rowevt",
                    "function __radRowEvt(fn,tr,g){var k=JSON.parse(tr.getAttribute('data-keys')||'{}');var it={getDataKeyValue:function(n){return k[n];},get_element:function(){return tr;}};" +
                    "var a={getDataKeyValue:it.getDataKeyValue,get_gridDataItem:function(){return it;},get_item:function(){return it;},get_itemIndexHierarchical:function(){return tr.getAttribute('data-index');}};" +
                    "var f=window[fn];if(f)f($find(g),a);}", true);
        }

        internal void AddRowAttributes(GridDataItem item, Hashtable clientKeys)
        {
            if (clientKeys != null && clientKeys.Count > 0)
            {
                StringBuilder sb = new StringBuilder("{");
                foreach (DictionaryEntry e in clientKeys)
                {
                    if (sb.Length > 1) sb.Append(',');
                    sb.Append('"').Append(RadClient.Js(e.Key.ToString())).Append("\":\"").Append(RadClient.Js(Convert.ToString(e.Value))).Append('"');
                }
                item.Attributes["data-keys"] = sb.Append('}').ToString();
            }
            item.Attributes["data-index"] = item.ItemIndex.ToString();
            GridClientEvents ev = clientSettings.ClientEvents;
            string click = "";
            if (!string.IsNullOrEmpty(ev.OnRowClick)) click += "__radRowEvt('" + RadClient.Js(ev.OnRowClick) + "',this,'" + ClientID + "');";
            // OnRowSelected runs on every click whenever AllowRowSelect is set, and no row is
            // selected on the client. Selection changes only through the Select and RowClick
            // postbacks. Telerik selects the row on the client and raises OnRowSelected after
            // that.
            if (!string.IsNullOrEmpty(ev.OnRowSelected) && clientSettings.Selecting.AllowRowSelect) click += "__radRowEvt('" + RadClient.Js(ev.OnRowSelected) + "',this,'" + ClientID + "');";
            if (clientSettings.EnablePostBackOnRowClick)
                click += "var t=event.target||event.srcElement;if(t.closest&&t.closest('a,input,select,textarea,button'))return;" + RadClient.PostBack(item, "RowClick") + ";";
            if (click.Length > 0) item.Attributes["onclick"] = click;
            if (!string.IsNullOrEmpty(ev.OnRowDblClick)) item.Attributes["ondblclick"] = "__radRowEvt('" + RadClient.Js(ev.OnRowDblClick) + "',this,'" + ClientID + "');";
            if (clientSettings.AllowRowsDragDrop)
            {
                item.Attributes["draggable"] = "true";
                item.Attributes["ondragstart"] = "event.dataTransfer.setData('text','" + item.UniqueID + "');";
                item.Attributes["ondragover"] = "event.preventDefault();";
                item.Attributes["ondrop"] = "__radRowDrop(event,'" + UniqueID + "','" + item.UniqueID + "');";
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            CssClass = ("RadGrid RadGrid_" + (Skin ?? "Default") + " " + CssClass).Trim();
            base.AddAttributesToRender(writer);
        }

        internal void RaiseItemCreated(GridItem item)
        {
            if (ItemCreated != null) ItemCreated(this, new GridItemEventArgs(item));
        }

        internal void RaiseItemDataBound(GridItem item)
        {
            if (ItemDataBound != null) ItemDataBound(this, new GridItemEventArgs(item));
        }

        internal void RaiseDetailTableDataBind(GridDetailTableDataBindEventArgs e)
        {
            if (DetailTableDataBind != null) DetailTableDataBind(this, e);
        }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            GridCommandEventArgs e = args as GridCommandEventArgs;
            if (e == null) return false;
            HandleCommand(e);
            return true;
        }

        private void HandleCommand(GridCommandEventArgs e)
        {
            GridItem item = e.Item;
            GridTableView view = item.OwnerTableView;
            string arg = Convert.ToString(e.CommandArgument);
            CommandEventArgs ce = new CommandEventArgs(e.CommandName, e.CommandArgument);
            switch (e.CommandName)
            {
                case "Sort":
                    GridSortOrder old = view.GetSortOrder(arg);
                    GridSortOrder next = old == GridSortOrder.None ? GridSortOrder.Ascending : old == GridSortOrder.Ascending ? GridSortOrder.Descending : GridSortOrder.None;
                    e = new GridSortCommandEventArgs(item, e.CommandSource, ce, arg, old, next);
                    break;
                case "Page":
                    int page = view.CurrentPageIndex;
                    if (arg == "First") page = 0;
                    else if (arg == "Prev") page = Math.Max(0, page - 1);
                    else if (arg == "Next") page = Math.Min(view.PageCount - 1, page + 1);
                    else if (arg == "Last") page = view.PageCount - 1;
                    else page = int.Parse(arg) - 1;
                    e = new GridPageChangedEventArgs(item, e.CommandSource, ce, page);
                    break;
                case "ChangePageSize":
                    e = new GridPageSizeChangedEventArgs(item, e.CommandSource, ce, int.Parse(arg));
                    break;
            }
            if (ItemCommand != null) ItemCommand(this, e);
            if (e.Canceled) return;
            switch (e.CommandName)
            {
                case "Edit":
                    if (EditCommand != null) EditCommand(this, e);
                    if (e.Canceled) return;
                    if (!AllowMultiRowEdit) view.ClearEditItems();
                    item.Edit = true;
                    AutoRebind();
                    break;
                case "Update":
                    if (UpdateCommand != null) UpdateCommand(this, e);
                    if (e.Canceled) return;
                    Unedit(item);
                    AutoRebind();
                    break;
                case "Cancel":
                    if (CancelCommand != null) CancelCommand(this, e);
                    if (e.Canceled) return;
                    if (item is GridEditFormInsertItem) view.IsItemInserted = false;
                    else Unedit(item);
                    AutoRebind();
                    break;
                case "Delete":
                    if (DeleteCommand != null) DeleteCommand(this, e);
                    if (e.Canceled) return;
                    AutoRebind();
                    break;
                case "InitInsert":
                    view.IsItemInserted = true;
                    AutoRebind();
                    break;
                case "PerformInsert":
                    if (InsertCommand != null) InsertCommand(this, e);
                    if (e.Canceled) return;
                    view.IsItemInserted = false;
                    AutoRebind();
                    break;
                case "Sort":
                    GridSortCommandEventArgs se = (GridSortCommandEventArgs)e;
                    if (SortCommand != null) SortCommand(this, se);
                    if (se.Canceled) return;
                    view.SetSort(se.SortExpression, se.NewSortOrder);
                    AutoRebind();
                    break;
                case "Page":
                    GridPageChangedEventArgs pe = (GridPageChangedEventArgs)e;
                    view.CurrentPageIndex = pe.NewPageIndex;
                    if (PageIndexChanged != null) PageIndexChanged(this, pe);
                    if (pe.Canceled) return;
                    AutoRebind();
                    break;
                case "ChangePageSize":
                    GridPageSizeChangedEventArgs ps = (GridPageSizeChangedEventArgs)e;
                    view.PageSize = ps.NewPageSize;
                    if (PageSizeChanged != null) PageSizeChanged(this, ps);
                    AutoRebind();
                    break;
                case "ExpandCollapse":
                    item.Expanded = !item.Expanded;
                    break;
                case "Select":
                case "RowClick":
                    if (e.CommandName == "RowClick" && !clientSettings.Selecting.AllowRowSelect) break;
                    if (!AllowMultiRowSelection) view.ClearSelectedItems();
                    item.Selected = true;
                    break;
                case "Deselect":
                    item.Selected = false;
                    break;
                case "RebindGrid":
                    AutoRebind();
                    break;
            }
        }

        private static void Unedit(GridItem item)
        {
            GridEditFormItem form = item as GridEditFormItem;
            if (form != null && form.ParentItem != null) form.ParentItem.Edit = false;
            else item.Edit = false;
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            if (eventArgument == "Rebind") { AutoRebind(); return; }
            string[] parts = eventArgument.Split('|');
            if (parts.Length == 3 && parts[0] == "RowDrop" && RowDrop != null)
            {
                GridDataItem src = Page.FindControl(parts[1]) as GridDataItem;
                GridDataItem dest = Page.FindControl(parts[2]) as GridDataItem;
                if (src != null)
                    RowDrop(this, new GridDragDropEventArgs(new List<GridDataItem> { src }, dest, GridItemDropPosition.Above));
            }
        }
    }
}

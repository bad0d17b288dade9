// Stand-in for the row types of Telerik's ASP.NET grid (GridItem, GridEditableItem, GridDataItem, GridEditFormItem,
// GridCommandItem and the header/pager/nested rows), written from the calls this program makes.
// Each row is a TableRow and a naming container, so controls of its templates are found with FindControl.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class GridItem : TableRow, INamingContainer, IDataItemContainer, IPostBackEventHandler
    {
        internal GridItem(GridTableView owner, GridItemType itemType, int itemIndex, int dataSetIndex)
        {
            OwnerTableView = owner;
            ItemType = itemType;
            ItemIndex = itemIndex;
            DataSetIndex = dataSetIndex;
        }

        /// <summary>Row code kept in the view state so the same rows are rebuilt after a postback.</summary>
        internal virtual string Code { get { return "?"; } }

        public GridItemType ItemType { get; internal set; }
        public object DataItem { get; set; }
        public int ItemIndex { get; private set; }
        public int DataSetIndex { get; private set; }
        public GridTableView OwnerTableView { get; private set; }
        public string OwnerID { get { return OwnerTableView.ClientID; } }
        public string OwnerGridID { get { return OwnerTableView.OwnerGrid.ClientID; } }
        public bool IsInEditMode { get; internal set; }
        public virtual bool IsDataBound { get { return DataItem != null; } }

        public virtual bool Selected
        {
            get { return ItemIndex >= 0 && OwnerTableView.StateContains("sel", ItemIndex); }
            set { if (ItemIndex >= 0) OwnerTableView.StateSet("sel", ItemIndex, value); }
        }

        /// <summary>Puts the row in (or out of) edit mode; shown so after the grid is bound again.</summary>
        public virtual bool Edit
        {
            get { return ItemIndex >= 0 && OwnerTableView.StateContains("edit", ItemIndex); }
            set { if (ItemIndex >= 0) OwnerTableView.StateSet("edit", ItemIndex, value); }
        }

        /// <summary>Shows (binding them) or hides the detail tables of this row.</summary>
        public virtual bool Expanded
        {
            get { return ItemIndex >= 0 && OwnerTableView.StateContains("exp", ItemIndex); }
            set
            {
                if (ItemIndex < 0) return;
                OwnerTableView.StateSet("exp", ItemIndex, value);
                GridDataItem data = this as GridDataItem;
                if (data != null) OwnerTableView.ShowDetailTables(data, value);
            }
        }

        public bool Display
        {
            get { object o = ViewState["Display"]; return o == null || (bool)o; }
            set { ViewState["Display"] = value; }
        }

        public string KeyValues
        {
            get
            {
                Hashtable keys = ItemIndex >= 0 && ItemIndex < OwnerTableView.DataKeyValues.Count ? OwnerTableView.DataKeyValues[ItemIndex] : null;
                StringBuilder sb = new StringBuilder("{");
                if (keys != null)
                    foreach (string name in OwnerTableView.DataKeyNames ?? new string[0])
                    {
                        if (sb.Length > 1) sb.Append(',');
                        sb.Append(name).Append(":\"").Append(Convert.ToString(keys[name])).Append('"');
                    }
                return sb.Append('}').ToString();
            }
        }

        object IDataItemContainer.DataItem { get { return DataItem; } }
        int IDataItemContainer.DataItemIndex { get { return DataSetIndex; } }
        int IDataItemContainer.DisplayIndex { get { return ItemIndex; } }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            CommandEventArgs ce = args as CommandEventArgs;
            if (ce == null || args is GridCommandEventArgs) return false;
            RaiseBubbleEvent(this, new GridCommandEventArgs(this, source, ce));
            return true;
        }

        /// <summary>A click on the row ("RowClick").</summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            RaiseBubbleEvent(this, new GridCommandEventArgs(this, this, new CommandEventArgs(eventArgument, ItemIndex.ToString())));
        }
    }

    public class GridEditableItem : GridItem
    {
        internal readonly Dictionary<string, TableCell> NamedCells = new Dictionary<string, TableCell>();

        internal GridEditableItem(GridTableView owner, GridItemType itemType, int itemIndex, int dataSetIndex)
            : base(owner, itemType, itemIndex, dataSetIndex) { }

        /// <summary>The cell of the column with this UniqueName.</summary>
        public TableCell this[string columnUniqueName]
        {
            get
            {
                TableCell cell;
                if (NamedCells.TryGetValue(columnUniqueName, out cell)) return cell;
                throw new InvalidOperationException("Cannot find a cell bound to column name '" + columnUniqueName + "'");
            }
        }

        public object GetDataKeyValue(string keyName)
        {
            if (ItemIndex < 0 || ItemIndex >= OwnerTableView.DataKeyValues.Count) return null;
            return OwnerTableView.DataKeyValues[ItemIndex][keyName];
        }
    }

    public class GridDataItem : GridEditableItem
    {
        internal GridDataItem(GridTableView owner, GridItemType itemType, int itemIndex, int dataSetIndex)
            : base(owner, itemType, itemIndex, dataSetIndex) { }

        internal bool InPlaceEdit { get; set; }
        internal override string Code { get { return InPlaceEdit ? "E" : "D"; } }

        /// <summary>The edit form row shown below this row while it is edited.</summary>
        public GridEditFormItem EditFormItem
        {
            get
            {
                int i = Parent == null ? -1 : Parent.Controls.IndexOf(this);
                if (i >= 0 && i + 1 < Parent.Controls.Count) return Parent.Controls[i + 1] as GridEditFormItem;
                return null;
            }
        }
    }

    public class GridEditFormItem : GridEditableItem
    {
        internal GridEditFormItem(GridTableView owner, GridDataItem parentItem)
            : base(owner, GridItemType.EditFormItem, parentItem == null ? -1 : parentItem.ItemIndex, parentItem == null ? -1 : parentItem.DataSetIndex)
        {
            ParentItem = parentItem;
            IsInEditMode = true;
        }

        internal override string Code { get { return "F"; } }
        public GridDataItem ParentItem { get; private set; }
    }

    public class GridEditFormInsertItem : GridEditFormItem
    {
        internal GridEditFormInsertItem(GridTableView owner) : base(owner, null) { }
        internal override string Code { get { return "I"; } }
    }

    public class GridHeaderItem : GridItem
    {
        internal GridHeaderItem(GridTableView owner) : base(owner, GridItemType.Header, -1, -1) { }
        internal override string Code { get { return "H"; } }
    }

    public class GridCommandItem : GridItem
    {
        internal GridCommandItem(GridTableView owner) : base(owner, GridItemType.CommandItem, -1, -1) { }
        internal override string Code { get { return "C"; } }
    }

    public class GridNoRecordsItem : GridItem
    {
        internal GridNoRecordsItem(GridTableView owner) : base(owner, GridItemType.NoRecordsItem, -1, -1) { }
        internal override string Code { get { return "R"; } }
    }

    public class GridPagerItem : GridItem
    {
        internal GridPagerItem(GridTableView owner, int first, int last) : base(owner, GridItemType.Pager, -1, -1)
        {
            First = first;
            Last = last;
        }

        internal int First { get; private set; }
        internal int Last { get; private set; }
        internal override string Code { get { return "P" + First + "-" + Last; } }
    }

    /// <summary>The row holding one detail table of the data row above it.</summary>
    public class GridNestedViewItem : GridItem
    {
        internal GridNestedViewItem(GridTableView owner, GridDataItem parentItem, int detailIndex, GridTableView nested)
            : base(owner, GridItemType.NestedView, -1, -1)
        {
            ParentItem = parentItem;
            DetailIndex = detailIndex;
            NestedView = nested;
        }

        internal int DetailIndex { get; private set; }
        internal override string Code { get { return "N" + DetailIndex; } }
        public GridDataItem ParentItem { get; private set; }
        public GridTableView NestedView { get; private set; }
    }
}

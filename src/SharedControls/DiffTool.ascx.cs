/*
 * Renders a side-by-side, line-by-line comparison of two text files into the server-side HTML
 * table `table2`, with the source text in the left column and the destination text in the right. A
 * caller first computes the difference spans between the two `DiffList_TextFile` objects and then
 * passes them to `Initialize`. `Initialize` walks the spans in order and appends one table row per
 * line, colouring each cell by the span's status. Apart from `Initialize`, the rest of the class
 * is standard user-control wiring.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DifferenceEngine;


namespace SharedControls
{
    public class DiffTool : System.Web.UI.UserControl
    {
        /// <summary>
        /// Server-side table that holds the rendered comparison. `Initialize` only appends rows and
        /// never clears existing ones, so calling it twice on the same control instance shows both
        /// results one after the other.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlTable table2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;

        protected void DiffTool_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Turns each `DiffResultSpan` in `DiffLines` into `span.Length` rows and reads the line
        /// text through `GetByIndex` at the span's start index plus the loop offset. `DiffLines`
        /// must contain only `DiffResultSpan` objects, because the `foreach` casts each element and
        /// a different type throws `InvalidCastException`. Spans whose status matches none of the
        /// four cases are skipped and add no rows.
        /// </summary>
        public void Initialize(DiffList_TextFile Source,DiffList_TextFile Destination, ArrayList DiffLines)
        {
            // One counter runs across all spans and numbers the rows of the table, not the lines
            // of either file. The format "00000 " pads the value and keeps the trailing space, so
            // row 1 begins with "00001 " and row 42 with "00042 ". Rows that show only one side
            // still get a number on both sides.
            int TableCount = 1;
            foreach ( DiffResultSpan span in DiffLines )
            {
                // All four branches build the same two-cell row, each cell 510 wide. They differ
                // only in cell colours, in which side's text is filled in, and in whether wrapping
                // is turned off.
                switch ( span.Status )
                {
                    
                    // Lines present only in the source: the left cell is red and holds the source
                    // line, and the right cell is white with only the row number. `NoWrap` stays
                    // false here, so long lines can wrap.
                    case DiffResultSpanStatus.DeleteSource:
                        for ( int i = 0; i < span.Length; ++i )
                        {
                            System.Web.UI.HtmlControls.HtmlTableRow row = new System.Web.UI.HtmlControls.HtmlTableRow();
                            System.Web.UI.HtmlControls.HtmlTableCell cell = new System.Web.UI.HtmlControls.HtmlTableCell();
                            System.Web.UI.HtmlControls.HtmlTableCell cell2 = new System.Web.UI.HtmlControls.HtmlTableCell();
                            cell.NoWrap = false;
                            cell2.NoWrap = false;
                            cell.Width = "510";
                            cell2.Width = "510";
                            cell.Style.Add("background-color", "RED");
                            cell.InnerHtml += ( TableCount ).ToString("00000 ");
                            // The line text is HTML-encoded before it is appended to `InnerHtml`,
                            // so markup characters in the compared files are shown literally
                            // instead of being parsed as HTML.
                            cell.InnerHtml += HttpUtility.HtmlEncode( ( (TextLine)Source.GetByIndex( span.SourceIndex + i ) ).Line );
                            cell2.Style.Add("background-color", "WHITE");
                            cell2.InnerHtml += ( TableCount ).ToString("00000 ");
                            row.Cells.Add(  cell  );
                            row.Cells.Add( cell2);
                            table2.Rows.Add( row );
                            TableCount++;
                        }
                        break;
                    
                    // Unchanged lines: both cells are white and show their own file's line, read
                    // from the source and destination at matching offsets.
                    case DiffResultSpanStatus.NoChange:
                        for (int i=0; i < span.Length; ++i)
                        {
                            System.Web.UI.HtmlControls.HtmlTableRow row = new System.Web.UI.HtmlControls.HtmlTableRow();
                            System.Web.UI.HtmlControls.HtmlTableCell cell = new System.Web.UI.HtmlControls.HtmlTableCell();
                            System.Web.UI.HtmlControls.HtmlTableCell cell2 = new System.Web.UI.HtmlControls.HtmlTableCell();
                            cell.NoWrap = false;
                            cell2.NoWrap = false;
                            cell.Width = "510";
                            cell2.Width = "510";
                            cell.Style.Add("background-color", "WHITE");
                            // This later assignment overrides the earlier `NoWrap = false`, so
                            // unchanged rows do not wrap. The same holds for replaced rows.
                            cell.NoWrap = true;
                            cell.InnerHtml += (TableCount).ToString("00000 ");
                            cell.InnerHtml += HttpUtility.HtmlEncode(((TextLine)Source.GetByIndex(span.SourceIndex + i)).Line);
                            cell2.Style.Add("background-color", "WHITE");
                            cell2.NoWrap = true;
                            cell2.InnerHtml +=(TableCount).ToString("00000 ");
                            cell2.InnerHtml += HttpUtility.HtmlEncode(((TextLine)Destination.GetByIndex(span.DestIndex + i)).Line);
                            row.Cells.Add(cell);
                            row.Cells.Add(cell2);
                            table2.Rows.Add(row);
                            TableCount++;
                        }
                        break;

                    // Lines present only in the destination: the left cell is white with only the
                    // row number, and the right cell is light green with the destination line.
                    case DiffResultSpanStatus.AddDestination:
                        for (int i = 0; i < span.Length; ++i)
                        {
                            System.Web.UI.HtmlControls.HtmlTableRow row = new System.Web.UI.HtmlControls.HtmlTableRow();
                            System.Web.UI.HtmlControls.HtmlTableCell cell = new System.Web.UI.HtmlControls.HtmlTableCell();
                            System.Web.UI.HtmlControls.HtmlTableCell cell2 = new System.Web.UI.HtmlControls.HtmlTableCell();
                            cell.NoWrap = false;
                            cell2.NoWrap = false;
                            cell.Width = "510";
                            cell2.Width = "510";
                            cell.Style.Add("background-color", "WHITE");
                            cell.InnerHtml += (TableCount).ToString("00000 ");
                            cell2.Style.Add("background-color", "LIGHTGREEN");
                            cell2.InnerHtml +=(TableCount).ToString("00000 ");
                            cell2.InnerHtml += HttpUtility.HtmlEncode(((TextLine)Destination.GetByIndex(span.DestIndex + i)).Line);
                            row.Cells.Add(cell);
                            row.Cells.Add(cell2);
                            table2.Rows.Add(row);
                            TableCount++;
                        }
                        break;

                    // Replaced lines: the source line sits in a white left cell and the
                    // destination line in a light-green right cell. Each pair of lines is matched
                    // by the same offset `i` from `SourceIndex` and `DestIndex`.
                    case DiffResultSpanStatus.Replace:
                        for (int i = 0; i < span.Length; ++i)
                        {
                            System.Web.UI.HtmlControls.HtmlTableRow row = new System.Web.UI.HtmlControls.HtmlTableRow();
                            System.Web.UI.HtmlControls.HtmlTableCell cell = new System.Web.UI.HtmlControls.HtmlTableCell();
                            System.Web.UI.HtmlControls.HtmlTableCell cell2 = new System.Web.UI.HtmlControls.HtmlTableCell();
                            cell.NoWrap = false;
                            cell2.NoWrap = false;
                            cell.Width = "510";
                            cell2.Width = "510";
                            cell.Style.Add("background-color", "WHITE");
                            cell.NoWrap = true;
                            cell.InnerHtml += (TableCount).ToString("00000 ");
                            cell.InnerHtml += HttpUtility.HtmlEncode(((TextLine)Source.GetByIndex(span.SourceIndex + i)).Line);
                            cell2.Style.Add("background-color", "LIGHTGREEN");
                            cell2.NoWrap = true;
                            cell2.InnerHtml += (TableCount).ToString("00000 ");
                            cell2.InnerHtml += HttpUtility.HtmlEncode(((TextLine)Destination.GetByIndex(span.DestIndex + i)).Line);
                            row.Cells.Add(cell);
                            row.Cells.Add(cell2);
                            table2.Rows.Add(row);
                            TableCount++;
                        }
                        break;
                }
            }
            
        }

        #region Web Form Designer generated code
        /// <summary>
        /// `InitializeComponent` runs before `base.OnInit`, so the `Load` handler is attached
        /// before the base class's init processing runs.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN : This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.DiffTool_Load);
        }
        #endregion

        private void Repeater1_ItemCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e)
        {
        }
    }
}

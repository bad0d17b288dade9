// Stand-in for Telerik's ASP.NET input controls (RadDatePicker, RadDateTimePicker, RadDateInput, RadCalendar,
// RadNumericTextBox, RadTextBox, RadEditor), written from the calls this program makes. Values post back as plain form fields.
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>Settings of the picker's text input (format and the text shown while empty).</summary>
    public class RadDateInput : TextBox
    {
        public string EmptyMessage { get; set; }
        public string DateFormat { get; set; }
        public string DisplayDateFormat { get; set; }
    }

    public class SelectedDateChangedEventArgs : EventArgs
    {
        public SelectedDateChangedEventArgs(DateTime? oldDate, DateTime? newDate) { OldDate = oldDate; NewDate = newDate; }
        public DateTime? OldDate { get; private set; }
        public DateTime? NewDate { get; private set; }
    }

    public delegate void SelectedDateChangedEventHandler(object sender, SelectedDateChangedEventArgs e);

    /// <summary>A date field: SelectedDate is null while the field is empty.</summary>
    [ValidationProperty("ValidationDate"), ParseChildren(true), PersistChildren(false)]
    public class RadDatePicker : WebControl, IPostBackDataHandler
    {
        private readonly RadDateInput dateInput = new RadDateInput();
        private readonly RadCalendar calendar = new RadCalendar();

        public RadDatePicker() : base(HtmlTextWriterTag.Span) { }

        public event SelectedDateChangedEventHandler SelectedDateChanged;

        public string Skin { get; set; }
        public bool AutoPostBack { get; set; }

        public DateTime? SelectedDate
        {
            get { return (DateTime?)ViewState["SelectedDate"]; }
            set { ViewState["SelectedDate"] = value; }
        }

        /// <summary>For data binding in markup: the date, or DBNull/null when empty.</summary>
        [Bindable(true)]
        public object DbSelectedDate
        {
            get { return SelectedDate; }
            set { SelectedDate = value == null || value == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(value, Culture); }
        }

        public string ValidationDate
        {
            get { return SelectedDate.HasValue ? SelectedDate.Value.ToString("yyyy-MM-dd-HH-mm-ss", CultureInfo.InvariantCulture) : ""; }
        }

        public bool IsEmpty { get { return !SelectedDate.HasValue; } }

        public DateTime MinDate
        {
            get { object o = ViewState["MinDate"]; return o == null ? new DateTime(1980, 1, 1) : (DateTime)o; }
            set { ViewState["MinDate"] = value; }
        }

        public DateTime MaxDate
        {
            get { object o = ViewState["MaxDate"]; return o == null ? new DateTime(2099, 12, 31) : (DateTime)o; }
            set { ViewState["MaxDate"] = value; }
        }

        public DateTime FocusedDate
        {
            get { return calendar.FocusedDate; }
            set { calendar.FocusedDate = value; }
        }

        [TypeConverter(typeof(CultureInfoConverter))]
        public CultureInfo Culture
        {
            get { string n = (string)ViewState["Culture"]; return n == null ? CultureInfo.CurrentCulture : CultureInfo.GetCultureInfo(n); }
            set { ViewState["Culture"] = value == null ? null : value.Name; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadDateInput DateInput { get { return dateInput; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public RadCalendar Calendar { get { return calendar; } }

        protected virtual string DefaultFormat { get { return Culture.DateTimeFormat.ShortDatePattern; } }

        private string Format { get { return string.IsNullOrEmpty(dateInput.DateFormat) ? DefaultFormat : dateInput.DateFormat; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
            if (AutoPostBack) RadClient.Register(this);
        }

        /// <summary>
        /// Only a plain text input is rendered, with no calendar or time popup and no button to
        /// open one as Telerik's pickers have. So Skin, the Calendar and the DateInput's own
        /// TextBox settings change nothing in the output; only DateFormat, DisplayDateFormat and
        /// EmptyMessage are read.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            string format = string.IsNullOrEmpty(dateInput.DisplayDateFormat) ? Format : dateInput.DisplayDateFormat;
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_dateInput");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "riTextBox");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, SelectedDate.HasValue ? SelectedDate.Value.ToString(format, Culture) : "");
            writer.AddAttribute("title", format);
            if (!string.IsNullOrEmpty(dateInput.EmptyMessage)) writer.AddAttribute("placeholder", dateInput.EmptyMessage);
            if (!IsEnabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            if (AutoPostBack) writer.AddAttribute(HtmlTextWriterAttribute.Onchange, RadClient.PostBack(this, ""));
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string text = postCollection[postDataKey];
            if (text == null) return false;
            DateTime? old = SelectedDate, value = null;
            text = text.Trim();
            if (text.Length > 0)
            {
                DateTime d;
                if (DateTime.TryParseExact(text, Format, Culture, DateTimeStyles.AllowWhiteSpaces, out d)
                    || DateTime.TryParse(text, Culture, DateTimeStyles.AllowWhiteSpaces, out d))
                    value = d >= MinDate && d <= MaxDate ? d : (DateTime?)null;
            }
            SelectedDate = value;
            return old != value;
        }

        public void RaisePostDataChangedEvent()
        {
            // OldDate is always null in this stub, although LoadPostData had the previous date;
            // Telerik's picker passes the previous value there.
            if (SelectedDateChanged != null) SelectedDateChanged(this, new SelectedDateChangedEventArgs(null, SelectedDate));
        }
    }

    /// <summary>A date and time field.</summary>
    public class RadDateTimePicker : RadDatePicker
    {
        protected override string DefaultFormat
        {
            get { return Culture.DateTimeFormat.ShortDatePattern + " " + Culture.DateTimeFormat.ShortTimePattern; }
        }
    }

    /// <summary>A month calendar (the framework's Calendar); FocusedDate is the month shown.</summary>
    public class RadCalendar : System.Web.UI.WebControls.Calendar
    {
        public string Skin { get; set; }

        public DateTime FocusedDate
        {
            get { return VisibleDate; }
            set { VisibleDate = value; }
        }
    }

    public class NumberFormatSettings
    {
        public NumberFormatSettings() { DecimalDigits = 2; }
        public int DecimalDigits { get; set; }
        public string GroupSeparator { get; set; }
        public string DecimalSeparator { get; set; }
        public bool AllowRounding { get; set; }
    }

    public enum NumericType { Number, Currency, Percent }

    /// <summary>A text box holding a number; Value is null while empty.</summary>
    public class RadNumericTextBox : TextBox
    {
        private readonly NumberFormatSettings numberFormat = new NumberFormatSettings();

        public string Skin { get; set; }
        public string EmptyMessage { get; set; }
        public NumericType Type { get; set; }
        public bool ShowSpinButtons { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public NumberFormatSettings NumberFormat { get { return numberFormat; } }

        public double? Value
        {
            get
            {
                string t = (Text ?? "").Trim();
                if (t.Length == 0) return null;
                // Parsing uses the current culture and then the invariant one and never reads
                // NumberFormat's GroupSeparator, DecimalSeparator or AllowRounding, which
                // Telerik's box applies.
                NumberFormatInfo nf = CultureInfo.CurrentCulture.NumberFormat;
                t = t.Replace(nf.CurrencySymbol, "").Replace(nf.PercentSymbol, "").Trim();
                double d;
                if (double.TryParse(t, NumberStyles.Number, CultureInfo.CurrentCulture, out d)) return d;
                if (double.TryParse(t, NumberStyles.Number, CultureInfo.InvariantCulture, out d)) return d;
                return null;
            }
            set
            {
                Text = value.HasValue ? value.Value.ToString("F" + numberFormat.DecimalDigits, CultureInfo.CurrentCulture) : "";
            }
        }

        [Bindable(true)]
        public object DbValue
        {
            get { return Value; }
            set { Value = value == null || value == DBNull.Value ? (double?)null : Convert.ToDouble(value); }
        }

        /// <summary>
        /// A plain text box is rendered. ShowSpinButtons, Type, MinValue, MaxValue and Skin are
        /// read nowhere, unlike Telerik's box, which draws spin buttons, shows currency or percent
        /// formatting and keeps the value within its limits.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(EmptyMessage)) Attributes["placeholder"] = EmptyMessage;
            base.AddAttributesToRender(writer);
        }
    }

    /// <summary>A text box with an empty message.</summary>
    public class RadTextBox : TextBox
    {
        public string Skin { get; set; }
        public string EmptyMessage { get; set; }
        public string Label { get; set; }

        /// <summary>
        /// Label and Skin are read nowhere, so no label element is rendered, unlike Telerik's text
        /// box.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(EmptyMessage)) Attributes["placeholder"] = EmptyMessage;
            base.AddAttributesToRender(writer);
        }
    }

    /// <summary>Paths and limits of the editor's image dialog (kept; the stand-in has no dialog).</summary>
    public class FileManagerDialogConfiguration
    {
        public string[] UploadPaths { get; set; }
        public string[] DeletePaths { get; set; }
        public string[] ViewPaths { get; set; }
        public int MaxUploadFileSize { get; set; }
    }

    /// <summary>An HTML editor: an editable area whose HTML posts back as Content.</summary>
    [ValidationProperty("Text"), ParseChildren(true), PersistChildren(false)]
    public class RadEditor : WebControl, IPostBackDataHandler
    {
        private readonly FileManagerDialogConfiguration imageManager = new FileManagerDialogConfiguration();
        private readonly FileManagerDialogConfiguration documentManager = new FileManagerDialogConfiguration();

        public RadEditor() : base(HtmlTextWriterTag.Div) { EditModes = EditModes.All; }

        public string Skin { get; set; }
        public string ToolsFile { get; set; }
        public string Language { get; set; }
        public string ContentAreaCssFile { get; set; }
        public EditModes EditModes { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public FileManagerDialogConfiguration ImageManager { get { return imageManager; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public FileManagerDialogConfiguration DocumentManager { get { return documentManager; } }

        /// <summary>The HTML being edited.</summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public string Content
        {
            get { return (string)ViewState["Content"] ?? ""; }
            set { ViewState["Content"] = value; }
        }

        public string Html { get { return Content; } }

        /// <summary>The content as plain text (tags removed, entities decoded).</summary>
        public string Text
        {
            get
            {
                string s = Regex.Replace(Content, "<br\\s*/?>|</p>|</div>", "\n", RegexOptions.IgnoreCase);
                s = Regex.Replace(s, "<[^>]*>", "");
                return HttpUtility.HtmlDecode(s);
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
            RadClient.RegisterObject(this,
                "get_html:function(){return document.getElementById('" + ClientID + "_ta').value;}," +
                "set_html:function(h){document.getElementById('" + ClientID + "_ta').value=h;var d=document.getElementById('" + ClientID + "_ce');if(d)d.innerHTML=h;}," +
                "get_text:function(){var d=document.createElement('div');d.innerHTML=this.get_html();return d.textContent||'';}");
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            CssClass = ("RadEditor RadEditor_" + (Skin ?? "Default") + " " + CssClass).Trim();
            base.AddAttributesToRender(writer);
        }

        /// <summary>
        /// Only an editable area and a text area are rendered, with no toolbar as Telerik's editor
        /// has; ToolsFile, Language and ContentAreaCssFile are read nowhere.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            string height = Height.IsEmpty ? "200px" : Height.ToString();
            if (IsEnabled && (EditModes & EditModes.Design) != 0)
                writer.Write("<div id=\"" + ClientID + "_ce\" contenteditable=\"true\" style=\"border:1px solid #aaa;overflow:auto;min-height:" + height +
                    "\" oninput=\"document.getElementById('" + ClientID + "_ta').value=this.innerHTML;\">" + Content + "</div>");
            else if (!IsEnabled)
                writer.Write("<div id=\"" + ClientID + "_ce\">" + Content + "</div>");
            writer.Write("<textarea id=\"" + ClientID + "_ta\" name=\"" + UniqueID + "\" style=\"width:100%;height:" + height +
                ((EditModes & EditModes.Design) != 0 || !IsEnabled ? ";display:none" : "") + "\"" + (IsEnabled ? "" : " disabled=\"disabled\"") + ">" +
                HttpUtility.HtmlEncode(Content) + "</textarea>");
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string value = postCollection[postDataKey];
            if (value == null || value == Content) return false;
            Content = value;
            return true;
        }

        public void RaisePostDataChangedEvent() { }
    }
}

<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.DocumentGenerator" %>
<%@ Register TagPrefix="uc" TagName="VendorSelector" Src="~/Controls/VendorSelector.ascx" %>
<%-- Printable documents of a tender (and its sub-tenders): GetUrl opens PrintDocument.aspx with the chosen options. --%>
<script type="text/javascript">
    function GetUrl(documentId, projectId, link, includeSub) {
        var lang = document.getElementById('<%= DropDownListLanguages.ClientID %>');
        // the language list is left out for tenders: then no LANG (PrintDocument takes its default); BINCLUDESUB is read with Convert.ToBoolean
        // the options as SetAllOption reads them: a box as true/false, a list as its chosen value (0/1); a hidden one or a list without a choice is left out
        var options = { INC_SUB: '<%= CheckBoxIncludeSubmissions.ClientID %>', INC_FC: '<%= CheckBoxIncludeFullyCompliant.ClientID %>', INC_NH: '<%= CheckBoxIncludeHistory.ClientID %>',
            INC_IC: '<%= CheckBoxInternalCorrespondence.ClientID %>', INC_EC: '<%= CheckBoxExternalCorrespondence.ClientID %>', INC_HEADING_SETTINGS: '<%= CheckBoxIncludeHeadingSetting.ClientID %>',
            INC_ADDENDUM: '<%= RadioButtonListIncludeOptions.ClientID %>', ADDENDUM_POS: '<%= RadioButtonListAddendumPosition.ClientID %>' }, query = '';
        for (var name in options) {
            var e = document.getElementById(options[name]), v = !e ? null : e.type == 'checkbox' ? e.checked : (e.querySelector('input:checked') || {}).value;
            if (v != null) query += '&' + name + '=' + v;
        }
        window.open('PrintDocument.aspx?PROJID=' + projectId + '&DOCID=' + documentId + (lang && lang.value ? '&LANG=' + lang.value : '') + '&BINCLUDESUB=' + (includeSub ? 'true' : 'false') + query, '_blank');
        return false;
    }
    function GetMSProject(projectId, link) { window.open('PrintDocument.aspx?PROJID=' + projectId + '&DOCID=0&TYPE=MSP', '_blank'); return false; }
</script>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"></telerik:RadCodeBlock>
<asp:LinkButton ID="LinkButtonGeneratePrintableDocument" runat="server" CausesValidation="false" OnClick="LinkButtonGeneratePrintableDocument_Click" Text="Printable document" />
<asp:HyperLink ID="HyperLinkGenerateMSProject" runat="server" Text="MS Project" />
<asp:Panel ID="PanelMain" runat="server">
  <asp:Label ID="Label1" runat="server" Text="" />
  <asp:Label ID="LabelDocuments" runat="server" Text="Documents" />
  <asp:DropDownList ID="DropDownListLanguages" runat="server" />
  <asp:Panel ID="PanelVendorSelector" runat="server">
    <uc:VendorSelector ID="VendorSelector1" runat="server" OnSelectionChanged="VendorSelector1_SelectionChanged" />
  </asp:Panel>
  <asp:Panel ID="PanelInternalDetails" runat="server">
    <asp:CheckBox ID="CheckBoxIncludeSubmissions" runat="server" OnCheckedChanged="CheckBoxIncludeSubmissions_CheckedChanged" AutoPostBack="true" Text="Include submissions" />
    <asp:CheckBox ID="CheckBoxIncludeFullyCompliant" runat="server" Text="Include fully compliant" />
    <asp:CheckBox ID="CheckBoxIncludeHistory" runat="server" Text="Include history" />
    <asp:CheckBox ID="CheckBoxInternalCorrespondence" runat="server" Text="Internal correspondence" />
    <asp:CheckBox ID="CheckBoxExternalCorrespondence" runat="server" Text="External correspondence" />
    <asp:CheckBox ID="CheckBoxCostingInformation" runat="server" Text="Costing information" />
    <asp:CheckBox ID="CheckBoxIncludeHeadingSetting" runat="server" Text="Include heading setting" />
    <asp:RadioButtonList ID="RadioButtonListIncludeOptions" runat="server" OnSelectedIndexChanged="RadioButtonListIncludeOptions_SelectedIndexChanged" AutoPostBack="true"><asp:ListItem Value="0" Text="Inline" Selected="True" /><asp:ListItem Value="1" Text="As an addendum" /></asp:RadioButtonList>
  </asp:Panel>
  <asp:Panel ID="PanelAddendumOptions" runat="server" Visible="false">
    <asp:RadioButtonList ID="RadioButtonListAddendumPosition" runat="server"><asp:ListItem Value="0" Text="After the document" Selected="True" /><asp:ListItem Value="1" Text="On top" /></asp:RadioButtonList>
  </asp:Panel>
  <telerik:RadGrid ID="RadGridDocumentList" runat="server" AutoGenerateColumns="false" OnItemDataBound="RadGridDocumentList_ItemDataBound"><MasterTableView DataKeyNames="ID"><Columns><telerik:GridTemplateColumn HeaderText="Document"><ItemTemplate><asp:Image ID="Image1" runat="server" /> <asp:HyperLink ID="HLDocument" runat="server" Target="_blank" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %>' /></ItemTemplate></telerik:GridTemplateColumn></Columns></MasterTableView></telerik:RadGrid>
  <asp:Image ID="ImageAllDocuments" runat="server" />
  <asp:HyperLink ID="HLFullDocument" runat="server" Text="Full document" />
  <asp:Panel ID="PanelSubTender" runat="server">
    <asp:Label ID="Label66" runat="server" Text="" />
    <asp:Repeater ID="rptSubTender" runat="server" OnItemDataBound="rptSubTender_ItemDataBound"><ItemTemplate><div><asp:Label ID="lblSubTenderName" runat="server" /> <asp:Image ID="ImageAllDocuments" runat="server" /> <asp:HyperLink ID="HLFullDocument" runat="server" Target="_blank" Text="All documents" /><telerik:RadGrid ID="RadGridSubDocumentList" runat="server" AutoGenerateColumns="false" OnItemDataBound="RadGridDocumentList_ItemDataBound"><MasterTableView DataKeyNames="ID"><Columns><telerik:GridTemplateColumn HeaderText="Document"><ItemTemplate><asp:Image ID="Image1" runat="server" /> <asp:HyperLink ID="HLDocument" runat="server" Target="_blank" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %>' /></ItemTemplate></telerik:GridTemplateColumn></Columns></MasterTableView></telerik:RadGrid></div></ItemTemplate></asp:Repeater>
    <asp:Image ID="ImageAll" runat="server" />
    <asp:HyperLink ID="HyperlinkAll" runat="server" Text="All documents" />
  </asp:Panel>
  <asp:LinkButton ID="LinkButtonClose" runat="server" CausesValidation="false" OnClick="LinkButtonClose_Click" Text="Close" />
</asp:Panel>
<asp:HiddenField ID="HiddenFieldProjectID" runat="server" />

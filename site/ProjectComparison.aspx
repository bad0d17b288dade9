<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ProjectComparison" MasterPageFile="~/App_Master/Admin.master" Title="Compare tenders" %>
<%@ Register TagPrefix="uc" TagName="DocumentList" Src="~/Controls/DocumentListUC.ascx" %>
<%@ Register TagPrefix="uc" TagName="DocumentTree1" Src="~/Controls/DocumentTree1.ascx" %>
<%@ Register TagPrefix="uc" TagName="DocumentTree2" Src="~/Controls/DocumentTree2.ascx" %>
<%@ Register TagPrefix="uc" TagName="ProjectCompareSubmit" Src="~/Controls/ProjectCompareSubmit.ascx" %>
<%@ Register TagPrefix="uc" TagName="ProjectCompareSubmit2" Src="~/Controls/ProjectCompareSubmit2.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function DocumentList_Select(listId, documentId) {
        var a = listId == '<%= DocumentList1.ClientID %>' ? 'RADGRID1ROWSELECTED|<%= Convert.ToInt32(Request.QueryString["ProjectID"]) %>|' : 'RADGRID2ROWSELECTED|0|';
        document.getElementById('<%= hdButtonAction.ClientID %>').value = a + documentId;
        __doPostBack('<%= ButtonAction.UniqueID %>', '');
        return false;
    }
</script>
</telerik:RadCodeBlock>
<h1><asp:Label ID="LabelAboutHeading" runat="server" Text="Compare tenders" /></h1>
<asp:Panel ID="PanelMain" runat="server">
<p><asp:Label ID="LabelCompareInfo" runat="server" Text="Pick a document of this tender, then another tender and one of its documents; click a heading on either side to see it." /></p>
<table class="Layout"><tr>
<td style="vertical-align:top;width:50%">
  <h3><asp:Label ID="lblCurrentProjectName" runat="server" /></h3>
  <uc:DocumentList ID="DocumentList1" runat="server" />
</td>
<td style="vertical-align:top;width:50%">
  <asp:DropDownList ID="ddlProjects" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProjects_SelectedIndexChanged" />
  <asp:Panel ID="PanelProjectCompared" runat="server"><uc:DocumentList ID="DocumentList2" runat="server" /></asp:Panel>
</td></tr>
<tr>
<td style="vertical-align:top">
  <div id="PanelCompared" runat="server"><uc:DocumentTree1 ID="DocumentTree1" runat="server" OnTreeNodeSelectionChanged="DocumentTree1_TreeNodeSelectionChanged" /></div>
  <div id="PanelHeadingDetails" runat="server"><uc:ProjectCompareSubmit ID="ProjectCompareSubmit1" runat="server" /></div>
</td>
<td style="vertical-align:top">
  <div id="PanelSelectedProject" runat="server"><uc:DocumentTree2 ID="DocumentTree2" runat="server" OnTreeNodeSelectionChanged="DocumentTree2_TreeNodeSelectionChanged" /></div>
  <div id="PanelHeadingDetails2" runat="server"><uc:ProjectCompareSubmit2 ID="ProjectCompareSubmit21" runat="server" /></div>
</td></tr></table>
</asp:Panel>
<input type="hidden" id="hdDocumentID1" runat="server" value="0" />
<input type="hidden" id="hdDocumentID2" runat="server" value="0" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
</asp:Content>

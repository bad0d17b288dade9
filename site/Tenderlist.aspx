<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.Tenderlist" MasterPageFile="~/App_Master/Admin.master" Title="Tenders" %>
<%@ Register TagPrefix="nl" TagName="OptionSummary" Src="~/Controls/OptionSummary.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<script type="text/javascript">
    function ShowDetail(tableId, imageId) {
        var t = document.getElementById(tableId), i = document.getElementById(imageId);
        var show = t.style.display == 'none';
        t.style.display = show ? '' : 'none';
        if (i) i.src = i.src.replace(show ? 'Plus.gif' : 'Minus.gif', show ? 'Minus.gif' : 'Plus.gif');
        return false;
    }
    function ShowSummary(status) { window.location.href = 'ProjectSummary.aspx?PStatus=' + encodeURIComponent(status); return false; }
</script>
<h1><asp:Label ID="LabelTenderHeading" runat="server" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<asp:HiddenField ID="hdTenderType" runat="server" Value="1" />
<asp:HiddenField ID="hdPageIndex" runat="server" Value="0" />
<asp:HiddenField ID="hdIsTemplate" runat="server" Value="false" />
<input type="hidden" id="hdProjectID" runat="server" value="0" />
<asp:Panel ID="PanelSimpleSearch" runat="server" CssClass="Box" DefaultButton="btnSearch">
    <asp:Label ID="LabelTenderSearch" runat="server" AssociatedControlID="TextBoxSearch" Text="Search" />
    <asp:TextBox ID="TextBoxSearch" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" CausesValidation="false" />
    <asp:LinkButton ID="btnAdvancedSearch" runat="server" Text="Advanced search" OnClick="btnAdvancedSearch_Click" CausesValidation="false" />
    <asp:LinkButton ID="btnSummary" runat="server" Text="Summary" CausesValidation="false" />
</asp:Panel>
<asp:Panel ID="PanelAdvancedSearch" runat="server" CssClass="Box">
    <asp:Button ID="btnAddLog" runat="server" Text="Log" OnClick="btnAddLog_Click" CausesValidation="false" style="display:none" />
</asp:Panel>
<div class="ListBar">
    <asp:Label ID="LabelDisplayCount" runat="server" />
    <asp:Label ID="LabelPageSize" runat="server" AssociatedControlID="dlPageSize" Text="Per page" />
    <asp:DropDownList ID="dlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dlPageSize_SelectedIndexChanged">
        <asp:ListItem Value="10" /><asp:ListItem Value="25" /><asp:ListItem Value="50" /><asp:ListItem Value="100" />
    </asp:DropDownList>
    <asp:Label ID="LabelSort" runat="server" AssociatedControlID="dlSortBy" Text="Sort by" />
    <asp:DropDownList ID="dlSortBy" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dlSortBy_SelectedIndexChanged" />
    <asp:LinkButton ID="btnExpand" runat="server" Text="Expand all" OnClick="btnExpand_Click" CausesValidation="false" />
    <asp:LinkButton ID="btnCollapse" runat="server" Text="Collapse all" OnClick="btnCollapse_Click" CausesValidation="false" />
</div>
<asp:GridView ID="GridViewTenderResults" runat="server" AutoGenerateColumns="false" AllowPaging="true" ShowHeader="false" GridLines="None" CssClass="TenderList"
    OnRowDataBound="GridViewTenderResults_RowDataBound" OnPageIndexChanging="GridViewTenderResults_PageIndexChanging">
    <Columns>
        <asp:TemplateField>
            <ItemTemplate>
                <div class="TenderItem">
                    <asp:ImageButton ID="imgExpand" runat="server" />
                    <asp:HyperLink ID="HyperLinkProjectHeading" runat="server" CssClass="TenderHeading" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %>' />
                    <asp:Image ID="ImageEmail" runat="server" /> <asp:Image ID="ImageIncomplete" runat="server" /> <asp:Image ID="ImgByPass" runat="server" />
                    <div><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Description"))) %></div>
                    <table id="tbDetail" runat="server" class="Detail">
                        <tr id="RowRFTID" runat="server"><td>Tender ID</td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("TenderID"))) %></td></tr>
                        <tr id="RowPublishDate" runat="server"><td>Publication date</td><td><%# Eval("PublicationDate", "{0:g}") %></td></tr>
                        <tr id="RowCloseDateTime" runat="server"><td>Closing date</td><td><%# Eval("CloseDate", "{0:g}") %></td></tr>
                        <tr id="RowDepartment" runat="server"><td>Department</td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Department"))) %></td></tr>
                        <tr id="RowPublicationStatus" runat="server"><td>Phase</td><td><asp:Label ID="lblPublicationStatus" runat="server" Text='<%# GetLocalResourceObject(Convert.ToString(Eval("PublicationStatus"))) %>' /></td></tr>
                        <tr id="RowOpenClose" runat="server"><td>Open/closed</td><td><%# Eval("OpenClosed") %></td></tr>
                        <tr id="RowRFTType" runat="server"><td>RFx type</td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("RFxType"))) %></td></tr>
                        <tr id="RowStatus" runat="server"><td>Status</td><td><%# GetLocalResourceObject(Convert.ToString(Eval("Status"))) %></td></tr>
                        <tr><td>Category</td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Category"))) %></td></tr>
                        <tr><td>Last updated</td><td><%# Eval("LastUpdated", "{0:g}") %></td></tr>
                    </table>
                    <nl:OptionSummary ID="OptionSummary1" runat="server" />
                    <asp:HyperLink ID="HyperLinkShowDetails" runat="server" Text="Show details" />
                </div>
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</asp:Content>

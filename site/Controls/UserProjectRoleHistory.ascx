<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.UserProjectRoleHistory" %>
<%-- The history of the roles given on a tender (shown on demand). --%>
<asp:Panel ID="PanelMain" runat="server">
    <asp:LinkButton ID="btnShowHistories" runat="server" OnClick="btnShowHistories_Click" CausesValidation="false" Text="Show history" />
    <asp:LinkButton ID="btnClose" runat="server" OnClick="btnClose_Click" CausesValidation="false" Text="Hide history" />
    <asp:Panel ID="PanelHistoryDetail" runat="server">
        <telerik:RadGrid ID="RadGrid1" runat="server" AllowSorting="true" AutoGenerateColumns="true" OnSortCommand="RadGrid1_SortCommand" OnItemDataBound="RadGrid1_ItemDataBound" OnNeedDataSource="RadGrid1_NeedDataSource" />
    </asp:Panel>
</asp:Panel>
<input type="hidden" id="hdUserContextID" runat="server" />
<input type="hidden" id="SortField" runat="server" />
<input type="hidden" id="SortOrder" runat="server" />
<input type="hidden" id="UserUnitTypeID" runat="server" value="0" />
<input type="hidden" id="SelectedUserID" runat="server" value="0" />
<input type="hidden" id="hdProjectID" runat="server" value="0" />

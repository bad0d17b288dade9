<%@ Control Language="C#" AutoEventWireup="true" Inherits="NormeLin.Controls.ContentEditor" %>
<%-- Editable page content (PAGE_CONTENT per page, control and culture); users with EditContent may edit it. --%>
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
<telerik:RadNotification ID="ntfContent" runat="server" Position="Center" AutoCloseDelay="3000" />
<asp:Panel ID="PanelContent" runat="server" CssClass="PageContent">
    <asp:Label ID="LabelContent" runat="server" />
    <asp:Label ID="LabelDefaultContent" runat="server" />
    <div class="PageContentTools"><asp:LinkButton ID="LinkButtonEditContent" runat="server" OnClick="LinkButtonEditContent_Click" CausesValidation="false" meta:resourcekey="LinkButtonEditContentResource1" Text="Edit content" /></div>
</asp:Panel>
<asp:Panel ID="PanelEditContent" runat="server">
    <asp:Panel ID="Panel1" runat="server">
        <telerik:RadEditor ID="RadEditor1" runat="server" Height="400px" Width="100%" />
    </asp:Panel>
    <asp:LinkButton ID="LinkButtonSave" runat="server" OnClick="LinkButtonSave_Click" CausesValidation="false" meta:resourcekey="LinkButtonSaveResource1" Text="Save" />
    &nbsp;<asp:LinkButton ID="LinkButtonClose" runat="server" OnClick="LinkButtonClose_Click" CausesValidation="false" meta:resourcekey="LinkButtonCloseResource1" Text="Close" />
</asp:Panel>

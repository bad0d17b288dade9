<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowCorrespondence" MasterPageFile="~/App_Master/Admin.master" Title="Correspondence" %>
<%@ Register TagPrefix="uc" TagName="VendorSelector" Src="~/Controls/VendorSelector.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="CorrespondenceHeading" runat="server" Text="Correspondence" /></h1>
<asp:Panel ID="PanelInternalLogin" runat="server"><uc:VendorSelector ID="VendorSelector1" runat="server" OnSelectionChanged="VendorSelector1_SelectionChanged" /></asp:Panel>
<asp:Panel ID="PanelCorrespondenceList" runat="server" DefaultButton="LinkButtonApplySearch">
    <asp:Label ID="LabelSearch" runat="server" AssociatedControlID="TextBoxSearchFilter" Text="Search" />
    <asp:TextBox ID="TextBoxSearchFilter" runat="server" />
    <asp:LinkButton ID="LinkButtonApplySearch" runat="server" OnClick="LinkButtonApplySearch_Click" CausesValidation="false" Text="Apply" />
    <asp:LinkButton ID="LinkButtonClearSearch" runat="server" OnClick="LinkButtonClearSearch_Click" CausesValidation="false" Text="Clear" />
    <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="20" AutoGenerateColumns="false" OnDataBinding="RadGrid1_DataBinding" OnPageIndexChanged="RadGrid1_PageIndexChanged">
        <MasterTableView>
            <Columns>
                <telerik:GridBoundColumn DataField="UpdateTimeString" HeaderText="Date" />
                <telerik:GridBoundColumn DataField="Sender" HeaderText="From" />
                <telerik:GridBoundColumn DataField="Receiver" HeaderText="To" />
                <telerik:GridBoundColumn DataField="Heading" HeaderText="Heading" />
                <telerik:GridBoundColumn DataField="Subject" HeaderText="Subject" />
                <telerik:GridBoundColumn DataField="RawText" HeaderText="Text" />
                <telerik:GridBoundColumn DataField="AttachmentText" HeaderText="Attachments" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Panel>
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
<asp:Button ID="Button1" runat="server" OnClick="Button1_Click" CausesValidation="false" style="display:none" />
<asp:HiddenField ID="hdSelectedVendorID" runat="server" Value="0" />
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["ProjectID"]) %>">Back to the tender</a></p>
</asp:Content>

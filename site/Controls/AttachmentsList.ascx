<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.AttachmentsList" %>
<%@ Register TagPrefix="uc" TagName="VendorSelector" Src="~/Controls/VendorSelector.ascx" %>
<%@ Register TagPrefix="uc" TagName="FileUploader" Src="~/Controls/FileUploader.ascx" %>
<%-- Attachments of a tender: those on headings (RadGrid1) and those of the tender itself (RadGrid2, Cells[2] = attachment ID).
     The client actions post ButtonAction with hdButtonAction = "COMMAND|id[|value]". --%>
<script type="text/javascript">
    function AttachmentAction(value) {
        document.getElementById('<%= hdButtonAction.ClientID %>').value = value;
        __doPostBack('<%= ButtonAction.UniqueID %>', '');
    }
    function AttachmentDeleting(question, id) { if (confirm(question)) AttachmentAction('ATTACHMENTDELETING|' + id); return false; }
    function AttachmentCommentEdit(id) { document.getElementById('<%= AttachmentSelectedID.ClientID %>').value = id; AttachmentAction('ATTACHMENTCOMMENTCLICKED|' + id); return false; }
    EventManager.AddListener('OnSelectedVendorChange', function (vendorId) {
        document.getElementById('<%= hdSelectedVendorID.ClientID %>').value = vendorId;
        __doPostBack('<%= Button1.UniqueID %>', '');
        window.__doPostBack = function () { };
    });
    function ckSentToCustomerClicked(id, boxId) { AttachmentAction('SENTTOCUSTOMER|' + id + '|' + document.getElementById(boxId).checked); return true; }
</script>
<asp:Panel ID="PanelMain" runat="server">
<asp:Panel ID="PanelInternalLogin" runat="server"><uc:VendorSelector ID="VendorSelector1" runat="server" /></asp:Panel>
<asp:Panel ID="PanelAttachmentsList" runat="server">
<table id="TableAttachmentsList" runat="server" class="Form">
<tr id="Tr1" runat="server"><td id="Td1" runat="server"><h3><asp:Label ID="LabelDocumentAttachments" runat="server" Text="Attachments of the documents" /></h3></td></tr>
<tr id="Tr2" runat="server"><td id="Td2" runat="server">
    <telerik:RadGrid ID="RadGrid1" runat="server" AllowSorting="true" AutoGenerateColumns="false" OnSortCommand="Radgrid1_SortCommand" OnItemDataBound="Radgrid1_ItemDataBound">
        <MasterTableView>
            <Columns>
                <telerik:GridTemplateColumn HeaderText="Attachment" SortExpression="AttachmentName"><ItemTemplate><asp:HyperLink ID="HyperLink1" runat="server" Target="_blank" /> <asp:Image ID="ImageEmail" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn HeaderText="Heading"><ItemTemplate><asp:HyperLink ID="lblHeadingName" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid></td></tr>
<tr id="Tr4" runat="server"><td id="Td3" runat="server"></td></tr>
<tr id="RowProjectAttachmentGridHeading" runat="server"><td id="Td4" runat="server"><h3><asp:Label ID="LabelProjectAttachments" runat="server" Text="Attachments of the tender" /></h3></td></tr>
<tr id="RowProjectAttachmentGrid" runat="server"><td id="Td5" runat="server">
    <telerik:RadGrid ID="RadGrid2" runat="server" AllowSorting="true" AutoGenerateColumns="false" OnSortCommand="RadGrid2_SortCommand" OnItemDataBound="RadGrid2_ItemDataBound"
        OnDeleteCommand="RadGrid2_DeleteCommand" OnItemCommand="RadGrid2_ItemCommand" OnNeedDataSource="RadGrid2_NeedDataSource">
        <MasterTableView DataKeyNames="ID">
            <Columns>
                <telerik:GridBoundColumn DataField="ID" HeaderText="ID" Display="false" />
                <telerik:GridTemplateColumn HeaderText="Attachment" SortExpression="Name"><ItemTemplate><asp:HyperLink ID="HyperLink1" runat="server" Target="_blank" /></ItemTemplate></telerik:GridTemplateColumn>
                <telerik:GridBoundColumn DataField="Comment" HeaderText="Comment" />
                <telerik:GridTemplateColumn UniqueName="TemplateColumn1" HeaderText="Sent to the customer"><ItemTemplate><asp:CheckBox ID="ckSentCustomer" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
                <telerik:GridTemplateColumn UniqueName="TemplateColumnAction"><ItemTemplate>
                    <asp:LinkButton ID="btnEdit" runat="server" Text="Comment" CausesValidation="false" />
                    <asp:ImageButton ID="ImageButtonEdit" runat="server" AlternateText="Edit" CausesValidation="false" />
                    <asp:ImageButton ID="ImageButtonDelete" runat="server" AlternateText="Delete" CausesValidation="false" /></ItemTemplate></telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid></td></tr>
<tr id="Tr5" runat="server"><td id="Td6" runat="server">
    <asp:Panel ID="PanelAttachmentComment" runat="server">
        <asp:Label ID="Label1" runat="server" AssociatedControlID="txtComment" Text="Comment" />
        <asp:TextBox ID="txtComment" runat="server" TextMode="MultiLine" Rows="3" Columns="50" />
        <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Save" OnClick="btnUpdate_Click" CausesValidation="false" />
        <asp:ImageButton ID="btnClose" runat="server" AlternateText="Close" OnClick="btnClose_Click" CausesValidation="false" />
    </asp:Panel></td></tr>
<tr id="RowUploadAttachments" runat="server"><td id="Td7" runat="server"><h3><asp:Label ID="LabelUploadAttachments" runat="server" Text="Upload" /></h3></td></tr>
<tr id="RowUpload" runat="server"><td id="Td8" runat="server"><uc:FileUploader ID="FileUploader1" runat="server" /></td></tr>
</table>
</asp:Panel>
</asp:Panel>
<input type="hidden" id="hdProjectID" runat="server" value="0" />
<input type="hidden" id="hdJobID" runat="server" value="0" />
<input type="hidden" id="hdSelectedVendorID" runat="server" value="0" />
<input type="hidden" id="hdSelectedValue" runat="server" value="0" />
<input type="hidden" id="SortField" runat="server" />
<input type="hidden" id="SortOrder" runat="server" />
<input type="hidden" id="AttachmentSelectedID" runat="server" value="0" />
<asp:Button ID="Button1" runat="server" OnClick="Button1_Click" CausesValidation="false" style="display:none" />
<asp:Button ID="btnHidePanel" runat="server" OnClick="btnHidePanel_Click" CausesValidation="false" style="display:none" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" style="display:none" />
<input type="hidden" id="hdButtonAction" runat="server" />

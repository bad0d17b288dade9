<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.DocumentGrid" %>
<%-- The documents of a tender: open, edit (name, type, description), copy, reminder, delete, move; add through the command item. --%>
<telerik:RadCodeBlock ID="RadCodeBlockDocumentGrid" runat="server">
<script type="text/javascript">
    function ShowDocument(projectId, documentId) { window.location.href = 'ShowDocument.aspx?ProjectID=' + projectId + '&DocumentID=' + documentId; return false; }
    function ShowExecSummary(projectId, execSummaryId) { window.location.href = 'ShowExecSummaryTable.aspx?ProjectID=' + projectId + '&ExecSummaryID=' + execSummaryId; return false; }
    function ShowRecommendedSpares(projectId, documentId) { window.location.href = 'ShowRecommendedSpares.aspx?ProjectID=' + projectId + '&DocumentID=' + documentId; return false; }
    // the button's Copy command keeps the document for the tender page's "Paste document"
    function CopyDocument(key, projectId, documentId) { return true; }
    function ReminderUIOpen(documentId, userId) { radopen('ReminderUI.aspx?ModuleType=PAGE&ObjectType=Heading&ObjectID=' + documentId + '&UserContextID=' + userId, 'ReminderWindow'); return false; }
</script>
</telerik:RadCodeBlock>
<telerik:RadToolTipManager ID="RadToolTipManager1" runat="server" OnAjaxUpdate="OnAjaxUpdate" Position="BottomRight" RelativeTo="Element" />
<telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound"
    OnItemCommand="RadGrid1_ItemCommand" OnInsertCommand="RadGrid1_InsertCommand" OnUpdateCommand="RadGrid1_UpdateCommand" OnDeleteCommand="RadGrid1_DeleteCommand" OnRowDrop="RadGrid1_RowDrop">
    <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID" CommandItemDisplay="Top" EditMode="InPlace">
        <CommandItemTemplate>
            <asp:LinkButton ID="InitInsertButton" runat="server" CommandName="InitInsert" Text="Add a document" CausesValidation="false" />
            <asp:Button ID="AddNewRecordButton" runat="server" CommandName="InitInsert" Text="+" CausesValidation="false" />
        </CommandItemTemplate>
        <Columns>
            <telerik:GridTemplateColumn HeaderText="Document">
                <ItemTemplate><asp:Image ID="imgPreview" runat="server" AlternateText="Preview" />
                    <asp:HyperLink ID="HyperLinkOpenDocument" runat="server" NavigateUrl="#" />
                    <asp:Image ID="ImageEmail" runat="server" /> <asp:Image ID="ImageIncomplete" runat="server" /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtDocName" runat="server" Text='<%# Eval("Name") %>' /> <asp:DropDownList ID="ddlDocType" runat="server" /></EditItemTemplate>
                <InsertItemTemplate><asp:TextBox ID="txtDocName" runat="server" /> <asp:DropDownList ID="ddlDocType" runat="server" /></InsertItemTemplate>
            </telerik:GridTemplateColumn>
            <telerik:GridTemplateColumn HeaderText="Description">
                <ItemTemplate><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Description"))) %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtDocDesc" runat="server" Text='<%# Eval("Description") %>' /></EditItemTemplate>
                <InsertItemTemplate><asp:TextBox ID="txtDocDesc" runat="server" /></InsertItemTemplate>
            </telerik:GridTemplateColumn>
            <telerik:GridTemplateColumn>
                <ItemTemplate>
                    <asp:ImageButton ID="ImageButtonEdit" runat="server" CommandName="Edit" AlternateText="Edit" CausesValidation="false" />
                    <asp:ImageButton ID="ImageButtonCopyDocument" runat="server" CommandName="Copy" AlternateText="Copy" CausesValidation="false" />
                    <asp:ImageButton ID="ImageButtonReminder" runat="server" AlternateText="Reminder" CausesValidation="false" />
                    <asp:ImageButton ID="ImageButtonDelete" runat="server" CommandName="Delete" AlternateText="Delete" CausesValidation="false" />
                </ItemTemplate>
                <EditItemTemplate><asp:LinkButton ID="LinkButtonUpdate" runat="server" CommandName="Update" Text="Save" CausesValidation="false" />
                    <asp:LinkButton ID="LinkButtonCancel" runat="server" CommandName="Cancel" Text="Cancel" CausesValidation="false" /></EditItemTemplate>
                <InsertItemTemplate><asp:LinkButton ID="LinkButtonInsert" runat="server" CommandName="PerformInsert" Text="Add" CausesValidation="false" />
                    <asp:LinkButton ID="LinkButtonCancel" runat="server" CommandName="Cancel" Text="Cancel" CausesValidation="false" /></InsertItemTemplate>
            </telerik:GridTemplateColumn>
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
<asp:HiddenField ID="hdProjectID" runat="server" />
<asp:HiddenField ID="hdLanguageID" runat="server" />

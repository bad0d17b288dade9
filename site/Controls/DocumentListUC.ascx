<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.DocumentList" %>
<%-- The documents of a tender as a list: view, edit, copy, reminder, delete; "Select" hands the document to the page (DocumentList_Select). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
var <%= ClientID %> = {
    ShowDocument: function (projectId, documentId) { window.location.href = 'ShowDocument.aspx?ProjectID=' + projectId + '&DocumentID=' + documentId; return false; },
    ShowExecSummary: function (projectId, execSummaryId) { window.location.href = 'ShowExecSummaryTable.aspx?ProjectID=' + projectId + '&ExecSummaryID=' + execSummaryId; return false; },
    EditDocument: function (key, projectId, documentId) { window.location.href = 'EditDocument.aspx?Key=' + key + '&Action=edit&ProjectID=' + projectId + '&DocumentID=' + documentId; return false; },
    CopyDocument: function (key, projectId, documentId) { window.location.href = 'EditDocument.aspx?Key=' + key + '&Action=copy&ProjectID=' + projectId + '&DocumentID=' + documentId; return false; },
    ReminderUIOpen: function (documentId, userId) { radopen('ReminderUI.aspx?ModuleType=PAGE&ObjectType=Heading&ObjectID=' + documentId + '&UserContextID=' + userId, 'ReminderWindow'); return false; }
};
</script>
</telerik:RadCodeBlock>
<telerik:RadGrid ID="RadGridDocumentList" runat="server" AutoGenerateColumns="false" OnItemDataBound="RadGridDocumentList_ItemDataBound" OnDeleteCommand="RadGridDocumentList_DeleteCommand">
    <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID">
        <Columns>
            <telerik:GridTemplateColumn HeaderText="Document">
                <ItemTemplate><a href="#" onclick="return DocumentList_Select('<%# ClientID %>', <%# Eval("ID") %>);"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a>
                    <asp:Image ID="ImageEmail" runat="server" /> <asp:Image ID="ImageIncomplete" runat="server" /></ItemTemplate>
            </telerik:GridTemplateColumn>
            <telerik:GridBoundColumn DataField="ID" HeaderText="ID" />
            <telerik:GridTemplateColumn HeaderText="">
                <ItemTemplate><asp:ImageButton ID="ImageButtonView" runat="server" AlternateText="View" />
                    <asp:ImageButton ID="ImageButtonEdit" runat="server" AlternateText="Edit" />
                    <asp:ImageButton ID="ImageButtonCopyDocument" runat="server" AlternateText="Copy" />
                    <asp:ImageButton ID="ImageButtonReminder" runat="server" AlternateText="Reminder" />
                    <asp:ImageButton ID="ImageButtonDelete" runat="server" AlternateText="Delete" CommandName="Delete" /></ItemTemplate>
            </telerik:GridTemplateColumn>
            <telerik:GridBoundColumn DataField="UpdateTime" HeaderText="Last update" DataFormatString="{0:dd MMM yyyy}" />
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
<asp:Label ID="LabelNoAccess" runat="server" Text="You have no access to the documents of this tender." />
<input type="hidden" id="Validate" runat="server" value="False" />

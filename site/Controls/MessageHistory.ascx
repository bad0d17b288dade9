<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.MessageHistory" %>
<%@ Register TagPrefix="ucf" TagName="HelpControl" Src="~/Controls/HelpControl.ascx" %>
<%-- The correspondence of a heading (or inspection) with its attachments; ticking "done" marks a message as acted on. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
var MessageHistory = {
    OnCorrespondenceActionChecked: function (id) {
        document.getElementById('<%= hdButtonAction.ClientID %>').value = id;
        __doPostBack('<%= ButtonAction.UniqueID %>', '');
    }
};
</script>
</telerik:RadCodeBlock>
<asp:Panel ID="Panel1" runat="server">
<h3>Correspondence <ucf:HelpControl ID="HelpControl1" runat="server" /></h3>
<telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="10" AutoGenerateColumns="false" OnItemDataBound="RadGrid1_ItemDataBound" OnPageIndexChanged="RadGrid1_PageIndexChanged">
    <MasterTableView DataKeyNames="ID">
        <Columns>
            <telerik:GridTemplateColumn HeaderText="Message"><ItemTemplate>
                <div class='<%# SetMsgStyle(((BeldeRen.Correspondence)Container.DataItem).isInternal ? 1 : 2) %>'>
                <b><%# Eval("Subject") %></b> &middot; <%# Eval("Sender") %> &rarr; <%# Eval("Receiver") %> &middot; <%# Eval("UpdateTimeString") %><br />
                <%# Eval("Text") %>
                <asp:Repeater ID="rptAttachment" runat="server" OnItemDataBound="rptAttachment_ItemDataBound"><ItemTemplate><br /><asp:HyperLink ID="lblAttachment" runat="server" Target="_blank" /></ItemTemplate></asp:Repeater>
                </div>
            </ItemTemplate></telerik:GridTemplateColumn>
            <telerik:GridTemplateColumn HeaderText="Done"><ItemTemplate><asp:CheckBox ID="ckDone" runat="server" Checked='<%# Convert.ToInt32(Eval("Done")) != 0 %>' /></ItemTemplate></telerik:GridTemplateColumn>
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
</asp:Panel>
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="hdHeadingID" runat="server" />
<input type="hidden" id="hdUserID" runat="server" />
<input type="hidden" id="hdUnitID" runat="server" />
<input type="hidden" id="hdWorkingMode" runat="server" />
<input type="hidden" id="hdReadOnly" runat="server" />
<input type="hidden" id="hdInspectionID" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="Hidden1" runat="server" />
<asp:Button ID="ButtonAction" runat="server" style="display:none" OnClick="ButtonAction_Click" />

<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ProjectVendorSummary" %>
<%-- A vendor's tenders (rows built by the code); SortTable(field) posts ButtonAction with the sort field. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function SortTable(field) {
        document.getElementById('<%= hdButtonAction.ClientID %>').value = field + '|';
        __doPostBack('<%= ButtonAction.UniqueID %>', '');
        return false;
    }
</script>
</telerik:RadCodeBlock>
<asp:Table ID="Table1" runat="server" CssClass="Grid" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" style="display:none" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:HiddenField ID="hdOrder" runat="server" />
<asp:HiddenField ID="hdFieldSort" runat="server" />

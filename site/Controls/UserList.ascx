<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.UserList" %>
<%-- The users of a business unit: search, page size, sort, and per user a detail area to expand. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function ShowDetail(tbId, imgId) {
        var tb = document.getElementById(tbId); if (!tb) return false;
        tb.style.display = tb.style.display == 'none' ? '' : 'none';
        return false;
    }
    function ShowUserLog(userId, unitId) {
        var url = 'UserLog.aspx?UserID=' + userId + '&UnitID=' + unitId;
        if (window.radopen) radopen(url, 'UserLog'); else window.open(url);
        return false;
    }
</script>
</telerik:RadCodeBlock>
<asp:HiddenField ID="hdPageIndex" runat="server" Value="0" />
<asp:HiddenField ID="hdUnitID" runat="server" />
<asp:Panel ID="PanelUserSearch" runat="server">
  <asp:Panel ID="PanelSimpleSearch" runat="server">
    <asp:Label ID="LabelTenderSearch" runat="server" Text="Search" />
    <asp:TextBox ID="TextBoxSearch" runat="server" />
    <asp:LinkButton ID="btnSearch" runat="server" OnClick="btnSearch_Click" Text="Search" />
  </asp:Panel>
  <asp:Panel ID="PanelAdvancedSearch" runat="server" />
  <p><asp:LinkButton ID="btnUsersLog" runat="server" Text="User log of this unit" />
     <asp:Label ID="LabelDisplayCount" runat="server" />
     <asp:Label ID="LabelPageSize" runat="server" Text="Per page" />
     <asp:DropDownList ID="dlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dlPageSize_SelectedIndexChanged">
       <asp:ListItem Value="10" /><asp:ListItem Value="25" Selected="True" /><asp:ListItem Value="50" />
     </asp:DropDownList>
     <asp:Label ID="LabelSort" runat="server" Text="Sort by" />
     <asp:DropDownList ID="dlSortBy" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dlSortBy_SelectedIndexChanged" />
     <asp:LinkButton ID="btnExpand" runat="server" OnClick="btnExpand_Click" Text="Expand all" />
     <asp:LinkButton ID="btnCollapse" runat="server" OnClick="btnCollapse_Click" Text="Collapse all" /></p>
  <asp:GridView ID="GridViewUserResults" runat="server" AutoGenerateColumns="false" AllowPaging="true" ShowHeader="false" GridLines="None"
      OnRowDataBound="GridViewTenderResults_RowDataBound" OnPageIndexChanging="GridViewUserResults_PageIndexChanging">
    <Columns>
      <asp:TemplateField><ItemTemplate>
        <asp:ImageButton ID="imgExpand" runat="server" />
        <asp:LinkButton ID="btnUserName" runat="server" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %>' />
        <table id="tbDetail" runat="server" class="Form">
          <tr><td>Login</td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Login"))) %></td></tr>
          <tr><td>E-mail</td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Email"))) %></td></tr>
          <tr><td>Unit</td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Unit"))) %></td></tr>
          <tr><td></td><td><a href="#" onclick="return ShowUserLog(<%# Eval("User_ID") %>, 0);">User log</a></td></tr>
        </table>
      </ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
</asp:Panel>

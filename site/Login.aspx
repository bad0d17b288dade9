<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.Login" MasterPageFile="~/App_Master/Admin.master" Title="Login" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<script type="text/javascript">
    // After a successful login the control raises OnLogin (or OnPasswordExpired); the user goes on to his start page.
    EventManager.AddListener('OnLogin', function (id) { location.href = 'MyNormeLin.aspx'; });
    EventManager.AddListener('OnPasswordExpired', function (id) { location.href = 'UserProfile.aspx?UserID=' + id; });
</script>
<uc:Login ID="Login1" runat="server" />
</asp:Content>

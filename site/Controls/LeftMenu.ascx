<%@ Control Language="C#" AutoEventWireup="true" Inherits="NormeLin.Controls.LeftMenu" %>
<%-- The left menu; its items come from App_Data/LeftMenu.xml. --%>
<div class="LeftMenu">
<asp:PlaceHolder ID="PlaceHolderLeftMenu" runat="server" />
</div>

<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.Info" MasterPageFile="~/App_Master/Admin.master" Title="Info" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelInfoHeading" runat="server" meta:resourcekey="LabelInfoHeadingResource1" Text="About elreNo" /></h1>
<p><asp:Label ID="LabelInfoText" runat="server" meta:resourcekey="LabelInfoTextResource1" Text="elreNo: tendering and procurement. The version of the program and its database is shown at the foot of every page." /></p>
</asp:Content>

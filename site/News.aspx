<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.News" MasterPageFile="~/App_Master/Admin.master" Title="News" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelNewsHeading" runat="server" meta:resourcekey="LabelNewsHeadingResource1" Text="News" /></h1>
<asp:Panel ID="PanelAdministrativeTasks" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelAdministrativeTaskHeading" runat="server" meta:resourcekey="LabelAdministrativeTaskHeadingResource1" Text="Administrative tasks" /></h3>
  <p><asp:Label ID="LabelAdminTasksInfo" runat="server" meta:resourcekey="LabelAdminTasksInfoResource1" Text="Tasks waiting for you as administrator:" /></p>
  <ul><li><asp:HyperLink ID="HyperLinkEditProfile" runat="server" NavigateUrl="~/UserProfile.aspx" meta:resourcekey="HyperLinkEditProfileResource1" Text="Complete your profile" /></li>
  <li><asp:HyperLink ID="HyperLinkConfigureSettings" runat="server" NavigateUrl="~/ShowCompanySetting.aspx" meta:resourcekey="HyperLinkConfigureSettingsResource1" Text="Configure the company settings" /></li></ul>
</asp:Panel>
<asp:Panel ID="PanelUpdateAvailable" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelUpdateAvailableHeading" runat="server" meta:resourcekey="LabelUpdateAvailableHeadingResource1" Text="Update available" /></h3>
  <p><asp:Label ID="LabelUpdateInfo" runat="server" meta:resourcekey="LabelUpdateInfoResource1" Text="A newer version of elreNo is available." /></p>
  <p><asp:Label ID="LabelUpgradeHeading" runat="server" meta:resourcekey="LabelUpgradeHeadingResource1" Text="Upgrade" /> </p>
  <table class="Form"><tr><td><asp:Label ID="LabelVersionHeading" runat="server" meta:resourcekey="LabelVersionHeadingResource1" Text="Version" /></td><td><asp:Label ID="LabelVersion" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelReleaseDateHeading" runat="server" meta:resourcekey="LabelReleaseDateHeadingResource1" Text="Release date" /></td><td><asp:Label ID="LabelReleaseDate" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelDescriptionHeading" runat="server" meta:resourcekey="LabelDescriptionHeadingResource1" Text="Description" /></td><td><asp:Label ID="LabelDescription" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelDownloadURLHeading" runat="server" meta:resourcekey="LabelDownloadURLHeadingResource1" Text="Download" /></td><td><asp:HyperLink ID="HyperLinkDownloadURL" runat="server" Target="_blank" Text="Download" /></td></tr></table>
</asp:Panel>
<asp:Panel ID="PanelGeneralNews" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelGeneralNewsHeading" runat="server" meta:resourcekey="LabelGeneralNewsHeadingResource1" Text="News" /></h3>
  <asp:Label ID="LabelMarketingNews" runat="server" />
  <asp:Label ID="LabelGeneralNews" runat="server" />
</asp:Panel>
</asp:Content>

<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.MyNormeLin" MasterPageFile="~/App_Master/Admin.master" Title="My elreNo" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelMyNormeLinsHeading" runat="server" meta:resourcekey="LabelMyNormeLinsHeadingResource1" Text="My elreNo" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<p><asp:Label ID="LabelWelcomeMessage" runat="server" /> <uc:HelpControl ID="HelpControl2" runat="server" /></p>
<asp:Panel ID="PanelTWSetupWiz" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelTWSetupWizHeading" runat="server" meta:resourcekey="LabelTWSetupWizHeadingResource1" Text="Setup wizard" /></h3>
  <asp:HyperLink ID="HyperLinkSetupWizard" runat="server" NavigateUrl="~/SetupWizard.aspx" meta:resourcekey="HyperLinkSetupWizardResource1" Text="Open the setup wizard" />
</asp:Panel>
<asp:Panel ID="PanelAdministrativeTasks" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelAdministrativeTaskHeading" runat="server" meta:resourcekey="LabelAdministrativeTaskHeadingResource1" Text="Administrative tasks" /></h3>
  <p><asp:Label ID="LabelAdminTasksInfo" runat="server" meta:resourcekey="LabelAdminTasksInfoResource1" Text="Tasks waiting for you as administrator:" /></p>
  <ul><li><asp:HyperLink ID="HyperLinkEditProfile" runat="server" NavigateUrl="~/UserProfile.aspx" meta:resourcekey="HyperLinkEditProfileResource1" Text="Complete your profile" /></li>
  <li><asp:HyperLink ID="HyperLinkConfigureSettings" runat="server" NavigateUrl="~/ShowCompanySetting.aspx" meta:resourcekey="HyperLinkConfigureSettingsResource1" Text="Configure the company settings" /></li></ul>
</asp:Panel>
<asp:Panel ID="PanelProjectApprovals" runat="server" CssClass="Box">
  <h2><asp:Label ID="LabelProjectApprovalsHeading" runat="server" meta:resourcekey="LabelProjectApprovalsHeadingResource1" Text="Tender approvals" /></h2>
  <p><asp:Label ID="LabelProjectApprovalsInfo" runat="server" meta:resourcekey="LabelProjectApprovalsInfoResource1" Text="Tenders waiting for your approval:" /></p>
<asp:Panel ID="PanelTeamApproval" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelTeamApprovalHeading" runat="server" meta:resourcekey="LabelTeamApprovalHeadingResource1" Text="Publication approval (project team)" /></h3>
  <asp:Repeater ID="RepeaterTeamApproval" runat="server"><HeaderTemplate><ul></HeaderTemplate><ItemTemplate><li><a href="ShowApproval.aspx?ProjectID=<%# Eval("ID") %>&amp;ApprovalType=<%# (int)BeldeRen.ApprovalType.TeamApproval %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></li></ItemTemplate><FooterTemplate></ul></FooterTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="PanelPurchasingApproval" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelPurchasingApprovalHeading" runat="server" meta:resourcekey="LabelPurchasingApprovalHeadingResource1" Text="Publication approval (purchasing)" /></h3>
  <asp:Repeater ID="RepeaterPurchasingApproval" runat="server"><HeaderTemplate><ul></HeaderTemplate><ItemTemplate><li><a href="ShowApproval.aspx?ProjectID=<%# Eval("ID") %>&amp;ApprovalType=<%# (int)BeldeRen.ApprovalType.PurchasingApproval %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></li></ItemTemplate><FooterTemplate></ul></FooterTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="PanelAFEApproval" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelAFEApprovalHeading" runat="server" meta:resourcekey="LabelAFEApprovalHeadingResource1" Text="AFE approval" /></h3>
  <asp:Repeater ID="RepeaterAFEApproval" runat="server"><HeaderTemplate><ul></HeaderTemplate><ItemTemplate><li><a href="ShowApproval.aspx?ProjectID=<%# Eval("ID") %>&amp;ApprovalType=<%# (int)BeldeRen.ApprovalType.AFEAFPApproval %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></li></ItemTemplate><FooterTemplate></ul></FooterTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="PanelBidOpeningApproval" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelBidOpeningApprovalHeading" runat="server" meta:resourcekey="LabelBidOpeningApprovalHeadingResource1" Text="Bid opening approval" /></h3>
  <asp:Repeater ID="RepeaterBidOpeningApproval" runat="server"><HeaderTemplate><ul></HeaderTemplate><ItemTemplate><li><a href="ShowApproval.aspx?ProjectID=<%# Eval("ID") %>&amp;ApprovalType=<%# (int)BeldeRen.ApprovalType.BidOpeningApproval %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></li></ItemTemplate><FooterTemplate></ul></FooterTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="PanelWinningBidApproval" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelWinningBidApprovalHeading" runat="server" meta:resourcekey="LabelWinningBidApprovalHeadingResource1" Text="Award approval" /></h3>
  <asp:Repeater ID="RepeaterWinningBidApproval" runat="server"><HeaderTemplate><ul></HeaderTemplate><ItemTemplate><li><a href="ShowApproval.aspx?ProjectID=<%# Eval("ID") %>&amp;ApprovalType=<%# (int)BeldeRen.ApprovalType.AwardApproval %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></li></ItemTemplate><FooterTemplate></ul></FooterTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="PanelSupplementaryAFEApproval" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelSupplementaryAFEApprovalHeading" runat="server" meta:resourcekey="LabelSupplementaryAFEApprovalHeadingResource1" Text="Supplementary AFE approval" /></h3>
  <asp:Repeater ID="RepeaterSupplementaryAFEApproval" runat="server"><HeaderTemplate><ul></HeaderTemplate><ItemTemplate><li><a href="ShowApproval.aspx?ProjectID=<%# Eval("ID") %>&amp;ApprovalType=<%# (int)BeldeRen.ApprovalType.AFESupplementaryApproval %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></li></ItemTemplate><FooterTemplate></ul></FooterTemplate></asp:Repeater>
</asp:Panel>
</asp:Panel>
<asp:Panel ID="PanelLibraryApprovals" runat="server" CssClass="Box">
  <h2><asp:Label ID="LabelLibraryApprovalsHeading" runat="server" meta:resourcekey="LabelLibraryApprovalsHeadingResource1" Text="Library approvals" /></h2>
  <p><asp:Label ID="LabelLibraryApprovalsInfo" runat="server" meta:resourcekey="LabelLibraryApprovalsInfoResource1" Text="Library items waiting for your approval:" /></p>
<asp:Panel ID="PanelParagraphApproval" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelParagraphApprovalHeading" runat="server" meta:resourcekey="LabelParagraphApprovalHeadingResource1" Text="Paragraph approvals" /></h3> <asp:HyperLink runat="server" NavigateUrl="~/paragraphlibrary.aspx" Text="Library" /> <asp:Label ID="lbl1" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelParagraphDetailApprovals" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelParagraphDetailApprovalsHeading" runat="server" meta:resourcekey="LabelParagraphDetailApprovalsHeadingResource1" Text="Paragraph detail approvals" /></h3> <asp:Label ID="Label1" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelScheduledLibraryReviews" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelScheduledLibraryReviews" runat="server" meta:resourcekey="LabelScheduledLibraryReviewsResource1" Text="Scheduled library reviews" /></h3> <asp:Label ID="Label2" runat="server" />
</asp:Panel>
</asp:Panel>
<asp:Panel ID="PanelVendorTasks" runat="server" CssClass="Box">
  <h2><asp:Label ID="LabelVendorTaskOverview" runat="server" meta:resourcekey="LabelVendorTaskOverviewResource1" Text="Your tasks" /></h2>
  <p><asp:Label ID="LabelVendorTaskInfo" runat="server" meta:resourcekey="LabelVendorTaskInfoResource1" Text="Tenders that need something from you:" /></p>
<asp:Panel ID="PanelIncompleteResponses" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelIncompleteResponses" runat="server" meta:resourcekey="LabelIncompleteResponsesResource1" Text="Incomplete responses" /></h3>
  <asp:Repeater ID="RepeaterIncompleteResponses" runat="server"><HeaderTemplate><ul></HeaderTemplate><ItemTemplate><li><a href="ShowProject.aspx?ProjectID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></li></ItemTemplate><FooterTemplate></ul></FooterTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="PanelBidSubmissionRequired" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelBidSubmissionRequired" runat="server" meta:resourcekey="LabelBidSubmissionRequiredResource1" Text="Bid submission required" /></h3>
  <asp:Repeater ID="RepeaterBidSubmissionRequired" runat="server"><HeaderTemplate><ul></HeaderTemplate><ItemTemplate><li><a href="ShowProject.aspx?ProjectID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></li></ItemTemplate><FooterTemplate></ul></FooterTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="PanelAwaitingResponse" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelAwaitingResponse" runat="server" meta:resourcekey="LabelAwaitingResponseResource1" Text="Awaiting your response" /></h3>
  <asp:Repeater ID="RepeaterAwaitingResponse" runat="server"><HeaderTemplate><ul></HeaderTemplate><ItemTemplate><li><a href="ShowProject.aspx?ProjectID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></li></ItemTemplate><FooterTemplate></ul></FooterTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="PanelCorrespondence" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelCorrespondence" runat="server" meta:resourcekey="LabelCorrespondenceResource1" Text="Correspondence" /></h3>
  <asp:Repeater ID="RepeaterCorrespondence" runat="server"><HeaderTemplate><ul></HeaderTemplate><ItemTemplate><li><a href="ShowCorrespondence.aspx?ProjectID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></li></ItemTemplate><FooterTemplate></ul></FooterTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="PanelOpenInspectionsVendor" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelOpenInspectionsVendor" runat="server" meta:resourcekey="LabelOpenInspectionsVendorResource1" Text="Open inspections" /></h3>
  <asp:Repeater ID="RepeaterOpenInspectionsVendor" runat="server"><HeaderTemplate><ul></HeaderTemplate><ItemTemplate><li><a href="InspectionManager.aspx?ProjectID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></li></ItemTemplate><FooterTemplate></ul></FooterTemplate></asp:Repeater>
</asp:Panel>
</asp:Panel>
<asp:Panel ID="PanelInternalTasks" runat="server" CssClass="Box">
  <h2><asp:Label ID="LabelInternalTaskOverview" runat="server" meta:resourcekey="LabelInternalTaskOverviewResource1" Text="Your tasks" /></h2>
  <p><asp:Label ID="LabelInternalTaskInfo" runat="server" meta:resourcekey="LabelInternalTaskInfoResource1" Text="Tenders that need something from you:" /></p>
<asp:Panel ID="PanelAwaitingResponseInternal" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelAwaitingResponseInternal" runat="server" meta:resourcekey="LabelAwaitingResponseInternalResource1" Text="Awaiting your response" /></h3>
  <asp:Repeater ID="RepeaterAwaitingResponseInternal" runat="server"><HeaderTemplate><ul></HeaderTemplate><ItemTemplate><li><a href="ShowProject.aspx?ProjectID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></li></ItemTemplate><FooterTemplate></ul></FooterTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="PanelCorrespondenceInternal" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelCorrespondenceInternal" runat="server" meta:resourcekey="LabelCorrespondenceInternalResource1" Text="Correspondence" /></h3>
  <asp:Repeater ID="RepeaterCorrespondenceInternal" runat="server"><HeaderTemplate><ul></HeaderTemplate><ItemTemplate><li><a href="ShowCorrespondence.aspx?ProjectID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></li></ItemTemplate><FooterTemplate></ul></FooterTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="PanelOpenInspections" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelOpenInspections" runat="server" meta:resourcekey="LabelOpenInspectionsResource1" Text="Open inspections" /></h3>
  <asp:Repeater ID="RepeaterOpenInspections" runat="server"><HeaderTemplate><ul></HeaderTemplate><ItemTemplate><li><a href="InspectionManager.aspx?ProjectID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></li></ItemTemplate><FooterTemplate></ul></FooterTemplate></asp:Repeater>
</asp:Panel>
</asp:Panel>
<asp:Panel ID="PanelNews" runat="server" CssClass="Box">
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
</asp:Panel>
</asp:Content>

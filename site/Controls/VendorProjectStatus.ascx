<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.VendorProjectStatus" %>
<%@ Register TagPrefix="uc" TagName="HelpControl" Src="~/Controls/HelpControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VendorSubProjectsStatus" Src="~/Controls/VendorSubProjectsStatus.ascx" %>
<%-- A vendor's submission of its bid (or no bid), confirmed with the password. --%>
<asp:Panel ID="PanelSubmission" runat="server">
  <uc:HelpControl ID="HelpControl1" runat="server" />
  <uc:VendorSubProjectsStatus ID="VendorSubProjectsStatus1" runat="server" />
  <asp:Label ID="lblSubmittedDate" runat="server" Text="" />
  <asp:Label ID="lblProjSubmitDate" runat="server" Text="" />
  <asp:Label ID="lblProjStartingDate" runat="server" Text="" />
  <asp:Label ID="lblProjClosingDate" runat="server" Text="" />
  <asp:LinkButton ID="btnSubmitTender" runat="server" CausesValidation="false" OnClick="btnSubmitTender_Click" Text="Submit tender" />
  <asp:LinkButton ID="btnSubmitNoBid" runat="server" CausesValidation="false" OnClick="btnSubmitNoBid_Click" Text="Submit no bid" />
</asp:Panel>
<asp:Panel ID="PanelApprove" runat="server">
  <asp:Label ID="Label2" runat="server" Text="" />
  <asp:Label ID="Label1" runat="server" Text="" />
  <asp:Label ID="Label4" runat="server" Text="" />
  <asp:TextBox ID="txtBPassword" runat="server" TextMode="Password" />
  <asp:LinkButton ID="btnApprove" runat="server" CausesValidation="false" OnClick="btnApprove_Click" Text="Approve" />
  <asp:LinkButton ID="btnClose" runat="server" CausesValidation="false" OnClick="btnClose_Click" Text="Close" />
  <input type="hidden" id="hdUserID" runat="server" />
  <input type="hidden" id="hdProjectID" runat="server" />
  <input type="hidden" id="isBidding" runat="server" />
</asp:Panel>

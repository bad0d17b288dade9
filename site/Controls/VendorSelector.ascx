<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.VendorSelector" %>
<%-- Pick one vendor of the tender (dlVendor); a change raises SelectionChanged on the server and OnSelectedVendorChange on the client. --%>
<asp:Panel ID="PanelShowVendorSelection" runat="server">
  <asp:CheckBox ID="CheckBoxShowAll" runat="server" OnCheckedChanged="CheckBoxShowAll_CheckedChanged" AutoPostBack="true" Text="Show all vendors" />
  <asp:Label ID="lblSelectVendor" runat="server" Text="" />
  <asp:DropDownList ID="dlVendor" runat="server" OnDataBound="dlVendor_OnDataBound" AutoPostBack="true" OnSelectedIndexChanged="dlVendor_SelectedIndexChanged1" />
  <input type="hidden" id="hdProjectID" runat="server" value="0" />
  <input type="hidden" id="hdShowTPI" runat="server" value="false" />
  <input type="hidden" id="hdSelectedVendorID" runat="server" value="0" />
  <input type="hidden" id="hdValidationResult" runat="server" />
  <input type="hidden" id="hdIsCorrespondence" runat="server" value="false" />
  <input type="hidden" id="hdIsAttachment" runat="server" value="false" />
  <input type="hidden" id="hdDocumentID" runat="server" value="0" />
</asp:Panel>

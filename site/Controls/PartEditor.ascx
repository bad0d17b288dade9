<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.PartEditor" %>
<%-- The fields of one spare part (general and custom tabs): PartEditor.Show(id) (or the OnPartSelected event) opens a part;
     Save stores it and raises OnPartEdited. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
var PartEditor = {
    Action: function (a) { document.getElementById('<%= hdButtonAction.ClientID %>').value = a; __doPostBack('<%= ButtonAction.UniqueID %>', ''); },
    Show: function (partId) { PartEditor.Action('SHOW|' + partId); },
    Hide: function () { PartEditor.Action('HIDE|0'); }
};
EventManager.AddListener('OnPartSelected', PartEditor.Show);
</script>
</telerik:RadCodeBlock>
<asp:Panel ID="PanelEditorMain" runat="server">
<asp:Panel ID="PanelEditor" runat="server">
<p><asp:Label ID="Label2" runat="server" Text="Spare part" /></p>
<telerik:RadTabStrip ID="RadTabStrip2" runat="server" MultiPageID="RadMultiPage1" SelectedIndex="0">
  <Tabs><telerik:RadTab runat="server" Text="General" /><telerik:RadTab runat="server" Text="Custom fields" /></Tabs>
</telerik:RadTabStrip>
<telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
<telerik:RadPageView ID="PageViewGeneral" runat="server">
<table>
  <tr><td><asp:Label ID="Label4" runat="server" Text="Description" /></td><td><asp:TextBox ID="txtPartName" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label3" runat="server" Text="Part number" /></td><td><asp:TextBox ID="txtPartNumber" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label5" runat="server" Text="Part type" /></td><td><asp:DropDownList ID="drpPartType" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label13" runat="server" Text="Locations" /></td><td><asp:TextBox ID="txtPartLocations" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label6" runat="server" Text="Original manufacturer" /></td><td><asp:TextBox ID="txtOrigManuf" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label14" runat="server" Text="Original manufacturer's part no." /></td><td><asp:TextBox ID="txtOrigManNo" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label7" runat="server" Text="Manufacturer's part no." /></td><td><asp:TextBox ID="txtManPartNo" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label15" runat="server" Text="Piece mark on drawing" /></td><td><asp:TextBox ID="txtMarkDwg" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label8" runat="server" Text="Specification / size" /></td><td><asp:TextBox ID="txtSpecSize" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelCost" runat="server" Text="Cost" /></td><td><asp:Label ID="LabelCostSimbol" runat="server" /> <asp:TextBox ID="txtPartCost" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label9" runat="server" Text="Delivery period (weeks)" /></td><td><asp:TextBox ID="txtDeliveryPeriod" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label16" runat="server" Text="Unit" /></td><td><asp:DropDownList ID="drpQtyUnit" runat="server">
      <asp:ListItem Value="0" Text="-- Select a unit --" /><asp:ListItem Value="1" Text="Piece" /><asp:ListItem Value="2" Text="Set" /><asp:ListItem Value="3" Text="Metre" /><asp:ListItem Value="4" Text="Kilogram" /><asp:ListItem Value="5" Text="Litre" />
    </asp:DropDownList></td></tr>
  <tr><td><asp:Label ID="Label10" runat="server" Text="Quantity per crane" /></td><td><asp:TextBox ID="txtQtyCrane" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelQty" runat="server" Text="Total quantity" /></td><td><asp:TextBox ID="txtQtyTotal" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelReplacementCost" runat="server" Text="Replacement cost" /></td><td><asp:Label ID="LabelReplacementSymbol" runat="server" /> <asp:TextBox ID="txtReplaceCost" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label17" runat="server" Text="Recommended spare quantity" /></td><td><asp:TextBox ID="txtRecSpareQty" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label12" runat="server" Text="Replacement interval (months)" /></td><td><asp:TextBox ID="txtReplaceIntMonth" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label18" runat="server" Text="Replacements in the interval" /></td><td><asp:TextBox ID="txtReplaceIntQty" runat="server" /></td></tr>
</table>
<asp:LinkButton ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
</telerik:RadPageView>
<telerik:RadPageView ID="PageViewCustom" runat="server">
<p><asp:Label ID="Label1" runat="server" Text="Custom fields" /></p>
<table>
  <tr><td><asp:Label ID="Label19" runat="server" Text="Text 1" /></td><td><asp:TextBox ID="txtText1" runat="server" /></td><td><asp:Label ID="Label29" runat="server" Text="Number 1" /></td><td><asp:TextBox ID="txtNumber1" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label20" runat="server" Text="Text 2" /></td><td><asp:TextBox ID="txtText2" runat="server" /></td><td><asp:Label ID="Label30" runat="server" Text="Number 2" /></td><td><asp:TextBox ID="txtNumber2" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label21" runat="server" Text="Text 3" /></td><td><asp:TextBox ID="txtText3" runat="server" /></td><td><asp:Label ID="Label31" runat="server" Text="Number 3" /></td><td><asp:TextBox ID="txtNumber3" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label22" runat="server" Text="Text 4" /></td><td><asp:TextBox ID="txtText4" runat="server" /></td><td><asp:Label ID="Label32" runat="server" Text="Number 4" /></td><td><asp:TextBox ID="txtNumber4" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label23" runat="server" Text="Text 5" /></td><td><asp:TextBox ID="txtText5" runat="server" /></td><td><asp:Label ID="Label33" runat="server" Text="Number 5" /></td><td><asp:TextBox ID="txtNumber5" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label24" runat="server" Text="Text 6" /></td><td><asp:TextBox ID="txtText6" runat="server" /></td><td><asp:Label ID="Label34" runat="server" Text="Amount 1" /></td><td><asp:TextBox ID="TextCurrency1" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label25" runat="server" Text="Text 7" /></td><td><asp:TextBox ID="txtText7" runat="server" /></td><td><asp:Label ID="Label35" runat="server" Text="Amount 2" /></td><td><asp:TextBox ID="TextCurrency2" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label26" runat="server" Text="Text 8" /></td><td><asp:TextBox ID="txtText8" runat="server" /></td><td><asp:Label ID="Label36" runat="server" Text="Amount 3" /></td><td><asp:TextBox ID="TextCurrency3" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label27" runat="server" Text="Text 9" /></td><td><asp:TextBox ID="txtText9" runat="server" /></td><td><asp:Label ID="Label37" runat="server" Text="Amount 4" /></td><td><asp:TextBox ID="TextCurrency4" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label28" runat="server" Text="Text 10" /></td><td><asp:TextBox ID="txtText10" runat="server" /></td><td><asp:Label ID="Label38" runat="server" Text="Amount 5" /></td><td><asp:TextBox ID="TextCurrency5" runat="server" /></td></tr>
</table>
<asp:LinkButton ID="LinkButton1" runat="server" Text="Save" OnClick="btnSubmit_Click" />
</telerik:RadPageView>
</telerik:RadMultiPage>
</asp:Panel>
</asp:Panel>
<input type="hidden" id="hdWorkingMode" runat="server" />
<input type="hidden" id="hdPartID" runat="server" value="0" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />

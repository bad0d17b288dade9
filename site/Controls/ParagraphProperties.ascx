<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ParagraphProperties" %>
<telerik:RadNotification ID="ntfParagraph" runat="server"  />
<table id="Table3" runat="server"><tr><td></td></tr></table>
<asp:Label ID="Label1" runat="server"  />
<asp:Label ID="Label2" runat="server"  />
<asp:TextBox ID="txtParagraphName" runat="server"  />
<asp:Label ID="Label3" runat="server"  />
<asp:DropDownList ID="drpParagraphFrequency" runat="server"  />
<asp:Label ID="Label4" runat="server"  />
<asp:DropDownList ID="drpParagraphSpecialistUser" runat="server"  />
<asp:Label ID="Label5" runat="server"  />
<asp:DropDownList ID="drpParagraphStatus" runat="server"  />
<asp:Label ID="Label6" runat="server"  />
<asp:DropDownList ID="drpParagraphEditable" runat="server"  />
<table><tr id="RowPricingInfo" runat="server"><td></td></tr></table>
<asp:Label ID="LabelPricingInfo" runat="server"  />
<asp:DropDownList ID="DropDownListIsPricedItem" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListIsPricedItem_SelectedIndexChanged" />
<asp:Panel ID="PanelPricingInfo" runat="server"  />
<asp:Label ID="LabelCommodity" runat="server"  />
<asp:Label ID="LabelUnitPrice" runat="server"  />
<asp:Label ID="LabelUnits" runat="server"  />
<asp:Label ID="LabelUOM" runat="server"  />
<asp:Label ID="LabelExtendedPrice" runat="server"  />
<asp:DropDownList ID="ddlCommodity" runat="server"  />
<asp:TextBox ID="txtUnitPrice" runat="server"  />
<asp:TextBox ID="txtUnit" runat="server"  />
<asp:DropDownList ID="ddlUom" runat="server"  />
<asp:Label ID="lblExtPriceEdit" runat="server"  />
<asp:LinkButton ID="btnSaveParagraph" runat="server" Text="Save" OnClick="btnSaveParagraph_Click" />
<input type="hidden" id="hdValue" runat="server" value="0" />
<input type="hidden" id="hdPermission" runat="server" />
<input type="hidden" id="hdModuleType" runat="server" value="0" />

<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.HeadingUnitContentPrice" %>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"></telerik:RadCodeBlock>
<asp:Panel ID="PanelView" runat="server"  />
<asp:Label ID="lblParagraphDetailName" runat="server"  />
<table><tr><td id="ViewlblCommodity" runat="server"></td></tr></table>
<asp:Label ID="Label8" runat="server"  />
<asp:Label ID="Label1" runat="server"  />
<asp:Label ID="Label7" runat="server"  />
<asp:Label ID="Label4" runat="server"  />
<asp:Label ID="Label2" runat="server"  />
<table><tr><td id="ViewValCommodity" runat="server"></td></tr></table>
<asp:Label ID="lblCommodity" runat="server"  />
<asp:Label ID="lblUnitPrice" runat="server"  />
<asp:Label ID="lblUnit" runat="server"  />
<asp:Label ID="lblUom" runat="server"  />
<asp:Label ID="lblExtPrice" runat="server"  />
<asp:LinkButton ID="btnEdit" runat="server" Text="Edit" OnClick="btnEdit_Click" />
<asp:Panel ID="PanelEdit" runat="server"  />
<asp:TextBox ID="txtDetailName" runat="server"  />
<table><tr><td id="EditlblCommodity" runat="server"></td></tr></table>
<asp:Label ID="Label12" runat="server"  />
<asp:Label ID="Label5" runat="server"  />
<asp:Label ID="Label6" runat="server"  />
<asp:Label ID="Label11" runat="server"  />
<asp:Label ID="Label10" runat="server"  />
<table><tr><td id="EditValCommodity" runat="server"></td></tr></table>
<asp:DropDownList ID="ddlCommodity" runat="server"  />
<asp:TextBox ID="txtUnitPrice" runat="server"  />
<asp:TextBox ID="txtUnit" runat="server"  />
<asp:DropDownList ID="ddlUom" runat="server"  />
<asp:Label ID="lblExtPriceEdit" runat="server"  />
<asp:LinkButton ID="btnUpdate" runat="server" Text="Update"  />
<asp:LinkButton ID="btnClose" runat="server" Text="Close" OnClick="btnClose_Click" />
<asp:HiddenField ID="hdProjectID" runat="server" />
<input type="hidden" id="ParagraphID" runat="server" value="0" />

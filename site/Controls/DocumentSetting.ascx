<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.DocumentSetting" %>
<%@ Register TagPrefix="uc" TagName="HeadingProperties" Src="~/Controls/HeadingProperties.ascx" %>
<table id="TableDocumentDefaultSetting" runat="server"><tr><td></td></tr></table>
<asp:Label ID="label50" runat="server"  />
<asp:CheckBox ID="ckResponseRequired" runat="server"  />
<asp:CheckBox ID="ckComSelRequired" runat="server" AutoPostBack="true" OnCheckedChanged="ckComSelRequired_CheckedChanged" />
<asp:CheckBox ID="ckResponseAllow" runat="server"  />
<asp:CheckBox ID="ckVendorSepratePricing" runat="server" AutoPostBack="true" OnCheckedChanged="ckVendorSepratePricing_CheckedChanged" />
<asp:CheckBox ID="CheckBoxAllowVendorToEditUnits" runat="server"  />
<asp:LinkButton ID="btnSaveSetting" runat="server" Text="Save" OnClick="btnSaveSetting_Click" />
<asp:LinkButton ID="btnSaveDefault" runat="server" Text="Apply to all headings" OnClick="btnSaveDefault_Click" />
<uc:HeadingProperties ID="HeadingProperties1" runat="server"  />
<asp:HiddenField ID="hdProjectID" runat="server" Value="0" />
<asp:HiddenField ID="hdDocumentID" runat="server" Value="0" />
<asp:HiddenField ID="hdSelectedVendorID" runat="server" Value="0" />

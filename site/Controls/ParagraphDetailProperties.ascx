<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ParagraphDetailProperties" %>
<div id="Property_DIV" runat="server"></div>
<table id="Table3" runat="server"><tr><td></td></tr></table>
<table><tr id="TR1" runat="server"><td></td></tr></table>
<table><tr><td id="TD1" runat="server"></td></tr></table>
<asp:Label ID="LabelLanguage" runat="server"  />
<asp:Label ID="LabelParagrapDetailProperties" runat="server"  />
<table><tr id="TR2" runat="server"><td></td></tr></table>
<table><tr><td id="TD2" runat="server"></td></tr></table>
<asp:Label ID="Label5" runat="server"  />
<table><tr><td id="TD3" runat="server"></td></tr></table>
<asp:TextBox ID="txtBoxParaDetailName" runat="server"  />
<table><tr id="TR3" runat="server"><td></td></tr></table>
<table><tr><td id="TD4" runat="server"></td></tr></table>
<asp:Label ID="Label7" runat="server"  />
<table><tr><td id="TD5" runat="server"></td></tr></table>
<asp:DropDownList ID="ddlSpecialistUser" runat="server"  />
<table><tr id="TR4" runat="server"><td></td></tr></table>
<table><tr><td id="TD6" runat="server"></td></tr></table>
<asp:Label ID="Label8" runat="server"  />
<table><tr><td id="TD7" runat="server"></td></tr></table>
<asp:DropDownList ID="ddlStatus" runat="server"  />
<table><tr id="TR7" runat="server"><td></td></tr></table>
<table><tr><td id="TD12" runat="server"></td></tr></table>
<asp:LinkButton ID="btnEditParaDetailSave1" runat="server" Text="Save" OnClick="btnEditParaDetailSave1_Click" />
<input type="hidden" id="SelectedIndex" runat="server" />
<input type="hidden" id="ItemID" runat="server" value="0" />
<input type="hidden" id="HistoryID" runat="server" />
<input type="hidden" id="hdBProperties" runat="server" />
<input type="hidden" id="hdBEditor" runat="server" />
<input type="hidden" id="hdBLinked" runat="server" />
<input type="hidden" id="hdBHistory" runat="server" />
<input type="hidden" id="hdTabVisibility" runat="server" />
<input type="hidden" id="hdPermission" runat="server" />

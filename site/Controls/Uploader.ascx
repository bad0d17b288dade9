<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.Uploader" %>
<%@ Register TagPrefix="uc" TagName="FileManagerTree" Src="~/Controls/FileManagerTree.ascx" %>
<%@ Register TagPrefix="uc" TagName="FileUploader" Src="~/Controls/FileUploader.ascx" %>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><script type="text/javascript">
// the upload frame reports the stored files: the tree of the attachment library is built again with them
function FileUploaded(files) { document.getElementById('<%= hdButtonAction.ClientID %>').value = 'ONFILEUPLOADED|' + files; document.getElementById('<%= ButtonAction.ClientID %>').click(); }
// a linked file chosen in the list is offered for download
function ShowSelection(list) { var a = document.getElementById('<%= hlShowSelected.ClientID %>'); a.href = '<%= ResolveUrl("~/Controls/GetFile.aspx") %>?ATTACHMENTID=' + list.value; a.textContent = list.options[list.selectedIndex].text; }
</script></telerik:RadCodeBlock>
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server"  />
<asp:Label ID="Label6" runat="server"  />
<asp:Label ID="Label10" runat="server"  />
<asp:Panel ID="PanelListLinked" runat="server"  />
<asp:ListBox ID="listLinked" runat="server" OnSelectedIndexChanged="listLinked_SelectedIndexChanged" />
<asp:Panel ID="PanelActionButtons" runat="server"  />
<asp:ImageButton ID="btnLink" runat="server" OnClick="btnLink_Click2" />
<asp:ImageButton ID="btnUnlink" runat="server" OnClick="btnUnlink_Click1" />
<asp:Panel ID="PanelFileManagerTree" runat="server"  />
<a id="hlShowSelected" runat="server"></a>
<asp:Label ID="Label2" runat="server"  />
<asp:Label ID="Label3" runat="server"  />
<input type="hidden" id="ItemID" runat="server" value="0" />
<input type="hidden" id="FromWhere" runat="server" />
<input type="hidden" id="ProjectID" runat="server" />
<input type="hidden" id="isData" runat="server" value="-1" />
<asp:Button ID="ButtonAction" runat="server" style="display:none" OnClick="ButtonAction_Click" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:ListBox ID="list" runat="server"  />
<uc:FileUploader ID="FileUploader1" runat="server"  />
<uc:FileManagerTree ID="FileManagerTree1" runat="server"  />

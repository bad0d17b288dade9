<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.PrintDocument" %>
<%-- Sends the document (DOCID), all documents of the tender (PROJID) or its schedule (TYPE, MS Project file) as a download. --%>
<%-- the header only carries the theme (its css goes into the document): it is not sent after the file --%>
<asp:PlaceHolder ID="PlaceHolderHead" runat="server" Visible="false"><head id="Head1" runat="server"><title>Print</title></head></asp:PlaceHolder>

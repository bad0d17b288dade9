<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.PrintDocument" %>
<%-- Sends the document (DOCID), all documents of the tender (PROJID) or its schedule (TYPE, MS Project file) as a download. --%>
<head id="Head1" runat="server"><title>Print</title></head>

<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.LicenseHandler" EnableViewState="false" Theme="" %>
<form id="form1" runat="server"></form>

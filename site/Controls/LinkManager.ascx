<%@ Control Language="C#" AutoEventWireup="true" Inherits="NormeLin.Controls.LinkManager" %>

<%@ Application Language="C#" Inherits="NormeLin.Global" %>

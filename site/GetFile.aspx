<%@ Page Language="C#" AutoEventWireup="true" Inherits="GetFile" Theme="" %>


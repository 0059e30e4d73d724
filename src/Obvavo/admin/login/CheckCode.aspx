<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.login.CheckCode" %>

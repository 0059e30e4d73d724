<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.editors.uploadinc.Upallfiles" %>
<form id="form1" runat="server"></form>

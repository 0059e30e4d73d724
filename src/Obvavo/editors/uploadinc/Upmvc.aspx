<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.editors.uploadinc.Upmvc" %>
<form id="form1" runat="server"></form>

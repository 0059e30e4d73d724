<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.editors.uploadinc.Uplit" %>
<form id="form1" runat="server"></form>

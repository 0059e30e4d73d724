<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.Jqueryfile.GetImgSize" %>
<form id="form1" runat="server"></form>

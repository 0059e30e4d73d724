<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Eachqipage" %>
<form id="form1" runat="server"></form>

<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Noright" Title="没有权限" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>对不起, 你没有该操作的权限!</h3>
    <p><asp:Literal ID="Literal1" runat="server" /></p>
</asp:Content>

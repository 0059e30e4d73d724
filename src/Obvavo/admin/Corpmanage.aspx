<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Corpmanage" Title="单页管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>单页栏目 <a href="Corpadd.aspx">添加一级栏目</a></h3>
<ul><asp:Literal ID="menuli" runat="server" /></ul>
</asp:Content>

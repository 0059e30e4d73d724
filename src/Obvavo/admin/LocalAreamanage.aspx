<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.LocalAreamanage" Title="区域管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>区域管理 <a href="LocalAreaadd.aspx">添加一级区域</a></h3>
<ul><asp:Literal ID="menuli" runat="server" /></ul>
</asp:Content>

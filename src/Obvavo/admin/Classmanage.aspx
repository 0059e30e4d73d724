<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Classmanage" Title="新闻分类" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>新闻分类 <a href="Classadd.aspx">添加一级分类</a></h3>
<ul><asp:Literal ID="menuli" runat="server" /></ul>
</asp:Content>

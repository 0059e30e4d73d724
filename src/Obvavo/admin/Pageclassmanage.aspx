<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Pageclassmanage" Title="版面分类" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>版面分类 <a href="Pageclassadd.aspx">添加一级分类</a></h3>
    <ul class="tree"><asp:Literal ID="menuli" runat="server" /></ul>
</asp:Content>

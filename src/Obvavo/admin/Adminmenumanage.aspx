<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Adminmenumanage" Title="后台菜单" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <style type="text/css">.menutree { list-style: none; padding: 0; } .menutree li { padding: 3px 0; } .menutree li.menubg { background: #f7f9fb; }</style>
    <h3>后台菜单 <a href="Adminmenuadd.aspx">添加一级分类</a></h3>
    <ul class="menutree"><asp:Literal ID="menuli" runat="server" /></ul>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Default" Title="管理首页" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>欢迎使用数字报刊系统</h3>
    <p>请从左侧菜单选择要管理的内容。</p>
</asp:Content>

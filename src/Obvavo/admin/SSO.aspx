<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.SSO" Title="单一登录" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3><asp:Literal ID="Literal1" runat="server" /></h3>
<table class="list">
    <tr><td>网站凭证KEY</td><td><asp:TextBox ID="signkey_txt" runat="server" Columns="40" /> <asp:Button ID="make_key" runat="server" Text="生成KEY" OnClick="make_Click" /></td></tr>
    <tr><td>会员系统网址</td><td><asp:TextBox ID="userurl_txt" runat="server" Columns="50" /> (会员登录转向的网址)</td></tr>
    <tr><td></td><td><asp:Button ID="Add" runat="server" Text="保存" OnClick="Edit_Click" /> <asp:Literal ID="lasttime_txt" runat="server" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Companyinfo" Title="公司信息" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3><asp:Literal ID="Literal1" runat="server" /></h3>
<table class="list">
    <tr><td>公司名称</td><td><asp:TextBox ID="companyname_txt" runat="server" Columns="50" /></td></tr>
    <tr><td>简称</td><td><asp:TextBox ID="simname_txt" runat="server" /></td></tr>
    <tr><td>地址</td><td><asp:TextBox ID="address_txt" runat="server" Columns="50" /></td></tr>
    <tr><td>邮编</td><td><asp:TextBox ID="postcode_txt" runat="server" /></td></tr>
    <tr><td>电话</td><td><asp:TextBox ID="tel_txt" runat="server" /></td></tr>
    <tr><td>传真</td><td><asp:TextBox ID="fax_txt" runat="server" /></td></tr>
    <tr><td>电子邮件</td><td><asp:TextBox ID="email_txt" runat="server" Columns="50" /></td></tr>
    <tr><td><asp:HiddenField ID="id_txt" runat="server" /></td><td><asp:Button ID="Add" runat="server" Text="修改" OnClick="Edit_Click" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>

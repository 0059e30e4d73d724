<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Cityadd" Title="地区" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3><asp:Literal ID="Literal1" runat="server" /> <a href="Citymanage.aspx">返回</a></h3>
<table class="list">
    <tr><td>上级地区</td><td><asp:DropDownList ID="parentid_txt" runat="server" /> <asp:Literal ID="show_txt" runat="server" /></td></tr>
    <tr><td>名称</td><td><asp:TextBox ID="cnname_txt" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="cnname_txt" ErrorMessage="请输入地区名称" Text="*" /></td></tr>
    <tr><td>拼音</td><td><asp:TextBox ID="pinyin_txt" runat="server" /></td></tr>
    <tr><td>排序</td><td><asp:TextBox ID="sortid_txt" runat="server" Text="0" /></td></tr>
    <tr><td><asp:HiddenField ID="depth_txt" runat="server" /><asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /></td>
        <td><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /><asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>

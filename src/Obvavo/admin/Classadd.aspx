<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Classadd" Title="新闻分类" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3><asp:Literal ID="Literal1" runat="server" /> <a href="Classmanage.aspx">返回</a></h3>
<table class="list">
    <tr><td>上级分类</td><td><asp:DropDownList ID="parentid_txt" runat="server" /> <asp:Literal ID="show_txt" runat="server" /></td></tr>
    <tr><td>分类名称</td><td><asp:TextBox ID="classname_txt" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="classname_txt" ErrorMessage="请输入分类名称" Text="*" /></td></tr>
    <tr><td>英文名称</td><td><asp:TextBox ID="classen_txt" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="classen_txt" ErrorMessage="请输入英文名称" Text="*" /></td></tr>
    <tr><td>排序</td><td><asp:TextBox ID="sortid_txt" runat="server" Text="0" /></td></tr>
    <tr><td>说明</td><td><asp:TextBox ID="classdes_txt" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
    <tr><td>外部链接</td><td><asp:CheckBox ID="isrefer_txt" runat="server" Text="使用" /> <input type="text" id="referurl_txt" runat="server" size="50" /></td></tr>
    <tr><td><asp:HiddenField ID="depth_txt" runat="server" /><asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /></td>
        <td><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /><asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>

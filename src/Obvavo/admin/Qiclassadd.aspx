<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Qiclassadd" Title="期目录" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /> <a href="Qiclassmanage.aspx?qi=<%= qiid_txt.Value %>">返回目录</a></h3>
    <table class="list">
        <tr><td>上级目录</td><td><asp:DropDownList ID="parentid_txt" runat="server" /> <asp:Literal ID="show_txt" runat="server" /></td></tr>
        <tr><td>目录名称</td><td><asp:TextBox ID="classname_txt" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="classname_txt" ErrorMessage="请输入目录名称" Display="None" /></td></tr>
        <tr><td>英文名称</td><td><asp:TextBox ID="classen_txt" runat="server" /></td></tr>
        <tr><td>排序</td><td><asp:TextBox ID="sortid_txt" runat="server" Width="60" Text="0" /></td></tr>
    </table>
    <asp:HiddenField ID="depth_txt" runat="server" Value="1" /><asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /><asp:HiddenField ID="qiid_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /><asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" ShowMessageBox="true" ShowSummary="false" />
</asp:Content>

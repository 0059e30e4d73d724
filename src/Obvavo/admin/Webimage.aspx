<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Webimage" Title="网站图片优化" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3><asp:Literal ID="Literal1" runat="server" /></h3>
<table class="list">
    <tr><td>目录或 jpg 图片</td><td><input type="text" id="webdir_txt" name="webdir_txt" size="50" />
        <a href="javascript:void(0);" onclick="window.open('<%= Webd() %>admin/DirBrowse.aspx','dirbrowse','width=760,height=500,scrollbars=yes');">选择</a> 相对网站目录, 如 uploadfile/2024; 目录下所有的 jpg 都处理</td></tr>
    <tr><td>图片质量</td><td><asp:TextBox ID="qualitynum_txt" runat="server" Text="92" /> 1-100, 空为 92</td></tr>
    <tr><td>最大宽度</td><td><asp:TextBox ID="imgwidth_txt" runat="server" Text="0" /> 0 为不缩小, 小于 1800 按 1800</td></tr>
    <tr><td></td><td><asp:Button ID="Add" runat="server" Text="开始处理" OnClick="Edit_Click" /> <asp:Literal ID="Literal2" runat="server" /><asp:Literal ID="lasttime_txt" runat="server" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>

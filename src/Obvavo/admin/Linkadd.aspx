<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Linkadd" Title="友情链接" %>
<%@ Register TagPrefix="uc" TagName="Upallfiles" Src="~/admin/controls/Upallfiles.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3><asp:Literal ID="Literal1" runat="server" /> <a href="Linksmanage.aspx">链接列表</a></h3>
<table class="list">
    <tr><td>网站名称</td><td><asp:TextBox ID="linkname_txt" runat="server" Columns="40" /></td></tr>
    <tr><td>网址</td><td><asp:TextBox ID="linkurl_txt" runat="server" Columns="50" Text="http://" /></td></tr>
    <tr><td>LOGO</td><td><uc:Upallfiles ID="linklogo_txt" runat="server" /></td></tr>
    <tr><td>链接类型</td><td><asp:DropDownList ID="linktype_txt" runat="server"><asp:ListItem Value="0">文字链接</asp:ListItem><asp:ListItem Value="1">图片链接</asp:ListItem></asp:DropDownList></td></tr>
    <tr><td>显示页面</td><td><asp:DropDownList ID="linkpage_txt" runat="server"><asp:ListItem Value="0">首页</asp:ListItem><asp:ListItem Value="1">内页</asp:ListItem></asp:DropDownList></td></tr>
    <tr><td><asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /><asp:HiddenField ID="fromrefer" runat="server" /></td>
        <td><asp:Button ID="Save" runat="server" Text="保存" OnClick="Save_Click" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Dingyueemailedit" Title="修改邮件" %>
<%@ Register TagPrefix="uc" TagName="tinyMCE" Src="~/admin/controls/tinyMCE.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upallfiles" Src="~/admin/controls/Upallfiles.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3><asp:Literal ID="Literal1" runat="server" /> <a href="Dingyueemailmanage.aspx">邮件管理</a></h3>
<table class="list">
    <tr><td>收件人</td><td><asp:TextBox ID="toemail_txt" runat="server" Columns="60" /> (保存并发送时的收件人, 多个以逗号分隔)</td></tr>
    <tr><td>标题</td><td><asp:TextBox ID="title_txt" runat="server" Columns="60" /></td></tr>
    <tr><td>发件人</td><td><asp:TextBox ID="fromchen_txt" runat="server" /> <asp:TextBox ID="fromemail_txt" runat="server" Columns="30" /></td></tr>
    <tr><td>格式</td><td><label><input type="radio" name="htmltype_txt" value="1"<%= htmltype == 1 ? " checked" : "" %> />HTML</label> <label><input type="radio" name="htmltype_txt" value="0"<%= htmltype == 1 ? "" : " checked" %> />纯文本</label>
        编码 <select name="bodycode_txt"><option value="utf-8">utf-8</option><option value="gb2312"<%= bodycode == "gb2312" ? " selected" : "" %>>gb2312</option></select>
        <label><input type="checkbox" name="issend" value="1"<%= issendvalue ? " checked" : "" %> />已群发</label></td></tr>
    <tr><td>内容</td><td><uc:tinyMCE ID="bodystr_txt" runat="server" /></td></tr>
    <tr><td>文本附件</td><td><uc:Upallfiles ID="addfile_txt" runat="server" /> <label><input type="checkbox" name="istxt" value="1"<%= istxtvalue ? " checked" : "" %> />以附件文本为内容</label></td></tr>
    <tr><td><asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /><asp:HiddenField ID="fromrefer" runat="server" /><asp:HiddenField ID="smtpemail_txt" runat="server" /><asp:HiddenField ID="smtppass_txt" runat="server" /><asp:HiddenField ID="smtpserver_txt" runat="server" /></td>
        <td><asp:Button ID="Save" runat="server" Text="保存" OnClick="Save_Click" /> <asp:Button ID="SaveandSend" runat="server" Text="保存并发送" OnClick="Edit_Click" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>

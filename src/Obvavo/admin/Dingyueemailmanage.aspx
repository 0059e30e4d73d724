<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Dingyueemailmanage" Title="邮件管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>邮件管理 <a href="Dingyueemail.aspx">写邮件</a> <a href="Dingyuesend.aspx" target="_blank">群发邮件</a></h3>
<p>标题 <input type="text" name="key" value="<%= Server.HtmlEncode(keyword) %>" /> <asp:Button ID="Search1" runat="server" Text="搜索" OnClick="Search1_Click" /></p>
<table class="list">
    <tr><th>ID</th><th>标题</th><th>发件人</th><th>群发</th><th>时间</th><th>操作</th></tr>
    <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
    <tr><td><%# Eval("id") %></td><td><%# leftmore(Eval("title").ToString(), 40) %></td><td><%# Eval("fromchen") %> <%# Eval("fromemail") %></td><td><%# SendState(Eval("issend")) %></td><td><%# Eval("addtime") %></td>
        <td><a href="Dingyueemailedit.aspx?id=<%# Eval("id") %>">修改</a> <a href="Dingyueemailedit.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确实要删除此邮件吗?');">删除</a></td></tr>
    </ItemTemplate></asp:Repeater>
    <asp:Literal ID="noms" runat="server" />
</table>
<p><asp:Literal ID="Message" runat="server" /> 转到第 <asp:TextBox ID="gopage" runat="server" Columns="3" /> 页 <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
</asp:Content>

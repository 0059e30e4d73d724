<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Linksmanage" Title="友情链接" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>友情链接 <a href="Linkadd.aspx">添加链接</a></h3>
<p>网站名称 <input type="text" name="key" value="<%= Server.HtmlEncode(keyword) %>" /> <asp:Button ID="Search1" runat="server" Text="搜索" OnClick="Search1_Click" /></p>
<table class="list">
    <tr><th>ID</th><th>网站名称</th><th>LOGO</th><th>点击</th><th>添加时间</th><th>操作</th></tr>
    <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
    <tr><td><%# Eval("id") %></td><td><a href="<%# Eval("linkurl") %>" target="_blank"><%# leftmore(Eval("linkname").ToString(), 30) %></a></td><td><%# Eval("linklogo") %></td><td><%# Eval("hits") %></td><td><%# Eval("addtime") %></td>
        <td><a href="Linkedit.aspx?id=<%# Eval("id") %>">修改</a> <a href="Linkedit.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确实要删除此链接吗?');">删除</a></td></tr>
    </ItemTemplate></asp:Repeater>
    <asp:Literal ID="noms" runat="server" />
</table>
<p><asp:Literal ID="Message" runat="server" /> 转到第 <asp:TextBox ID="gopage" runat="server" Columns="3" /> 页 <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
</asp:Content>

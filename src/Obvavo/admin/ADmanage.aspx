<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.ADmanage" Title="广告管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>广告管理 <a href="ADadd.aspx">添加广告</a></h3>
<table class="list">
    <tr><th>ID</th><th>标题</th><th>广告位置</th><th>预览</th><th>点击</th><th>添加时间</th><th>操作</th></tr>
    <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
    <tr><td><%# Eval("id") %></td><td><%# leftmore(Eval("adtitle").ToString(), 30) %></td><td><%# Eval("classname") %> (<%# Eval("classen") %>)</td>
        <td><%# imgshow(Eval("adlink"), Eval("adfile"), Eval("adwidth"), Eval("adheight"), Eval("adtitle")) %></td><td><%# Eval("hits") %></td><td><%# Eval("addtime") %></td>
        <td><a href="ADedit.aspx?id=<%# Eval("id") %>">修改</a> <a href="ADedit.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确实要删除此广告吗?');">删除</a></td></tr>
    </ItemTemplate></asp:Repeater>
    <asp:Literal ID="noms" runat="server" />
</table>
<p><asp:Literal ID="Message" runat="server" /> 转到第 <asp:TextBox ID="gopage" runat="server" Columns="3" /> 页 <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
</asp:Content>

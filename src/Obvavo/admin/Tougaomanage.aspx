<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Tougaomanage" Title="投稿管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>投稿管理</h3>
    <p>标题 <input type="text" name="key" value="<%= keyword %>" /> <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table class="list">
        <tr><th>标题</th><th>联系人</th><th>电话</th><th>邮箱</th><th>状态</th><th>时间</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
        <tr><td><a href="Tougaoedit.aspx?id=<%# Eval("id") %>"><%# HttpUtility.HtmlEncode(leftmore(Eval("title").ToString(), 30)) %></a></td><td><%# HttpUtility.HtmlEncode(Eval("contact")) %></td><td><%# HttpUtility.HtmlEncode(Eval("tel")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("email")) %></td><td><%# State(Eval("isread")) %></td><td><%# Eval("addtime") %></td>
            <td><a href="Tougaoedit.aspx?id=<%# Eval("id") %>">查看</a> <a href="Tougaoedit.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确实要删除此投稿吗?');">删除</a></td></tr>
        </ItemTemplate></asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到第 <asp:TextBox ID="gopage" runat="server" Columns="3" /> 页 <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
</asp:Content>

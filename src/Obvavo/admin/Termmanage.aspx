<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Termmanage" Title="期数管理" %>
<%@ Register TagPrefix="uc" TagName="Date_Month" Src="~/admin/controls/Date_Month.ascx" %>
<asp:Content ID="Content2" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">function Win_open(url) { window.open(url, "copyqiclass", "width=420,height=220"); }</script>
</asp:Content>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>期数管理 <a href="Termadd.aspx">添加期数</a></h3>
    <p><uc:Date_Month ID="Date_Month1" runat="server" /> <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table class="list">
        <tr><th><a href="Termmanage.aspx?order=qi&amp;sort=up">总期号</a></th><th>年内期号</th><th><a href="Termmanage.aspx?order=date&amp;sort=up">出版日期</a></th><th>期名称</th><th>前台</th><th>期目录</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
        <tr><td>第<%# Eval("totalqi") %>期</td><td><%# Eval("y_qi") %></td><td><%# Cndate(Eval("issuedate")) %></td><td><%# Eval("qiname") %></td><td><%# State(Eval("isshow")) %></td><td><%# Qiclass(Eval("id")) %></td>
            <td><a href="Termedit.aspx?id=<%# Eval("id") %>">修改</a> <a href="Termedit.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确实要删除此期吗?');">删除</a> <a href="Editionmanage.aspx?qi=<%# Eval("id") %>">版面</a></td></tr>
        </ItemTemplate></asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到 <asp:TextBox ID="gopage" runat="server" Width="40" /> 页 <asp:Button ID="Submithao" runat="server" Text="确定" OnClick="Submithao_Click" /></p>
</asp:Content>

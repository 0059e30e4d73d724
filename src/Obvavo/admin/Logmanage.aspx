<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Logmanage" Title="日志管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        function show(id) {
            $.getJSON("jquery/Showlog.aspx", { logid: id }, function (d) { alert(d.Addtime + " " + d.Username + "\n" + d.Cururl + "\n" + d.Fromurl + "\n" + d.Logcon); });
        }
        function dellog(data) {
            if (confirm("确定删除?")) $.post("jquery/Logdel.aspx", data, function (r) { if (r == "ok") location.reload(); else alert("删除失败: " + r); });
        }
    </script>
    <h3>日志管理: <a href="Logmanage.aspx?logtype=">全部</a> <a href="Logmanage.aspx?logtype=1">登录日志</a>
        <% if (Logtype != "") { %><a href="javascript:dellog({logtype:'<%= Logtype %>'});">删除本类日志</a> <% } %> <a href="javascript:dellog({delaction:'all'});">删除全部日志</a></h3>
    <table class="list">
        <tr><th>ID</th><th>用户</th><th>内容</th><th>时间</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
        <tr><td><%# Eval("Id") %></td><td><%# Eval("Username") %></td><td><%# Con(Eval("Logcon"), Eval("Id")) %></td><td><%# Eval("Addtime") %></td>
            <td><a href="javascript:dellog({id:<%# Eval("Id") %>});">删除</a></td></tr>
        </ItemTemplate></asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到第 <asp:TextBox ID="gopage" runat="server" Width="40" /> 页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Title="订阅读者" %>
<%@ Import Namespace="FeiShareLibrary" %>
<%-- 订阅读者列表 (e_reader): 按邮箱搜索, 分页 (pg 页码, q 关键字) --%>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<% string q = (Request.Form["q"] ?? Request.QueryString["q"] ?? "").Trim(), where = q == "" ? "1=1" : "[email] like N'%" + q.Replace("'", "''") + "%'";
   int pg = Request.Form["q"] != null ? 1 : Math.Max(1, Fun.Toint(Request.QueryString["pg"])), num = DB.ExecuteScalar("select count(id) from e_reader where " + where);
   Func<object, string> yes = v => Convert.ToBoolean(v) ? "<span style=\"color:green\">是</span>" : "<span style=\"color:red\">否</span>"; %>
<h3>订阅读者 <a href="Dingyuesend.aspx?s=0" target="_blank">群发给新订阅读者</a> <a href="Dingyuesend.aspx?s=1" target="_blank">群发给所有读者</a> <a href="Dingyuesetup.aspx">发送邮箱设置</a></h3>
<p>邮箱 <input type="text" name="q" value="<%= Server.HtmlEncode(q) %>" /> <input type="submit" value="搜索" /></p>
<table class="list">
    <tr><th>ID</th><th>邮箱</th><th>订阅</th><th>有效</th><th>待发送</th><th>已发送</th><th>订阅时间</th><th>操作</th></tr>
    <% using (System.Data.SqlClient.SqlDataReader dr = DB.mfpagedr("e_reader", "id,[email],isding,isvalid,isdui,issend,addtime", "id", 18, pg, 1, where, "id")) { while (dr.Read()) { %>
    <tr><td><%= dr["id"] %></td><td><%= Server.HtmlEncode(dr["email"].ToString()) %></td><td><%= yes(dr["isding"]) %></td><td><%= yes(dr["isvalid"]) %></td><td><%= yes(dr["isdui"]) %></td><td><%= yes(dr["issend"]) %></td><td><%= dr["addtime"] %></td>
        <td><a href="Dingyueedit.aspx?id=<%= dr["id"] %>">修改</a> <a href="Dingyueedit.aspx?action=del&amp;id=<%= dr["id"] %>" onclick="return confirm('确实要删除此订阅吗?');">删除</a></td></tr>
    <% } } %>
</table>
<p><%= new Mvccom.Showpage().morepages("Dingyuemanage.aspx", (num + 17) / 18, num, pg, 18, q == "" ? "" : "q=" + Server.UrlEncode(q)) %></p>
</asp:Content>

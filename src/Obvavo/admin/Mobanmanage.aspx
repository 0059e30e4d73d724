<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Title="模板管理" %>
<%-- 模板列表 (e_moban): 前台按网站设置中选的模板目录 (classen) 显示 --%>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>模板管理 <a href="Mobanadd.aspx">添加模板</a></h3>
<table class="list">
    <tr><th>ID</th><th>模板名称</th><th>目录</th><th>类型</th><th>说明</th><th>排序</th><th>操作</th></tr>
    <% foreach (System.Data.DataRow dr in FeiShareLibrary.DB.ExecuteReader("select id,typeid,classname,classen,classdes,sortid from e_moban order by typeid,sortid,id").Rows) { %>
    <tr><td><%= dr["id"] %></td><td><%= dr["classname"] %></td><td><%= dr["classen"] %></td><td><%= dr["classen"].ToString().ToLower().Contains("mobile") ? "手机版" : "电脑版" %></td><td><%= dr["classdes"] %></td><td><%= dr["sortid"] %></td>
        <td><a href="Mobanadd.aspx?action=edit&amp;id=<%= dr["id"] %>">修改</a> <a href="Mobanadd.aspx?action=del&amp;id=<%= dr["id"] %>" onclick="return confirm('确实要删除此模板吗?');">删除</a></td></tr>
    <% } %>
</table>
</asp:Content>

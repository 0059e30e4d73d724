<%@ Page Language="C#" %>
<%-- 群发中断后 "返回续发": 回到群发页 --%>
<% Response.Redirect("Dingyuesend.aspx"); %>

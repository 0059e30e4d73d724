<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.news.Eachqipageselect" %>
<%-- 有版面的期 --%>
<select name="qi_sel"><%= select1 %></select>

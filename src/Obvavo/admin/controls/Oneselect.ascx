<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.Oneselect" %>
<select id="<%= ClientID %>" name="<%= UniqueID %>"><option value="">请选择</option>
<% foreach (System.Data.DataRow dr in Rows()) { %><option value="<%= dr["classen"] %>"<%= dr["classen"].ToString() == SelectedValue ? " selected=\"selected\"" : "" %>><%= dr["classname"] %></option><% } %>
</select>

<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.cms.GetClas" %>
<%-- 文档接口 (GZ) 的栏目列表 (JSON, 缓存 3 天; 与 addFieldGZ 相同) --%>
<form id="form1" runat="server"></form>

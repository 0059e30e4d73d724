<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.cms.addFieldGZ" %>
<%-- 文档接口 (GZ) 的栏目列表 (JSON, 缓存 3 天) --%>

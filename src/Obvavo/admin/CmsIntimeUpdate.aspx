<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.CmsIntimeUpdate" %>
<%-- 文章 ?newsid 已推送到新闻网站 CMS: 返回 1 --%>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server"><asp:Literal ID="Literal1" runat="server" /></asp:Content>

<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Commentp" Title="评论" %>
<%-- 删除评论: ?action=del&id= --%>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server"><asp:Literal ID="Literal1" runat="server" /></asp:Content>

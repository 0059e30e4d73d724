<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Newsadd" Title="添加文章" %>
<%@ Register TagPrefix="uc" TagName="Date_Qi" Src="~/admin/controls/Date_Qi.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upcon" Src="~/admin/controls/Upcon.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upsmall" Src="~/admin/controls/Upsmall.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upallfiles" Src="~/admin/controls/Upallfiles.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <!-- #include file="Newsform.inc" -->
    <p><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /> <asp:Button ID="Edit" runat="server" Text="修改" /></p>
</asp:Content>

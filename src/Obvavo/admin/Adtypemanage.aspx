<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Adtypemanage" Title="广告位置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>广告位置 <asp:Literal ID="add_txt" runat="server" /></h3>
<ul><asp:Literal ID="menuli" runat="server" /></ul>
</asp:Content>

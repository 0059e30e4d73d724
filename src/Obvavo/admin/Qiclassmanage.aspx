<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Qiclassmanage" Title="期目录" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><%= qiname %>目录 <a href="Qiclassadd.aspx?parentid=0&amp;qi=<%= qiid %>">添加目录</a> <a href="Termmanage.aspx">返回期数管理</a></h3>
    <ul class="tree"><asp:Literal ID="menuli" runat="server" /></ul>
    <asp:HiddenField ID="qiid_txt" runat="server" />
</asp:Content>

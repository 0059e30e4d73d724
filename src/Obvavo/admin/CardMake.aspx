<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.CardMake" Title="充值卡" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3><asp:Literal ID="Literal1" runat="server" /> <a href="Cardmanage.aspx">充值卡列表</a></h3>
<table class="list">
    <tr><td>卡号</td><td><asp:TextBox ID="cardnum_txt" runat="server" MaxLength="8" /> <asp:Button ID="make_key" runat="server" Text="生成卡号" CausesValidation="false" OnClick="make_Click" /><asp:Literal ID="make_msg" runat="server" /></td></tr>
    <tr><td>金额 (元)</td><td><asp:TextBox ID="cardfee_txt" runat="server" /><asp:Literal ID="fee_msg" runat="server" /><asp:Literal ID="orderid_txt" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="Add" runat="server" Text="保存" OnClick="Edit_Click" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Citymanage" Title="地区管理" %>
<asp:Content ID="Content2" ContentPlaceHolderID="head" runat="server"><style type="text/css">.twocity { display: none; } .treeone { cursor: pointer; }</style></asp:Content>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>地区管理 <a href="Cityadd.aspx">添加一级地区</a> <asp:Button ID="update_bu" runat="server" Text="重算所有地区的级数" OnClick="update_bu_Click" /></h3>
<asp:Literal ID="menuli" runat="server" />
<script type="text/javascript">
    $("img.treeone").click(function () {
        var img = this, id = this.id.substr(3), d = $("#province" + id);
        if (d.is(":visible")) { d.hide(); img.src = "images/tree/jia.gif"; return; }
        $.post("jquery/City.aspx", { p: id }, function (h) { d.html(h).show(); img.src = "images/tree/jian.gif"; });
    });
</script>
</asp:Content>

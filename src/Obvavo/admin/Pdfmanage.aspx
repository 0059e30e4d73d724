<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Pdfmanage" Title="PDF管理" %>
<%@ Register TagPrefix="uc" TagName="Date_Qi" Src="~/admin/controls/Date_Qi.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>PDF 任务管理</h3>
    <p><uc:Date_Qi ID="Date_Qi1" runat="server" /> 名称 <input type="text" name="key" value="<%= keyword %>" /> <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table class="list">
        <tr><th>期</th><th>名称</th><th>时间</th><th>状态</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
        <tr><td><%# Qiname(Convert.ToInt32(Eval("qiid"))) %></td><td><%# leftmore(Eval("pname").ToString(), 30) %></td><td><%# Eval("addtime") %></td><td><%# Isext(Eval("isextract"), Eval("id")) %></td>
            <td><a href="<%= FeiShareLibrary.Fun.Webdirectory %><%# Eval("textpath") %>" target="_blank"<%# Isextsee(Eval("isextract")) %>>文字</a> <a href="Pdfedit.aspx?id=<%# Eval("id") %>">修改</a> <a href="Pdfedit.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确实要删除此PDF任务吗?');">删除</a></td></tr>
        </ItemTemplate></asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到 <asp:TextBox ID="gopage" runat="server" Width="40" /> 页 <asp:Button ID="Submithao" runat="server" Text="确定" OnClick="Submithao_Click" /></p>
    <style type="text/css">.seeno { display: none; }</style>
    <script type="text/javascript">
        // 提取 PDF 的文字和图片 (jquery/PdfProcess.aspx 回答 ok)
        function pdfprocess(a, id) {
            $(a).text("处理中...");
            $.post("jquery/PdfProcess.aspx", { pdfid: id }, function (d) { if (d == "ok") location.reload(); else alert(d); });
        }
    </script>
</asp:Content>

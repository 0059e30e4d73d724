<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.Upcon" %>
<%-- 文章的多张图片: 上传的图片 id 记在 picid_txt (逗号分隔), 可删除; 有编辑器时图片插入编辑器 --%>
<asp:HiddenField ID="picid_txt" runat="server" />
<iframe src="<%= FeiShareLibrary.Fun.Webdirectory %>editors/UphtmlDoc.aspx?pictype=jpg&amp;input=<%= picid_txt.ClientID %>&amp;save=<%= Server.UrlEncode(FeiShareLibrary.Fun.Webdirectory + "editors/uploadinc/Up.aspx") %>" style="width:420px;height:28px;border:0;vertical-align:middle" scrolling="no"></iframe>
<iframe name="up_<%= picid_txt.ClientID %>" src="<%= FeiShareLibrary.Fun.Webdirectory %>editors/UphtmlDoc.aspx" style="display:none"></iframe>
<ul id="upconlist"></ul>
<script type="text/javascript">
    function showeditpic(ids) {
        var h = "";
        $.each(ids.split(","), function (i, c) { if (c != "") h += "<li>图片编号: <span style='color:red'>" + c + "</span> <a href='javascript:void(0);' onclick='delfun(" + c + ");'>删除</a></li>"; });
        $("#upconlist").html(h);
    }
    function parentcfm(img, picid) {
        var f = $("#<%= picid_txt.ClientID %>");
        f.val(f.val() == "" ? "" + picid : f.val() + "," + picid);
        showeditpic(f.val());
        if (window.tinymce && tinymce.activeEditor) tinymce.activeEditor.insertContent("<img src='" + img + "' />");
    }
    function delfun(id) {
        var f = $("#<%= picid_txt.ClientID %>");
        $.post("<%= FeiShareLibrary.Fun.Webdirectory %>admin/jquery/Delpic.aspx", { p: id, ps: f.val() }, function (s) {
            $("#upconlist").html(s);
            f.val($.grep(f.val().split(","), function (c) { return c != id; }).join(","));
        });
    }
</script>

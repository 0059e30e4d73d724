<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.Upzoompic" %>
<%-- 版面缩略图 (手机版宽度): 上传后路径写入 zoompic_txt --%>
<input type="text" id="zoompic_txt" runat="server" size="50" />
<iframe src="<%= FeiShareLibrary.Fun.Webdirectory %>editors/UphtmlDoc.aspx?pictype=jpg&amp;input=<%= zoompic_txt.ClientID %>&amp;save=<%= Server.UrlEncode(Webd + "editors/uploadinc/Upzoompic.aspx?w=" + Width) %>" style="width:420px;height:28px;border:0;vertical-align:middle" scrolling="no"></iframe>
<iframe name="up_<%= zoompic_txt.ClientID %>" src="<%= FeiShareLibrary.Fun.Webdirectory %>editors/UphtmlDoc.aspx" style="display:none"></iframe>
<div id="showzoompic"></div>
<script type="text/javascript">
    function showzoompic(s) { document.getElementById("showzoompic").innerHTML = s == "" ? "" : "<img src='<%= Webd %>" + s + "' style='max-width:200px' />"; }
    function parentcfmzoompic(s) { if (s == "") { alert("只能上传图片!"); return; } document.getElementById("<%= zoompic_txt.ClientID %>").value = s; showzoompic(s); }
</script>

<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.Uponenopostpic" %>
<%-- 一张图片或 PDF (Ispdf 为 1): 上传后路径写入 picurl_txt --%>
<input type="text" id="picurl_txt" runat="server" size="50" />
<iframe src="<%= FeiShareLibrary.Fun.Webdirectory %>editors/UphtmlDoc.aspx?pictype=<%= Ispdf == "1" ? "pdf" : "jpg" %>&amp;input=<%= picurl_txt.ClientID %>&amp;save=<%= Server.UrlEncode(Webd + "editors/uploadinc/Uponepic.aspx?w=" + Width + "&ispdf=" + Ispdf) %>" style="width:420px;height:28px;border:0;vertical-align:middle" scrolling="no"></iframe>
<iframe name="up_<%= picurl_txt.ClientID %>" src="<%= FeiShareLibrary.Fun.Webdirectory %>editors/UphtmlDoc.aspx" style="display:none"></iframe>
<div id="showsmall"></div>
<script type="text/javascript">
    function showsmall(s) { document.getElementById("showsmall").innerHTML = s == "" ? "" : /\.pdf$/i.test(s) ? "<a href='<%= Webd %>" + s + "' target='_blank'>" + s + "</a>" : "<img src='<%= Webd %>" + s + "' style='max-width:200px' />"; }
    function parentcfm3(s) { if (s == "") { alert("只能上传图片或 PDF 文件!"); return; } document.getElementById("<%= picurl_txt.ClientID %>").value = s; showsmall(s); }
    function parentcfm3pdf(s) { parentcfm3(s); }
</script>

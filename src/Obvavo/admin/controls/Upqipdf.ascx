<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.Upqipdf" %>
<%-- 本期 PDF: 上传后路径写入 qipdf_txt --%>
<input type="text" id="qipdf_txt" runat="server" size="50" />
<iframe src="<%= FeiShareLibrary.Fun.Webdirectory %>editors/UphtmlDoc.aspx?pictype=pdf&amp;input=<%= qipdf_txt.ClientID %>&amp;save=<%= Server.UrlEncode(Webd + "editors/uploadinc/Upallfiles.aspx?extname=pdf") %>" style="width:420px;height:28px;border:0;vertical-align:middle" scrolling="no"></iframe>
<iframe name="up_<%= qipdf_txt.ClientID %>" src="<%= FeiShareLibrary.Fun.Webdirectory %>editors/UphtmlDoc.aspx" style="display:none"></iframe>
<div id="showqipdf"></div>
<script type="text/javascript">
    function showqipdf(s) { document.getElementById("showqipdf").innerHTML = s == "" ? "" : "<a href='<%= Webd %>" + s + "' target='_blank'>" + s + "</a>"; }
    function parentqipdf(s, msg) { if (s == "") { alert(msg); return; } document.getElementById("<%= qipdf_txt.ClientID %>").value = s; showqipdf(s); }
</script>

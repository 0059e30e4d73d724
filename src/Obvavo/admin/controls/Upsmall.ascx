<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.Upsmall" %>
<%-- 小图 (或 Extname 类型的文件): 上传后路径写入 picsmall_txt --%>
<input type="text" id="picsmall_txt" runat="server" size="50" />
<iframe src="<%= FeiShareLibrary.Fun.Webdirectory %>editors/UphtmlDoc.aspx?pictype=<%= Extname %>&amp;input=<%= picsmall_txt.ClientID %>&amp;save=<%= Server.UrlEncode(Webd + "editors/uploadinc/Uplit.aspx?extname=" + Extname) %>" style="width:420px;height:28px;border:0;vertical-align:middle" scrolling="no"></iframe>
<iframe name="up_<%= picsmall_txt.ClientID %>" src="<%= FeiShareLibrary.Fun.Webdirectory %>editors/UphtmlDoc.aspx" style="display:none"></iframe>
<div id="showsmall"></div>
<script type="text/javascript">
    function showsmall(s) { document.getElementById("showsmall").innerHTML = s == "" ? "" : /\.(jpe?g|gif|png)$/i.test(s) ? "<img src='<%= Webd %>" + s + "' style='max-width:200px' />" : "<a href='<%= Webd %>" + s + "' target='_blank'>" + s + "</a>"; }
    function parentcfm3(s) { if (s == "") { alert("只能上传 <%= Extname %> 文件!"); return; } document.getElementById("<%= picsmall_txt.ClientID %>").value = s; showsmall(s); }
</script>

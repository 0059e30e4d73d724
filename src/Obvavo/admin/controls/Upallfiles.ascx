<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.Upallfiles" %>
<%-- 任意类型的文件 (Extname, 空为 jpg), 一页中以 Upid 区分: 上传后路径写入 map_txt --%>
<input type="text" id="map_txt" runat="server" size="50" />
<iframe src="<%= FeiShareLibrary.Fun.Webdirectory %>editors/UphtmlDoc.aspx?pictype=<%= Extname %>&amp;input=<%= map_txt.ClientID %>&amp;save=<%= Server.UrlEncode(Webd + "editors/uploadinc/Upallfiles.aspx?extname=" + Extname + "&w=" + Width + "&upid=" + Upid + "&tablename=" + Tablename) %>" style="width:420px;height:28px;border:0;vertical-align:middle" scrolling="no"></iframe>
<iframe name="up_<%= map_txt.ClientID %>" src="<%= FeiShareLibrary.Fun.Webdirectory %>editors/UphtmlDoc.aspx" style="display:none"></iframe>
<div id="showmap<%= Upid %>"></div>
<script type="text/javascript">
    function showmap<%= Upid %>(s) { document.getElementById("showmap<%= Upid %>").innerHTML = s == "" ? "" : /\.(jpe?g|gif|png)$/i.test(s) ? "<img src='<%= Webd %>" + s + "' style='max-width:200px' />" : "<a href='<%= Webd %>" + s + "' target='_blank'>" + s + "</a>"; }
    function parentcfmmap<%= Upid %>(s) { document.getElementById("<%= map_txt.ClientID %>").value = s; showmap<%= Upid %>(s); }
</script>

<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.Upmappic" %>
<%-- 版面图 (双版时宽度加倍): 上传后路径写入 map_txt --%>
<input type="text" id="map_txt" runat="server" size="50" />
<iframe src="<%= FeiShareLibrary.Fun.Webdirectory %>editors/UphtmlDoc.aspx?pictype=jpg&amp;input=<%= map_txt.ClientID %>&amp;save=<%= Server.UrlEncode(Webd + "editors/uploadinc/Upallfiles.aspx?extname=jpg&w=" + (Pictype == "many" ? (FeiShareLibrary.Fun.Toint(Width) * 2).ToString() : Width)) %>" style="width:420px;height:28px;border:0;vertical-align:middle" scrolling="no"></iframe>
<iframe name="up_<%= map_txt.ClientID %>" src="<%= FeiShareLibrary.Fun.Webdirectory %>editors/UphtmlDoc.aspx" style="display:none"></iframe>
<div id="showmap"></div>
<script type="text/javascript">
    function showmap(s) { document.getElementById("showmap").innerHTML = s == "" ? "" : "<img src='<%= Webd %>" + s + "' style='max-width:300px' />"; }
    function parentcfmmap(s) { document.getElementById("<%= map_txt.ClientID %>").value = s; showmap(s); }
</script>

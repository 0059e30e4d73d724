<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.Ueditor" %>
<%-- UEditor 的位置: 没有 UEditor 的脚本, 是提交为 txtContent 的 textarea (分页标记写作 _baidu_page_break_tag_) --%>
<asp:HiddenField ID="editorname" runat="server" Value="txtContent" />
<textarea name="txtContent" rows="15" style="width:99%;height:<%= Heightpx %>px"><%= HttpUtility.HtmlEncode(Text) %></textarea>

<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.editors.UphtmlDoc" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>上传</title><style>body{margin:0;font:12px Arial,sans-serif}</style></head>
<body>
<%-- 上传框 (在上传控件的 iframe 中): 文件交给 ?save 的处理页, 回答在父页面的隐藏框 up_{?input} 中调用父页面的函数; 隐藏框先载入本页, 出错时 history.back() 只退回隐藏框 --%>
<form action="<%= SaveFile %>" method="post" enctype="multipart/form-data" target="up_<%= Inputname %>">
    <input type="hidden" name="ishtml5" value="0" />
    <input type="file" name="<%= Inputname %>" />
    <input type="submit" value="上传" /> <span title="保存在 <%= Imgroot %>"><%= Pictype %></span>
</form>
</body>
</html>

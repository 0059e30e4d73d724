<%@ Page Language="C#" Inherits="Obvavo._Default" %>

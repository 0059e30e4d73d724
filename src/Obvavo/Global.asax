<%@ Application Language="C#" Inherits="Obvavo.Global" %>

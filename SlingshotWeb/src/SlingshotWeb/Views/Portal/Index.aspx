<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><title>Slingshot</title></head>
<body>
    <h1>Slingshot</h1>
    <% Html.RenderAction("Menu"); %>
</body>
</html>

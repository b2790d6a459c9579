<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><title>Log on</title></head>
<body>
    <h1>Log on</h1>
    <form method="post">
        <p>User name <input type="text" name="userName" /></p>
        <p>Password <input type="password" name="password" /></p>
        <input type="submit" value="Log on" />
    </form>
</body>
</html>

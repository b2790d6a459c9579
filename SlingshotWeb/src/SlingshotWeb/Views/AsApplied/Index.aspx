<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><title>Status of Device Created Files</title></head>
<body>
    <h1>Status of Device Created Files</h1>
    <table>
        <tr><th>Date</th><th>Device file</th><th>File</th><th>Status</th></tr>
    <% foreach (AsAppliedFileTransfer file in (List<AsAppliedFileTransfer>)Model) { %>
        <tr><td><%: file.DisplayDate %></td><td><%: file.DeviceFileName %></td><td><%: file.FileName %></td><td><%: file.StatusText %></td></tr>
    <% } %>
    </table>
</body>
</html>

<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<ul class="menu">
<% foreach (Slingshot.Domain.MenuItem item in (List<Slingshot.Domain.MenuItem>)Model) { %>
    <li><%: item.Text %>
        <ul>
        <% foreach (Slingshot.Domain.MenuItem child in item.Children) { %>
            <li><%: child.Text %></li>
        <% } %>
        </ul>
    </li>
<% } %>
</ul>

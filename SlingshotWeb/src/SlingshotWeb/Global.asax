<%@ Application Inherits="Slingshot.Web.MvcApplication" Language="C#" %>

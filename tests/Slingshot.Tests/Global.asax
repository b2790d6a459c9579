<%@ Application Language="C#" Inherits="Slingshot.Logging.Web.AGlobal" %>

<%@ Application Codebehind="Global.asax.cs" Inherits="Movies.Web.MvcApplication" Language="C#" %>

<%@ Application Codebehind="Global.asax.cs" Inherits="term.MvcApplication" Language="C#" %>

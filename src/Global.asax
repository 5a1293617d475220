<%@ Application Codebehind="Global.asax.cs" Inherits="CaravanMobileApplication.WebApiApplication" Language="C#" %>

<%@ Application Inherits="MixForActivity201888.MvcApplication" Language="C#" %>

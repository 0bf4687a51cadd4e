<%@ Application Inherits="Quizely.MvcApplication" Language="C#" %>

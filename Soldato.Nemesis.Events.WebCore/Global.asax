<%@ Application Language="C#" Inherits="Soldato.Nemesis.Events.WebCore.Global" %>

<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Default" %>

<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Update.SetSchool" %>
<html>
<head><meta charset="utf-8" /><title>学校设置</title></head>
<body>
<form runat="server">
学校名称 <asp:TextBox ID="TB_Name" runat="server" />
服务号 <asp:TextBox ID="TB_RegisterKey" runat="server" />
<asp:Button ID="ButtonUpdate" runat="server" Text="保存" OnClick="Update_Click" />
</form>
</body>
</html>

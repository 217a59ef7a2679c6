<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Plugins.Custom.Calnetro_Upload_Data" %>
<html>
<head><meta charset="utf-8" /><title>资料上传 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
<asp:Panel ID="PanelShiyan" runat="server">
实验考核文件 <z:CTextBox ID="TB_ShiyanContent" runat="server" />
<asp:Button ID="ButtonShiyan" runat="server" Text="保存" OnClick="ShiyanInsert_Click" />
</asp:Panel>
<asp:Panel ID="PanelZuoye" runat="server">
学生作业文件 <z:CTextBox ID="TB_ZuoyeContent" runat="server" />
<asp:Button ID="ButtonZuoye" runat="server" Text="保存" OnClick="ZuoyeInsert_Click" />
</asp:Panel>
<asp:Panel ID="PanelWenxian" runat="server">
翻译文献信息 <z:CTextBox ID="TB_WenxianContent" runat="server" TextMode="MultiLine" />
<asp:Button ID="ButtonWenxian" runat="server" Text="保存" OnClick="WenxianInsert_Click" />
</asp:Panel>
<asp:Button ID="ButtonLoginout" runat="server" Text="退出" OnClick="Loginout_Click" />
</form>
</body>
</html>

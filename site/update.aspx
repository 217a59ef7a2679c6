<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Update.Update_V30_V33" %>
<html>
<head><meta charset="utf-8" /><title>升级到 3.3</title></head>
<body>
<p><a href="?action=schooldata">学校版数据库</a> <a href="?action=schoolfile">学校版文件</a> <a href="?action=courseall">课程列表</a> <a href="?action=coursefile">全部课程文件</a></p>
</body>
</html>

<%@ Page Language="C#" %>
<%@ Import Namespace="Ant.Common" %>
<!DOCTYPE html>
<html>
<head><title>News</title></head>
<body>
  <p>Setting: <%= Server.HtmlEncode(ConfigureHelper.GetConfigureValue(Request["key"])) %></p>
  <ul>
  <% foreach (AppSettings item in DataConfig.GetDataConfig().Values) { %>
    <li><%= Server.HtmlEncode(item.DatabaseName) %>: <%= Server.HtmlEncode(item.ReadData) %></li>
  <% } %>
  </ul>
</body>
</html>

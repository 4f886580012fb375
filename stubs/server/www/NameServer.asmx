<%-- 替身：服务器地址查询服务，类在 bin\Services.dll --%>
<%@ WebService Language="C#" Class="Services.NameServer" %>

<%-- 替身：备案签章图片接收服务，类在 bin\Services.dll --%>
<%@ WebService Language="C#" Class="Services.EIReceiveService" %>

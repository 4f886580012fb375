<%-- 替身：主管部门的数据服务，类在 bin\Services.dll --%>
<%@ WebService Language="C#" Class="Services.ELLALIXService" %>

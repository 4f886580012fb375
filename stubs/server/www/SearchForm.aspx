<%-- 替身：项目审查状态查询页，类在 bin\Services.dll --%>
<%@ Page Language="C#" Inherits="Services.SearchForm" %>

// 替身：主管部门的项目审查状态查询页 SearchForm.aspx，按项目名称或编号在上报的项目中查找
using System.Data;
using System.Web;
using System.Web.UI;

namespace Services
{
    public class SearchForm : Page
    {
        protected override void Render(HtmlTextWriter writer)
        {
            string strKey = (Request.QueryString["key"] ?? "").Trim();
            writer.Write("<html><head><meta charset=\"utf-8\"><title>项目审查状态查询</title></head><body>");
            writer.Write("<form method=\"get\">项目名称或编号：<input name=\"key\" value=\"{0}\"> <input type=\"submit\" value=\"查询\"></form>", HttpUtility.HtmlAttributeEncode(strKey));
            if (strKey == "")
            {
                writer.Write("</body></html>");
                return;
            }
            DataTable dt = null;
            lock (Store.Lock)
                dt = Store.Load("tbCensorPrjInfo").Tables["tbCensorPrjInfo"];
            int nCount = 0;
            writer.Write("<table border=\"1\"><tr><th>项目名称</th><th>项目编号</th><th>主管部门/审查机构</th><th>受理日期</th><th>审查状态</th></tr>");
            foreach (DataRow row in dt == null ? new DataRow[0] : dt.Select("", "ServerPrjNum"))
            {
                if (!row["PrjName"].ToString().Contains(strKey) && row["PrjCode"].ToString() != strKey)
                    continue;
                writer.Write("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3:yyyy-MM-dd}</td><td>{4}</td></tr>", HttpUtility.HtmlEncode(row["PrjName"].ToString()), HttpUtility.HtmlEncode(row["PrjCode"].ToString()),
                    HttpUtility.HtmlEncode(row["ManageDepartName"].ToString() + row["CenSorShipName"].ToString()), row["ReceiveCrePrjDate"], StateName(row["CensorStateNum"].ToString()));
                nCount++;
            }
            writer.Write("</table><p>共找到 {0} 个项目。</p></body></html>", nCount);
        }

        // 服务器上的审查状态
        private static string StateName(string strState)
        {
            switch (strState)
            {
                case "001": return "待受理";
                case "002": return "已受理";
                case "008": return "退回修改";
                case "013": return "审查合格";
                default: return "审查中";
            }
        }
    }
}

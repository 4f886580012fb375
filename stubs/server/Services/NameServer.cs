// 替身：服务器地址查询服务 NameServer.asmx，省份编号（tbServerUrlManage.ID）对应的数据服务地址存于 App_Data\tbServerUrl.xml
using System.Data;
using System.Web.Services;

namespace Services
{
    [WebService(Namespace = "http://tempuri.org/")]
    public class NameServer : WebService
    {
        /// <summary>
        /// 省份编号对应的数据服务地址，没有时返回空串
        /// </summary>
        [WebMethod]
        public string getConfigUrl(int nAppID, string strType, string strProvinceID)
        {
            lock (Store.Lock)
            {
                DataRow[] rows = Store.Load("tbServerUrl").Tables["tbServerUrl"].Select("ID=" + Store.ToInt(strProvinceID));
                return rows.Length > 0 ? rows[0]["ServerUrl"].ToString() : "";
            }
        }
    }
}

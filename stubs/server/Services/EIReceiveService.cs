// 替身：备案签章图片接收服务 KCSJServices/EIReceiveService.asmx，人员行和签章图片存于 App_Data\tbNoRegSigPic.xml
using System.Data;
using System.IO;
using System.Web.Services;

namespace Services
{
    [WebService(Namespace = "http://tempuri.org/")]
    public class EIReceiveService : WebService
    {
        /// <summary>
        /// strXml 为数据集的 XML（不带架构），SigPics 依次为各行的签章图片；成功返回 1
        /// </summary>
        [WebMethod]
        public int UpLoadBeiAnSigPicData(string SecretKey, string ValidateKey, string strXml, byte[][] SigPics, out string strErrMsg)
        {
            strErrMsg = "";
            DataSet ds = new DataSet();
            ds.ReadXml(new StringReader(strXml));
            if (ds.Tables.Count == 0 || SigPics == null || SigPics.Length != ds.Tables[0].Rows.Count)
            {
                strErrMsg = "上报的签章图片与人员数不符！";
                return 0;
            }
            DataTable dt = ds.Tables[0];
            dt.TableName = "tbNoRegSigPic";
            if (dt.Columns.Contains("sigpic"))
                dt.Columns.Remove("sigpic");
            dt.Columns.Add("sigpic", typeof(byte[]));
            for (int i = 0; i < SigPics.Length; i++)
                dt.Rows[i]["sigpic"] = SigPics[i];
            lock (Store.Lock)
            {
                // 同一编号再次上报时替换
                DataSet store = Store.Load("tbNoRegSigPic");
                foreach (DataRow row in dt.Rows)
                {
                    if (store.Tables["tbNoRegSigPic"] != null)
                    {
                        foreach (DataRow old in store.Tables["tbNoRegSigPic"].Select("sigpicnum=" + Store.Quote(row["sigpicnum"].ToString())))
                            old.Delete();
                    }
                }
                store.AcceptChanges();
                store.Merge(dt, false, MissingSchemaAction.Add);
                Store.Save(store, "tbNoRegSigPic");
            }
            return 1;
        }
    }
}

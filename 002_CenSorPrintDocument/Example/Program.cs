using System;
using System.Data;
using System.Windows.Forms;
using CenSorPrintDocument;
using ELLALIX.OperationLogic;

namespace PrintExample
{
    /// <summary>
    /// 打印库的示例：以 admin 登录，取最新的工程勘察项目（没有时先录入一个示例项目）的打印数据，
    /// 用 Templates\Print_Econ.htm 打印项目报审表：弹出另存为对话框，写出 .doc 文档
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            string strErrMsg;
            MainLogic logic = MainLogic.CreateInstance();
            if (!logic.ValidityUser("admin", "123456", out strErrMsg))
            {
                MessageBox.Show(strErrMsg, "提示");
                return;
            }
            int nPageIndex = 1, nRecordSetCount = 0, nPageCount = 0;
            DataSet ds = logic.ReadCensorPrjInfoDataSet(" and tbCensorPrjInfo.CensorTypeNum='001'", "", 1, ref nPageIndex, ref nRecordSetCount, ref nPageCount, out strErrMsg);
            if (ds.Tables[0].Rows.Count == 0)
            {
                //像项目编辑界面那样录入一个示例项目：一个子项、一名责任人、一份报审材料
                ds = logic.ReadCensorPrjInfo001("001", "-1", "", out strErrMsg);
                DataRow dr = ds.Tables["tbCensorPrjInfo"].NewRow();
                dr["PrjNum"] = -1;
                dr["PrjName"] = "松北区商业广场";
                dr["CensorTypeNum"] = "001";
                dr["RecStateNum"] = "001";
                dr["ProvinceNum"] = logic.CurrentUserInfo.ProvinceNum;
                dr["CityNum"] = logic.CurrentUserInfo.CityNum;
                dr["BuildCorpName"] = "哈尔滨松北开发建设有限公司";
                dr["EconCorpName"] = "黑龙江省工程勘察院";
                dr["PrjEconTypeNum"] = "001";
                ds.Tables["tbCensorPrjInfo"].Rows.Add(dr);
                ds.Tables["tbCensorSubPrjInfo"].Rows.Add(ds.Tables["tbCensorSubPrjInfo"].NewRow());
                ds.Tables["tbCensorSubPrjInfo"].Rows[0]["SubPrjName"] = "1号商业楼";
                ds.Tables["tbPrjDesignEconUserInfo"].Rows.Add(ds.Tables["tbPrjDesignEconUserInfo"].NewRow());
                ds.Tables["tbPrjDesignEconUserInfo"].Rows[0]["UserName"] = "张明";
                ds.Tables["tbCensorPrjDocInfoDetail"].Rows.Add(ds.Tables["tbCensorPrjDocInfoDetail"].NewRow());
                ds.Tables["tbCensorPrjDocInfoDetail"].Rows[0]["PrjDocTypeNum"] = "102";
                ds.Tables["tbCensorPrjDocInfoDetail"].Rows[0]["DocName"] = "岩土工程勘察报告";
                ds.Tables["tbCensorPrjDocInfoDetail"].Rows[0]["DocCount"] = 2;
                if (!logic.SaveCensorPrjInfo(dr, ds, out strErrMsg))
                {
                    MessageBox.Show(strErrMsg, "提示");
                    return;
                }
            }
            string strPrjNum = ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjNum"].ToString();
            CensorProjectPrintDocument doc = new CensorProjectPrintDocument();
            ds = logic.GetCensorProjectPrintDataSet(strPrjNum, doc.PreparePrint_Econ(), out strErrMsg);
            if (ds == null)
            {
                MessageBox.Show(strErrMsg, "提示");
                return;
            }
            doc.Print_Econ(ds, ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString(), "Print_Econ.htm");
        }
    }
}

// 替身：主管部门的数据服务 ELLALIXService.asmx（单位注册、资料下载、项目上报与审查结果、消息），数据存于 App_Data\
using System;
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Services
{
    /// <summary>
    /// 登录头：注册序列号、密码和登录时间。替身只按序列号认单位，不验密码
    /// </summary>
    public class AuthenticationHeader : SoapHeader
    {
        public string UserName;
        public string Password;
        public string LoginTime;
    }

    [WebService(Namespace = "http://tempuri.org/")]
    public class ELLALIXService : WebService
    {
        public AuthenticationHeader AuthenticationHeaderValue;

        // 上报项目的各表及服务器给它们的编号列
        private static readonly string[] PrjTables = new string[] { "tbCensorPrjInfo", "tbCensorSubPrjInfo", "tbPrjDesignEconUserInfo", "tbCensorPrjDocInfoDetail" };
        private static readonly string[] PrjKeys = new string[] { "PrjNum", "SubPrjNum", "PrjUserNum", "DocNum" };

        /// <summary>
        /// 登录头中的序列号对应的单位（tbBuildCorpBasicInfo 的行），没有时返回 null
        /// </summary>
        private DataRow Account(DataSet ds)
        {
            string strSerialNumber = AuthenticationHeaderValue == null ? "" : AuthenticationHeaderValue.UserName;
            DataRow[] rows = ds.Tables["tbBuildCorpBasicInfo"].Select("SerialNumber=" + Store.Quote(strSerialNumber));
            return rows.Length > 0 ? rows[0] : null;
        }

        /// <summary>
        /// 登录头中的序列号不是本服务器上的单位账号时拒绝：返回 true，strErrMsg 为原因
        /// </summary>
        private bool Refused(out string strErrMsg)
        {
            lock (Store.Lock)
                strErrMsg = Account(Store.Load("tbBuildCorpBasicInfo")) == null ? "您还未进行软件注册！远程服务器拒绝了本次操作！" : "";
            return strErrMsg != "";
        }

        /// <summary>
        /// 省、市和管理部门级别对应的审查流程（tbWorkFlow）：CityNum、ManageDepartLevel 为 0 表示不限，越具体越优先
        /// </summary>
        private static DataRow Route(object objProvinceNum, object objCityNum, int nLevel)
        {
            string strFilter = string.Format("ProvinceNum={0} and CityNum in (0,{1}) and ManageDepartLevel in (0,{2})", Store.ToInt(objProvinceNum.ToString()), Store.ToInt(objCityNum.ToString()), nLevel);
            DataRow[] rows = Store.Load("tbWorkFlow").Tables["tbWorkFlow"].Select(strFilter, "CityNum desc,ManageDepartLevel desc");
            return rows.Length > 0 ? rows[0] : null;
        }

        /// <summary>
        /// 一张表中某省的数据，压缩后返回
        /// </summary>
        private byte[] ProvinceData(string strTable, string strProvinceNum, out string strErrMsg)
        {
            if (Refused(out strErrMsg))
                return null;
            DataSet ds = new DataSet();
            lock (Store.Lock)
                ds.Tables.Add(Store.Pick(Store.Load(strTable).Tables[strTable], "ProvinceNum=" + Store.ToInt(strProvinceNum)));
            if (ds.Tables[0].Rows.Count == 0)
            {
                strErrMsg = "远程服务器上没有该省份的数据！";
                return null;
            }
            return Store.Compress(ds);
        }

        /// <summary>
        /// 按注册序列号下载单位信息（注册）
        /// </summary>
        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public byte[] DownloadBuildCorpBasicInfoDataSet(string strSerialNumber, string strProvinceNum, out string strErrMsg)
        {
            strErrMsg = "";
            DataSet ds = new DataSet();
            lock (Store.Lock)
                ds.Tables.Add(Store.Pick(Store.Load("tbBuildCorpBasicInfo").Tables["tbBuildCorpBasicInfo"], "SerialNumber=" + Store.Quote(strSerialNumber) + " and ProvinceNum=" + Store.ToInt(strProvinceNum)));
            if (ds.Tables[0].Rows.Count == 0)
            {
                strErrMsg = "注册序列号不正确，或与所在省份不符！";
                return null;
            }
            return Store.Compress(ds);
        }

        /// <summary>
        /// 上传本单位信息：更新登录单位的记录，记为已上报
        /// </summary>
        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public bool UploadBuildCorpBasicInfo(byte[] data, string strProvinceNum, out string strErrMsg)
        {
            strErrMsg = "";
            DataRow row = Store.Decompress(data).Tables["tbBuildCorpBasicInfo"].Rows[0];
            lock (Store.Lock)
            {
                DataSet ds = Store.Load("tbBuildCorpBasicInfo");
                DataRow account = Account(ds);
                if (account == null || account["ProvinceNum"].ToString() != strProvinceNum)
                {
                    strErrMsg = "注册序列号不正确，或与所在省份不符！";
                    return false;
                }
                foreach (DataColumn dc in ds.Tables["tbBuildCorpBasicInfo"].Columns)
                {
                    if (row.Table.Columns.Contains(dc.ColumnName) && dc.ColumnName != "SerialNumber")
                        account[dc] = row[dc.ColumnName];
                }
                account["RecStateNum"] = "002";
                Store.Save(ds, "tbBuildCorpBasicInfo");
            }
            return true;
        }

        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public bool CheckProjectCensorWorkFlowType(string strProvinceNum, string strCityNum, int nManageDepartLevel, out bool IsSelectShip, out string strFullCorpCode, out string strDepartName, out byte[] data, out string strErrMsg)
        {
            IsSelectShip = false;
            strFullCorpCode = "";
            strDepartName = "";
            data = null;
            if (Refused(out strErrMsg))
                return false;
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("tbCenSorShipBasicInfo");
            dt.Columns.Add("FullCorpCode");
            dt.Columns.Add("CorpName");
            lock (Store.Lock)
            {
                DataRow route = Route(strProvinceNum, strCityNum, nManageDepartLevel);
                if (route == null)
                {
                    strErrMsg = "项目所在地区没有设置审查流程！";
                    return false;
                }
                IsSelectShip = (bool)route["IsSelectShip"];
                strFullCorpCode = route["FullCorpCode"].ToString();
                strDepartName = route["DepartName"].ToString();
                // 由报审单位在本省的审查机构中选择
                foreach (DataRow row in Store.Load("tbCensorDepartInfo").Tables["tbCensorDepartInfo"].Select("ProvinceNum=" + Store.ToInt(strProvinceNum)))
                    dt.Rows.Add(row["FullCorpCode"], row["DepartName"]);
            }
            if (IsSelectShip)
                data = Store.Compress(ds);
            return true;
        }

        /// <summary>
        /// 接收上报的项目：按 SingleKey 认项目，再次上报时沿用服务器编号并替换上次的数据，只保留主管部门已填写的审查状态、受理日期和受理意见；受理和审查由主管部门在存储中填写
        /// </summary>
        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public bool UploadCensorProjectInfo(byte[] data, out DataSet OutDS, out string strErrMsg)
        {
            OutDS = new DataSet();
            if (Refused(out strErrMsg))
                return false;
            DataSet ds = Store.Decompress(data);
            DataRow prj = ds.Tables["tbCensorPrjInfo"].Rows[0];
            lock (Store.Lock)
            {
                DataSet store = Store.Load("tbCensorPrjInfo");
                int nServerPrjNum = NextNum(store.Tables["tbCensorPrjInfo"], "ServerPrjNum");
                // 标段、人员和材料的下一个服务器编号，在删去本项目上次的数据之前算出，不与本项目已有的编号重复
                int[] nNext = new int[PrjTables.Length];
                for (int i = 1; i < PrjTables.Length; i++)
                    nNext[i] = NextNum(store.Tables[PrjTables[i]], "Server" + PrjKeys[i]);
                if (store.Tables["tbCensorPrjInfo"] != null)
                {
                    DataRow[] old = store.Tables["tbCensorPrjInfo"].Select("SingleKey=" + Store.Quote(prj["SingleKey"].ToString()));
                    if (old.Length > 0)
                    {
                        nServerPrjNum = (int)old[0]["ServerPrjNum"];
                        Keep(old[0], prj, "CensorStateNum", "AcceptDate", "AcceptOpinion");
                    }
                    foreach (DataTable dt in store.Tables)
                    {
                        foreach (DataRow row in dt.Select("ServerPrjNum=" + nServerPrjNum))
                            row.Delete();
                    }
                    store.AcceptChanges();
                }

                foreach (DataTable dt in ds.Tables)
                {
                    if (!dt.Columns.Contains("ServerPrjNum"))
                        dt.Columns.Add("ServerPrjNum", typeof(int));
                    foreach (DataRow row in dt.Rows)
                        row["ServerPrjNum"] = nServerPrjNum;
                }
                // 标段、人员和材料没有服务器编号的，接着编
                for (int i = 1; i < PrjTables.Length; i++)
                {
                    string strServerKey = "Server" + PrjKeys[i];
                    foreach (DataRow row in ds.Tables[PrjTables[i]].Rows)
                    {
                        if (row[strServerKey] == DBNull.Value)
                            row[strServerKey] = nNext[i]++;
                    }
                }
                prj["RecStateNum"] = "002";
                prj["ReceiveCrePrjDate"] = DateTime.Now;
                store.Merge(ds, false, MissingSchemaAction.Add);
                Store.Save(store, "tbCensorPrjInfo");
            }

            // 回复本地编号与服务器编号的对应，项目另有上报状态和接收日期
            for (int i = 0; i < PrjTables.Length; i++)
                OutDS.Tables.Add(new DataView(ds.Tables[PrjTables[i]]).ToTable(PrjTables[i], false, i == 0 ? new string[] { "PrjNum", "ServerPrjNum", "RecStateNum", "ReceiveCrePrjDate" } : new string[] { PrjKeys[i], "Server" + PrjKeys[i] }));
            return true;
        }

        // 再次上报时，主管部门填写的列沿用存储中的值
        private static void Keep(DataRow stored, DataRow row, params string[] columns)
        {
            foreach (string strColumn in columns)
                row[strColumn] = stored[strColumn];
        }

        private static int NextNum(DataTable dt, string strColumn)
        {
            if (dt == null || dt.Rows.Count == 0)
                return 1;
            return Convert.ToInt32(dt.Compute("max(" + strColumn + ")", "")) + 1;
        }

        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public byte[] GetPrjDocDataSet(out string strErrMsg)
        {
            if (Refused(out strErrMsg))
                return null;
            lock (Store.Lock)
                return Store.Compress(Store.Load("tbPrjDocDic"));
        }

        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public byte[] GetCorpBasicInfoDataSet(string strProvinceNum, out string strErrMsg)
        {
            return ProvinceData("tbCorpBasicInfo", strProvinceNum, out strErrMsg);
        }

        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public byte[] DownloadCenSorShipBasicInfoDataSet(string strProvinceNum, out string strErrMsg)
        {
            return ProvinceData("tbCensorDepartInfo", strProvinceNum, out strErrMsg);
        }

        /// <summary>
        /// 审查结果：按服务器项目编号返回上报的项目及其标段、人员和材料
        /// </summary>
        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public byte[] ReceiveCenSorProjectInfo(string strServerPrjNums, out string strErrMsg)
        {
            if (Refused(out strErrMsg))
                return null;
            DataSet ds = new DataSet();
            lock (Store.Lock)
            {
                DataSet store = Store.Load("tbCensorPrjInfo");
                if (store.Tables["tbCensorPrjInfo"] != null)
                {
                    foreach (string strTable in PrjTables)
                        ds.Tables.Add(Store.Pick(store.Tables[strTable], "ServerPrjNum in (" + Store.ToIntList(strServerPrjNums) + ")"));
                }
            }
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                strErrMsg = "远程服务器上没有可下载的审查信息！";
                return null;
            }
            return Store.Compress(ds);
        }

        /// <summary>
        /// 政策发文、地方规定和标准规范：登录单位所在省份、客户端还没有的（客户端按本单位的省份写入 ProvinceNum）
        /// </summary>
        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public byte[] DownloadPolicyFliesInfoDataSet(string strPolicyNums, out string strErrMsg)
        {
            strErrMsg = "";
            DataSet ds = new DataSet();
            lock (Store.Lock)
            {
                DataRow account = Account(Store.Load("tbBuildCorpBasicInfo"));
                if (account == null)
                {
                    strErrMsg = "您还未进行软件注册！不能从远程服务器上下载数据！";
                    return null;
                }
                ds.Tables.Add(Store.Pick(Store.Load("tbRegionPubDoc").Tables["tbRegionPubDoc"], "ProvinceNum=" + account["ProvinceNum"] + " and RegionPubDocNum not in (" + Store.ToIntList(strPolicyNums) + ")"));
            }
            return Store.Compress(ds);
        }

        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public byte[] DownLoadReciveMessageDataSet(string strSerialNumber, out string strErrMsg)
        {
            if (Refused(out strErrMsg))
                return null;
            DataSet ds = new DataSet();
            lock (Store.Lock)
                ds.Tables.Add(Store.Pick(Store.Load("tbMessage").Tables["tbMessage"], "IsReceived=false and SerialNumber=" + Store.Quote(strSerialNumber)));
            if (ds.Tables[0].Rows.Count == 0)
            {
                strErrMsg = "没有新的消息！";
                return null;
            }
            return Store.Compress(ds);
        }

        /// <summary>
        /// 登录单位已接收的消息，以后不再发送
        /// </summary>
        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public bool UpLoadReciveMessageDataSetStatus(string strMsgLists, out string strErrMsg)
        {
            if (Refused(out strErrMsg))
                return false;
            lock (Store.Lock)
            {
                DataSet ds = Store.Load("tbMessage");
                string strSerialNumber = AuthenticationHeaderValue == null ? "" : AuthenticationHeaderValue.UserName;
                foreach (DataRow row in ds.Tables["tbMessage"].Select("SerialNumber=" + Store.Quote(strSerialNumber) + " and MESSAGENUM in (" + Store.ToIntList(strMsgLists) + ")"))
                    row["IsReceived"] = true;
                Store.Save(ds, "tbMessage");
            }
            return true;
        }

        /// <summary>
        /// 初步设计审查上报：按 Row_GUID 保存，报送省级（isProvince）或本市的主管部门；新收到的记录为已报送（SHZTNum 1），
        /// 再次上报时保留主管部门已填写的审查状态、审查日期、审查意见和文号；审查由主管部门在存储中填写
        /// </summary>
        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public bool UploadFirstCensor(byte[] data, bool isProvince, out string strErrMsg)
        {
            if (Refused(out strErrMsg))
                return false;
            DataSet ds = Store.Decompress(data);
            DataRow corp = ds.Tables["tbBuildCorpBasicInfo"].Rows[0];
            lock (Store.Lock)
            {
                DataRow route = Route(corp["ProvinceNum"], corp["CityNum"], isProvince ? 1 : 3);
                DataSet store = Store.Load("tbFirstCensor");
                foreach (DataRow row in ds.Tables["tbFirstCensor"].Rows)
                {
                    DataRow[] old = store.Tables["tbFirstCensor"] == null ? new DataRow[0] : store.Tables["tbFirstCensor"].Select("Row_GUID=" + Store.Quote(row["Row_GUID"].ToString()));
                    if (old.Length > 0)
                        Keep(old[0], row, "SHZTNum", "SHDate", "SHYJ", "FCFileNum");
                    else
                        row["SHZTNum"] = 1;
                    foreach (DataRow dr in old)
                        dr.Delete();
                    row["FCDepartName"] = route == null ? "" : route["DepartName"];
                }
                store.AcceptChanges();
                store.Merge(ds.Tables["tbFirstCensor"], false, MissingSchemaAction.Add);
                Store.Save(store, "tbFirstCensor");
            }
            return true;
        }

        /// <summary>
        /// 初步设计审查结果：strPrjCodes 为 'A','B' 形式的项目编号列表
        /// </summary>
        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public byte[] ReceiveFirstCensorInfo(string strPrjCodes, out string strErrMsg)
        {
            if (Refused(out strErrMsg))
                return null;
            string strCodes = "''";
            foreach (string s in (strPrjCodes ?? "").Split(','))
                strCodes += "," + Store.Quote(s.Trim().Trim('\''));
            DataSet ds = new DataSet();
            lock (Store.Lock)
            {
                DataSet store = Store.Load("tbFirstCensor");
                if (store.Tables["tbFirstCensor"] != null)
                    ds.Tables.Add(Store.Pick(store.Tables["tbFirstCensor"], "PrjCode in (" + strCodes + ")"));
            }
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                strErrMsg = "远程服务器上没有可下载的审查信息！";
                return null;
            }
            return Store.Compress(ds);
        }
    }
}

/*
 * Keeps one shared object that holds an OLE DB connection to an Access database file (Jet
 * provider, ellalix.mdb in the program's startup folder), plus the current operator's details and
 * server settings. Each public method calls InitConnection, runs its queries on the shared
 * connection, closes it in finally, and reports failure as false or null with the message in an
 * out string instead of throwing. ValidityUser is the login path: it checks the credentials, loads
 * the corporation record into the current UserInfo, caches the server-URL and product tables,
 * picks the province ID, and applies schema upgrades that are logged in tbDBUpdateLog. The other
 * methods read dictionary tables, save the corporation record, and keep the sibling order of
 * departments in tbCensorShipDepart.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace ELLALIX.OperationLogic
{
    /// <summary>
    /// 基础逻辑操作类
    /// </summary>
    public partial class MainLogic
    {
        /// <summary>
        /// Current operator state. ValidityUser and the corporation read and save methods fill it,
        /// and CurrentUserInfo exposes it, so later screens read what the last of these calls left
        /// here.
        /// </summary>
        private UserInfo m_UserInfo = null;
        /// <summary>
        /// Shared connection, built once by InitConnection and reused by every method. Each method
        /// closes it in finally, and the next InitConnection reopens it.
        /// </summary>
        private OleDbConnection conn = null;

        /// <summary>
        /// Default server base address. ServerIP can replace it at run time.
        /// </summary>
        private string m_serverIP = "http://localhost:1269/";
        /// <summary>
        /// Province ID taken from tbServerUrlManage during login. ProvinceID gives read-only access
        /// to it, and ValidityUser is the only method that assigns it.
        /// </summary>
        private string m_strProvinceID="";
        /// <summary>
        /// Worked value: 1000 * 60 * 10 = 600,000 milliseconds, which is ten minutes.
        /// </summary>
        private int m_nTimeOut = 1000 * 60 * 10;
        // 代理服务器，如果不需要设置代理服务器，就不要设置此项，否则将无法提交到服务器
        private string m_ProxyServer = "";
        /// <summary>
        /// Template for the connection string. InitConnection puts Application.StartupPath into
        /// {0}, so the database file must sit in the executable's folder.
        /// </summary>
        private string StrConn = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}\ellalix.mdb;Jet OLEDB:Database Password=YOUR_DB_PASSWORD";
        /// <summary>
        /// Stays null until a login gets past the fill step. After that it holds every row of
        /// tbServerUrlManage.
        /// </summary>
        private DataTable tempServerUrlDT = null;
        /// <summary>
        /// Stays null until a login gets past the fill step. After that it holds every row of
        /// tbProductManage.
        /// </summary>
        private DataTable tempProductDT = null;
        private string strNoRegSigPicIP = "http://203.0.113.171/WebApp_new/";
        /// <summary>
        /// The constructor is private, so CreateInstance is the only way to get an object. It
        /// starts with an empty UserInfo.
        /// </summary>
        private MainLogic()
        {
            m_UserInfo = new UserInfo();
        }
        public string NoRegSigPicIP
        {
            get { return strNoRegSigPicIP; }
            set { strNoRegSigPicIP = value; }
        }
        /// <summary>
        /// Builds the instance on the first call and caches it. Every later call returns that same
        /// object, so its connection and user state are shared by all callers.
        /// </summary>
        public static MainLogic CreateInstance()
        {
            if (m_MainLogic == null)
                m_MainLogic = new MainLogic();
            return m_MainLogic;
        }
        /// <summary>
        /// 如果要用代理服务器来访问就要设置这个
        /// </summary>
        public string ProxyServer
        {
            get
            {
                return m_ProxyServer;
            }
            set
            {
                // A value set here lasts only until the next ValidityUser call, which replaces it
                // with the result of ReadInternetProxyServer.
                m_ProxyServer = value;
            }
        }

        /// <summary>
        /// Returns the table that login filled, or null before a successful login.
        /// </summary>
        public DataTable ServerUrlDT
        {
            get { return tempServerUrlDT; }
        }

        /// <summary>
        /// Returns the table that login filled, or null before a successful login.
        /// </summary>
        public DataTable ProductDT
        {
            get { return tempProductDT; }
        }
        /// <summary>
        /// 服务器IP配置
        /// </summary>
        public string ServerIP
        {
            get { return m_serverIP; }
            set { m_serverIP = value; }
        }

        public string ProvinceID
        {
            get { return m_strProvinceID; }
        }
        /// <summary>
        /// 用户登录验证
        /// </summary>
        /// <param name="strUserName"></param>
        /// <param name="strPwd"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public bool ValidityUser(string strUserName, string strPwd, out string strErrMsg)
        {
            // Cleared first so that a failed login leaves no province ID from an earlier session.
            m_strProvinceID = "";
            strErrMsg = "";
            OleDbCommand comm = null;
            OleDbDataAdapter da = null;
            OleDbDataReader reader = null;
            DataRow[] drResult;
            object objResult = null;
            // The connection must be open before any query runs. On failure strErrMsg already
            // holds the provider's message.
            bool bRetVal = InitConnection(out strErrMsg);
            if (!bRetVal)
                return false;
            // The proxy setting is read again on each login attempt.
            m_ProxyServer = ReadInternetProxyServer();
            try
            {
                comm = new OleDbCommand();
                comm.Connection = conn;
                // OLE DB binds ? placeholders by position, not by name. The two parameters below
                // must be added in the same order as the placeholders; their names are only
                // labels.
                comm.CommandText = "select ID from tbUserInfo where UserName=? and UserPwd=?";
                comm.Parameters.AddWithValue("@UserName", strUserName);
                comm.Parameters.AddWithValue("@UserPwd", strPwd);
                // ExecuteScalar returns null when no row matches. A wrong user name and a wrong
                // password therefore give the same message.
                objResult = comm.ExecuteScalar();
                // Cleared because comm is reused for every later statement, and none of them take
                // these two values.
                comm.Parameters.Clear();
                if (objResult == null || objResult == DBNull.Value)
                {
                    strErrMsg = "密码错误！";
                    return false;
                }
                // Only the first corporation row is read. If the table is empty, UserInfo keeps
                // whatever values it held before.
                comm.CommandText = "select top 1 CorpName,SerialNumber,RecStateNum,ProvinceNum,CityNum,CorpCode from tbBuildCorpBasicInfo ";
                reader = comm.ExecuteReader();
                if (reader.Read())
                {
                    m_UserInfo.CorpName = reader["CorpName"].ToString();
                    m_UserInfo.CorpCode = reader["CorpCode"].ToString();
                    m_UserInfo.SerialNumber = reader["SerialNumber"].ToString().Trim();
                    m_UserInfo.RecStateNum = reader["RecStateNum"].ToString();

                    m_UserInfo.ProvinceNum = reader["ProvinceNum"].ToString();
                    m_UserInfo.CityNum = reader["CityNum"].ToString();
                }
                // The reader must be closed before comm runs another statement on the same
                // connection.
                reader.Close();
                reader.Dispose();
                reader = null;
                // Records the login moment as text in the form year-month-day hour:minute:second.
                m_UserInfo.LoginTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // The adapter uses comm as its SelectCommand. Changing CommandText is what
                // switches the query for each Fill.
                da = new OleDbDataAdapter(comm);
                da.SelectCommand.CommandText = "select * from tbServerUrlManage";
                tempServerUrlDT = new DataTable();
                // ServerUrlDT returns tempServerUrlDT, so this fills the table created on the line
                // above.
                da.Fill(ServerUrlDT);

                da.SelectCommand.CommandText = "select * from tbProductManage";
                tempProductDT = new DataTable();
                da.Fill(tempProductDT);
                // Looks up the province row with a DataTable filter. For example, ProvinceNum "32"
                // becomes the filter "ProvinceNum=32". The value goes in unquoted, and the ID of
                // the first matching row becomes the province ID.
                if (m_UserInfo.ProvinceNum != "")
                {

                    drResult = tempServerUrlDT.Select("ProvinceNum=" + m_UserInfo.ProvinceNum);
                    if (drResult != null && drResult.Length>0)
                        m_strProvinceID = drResult[0]["ID"].ToString();
                }

                // 执行版本升级
                if (!HaveUpdate(comm, "SQL_0"))
                {
                    // HaveUpdate returns false when tbDBUpdateLog does not exist yet, because its
                    // query throws and the error is swallowed. That is how this first step creates
                    // the log table and then records itself as SQL_0.
                    comm.CommandText = "CREATE TABLE tbDBUpdateLog(ID varchar(20) NULL,\tDoDate datetime)";
                    comm.ExecuteNonQuery();
                    // 添加记录
                    comm.CommandText = string.Format(@"insert into tbDBUpdateLog values ('SQL_0','{0}')",
                        DateTime.Now.ToString());
                    // Once this row exists, later logins skip this block.
                    comm.ExecuteNonQuery();
                }

                // Each upgrade block adds its columns, then inserts its ID into the log. The log
                // row is written only after every ALTER in the block succeeds, and once written,
                // later logins skip the block.
                if (!HaveUpdate(comm, "SQL_6"))
                {
                    comm.CommandText = "alter table tbCensorSubPrjInfo add ModulusCoefficient decimal(18, 2)";
                    comm.ExecuteNonQuery();
                    comm.CommandText = "alter table tbCensorSubPrjInfo add HotRate decimal(18, 2)";
                    comm.ExecuteNonQuery();
                    comm.CommandText = "alter table tbCensorSubPrjInfo add DiathermancyWall decimal(18, 2)";
                    comm.ExecuteNonQuery();
                    comm.CommandText = "alter table tbCensorSubPrjInfo add DiathermancyDoor decimal(18, 2)";
                    comm.ExecuteNonQuery();
                    comm.CommandText = "alter table tbCensorSubPrjInfo add DiathermancyHouse decimal(18, 2)";
                    comm.ExecuteNonQuery();

                    comm.CommandText = "alter table tbCensorSubPrjInfo add HouseMaterial varchar(60)";
                    comm.ExecuteNonQuery();
                    comm.CommandText = "alter table tbCensorSubPrjInfo add HousePly decimal(18, 2)";
                    comm.ExecuteNonQuery();

                    comm.CommandText = "alter table tbCensorSubPrjInfo add WallMaterial varchar(60)";
                    comm.ExecuteNonQuery();
                    comm.CommandText = "alter table tbCensorSubPrjInfo add WallPly decimal(18, 2)";
                    comm.ExecuteNonQuery();

                    comm.CommandText = "alter table tbCensorSubPrjInfo add FloorMaterial varchar(60)";
                    comm.ExecuteNonQuery();
                    comm.CommandText = "alter table tbCensorSubPrjInfo add FloorPly decimal(18, 2)";
                    comm.ExecuteNonQuery();

                    comm.CommandText = "alter table tbCensorSubPrjInfo add WallMaterialName  varchar(60)";
                    comm.ExecuteNonQuery();
                    comm.CommandText = "alter table tbCensorSubPrjInfo add WallMaterialPly decimal(18, 2)";
                    comm.ExecuteNonQuery();
                    comm.CommandText = "alter table tbCensorSubPrjInfo add DoorWindowTypeName  varchar(100)";
                    comm.ExecuteNonQuery();
                    comm.CommandText = "alter table tbCensorSubPrjInfo add HasLeeStep int";
                    comm.ExecuteNonQuery();
                    comm.CommandText = "alter table tbCensorSubPrjInfo add IsDividedHeating int";
                    comm.ExecuteNonQuery();
                    comm.CommandText = "alter table tbCensorSubPrjInfo add HasHeatingGage int";
                    comm.ExecuteNonQuery();
                    comm.CommandText = "alter table tbCensorSubPrjInfo add HeatingSystemTypeNum int";
                    comm.ExecuteNonQuery();
                    // 添加记录
                    comm.CommandText = string.Format(@"insert into tbDBUpdateLog values ('SQL_6','{0}')",
                        DateTime.Now.ToString());
                    comm.ExecuteNonQuery();
                }
                // Same pattern as above. A new upgrade needs a new ID, a HaveUpdate check and a
                // log insert at the end.
                if (!HaveUpdate(comm, "SQL_7"))
                {
                    comm.CommandText = "alter table TBCENSORPRJINFO add EconCorpPM varchar(20)";
                    comm.ExecuteNonQuery();
                    comm.CommandText = "alter table TBCENSORPRJINFO add EconPMTitle varchar(60)";
                    comm.ExecuteNonQuery();
                    // 添加记录
                    comm.CommandText = string.Format(@"insert into tbDBUpdateLog values ('SQL_7','{0}')",
                        DateTime.Now.ToString());
                    comm.ExecuteNonQuery();
                }
                // Same pattern, with a single column added.
                if (!HaveUpdate(comm, "SQL_8"))
                {
                    comm.CommandText = "alter table TBCENSORPRJINFO add EconCorpLegalMan varchar(20);";
                    comm.ExecuteNonQuery();
                    // 添加记录
                    comm.CommandText = string.Format(@"insert into tbDBUpdateLog values ('SQL_8','{0}')",
                        DateTime.Now.ToString());
                    comm.ExecuteNonQuery();
                }


                // Reaching here means the credentials matched and every pending upgrade ran.
                return true;
            }
            catch (Exception Ex)
            {
                // Any failure while reading or upgrading turns into a failed login that carries
                // the exception message.
                strErrMsg = Ex.Message;
                return false;
            }
            finally
            {
                // The connection is known to exist here, because InitConnection succeeded before
                // the try block.
                conn.Close();
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (comm != null)
                    comm.Dispose();
                if (da != null)
                    da.Dispose();
                comm = null;
                reader = null;
                da = null;
            }
        }

        /// <summary>
        /// Returns true when the log already holds a row with this ID (count above 0). It returns
        /// false when there is no row or the query fails. It overwrites comm.CommandText, so each
        /// caller sets its own text again after calling it.
        /// </summary>
        private bool HaveUpdate(OleDbCommand comm, string strUpdateID)
        {
            try
            {
                comm.CommandText = string.Format(@"select count(*) from tbDBUpdateLog where ID='{0}'", strUpdateID);
                object objResult = comm.ExecuteScalar();
                if (objResult != null && int.Parse(objResult.ToString()) > 0)
                {
                    // 已经执行过了
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 修改管理员用户登录口令
        /// </summary>
        /// <param name="strNewPwd"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public bool ModifyUserPassword(string strNewPwd, out string strErrMsg)
        {
            // Always changes the row whose user name is 'admin', whoever logged in. If no such row
            // exists, nothing changes and the method still returns true.
            strErrMsg = "";
            OleDbCommand comm = null;
            bool bRetVal = InitConnection(out strErrMsg);
            if (!bRetVal)
                return false;
            try
            {
                comm = new OleDbCommand();
                comm.Connection = conn;
                // Single positional parameter, the new password.
                comm.CommandText = "update tbUserInfo set UserPwd=? where userName='admin'";
                comm.Parameters.AddWithValue("@UserPwd", strNewPwd);
                comm.ExecuteNonQuery();
                return true;
            }
            catch (Exception Ex)
            {
                strErrMsg = Ex.Message;
                return false;
            }
            finally
            {
                if (comm != null)
                    comm.Dispose();
                conn.Close();
                comm = null;
            }
        }

        /// <summary>
        /// 保存当前操作者对象
        /// </summary>
        public UserInfo CurrentUserInfo
        {
            get { return m_UserInfo; }
            set { m_UserInfo = value; }
        }
        /// <summary>
        /// 初始化数据库连接
        /// </summary>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        private bool InitConnection(out string strErrMsg)
        {
            strErrMsg = "";
            try
            {
                // Built on first use with the database path filled in. Later calls reuse the same
                // object.
                if (conn == null)
                    conn = new OleDbConnection(string.Format(StrConn, Application.StartupPath));
                // Opened only when it is closed, so calling this again on an open connection does
                // nothing more.
                if (conn.State == ConnectionState.Closed)
                    conn.Open();
                return true;
            }
            catch (Exception Ex)
            {
                strErrMsg = Ex.Message;
                // On failure the connection is closed if open, disposed and set to null, so the
                // next call builds a fresh one.
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
                conn = null;
                return false;
            }
        }
        /// <summary>
        /// 读建设单位系列号配置的数据
        /// </summary>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public DataSet ReadBuildCorpBasicInfoDataSet(out string strErrMsg)
        {
            // Loads four tables into one DataSet, each under its own table name. It also refreshes
            // UserInfo from the corporation record.
            strErrMsg = "";
            DataSet ds = null;
            OleDbDataAdapter da = null;
            string strStatement1 = "select * from tbProvinceDic";
            string strStatement2 = "select * from tbCityDic";
            string strStatement3 = "select * from tbBuildCorpBasicInfo";
            // Left joins keep every server-URL row, even one with no registration row. Such rows
            // get null IsRegister, RecStateNum and RecStateName. The result is stored under the
            // name tbServerUrlManage but carries these extra columns.
            string strStatement4 = "select tbServerUrlManage.*,tbRegisterManage.IsRegister,tbRegisterManage.RecStateNum,tbRecStateDic.RecStateName from ((tbServerUrlManage left join tbRegisterManage on tbRegisterManage.ProvinceNum=tbServerUrlManage.ProvinceNum) left join tbRecStateDic on tbRecStateDic.RecStateNum=tbRegisterManage.RecStateNum) ";
            bool bRetVal = InitConnection(out strErrMsg);
            if (!bRetVal)
                return null;
            try
            {

                da = new OleDbDataAdapter(strStatement1, conn);
                ds = new DataSet();
                da.Fill(ds, "tbProvinceDic");

                da.SelectCommand.CommandText = strStatement2;
                da.Fill(ds, "tbCityDic");

                da.SelectCommand.CommandText = strStatement3;
                da.Fill(ds, "tbBuildCorpBasicInfo");

                da.SelectCommand.CommandText = strStatement4;
                da.Fill(ds, "tbServerUrlManage");
                // Copies the first corporation row into UserInfo. When the table is empty, the
                // same fields are set to empty strings, so no earlier values survive.
                if (ds.Tables["tbBuildCorpBasicInfo"].Rows.Count>0)
                {
                    m_UserInfo.CorpName = ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["CorpName"].ToString();
                    m_UserInfo.CorpCode = ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["CorpCode"].ToString();
                    m_UserInfo.SerialNumber = ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["SerialNumber"].ToString().Trim();
                    m_UserInfo.RecStateNum = ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["RecStateNum"].ToString();
                    m_UserInfo.ProvinceNum = ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["ProvinceNum"].ToString();
                    m_UserInfo.CityNum = ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["CityNum"].ToString();
                }
                else
                {
                    m_UserInfo.CorpName = "";
                    m_UserInfo.CorpCode = "";
                    m_UserInfo.SerialNumber = "";
                    m_UserInfo.RecStateNum = "";
                    m_UserInfo.ProvinceNum = "";
                    m_UserInfo.CityNum = "";
                }

                return ds;
            }
            catch (Exception Ex)
            {
                strErrMsg = Ex.Message;
                return null;
            }
            finally
            {
                conn.Close();
                if (ds != null)
                    ds.Dispose();
                if (da != null)
                    da.Dispose();
                da = null;
                ds = null;
            }
        }

        /// <summary>
        /// Same UserInfo refresh as ReadBuildCorpBasicInfoDataSet, but loads only the corporation
        /// table and returns it on its own.
        /// </summary>
        public DataTable ReadBuildCorpBasicInfoDataSetForCenSor(out string strErrMsg)
        {
            strErrMsg = "";
            DataTable ds = null;
            OleDbDataAdapter da = null;
            string strStatement3 = "select * from tbBuildCorpBasicInfo";
            bool bRetVal = InitConnection(out strErrMsg);
            if (!bRetVal)
                return null;
            try
            {
                da = new OleDbDataAdapter(strStatement3, conn);
                ds = new DataTable();
                da.Fill(ds);
                if (ds.Rows.Count > 0)
                {
                    m_UserInfo.CorpName = ds.Rows[0]["CorpName"].ToString();
                    m_UserInfo.CorpCode = ds.Rows[0]["CorpCode"].ToString();
                    m_UserInfo.SerialNumber = ds.Rows[0]["SerialNumber"].ToString().Trim();
                    m_UserInfo.RecStateNum = ds.Rows[0]["RecStateNum"].ToString();
                    m_UserInfo.ProvinceNum = ds.Rows[0]["ProvinceNum"].ToString();
                    m_UserInfo.CityNum = ds.Rows[0]["CityNum"].ToString();
                }
                else
                {
                    m_UserInfo.CorpName = "";
                    m_UserInfo.CorpCode = "";
                    m_UserInfo.SerialNumber = "";
                    m_UserInfo.RecStateNum = "";
                    m_UserInfo.ProvinceNum = "";
                    m_UserInfo.CityNum = "";
                }

                return ds;
            }
            catch (Exception Ex)
            {
                strErrMsg = Ex.Message;
                return null;
            }
            finally
            {
                conn.Close();
                if (ds != null)
                    ds.Dispose();
                if (da != null)
                    da.Dispose();
                da = null;
                ds = null;
            }
        }
        /// <summary>
        /// 建设单位基本信息提交修改的数据
        /// </summary>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public bool UpdateBuildCorpBasicInfo(DataSet ds, out string strErrMsg)
        {
            // Saves row 0 of the table tbBuildCorpBasicInfo in ds. The caller must supply that
            // table with at least one row, and its columns decide which fields are written.
            strErrMsg = "";
            OleDbTransaction myTran = null;
            OleDbCommand comm = null;
            object objResult = null;
            string strInsertCommand = "INSERT INTO tbBuildCorpBasicInfo({0}) values({1})";
            string strUpdateCommand = "update tbBuildCorpBasicInfo set {0}";
            string strQuery = "select top 1 ID from tbBuildCorpBasicInfo";
            string strUpdateCommand1 = "update tbCensorPrjInfo set BuildCorpName='{0}',LegalMan='{1}',CorpCode='{2}',CoprCMan='{3}',OfficePhone='{4}' where RecStateNum='001'";
            string strUpdateCommand1_1 = "update tbCensorPrjInfo set BuildCorpFullCorpCode='{0}'";
            string ColNames = "";
            string ColValues = "";
            string ColValues1 = "";
            strUpdateCommand1 = string.Format(strUpdateCommand1, ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["CorpName"]
                , ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["LegalMan"]
                , ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["CorpCode"]
                , ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["LinkMan"],
                ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["LinkPhone"]);
            strUpdateCommand1_1 = string.Format(strUpdateCommand1_1, ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["SerialNumber"]);
            // Builds three lists from the columns, skipping ID in any letter case. For columns ID,
            // CorpName, CorpCode: ColNames becomes "CORPNAME,CORPCODE", ColValues
            // "@CORPNAME,@CORPCODE", and ColValues1 "CORPNAME=@CORPNAME,CORPCODE=@CORPCODE".
            foreach (DataColumn dc in ds.Tables["tbBuildCorpBasicInfo"].Columns)
            {
                if (string.Compare(dc.ColumnName, "ID", true) == 0)
                    continue;
                ColNames += "," + dc.ColumnName.ToUpper();
                ColValues += ",@" + dc.ColumnName.ToUpper();
                ColValues1 += string.Format(",{0}=@{0}", dc.ColumnName.ToUpper());
            }
            // Drops the leading comma. If ID is the only column, the strings are empty and
            // Substring(1) throws before the connection is opened, outside the try block.
            ColNames = ColNames.Substring(1);
            ColValues = ColValues.Substring(1);
            ColValues1 = ColValues1.Substring(1);
            strInsertCommand = string.Format(strInsertCommand, ColNames, ColValues);
            strUpdateCommand = string.Format(strUpdateCommand, ColValues1);
            bool bRetVal = InitConnection(out strErrMsg);
            if (!bRetVal)
                return false;
            try
            {
                // Decides between insert and update: any existing row leads to the update. The
                // update has no WHERE clause, so it rewrites every row, and the table is treated
                // as holding one record.
                comm = new OleDbCommand(strQuery, conn);
                objResult = comm.ExecuteScalar();
                if (objResult == null || objResult == DBNull.Value)
                    comm.CommandText = strInsertCommand;
                else
                    comm.CommandText = strUpdateCommand;
                // Parameters are added in the same column order as the first loop, because the
                // provider binds them by position.
                foreach (DataColumn dc in ds.Tables["tbBuildCorpBasicInfo"].Columns)
                {
                    if (string.Compare(dc.ColumnName, "ID", true) == 0)
                        continue;
                    comm.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), ds.Tables["tbBuildCorpBasicInfo"].Rows[0][dc.ColumnName]);
                }
                // Both writes share one transaction: the corporation record and the registration
                // state either both commit or both roll back.
                myTran = conn.BeginTransaction();
                comm.Transaction = myTran;
                comm.ExecuteNonQuery();
                comm.Parameters.Clear();
                // Every registered province (IsRegister=1) gets RecStateNum '002' after a save.
                comm.CommandText = "update tbRegisterManage set RecStateNum='002' where IsRegister=1";
                comm.ExecuteNonQuery();
                myTran.Commit();
                // UserInfo changes only after the commit succeeds. RecStateNum is not refreshed
                // here.
                m_UserInfo.CorpName = ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["CorpName"].ToString();
                m_UserInfo.CorpCode = ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["CorpCode"].ToString();
                m_UserInfo.SerialNumber = ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["SerialNumber"].ToString().Trim();
                m_UserInfo.ProvinceNum = ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["ProvinceNum"].ToString();
                m_UserInfo.CityNum = ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["CityNum"].ToString();
                return true;
            }
            catch (Exception Ex)
            {
                // Rolls back only when the failure came after the transaction began. Earlier
                // failures have nothing to undo.
                if (myTran != null)
                    myTran.Rollback();
                strErrMsg = Ex.Message;
                return false;
            }
            finally
            {
                conn.Close();
                if (myTran != null)
                    myTran.Dispose();
                if (comm != null)
                    comm.Dispose();
                comm = null;
                myTran = null;
            }
        }


        /// <summary>
        /// 读取省市字典配置的数据
        /// </summary>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public DataTable ReadtbProvinceDicDicDataSet(out string strErrMsg)
        {
            // Returns every row of the province dictionary, or null on failure.
            strErrMsg = "";
            DataTable ds = null;
            OleDbDataAdapter da = null;
            string strStatement = "select * from tbProvinceDic";
            bool bRetVal = InitConnection(out strErrMsg);
            if (!bRetVal)
                return null;
            try
            {
                da = new OleDbDataAdapter(strStatement, conn);
                ds = new DataTable();
                da.Fill(ds);
                return ds;
            }
            catch (Exception Ex)
            {
                strErrMsg = Ex.Message;
                return null;
            }
            finally
            {
                conn.Close();
                if (ds != null)
                    ds.Dispose();
                if (da != null)
                    da.Dispose();
                da = null;
                ds = null;
            }
        }
        /// <summary>
        /// 获取文件ID、名称，文件类型，文档属性，文档拷贝过来的地区，可见范围，发布状态
        /// </summary>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public DataTable GetRegionPubDocDataTable(int nType,string strFilter,out string strErrMsg)
        {
            // Returns the documents whose ParentNum equals nType, newest PubDate first, with the
            // province name joined in.
            strErrMsg = "";
            DataTable ds = null;
            OleDbDataAdapter da = null;
            // nType goes in unquoted. strFilter is appended as raw text after the ParentNum test,
            // so it must be empty or begin with a connector such as " and ".
            string strStatement = @" select tbRegionPubDoc.*,tbProvinceDic.ProvinceName from tbRegionPubDoc tbRegionPubDoc " + 
              @" left join tbProvinceDic on tbProvinceDic.ProvinceNum=tbRegionPubDoc.ProvinceNum " + 
              @" where tbRegionPubDoc.ParentNum={0} {1} order by tbRegionPubDoc.PubDate desc ";
            int i;
            bool bRetVal = InitConnection(out strErrMsg);
            if (!bRetVal)
                return null;
            try
            {
                da = new OleDbDataAdapter(string.Format(strStatement,nType,strFilter), conn);
                ds = new DataTable();
                da.Fill(ds);
                // Adds a 1-based row number for display: the first row gets 1 and the third gets
                // 3, following the PubDate order.
                ds.Columns.Add("nIndex", typeof(int));
                i = 0;
                while (i < ds.Rows.Count)
                {
                    ds.Rows[i]["nIndex"] = i + 1;
                    i++;
                }
                return ds;
            }
            catch (Exception Ex)
            {
                strErrMsg = Ex.Message;
                return null;
            }
            finally
            {
                conn.Close();
                if (ds != null)
                    ds.Dispose();
                if (da != null)
                    da.Dispose();
                da = null;
                ds = null;
            }
        }

        /// <summary>
        /// 获取文件类型字典数据表
        /// </summary>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public DataTable GetRegionPubDocTypeDataTable(out string strErrMsg)
        {
            // Returns every row of the document-type dictionary, or null on failure.
            strErrMsg = "";
            DataTable ds = null;
            OleDbDataAdapter da = null;
            string strStatement = "select * from tbRegionPubDocTypeDic";
            bool bRetVal = InitConnection(out strErrMsg);
            if (!bRetVal)
                return null;
            try
            {
                da = new OleDbDataAdapter(strStatement, conn);
                ds = new DataTable();
                da.Fill(ds);
                return ds;
            }
            catch (Exception Ex)
            {
                strErrMsg = Ex.Message;
                return null;
            }
            finally
            {
                conn.Close();
                if (ds != null)
                    ds.Dispose();
                if (da != null)
                    da.Dispose();
                da = null;
                ds = null;
            }
        }
        /// <summary>
        /// 增加管理部门
        /// </summary>
        /// <param name="strID"></param>
        /// <param name="strText"></param>
        /// <param name="strParentID"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public bool SaveCensorShipDepartInfo(ref string strID, string strText,
            string strParentID, out string strErrMsg)
        {
            // An empty strID adds a new department and returns its new number through the ref
            // parameter. Any other strID renames that department. An empty strParentID means a
            // top-level department, whose PreDepartNum is null.
            strErrMsg = "";
            OleDbTransaction myTran;
            OleDbCommand comm;
            object objResult;
            string strValidCommand;
            string strUpdateCommand;
            bool bRetVal = InitConnection(out strErrMsg);
            if (!bRetVal)
                return false;
            strErrMsg = "";
            myTran = null;
            comm = null;
            objResult = null;
            strValidCommand = @"select DepartNum from tbCensorShipDepart where PreDepartNum=? and DepartName=?";
            strUpdateCommand = "update tbCensorShipDepart set DepartName=? where DepartNum=?";
            // Top level needs its own query because "PreDepartNum=?" never matches null in SQL.
            if (strParentID == "")
                strValidCommand = @"select DepartNum from tbCensorShipDepart where PreDepartNum is null and DepartName=?";
            try
            {
                comm = new OleDbCommand(strValidCommand, conn);
                if (strParentID != "")
                    comm.Parameters.AddWithValue("@PreDepartNum", strParentID);
                comm.Parameters.AddWithValue("@DepartName", strText);
                objResult = comm.ExecuteScalar();
                comm.Parameters.Clear();
                // The double negation reduces to one test: a sibling with the same name exists and
                // is not the department being saved. Renaming department 5 to its own name finds 5
                // and passes. Adding a new one (strID "") whose name is already held by 7 is
                // rejected.
                if (!((objResult != null && objResult != DBNull.Value && objResult.ToString() != strID) == false))
                {
                    strErrMsg = "当前待添加的机构名称跟同级机构的名称重复！";
                    return false;
                }
                myTran = conn.BeginTransaction();
                comm.Transaction = myTran;
                if (strID == "")
                {
                    // The new key comes from GetPrimaryMaxValue and is fetched inside the
                    // transaction, before the insert.
                    comm.CommandText = "EXEC GetPrimaryMaxValue 'tbCensorShipDepart','DepartNum'";
                    objResult = comm.ExecuteScalar();
                    strID = objResult.ToString();
                    // Parameter order follows the placeholders: DepartNum, DepartName, then for a
                    // child the parent number twice, once for the column and once for the WHERE.
                    comm.Parameters.AddWithValue("@DepartNum", strID);
                    comm.Parameters.AddWithValue("@DepartName", strText);
                    if (strParentID != "")
                    {
                        // SortNum is one more than the largest among the siblings. With no
                        // siblings, max(SortNum) is null, so the first child gets a null SortNum.
                        comm.CommandText = @"insert into tbCensorShipDepart(DepartNum,DepartName,PreDepartNum,SortNum) Select ?,?,?,max(SortNum) + 1 from tbCensorShipDepart where PreDepartNum=?";
                        comm.Parameters.AddWithValue("@PreDepartNum", strParentID);
                        comm.Parameters.AddWithValue("@ParentDepartNum", strParentID);
                    }
                    else
                        comm.CommandText = @"insert into tbCensorShipDepart(DepartNum,DepartName,PreDepartNum,SortNum) Select ?,?,null,max(SortNum) + 1 from tbCensorShipDepart where PreDepartNum is null";
                }
                else
                {
                    // Parameter order matches the placeholders: name first, then the department
                    // number.
                    comm.CommandText = strUpdateCommand;
                    comm.Parameters.AddWithValue("@DepartName", strText);
                    comm.Parameters.AddWithValue("@DepartNum", strID);
                }
                comm.ExecuteNonQuery();
                myTran.Commit();
                return true;
            }
            catch (Exception Ex)
            {
                if (myTran != null)
                    myTran.Rollback();
                strErrMsg = Ex.Message;
                return false;
            }
            finally
            {
                conn.Close();
                if (myTran != null)
                    myTran.Dispose();
                if (comm != null)
                    comm.Dispose();
                comm = null;
                myTran = null;
            }
        }
        /// <summary>
        /// 删除审查机构信息
        /// </summary>
        /// <param name="strID"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public bool DeleteCensorShipDepartInfo(string strID, out string strErrMsg)
        {
            // Deletes one department, but only if it has no children. It then closes the gap by
            // renumbering the remaining siblings 1, 2, 3 and so on, in their current SortNum
            // order, inside one transaction.
            strErrMsg = "";
            OleDbTransaction myTran;
            OleDbDataAdapter da;
            object objResult;
            string strQuery;
            string strQuery1;
            string strDeleteCommand;
            DataTable dt;
            bool bRetVal = InitConnection(out strErrMsg);
            if (!bRetVal)
                return false;
            myTran = null;
            da = null;
            objResult = null;
            // Lists the siblings that share the department's parent. A top-level department has a
            // null parent, which matches nothing in the IN list, so top-level siblings are not
            // renumbered.
            strQuery = @"select DepartNum from tbCensorShipDepart where PreDepartNum in(select PreDepartNum from tbCensorShipDepart where DepartNum=?) order by SortNum";
            strQuery1 = @"select count(DepartNum) from tbCensorShipDepart where PreDepartNum=?";
            strDeleteCommand = @"delete from tbCensorShipDepart where DepartNum=?";
            dt = null;
            try
            {
                dt = new DataTable();
                da = new OleDbDataAdapter(strQuery, conn);
                da.SelectCommand.Parameters.AddWithValue("@DepartNum", strID);
                da.Fill(dt);
                // Worked example: siblings A(1), B(2), C(3), deleting B. The loop skips B, so A is
                // set to 1 and C to 2.
                int SortNum = 1;
                List<object[]> updates = new List<object[]>();
                foreach (DataRow r in dt.Rows)
                {
                    if (r["DepartNum"].ToString() == strID)
                        continue;
                    updates.Add(new object[] { SortNum, r["DepartNum"] });
                    SortNum++;
                }
                // The SelectCommand still holds its @DepartNum parameter with strID, so this
                // counts the department's own children.
                da.SelectCommand.CommandText = strQuery1;
                objResult = da.SelectCommand.ExecuteScalar();
                // Refuses while any child exists, before any change is made.
                if (objResult != null && objResult != DBNull.Value && int.Parse(objResult.ToString()) > 0)
                {
                    strErrMsg = "当前待删除的机构下面还存在有子机构，请先删除所有子机构后再删除当前机构！";
                    return false;
                }
                myTran = conn.BeginTransaction();
                da.SelectCommand.Transaction = myTran;
                da.SelectCommand.CommandText = strDeleteCommand;
                // The same strID parameter is still bound, so only this department is deleted.
                da.SelectCommand.ExecuteNonQuery();
                da.SelectCommand.CommandText = "update tbCensorShipDepart set SortNum=? where DepartNum=?";
                foreach (object[] u in updates)
                {
                    // Parameters are reset for each sibling and bound by position: SortNum first,
                    // then DepartNum.
                    da.SelectCommand.Parameters.Clear();
                    da.SelectCommand.Parameters.AddWithValue("@SortNum", u[0]);
                    da.SelectCommand.Parameters.AddWithValue("@DepartNum", u[1]);
                    da.SelectCommand.ExecuteNonQuery();
                }
                myTran.Commit();
                return true;
            }
            catch (Exception Ex)
            {
                if (myTran != null)
                    myTran.Rollback();
                strErrMsg = Ex.Message;
                return false;
            }
            finally
            {
                conn.Close();
                if (dt != null)
                    dt.Dispose();
                if (da != null)
                    da.Dispose();
                if (myTran != null)
                    myTran.Dispose();
                dt = null;
                da = null;
                myTran = null;
            }
        }
        /// <summary>
        /// 移动数据
        /// </summary>
        /// <param name="strID1"></param>
        /// <param name="strID2"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public bool MoveCensorShipDepartInfo(string strID1, string strID2, out string strErrMsg)
        {
            // Swaps the SortNum values of two departments in one transaction. For example, A with
            // 2 and B with 3 end as A with 3 and B with 2.
            strErrMsg = "";
            OleDbTransaction myTran;
            OleDbCommand comm;
            object xIndex1, xIndex2;
            string strCommandText;
            string strUpdateCommand;
            bool bRetVal = InitConnection(out strErrMsg);
            if (!bRetVal)
                return false;
            myTran = null;
            comm = null;
            strCommandText = @"select SortNum from tbCensorShipDepart where DepartNum=?";
            strUpdateCommand = @"update tbCensorShipDepart set SortNum=? where DepartNum=?";
            try
            {
                myTran = conn.BeginTransaction();
                comm = new OleDbCommand(strCommandText, conn);
                comm.Transaction = myTran;
                // The two lookups run one after the other on the same command. The parameters are
                // cleared between them because each query takes exactly one value.
                comm.Parameters.AddWithValue("@DepartNum1", strID1);
                xIndex1 = comm.ExecuteScalar();
                comm.Parameters.Clear();
                comm.Parameters.AddWithValue("@DepartNum2", strID2);
                xIndex2 = comm.ExecuteScalar();
                comm.Parameters.Clear();
                comm.CommandText = strUpdateCommand;
                // A gets B's old number, then B gets A's. Both values were read before either
                // update, so the swap needs no temporary value.
                comm.Parameters.AddWithValue("@xIndex2", xIndex2);
                comm.Parameters.AddWithValue("@UpdateDepartNum1", strID1);
                comm.ExecuteNonQuery();
                comm.Parameters.Clear();
                comm.Parameters.AddWithValue("@xIndex1", xIndex1);
                comm.Parameters.AddWithValue("@UpdateDepartNum2", strID2);
                comm.ExecuteNonQuery();
                myTran.Commit();
                return true;
            }
            catch (Exception Ex)
            {
                if (myTran != null)
                    myTran.Rollback();
                strErrMsg = Ex.Message;
                return false;
            }
            finally
            {
                conn.Close();
                if (myTran != null)
                    myTran.Dispose();
                if (comm != null)
                    comm.Dispose();
                comm = null;
                myTran = null;
            }
        }
        /// <summary>
        /// Loads the project-review type, state and title-level dictionaries into one DataSet, each
        /// under its own table name.
        /// </summary>
        public DataSet ReadCensorPrjInfoDicDataSet(out string strErrMsg)
        {
            strErrMsg = "";
            DataSet ds = null;
            OleDbDataAdapter da = null;
            string strStatement1 = "select * from tbCensorTypeDic";
            string strStatement2 = "select * from tbCensorStateDic";
            string strStatement3 = "select * from TBCERTTITLELEVELDIC";
            bool bRetVal = InitConnection(out strErrMsg);
            if (!bRetVal)
                return null;
            try
            {

                da = new OleDbDataAdapter(strStatement1, conn);
                ds = new DataSet();
                da.Fill(ds, "tbCensorTypeDic");

                da.SelectCommand.CommandText = strStatement2;
                da.Fill(ds, "tbCensorStateDic");

                da.SelectCommand.CommandText = strStatement3;
                da.Fill(ds, "TBCERTTITLELEVELDIC");
                return ds;
            }
            catch (Exception Ex)
            {
                strErrMsg = Ex.Message;
                return null;
            }
            finally
            {
                conn.Close();
                if (ds != null)
                    ds.Dispose();
                if (da != null)
                    da.Dispose();
                da = null;
                ds = null;
            }
        }
    }
}

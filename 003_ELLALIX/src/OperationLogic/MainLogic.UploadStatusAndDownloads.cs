/*
 * Moves project data between a local OLE DB database and a remote web service.
 * SaveProjectUploadStatus writes status fields back into four local tables in one transaction,
 * building each UPDATE from the columns the DataSet carries. The two SaveCensorProject methods
 * each fill one pair of a project's department fields and blank the other pair. The download
 * methods first check registration and report state, then fetch a byte array from the service,
 * turn it into a DataSet and pass it to a local update method such as UpdatePrjDocData, which
 * empties and refills three dictionary tables. Each method here that touches the database opens
 * the shared conn through InitConnection and closes it in its finally block.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO.Compression;
using System.Windows.Forms;
using ELLALIX.QMIService;
using Microsoft.Win32;

namespace ELLALIX.OperationLogic
{
    /// <summary>
    /// 主要业务逻辑
    /// </summary>
    public partial class MainLogic
    {
        #region -- 成员函数 --
        /// <summary>
        /// 保存上报项目信息的状态
        /// </summary>
        /// <param name="OutDS">上报状态数据</param>
        /// <param name="strID">外审项目ID</param>
        /// <param name="strErrMsg">返回错误信息</param>
        /// <returns>成功返回true,失败返回false</returns>
        public bool SaveProjectUploadStatus(DataSet OutDS, string strID, out string strErrMsg)
        {
            // The result is the return value; on failure strErrMsg holds the connection or
            // exception message, and on success it stays empty.
            strErrMsg = "";
            //初始化变量            
            OleDbCommand comm = null;
            OleDbTransaction tran = null;
            string strValue = "";
            // Each template gets its SET list filled in at run time from the DataSet's columns,
            // with the key column kept for the WHERE clause; the OLE DB provider binds parameters
            // by position, so SET parameters must be added in the order they appear in the text
            // and the key parameter last.
            string censorPrjInfo = "UPDATE TBCENSORPRJINFO          SET {0} WHERE PRJNUM     =@PRJNUM";
            string censorSubPrjInfo = "UPDATE TBCENSORSUBPRJINFO       SET {0} WHERE SUBPRJNUM  =@SUBPRJNUM";
            string prjDesignEconUserInfo = "UPDATE TBPRJDESIGNECONUSERINFO  SET {0} WHERE PRJUSERNUM =@PRJUSERNUM";
            string CensorPrjDocInfoDetail = "UPDATE TBCENSORPRJDOCINFODETAIL SET {0} WHERE DOCNUM=@DOCNUM";

            // InitConnection returns true when the connection is ready.
            // A false value here means failure.
            bool bRetVal = this.InitConnection(out strErrMsg);
            if (!bRetVal)
            {
                // The prefix tells the user that the upload itself went through and only saving
                // its status locally failed, followed by the connection error.
                strErrMsg = "上报成功！保存上报状态的时候出错：" + strErrMsg;
                return false;
            }

            try
            {
                comm = new OleDbCommand();
                comm.Connection = conn;

                // One transaction covers all four tables, so a failing row in any of them rolls
                // back every status update made so far.
                tran = conn.BeginTransaction();   //定义事务
                comm.Transaction = tran;
                comm.Parameters.Clear();

                //保存项目状态
                if (OutDS.Tables["tbCensorPrjInfo"] != null)
                {
                    // A missing table is skipped; a table with no rows issues no command.
                    foreach (DataRow row in OutDS.Tables["tbCensorPrjInfo"].Rows)
                    {
                        // The command text and parameters are built only for the first row; later
                        // rows reuse them and just swap in new values, which works because every
                        // row of a DataTable has the same columns.
                        if (comm.Parameters.Count <= 0)
                        {
                            strValue = "";
                            foreach (DataColumn col in OutDS.Tables["tbCensorPrjInfo"].Columns)
                            {
                                // The key column is matched without regard to case, left out of
                                // the SET list and added separately below so it binds to the WHERE
                                // placeholder.
                                if (string.Compare(col.ColumnName, "PRJNUM", true) == 0) continue;
                                strValue += string.Format(",{0}=@{0}", col.ColumnName.ToUpper());
                                comm.Parameters.AddWithValue("@" + col.ColumnName.ToUpper(), row[col.ColumnName]);
                                // AddWithValue infers DBTimeStamp for a DateTime value; date
                                // columns are switched to OleDbType.Date instead.
                                if (col.DataType == typeof(DateTime)) comm.Parameters["@" + col.ColumnName.ToUpper()].OleDbType = OleDbType.Date;
                            }
                            comm.Parameters.AddWithValue("@PRJNUM", row["PRJNUM"]);
                            // Drops the leading comma: for columns PRJNUM, STATE and
                            // RECEIVECREPRJDATE the loop yields
                            // ",STATE=@STATE,RECEIVECREPRJDATE=@RECEIVECREPRJDATE", so the command
                            // reads "UPDATE TBCENSORPRJINFO SET
                            // STATE=@STATE,RECEIVECREPRJDATE=@RECEIVECREPRJDATE WHERE
                            // PRJNUM=@PRJNUM". If the table holds only the key column the string
                            // is empty, Substring throws and the whole transaction rolls back.
                            strValue = strValue.Substring(1);
                            comm.CommandText = string.Format(censorPrjInfo, strValue);
                            // This lookup expects tbCensorPrjInfo to carry a RECEIVECREPRJDATE
                            // column; without it the parameter indexer throws and nothing is
                            // saved.
                            comm.Parameters["@RECEIVECREPRJDATE"].OleDbType = OleDbType.Date;
                        }
                        else
                        {

                            foreach (DataColumn col in OutDS.Tables["tbCensorPrjInfo"].Columns)
                            {
                                if (string.Compare(col.ColumnName, "PRJNUM", true) == 0) continue;
                                // Values are set by name on the parameters created for the first
                                // row, so only the names matter here; a DBNull cell writes NULL.
                                comm.Parameters["@" + col.ColumnName.ToUpper()].Value = row[col.ColumnName];
                            }
                            comm.Parameters["@PRJNUM"].Value = row["PRJNUM"];
                        }
                        // One UPDATE runs per row; a key that matches no row updates nothing and
                        // raises no error.
                        comm.ExecuteNonQuery();
                    }
                }

                //保存标段状态
                comm.Parameters.Clear();
                if (OutDS.Tables["tbCensorSubPrjInfo"] != null)
                {
                    foreach (DataRow row in OutDS.Tables["tbCensorSubPrjInfo"].Rows)
                    {
                        if (comm.Parameters.Count <= 0)
                        {
                            strValue = "";
                            foreach (DataColumn col in OutDS.Tables["tbCensorSubPrjInfo"].Columns)
                            {
                                // Same pattern as the project table, keyed by SUBPRJNUM; here no
                                // columns are retyped, so DateTime values keep the inferred type.
                                if (string.Compare(col.ColumnName, "SUBPRJNUM", true) == 0) continue;
                                strValue += string.Format(",{0}=@{0}", col.ColumnName.ToUpper());
                                comm.Parameters.AddWithValue("@" + col.ColumnName.ToUpper(), row[col.ColumnName]);
                            }
                            comm.Parameters.AddWithValue("@SUBPRJNUM", row["SUBPRJNUM"]);
                            strValue = strValue.Substring(1);
                            comm.CommandText = string.Format(censorSubPrjInfo, strValue);
                        }
                        else
                        {
                            foreach (DataColumn col in OutDS.Tables["tbCensorSubPrjInfo"].Columns)
                            {
                                if (string.Compare(col.ColumnName, "SUBPRJNUM", true) == 0) continue;
                                comm.Parameters["@" + col.ColumnName.ToUpper()].Value = row[col.ColumnName];
                            }
                            comm.Parameters["@SUBPRJNUM"].Value = row["SUBPRJNUM"];
                        }
                        comm.ExecuteNonQuery();
                    }
                }

                //保存设计单位专业人员状态
                comm.Parameters.Clear();
                if (OutDS.Tables["tbPrjDesignEconUserInfo"] != null)
                {
                    foreach (DataRow row in OutDS.Tables["tbPrjDesignEconUserInfo"].Rows)
                    {
                        if (comm.Parameters.Count <= 0)
                        {
                            strValue = "";
                            foreach (DataColumn col in OutDS.Tables["tbPrjDesignEconUserInfo"].Columns)
                            {
                                // Same pattern again, keyed by PRJUSERNUM.
                                if (string.Compare(col.ColumnName, "PRJUSERNUM", true) == 0) continue;
                                strValue += string.Format(",{0}=@{0}", col.ColumnName.ToUpper());
                                comm.Parameters.AddWithValue("@" + col.ColumnName.ToUpper(), row[col.ColumnName]);
                            }
                            comm.Parameters.AddWithValue("@PRJUSERNUM", row["PRJUSERNUM"]);
                            strValue = strValue.Substring(1);
                            comm.CommandText = string.Format(prjDesignEconUserInfo, strValue);
                        }
                        else
                        {
                            foreach (DataColumn col in OutDS.Tables["tbPrjDesignEconUserInfo"].Columns)
                            {
                                if (string.Compare(col.ColumnName, "PRJUSERNUM", true) == 0) continue;
                                comm.Parameters["@" + col.ColumnName.ToUpper()].Value = row[col.ColumnName];
                            }
                            comm.Parameters["@PRJUSERNUM"].Value = row["PRJUSERNUM"];
                        }
                        comm.ExecuteNonQuery();
                    }
                }

                //保存证书信息
                comm.Parameters.Clear();
                if (OutDS.Tables["tbCensorPrjDocInfoDetail"] != null)
                {
                    foreach (DataRow row in OutDS.Tables["tbCensorPrjDocInfoDetail"].Rows)
                    {
                        if (comm.Parameters.Count <= 0)
                        {
                            strValue = "";
                            foreach (DataColumn col in OutDS.Tables["tbCensorPrjDocInfoDetail"].Columns)
                            {
                                // The detail key is named DocNum in the DataSet; the comparison
                                // ignores case and the parameter is written as @DOCNUM to match
                                // the template.
                                if (string.Compare(col.ColumnName, "DocNum", true) == 0) continue;
                                strValue += string.Format(",{0}=@{0}", col.ColumnName.ToUpper());
                                comm.Parameters.AddWithValue("@" + col.ColumnName.ToUpper(), row[col.ColumnName]);
                            }
                            // Looking up a DataRow by column name ignores case when names are
                            // unique, so row["DocNum"] finds the column however it is cased.
                            comm.Parameters.AddWithValue("@DOCNUM", row["DocNum"]);
                            strValue = strValue.Substring(1);
                            comm.CommandText = string.Format(CensorPrjDocInfoDetail, strValue);
                        }
                        else
                        {
                            foreach (DataColumn col in OutDS.Tables["tbCensorPrjDocInfoDetail"].Columns)
                            {
                                if (string.Compare(col.ColumnName, "DocNum", true) == 0) continue;
                                comm.Parameters["@" + col.ColumnName.ToUpper()].Value = row[col.ColumnName];
                            }
                            comm.Parameters["@DOCNUM"].Value = row["DocNum"];
                        }
                        comm.ExecuteNonQuery();
                    }
                }

                // Commit happens only after all four tables have been written.
                tran.Commit(); //确认事务
                return true;
            }
            catch (Exception E)
            {
                // tran is null if the failure came before BeginTransaction, so there is nothing to
                // roll back.
                if (tran != null)
                    tran.Rollback();  //回滚事务
                strErrMsg = E.Message;
                return false;
            }
            finally
            {
                // conn is the shared connection opened by InitConnection; it is closed on every
                // path, so each method must reopen it through InitConnection before use.
                conn.Close();
                if (tran != null) tran.Dispose();
                if (comm != null) comm.Dispose();
            }
        }

        /// <summary>
        /// 保存外审项目管理负责部室信息
        /// </summary>
        /// <param name="strID">外审项目ID</param>
        /// <param name="strFullCorpCode">管理负责单位完整代码</param>
        /// <param name="strManageDepartName">管理负责单位名称</param>
        /// <param name="strErrMsg">返回错误信息</param>
        /// <returns>成功返回true,失败返回false</returns>
        public bool SaveCensorProjectManageDepartInfo(string strID, string strFullCorpCode, string strManageDepartName, out string strErrMsg)
        {
            strErrMsg = "";
            OleDbCommand comm = null;
            // Setting the management department blanks ReportDepFullCorpCode and CenSorShipName in
            // the same statement, so after this call only the management pair is filled;
            // SaveCensorProjectCenSorShipInfo does the reverse.
            string CommandText = "UPDATE TBCENSORPRJINFO SET FullCorpCode=@FULLCORPCODE,ManageDepartName=@MANAGEDEPARTNAME,ReportDepFullCorpCode='',CenSorShipName='' WHERE PRJNUM     =@PRJNUM";

            bool bRetVal = this.InitConnection(out strErrMsg);
            // A single UPDATE needs no transaction; the connection message is returned as is,
            // without the prefix used by SaveProjectUploadStatus.
            if (!bRetVal) return false;

            try
            {
                comm = new OleDbCommand(CommandText, conn);
                // Null arguments are written as empty strings; parameters follow the order of
                // their placeholders, with the key last.
                comm.Parameters.AddWithValue("@FULLCORPCODE", strFullCorpCode ?? "");
                comm.Parameters.AddWithValue("@MANAGEDEPARTNAME", strManageDepartName ?? "");
                comm.Parameters.AddWithValue("@PRJNUM", strID ?? "");
                // A PRJNUM that matches no row updates nothing and still returns true.
                comm.ExecuteNonQuery();
                return true;
            }
            catch (Exception E)
            {
                strErrMsg = E.Message;
                return false;
            }
            finally
            {
                conn.Close();
                if (comm != null) comm.Dispose();
            }
        }

        /// <summary>
        /// 保存外审项目质询函审查单位信息
        /// </summary>
        /// <param name="strID">外审项目ID</param>
        /// <param name="strReportDepFullCorpCode">上报单位完整代码</param>
        /// <param name="strCenSorShipName">质询函派发船司名称</param>
        /// <param name="strErrMsg">返回错误信息</param>
        /// <returns>成功返回true,失败返回false</returns>
        public bool SaveCensorProjectCenSorShipInfo(string strID, string strReportDepFullCorpCode, string strCenSorShipName, out string strErrMsg)
        {
            strErrMsg = "";
            OleDbCommand comm = null;
            // Mirror of the management update: fills ReportDepFullCorpCode and CenSorShipName and
            // clears FullCorpCode and ManageDepartName.
            string CommandText = "UPDATE TBCENSORPRJINFO SET FullCorpCode='',ManageDepartName='',ReportDepFullCorpCode=@REPORTDEPFULLCORPCODE,CenSorShipName=@CENSORSHIPNAME WHERE PRJNUM     =@PRJNUM";

            bool bRetVal = this.InitConnection(out strErrMsg);
            if (!bRetVal) return false;

            try
            {
                comm = new OleDbCommand(CommandText, conn);
                comm.Parameters.AddWithValue("@REPORTDEPFULLCORPCODE", strReportDepFullCorpCode ?? "");
                comm.Parameters.AddWithValue("@CENSORSHIPNAME", strCenSorShipName ?? "");
                comm.Parameters.AddWithValue("@PRJNUM", strID ?? "");
                comm.ExecuteNonQuery();
                return true;
            }
            catch (Exception E)
            {
                strErrMsg = E.Message;
                return false;
            }
            finally
            {
                conn.Close();
                if (comm != null) comm.Dispose();
            }
        }

        /// <summary>
        /// 从中心服务器下载项目证书字典数据
        /// </summary>
        /// <param name="strProvinceNum">辖区证书编码</param>
        /// <param name="strErrMsg">返回错误信息</param>
        /// <returns>成功返回true,失败返回false</returns>
        public bool DownloadPrjDocData(string strProvinceNum, out string strErrMsg)
        {
            // Both checks below run before any network call; each failure returns false with a
            // fixed message.
            strErrMsg = "";
            bool bSuccess;

            // An empty SerialNumber stops the download with a message that the software is not
            // registered.
            if (m_UserInfo.SerialNumber == "")
            {
                strErrMsg = "您还未进行软件注册！不能从远程服务器上下载数据！";
                return false;
            }
            // A RecStateNum of "001" stops the download with a message asking the user to report
            // the unit's basic information first.
            if (m_UserInfo.RecStateNum == "001")
            {
                strErrMsg = "单位基本信息还未进行上报！请先上报本单位的基本信息后，方能进行相应的数据下载操作！";
                return false;
            }

            bSuccess = true;
            // The server address is looked up only while m_serverIP is empty; if the lookup fails
            // its message is returned.
            if (m_serverIP == "")
            {
                bSuccess = GetServerUrl(out strErrMsg);
                if (!bSuccess) return false;
            }

            ELLALIXService ws = null;
            DataSet OutDs = null;
            // ws comes from GetManageService and is disposed in the finally block whether or not
            // the call succeeds.
            GetManageService(out ws);
            try
            {
                // The service returns the data as a byte array and may report its own message
                // through strErrMsg; a null array leaves OutDs null and that message in place.
                byte[] byteOutDs = ws.GetPrjDocDataSet(out strErrMsg);
                if (byteOutDs != null)
                    OutDs = DecompressDataSet(byteOutDs, out strErrMsg);
            }
            catch (Exception)
            {
                if (OutDs != null) OutDs.Dispose();
                OutDs = null;
                strErrMsg = "无法连接到远程服务器！";
                return false;
            }
            finally
            {
                ws.Dispose();
                ws = null;
            }

            // A null DataSet means the service or DecompressDataSet returned nothing; strErrMsg
            // then holds whatever message they set.
            if (OutDs == null) return false;
            // The local update's result becomes this method's result, and the downloaded DataSet
            // is disposed once the update returns.
            bSuccess = this.UpdatePrjDocData(OutDs, strProvinceNum, out strErrMsg);
            OutDs.Dispose();
            return bSuccess;
        }

        /// <summary>
        /// 保存项目证书类型、子类型及证书字典数据
        /// </summary>
        /// <param name="ds">下载的字典数据</param>
        /// <param name="strProvinceNum">辖区证书编码</param>
        /// <param name="strErrMsg">返回错误信息</param>
        /// <returns>成功返回true,失败返回false</returns>
        private bool UpdatePrjDocData(DataSet ds, string strProvinceNum, out string strErrMsg)
        {
            // ds must contain tables named tbPrjDocTypeDic, tbPrjDocSubTypeDic and TBPRJDOCDIC, or
            // the column loops below throw before any row is touched.
            strErrMsg = "";
            OleDbTransaction tran = null;
            OleDbDataAdapter adapter = null;
            DataSet OutDs = null;

            //初始化变量            
            string sqlPrjDocTypeDic = "select top 1 * from TBPRJDOCDIC";
            // Each insert template gets the shared column list and matching placeholders, with
            // PROVINCENUM appended last so every inserted row is tagged with the caller's province
            // number.
            string instPrjDocTypeDic = "insert into tbPrjDocTypeDic({0},PROVINCENUM)    values({1},@PROVINCENUM)";
            string instPrjDocSubTypeDic = "insert into tbPrjDocSubTypeDic({0},PROVINCENUM) values({1},@PROVINCENUM)";
            string instPrjDocDic = "insert into TBPRJDOCDIC({0},PROVINCENUM)        values({1},@PROVINCENUM)";
            string strColumns = "";
            string strVars = "";

            if (!this.InitConnection(out strErrMsg)) return false;

            //取回数据
            try
            {
                // These reads run before the transaction starts, since nothing is changed yet.
                adapter = new OleDbDataAdapter(sqlPrjDocTypeDic, conn);
                OutDs = new DataSet();
                adapter.Fill(OutDs, "TBPRJDOCDIC");

                adapter.SelectCommand.CommandText = "select top 1 * from tbPrjDocTypeDic";
                adapter.Fill(OutDs, "tbPrjDocTypeDic");
                adapter.SelectCommand.CommandText = "select top 1 * from tbPrjDocSubTypeDic";
                adapter.Fill(OutDs, "tbPrjDocSubTypeDic");

                // Downloaded columns the local table lacks are skipped: if the download has
                // columns A, B and X and the local table only A and B, the statement becomes
                // "insert into tbPrjDocTypeDic(A,B,PROVINCENUM) values(@A,@B,@PROVINCENUM)".
                foreach (DataColumn col in ds.Tables["tbPrjDocTypeDic"].Columns)
                {
                    if (!OutDs.Tables["tbPrjDocTypeDic"].Columns.Contains(col.ColumnName)) continue;
                    strColumns += "," + col.ColumnName.ToUpper();
                    strVars += ",@" + col.ColumnName.ToUpper();
                }
                // If no downloaded column exists locally both strings are empty and Substring
                // throws; the catch returns false before anything is deleted.
                strColumns = strColumns.Substring(1);
                strVars = strVars.Substring(1);
                instPrjDocTypeDic = string.Format(instPrjDocTypeDic, strColumns, strVars);

                strColumns = "";
                strVars = "";
                foreach (DataColumn col in ds.Tables["tbPrjDocSubTypeDic"].Columns)
                {
                    if (!OutDs.Tables["tbPrjDocSubTypeDic"].Columns.Contains(col.ColumnName)) continue;
                    strColumns += "," + col.ColumnName.ToUpper();
                    strVars += ",@" + col.ColumnName.ToUpper();
                }
                strColumns = strColumns.Substring(1);
                strVars = strVars.Substring(1);
                instPrjDocSubTypeDic = string.Format(instPrjDocSubTypeDic, strColumns, strVars);


                strColumns = "";
                strVars = "";
                foreach (DataColumn col in ds.Tables["TBPRJDOCDIC"].Columns)
                {
                    if (!OutDs.Tables["TBPRJDOCDIC"].Columns.Contains(col.ColumnName)) continue;
                    strColumns += "," + col.ColumnName.ToUpper();
                    strVars += ",@" + col.ColumnName.ToUpper();
                }
                strColumns = strColumns.Substring(1);
                strVars = strVars.Substring(1);
                instPrjDocDic = string.Format(instPrjDocDic, strColumns, strVars);

                // The transaction starts only after all three statements are built, so a column
                // mismatch found above never leaves tables half emptied.
                tran = conn.BeginTransaction();   //定义事务
                // The adapter's select command is reused as a plain command for the deletes and
                // inserts. It carries the transaction, so a failed insert also undoes the deletes.
                adapter.SelectCommand.Transaction = tran;

                // All rows are deleted, for every province and not just strProvinceNum; after
                // commit the three tables hold only the downloaded rows, and an empty downloaded
                // table leaves its local table empty.
                adapter.SelectCommand.CommandText = "delete from tbPrjDocTypeDic";
                adapter.SelectCommand.ExecuteNonQuery();
                adapter.SelectCommand.CommandText = "delete from tbPrjDocSubTypeDic";
                adapter.SelectCommand.ExecuteNonQuery();
                adapter.SelectCommand.CommandText = "delete from TBPRJDOCDIC";
                adapter.SelectCommand.ExecuteNonQuery();


                // Parameters are created from the first row with the same column filter and order
                // used to build the insert text, which keeps their positions aligned with the
                // placeholders; later rows only change values.
                foreach (DataRow row in ds.Tables["tbPrjDocTypeDic"].Rows)
                {
                    adapter.SelectCommand.CommandText = instPrjDocTypeDic;
                    if (adapter.SelectCommand.Parameters.Count <= 0)
                    {
                        foreach (DataColumn col in ds.Tables["tbPrjDocTypeDic"].Columns)
                        {
                            if (!OutDs.Tables["tbPrjDocTypeDic"].Columns.Contains(col.ColumnName)) continue;

                            adapter.SelectCommand.Parameters.AddWithValue("@" + col.ColumnName.ToUpper(), row[col.ColumnName]);
                        }
                        // PROVINCENUM is added after the row columns, matching its place at the
                        // end of the insert text; its value is the same for every row.
                        adapter.SelectCommand.Parameters.AddWithValue("@PROVINCENUM", strProvinceNum);
                    }
                    else
                    {
                        foreach (DataColumn col in ds.Tables["tbPrjDocTypeDic"].Columns)
                        {
                            if (!OutDs.Tables["tbPrjDocTypeDic"].Columns.Contains(col.ColumnName)) continue;
                            adapter.SelectCommand.Parameters["@" + col.ColumnName.ToUpper()].Value = row[col.ColumnName];
                        }
                        adapter.SelectCommand.Parameters["@PROVINCENUM"].Value = strProvinceNum;
                    }

                    adapter.SelectCommand.ExecuteNonQuery();
                }

                // Cleared so the first subtype row builds parameters for its own statement instead
                // of reusing the type table's.
                adapter.SelectCommand.Parameters.Clear();
                foreach (DataRow row in ds.Tables["tbPrjDocSubTypeDic"].Rows)
                {
                    adapter.SelectCommand.CommandText = instPrjDocSubTypeDic;
                    if (adapter.SelectCommand.Parameters.Count <= 0)
                    {
                        foreach (DataColumn col in ds.Tables["tbPrjDocSubTypeDic"].Columns)
                        {
                            if (!OutDs.Tables["tbPrjDocSubTypeDic"].Columns.Contains(col.ColumnName)) continue;
                            adapter.SelectCommand.Parameters.AddWithValue("@" + col.ColumnName.ToUpper(), row[col.ColumnName]);
                        }
                        adapter.SelectCommand.Parameters.AddWithValue("@PROVINCENUM", strProvinceNum);
                    }
                    else
                    {
                        foreach (DataColumn col in ds.Tables["tbPrjDocSubTypeDic"].Columns)
                        {
                            if (!OutDs.Tables["tbPrjDocSubTypeDic"].Columns.Contains(col.ColumnName)) continue;
                            adapter.SelectCommand.Parameters["@" + col.ColumnName.ToUpper()].Value = row[col.ColumnName];
                        }
                        adapter.SelectCommand.Parameters["@PROVINCENUM"].Value = strProvinceNum;
                    }
                    adapter.SelectCommand.ExecuteNonQuery();
                }

                // Same reset before the document dictionary rows.
                adapter.SelectCommand.Parameters.Clear();
                foreach (DataRow row in ds.Tables["TBPRJDOCDIC"].Rows)
                {
                    adapter.SelectCommand.CommandText = instPrjDocDic;

                    if (adapter.SelectCommand.Parameters.Count <= 0)
                    {
                        foreach (DataColumn col in ds.Tables["TBPRJDOCDIC"].Columns)
                        {
                            if (!OutDs.Tables["TBPRJDOCDIC"].Columns.Contains(col.ColumnName)) continue;
                            adapter.SelectCommand.Parameters.AddWithValue("@" + col.ColumnName.ToUpper(), row[col.ColumnName]);
                        }
                        adapter.SelectCommand.Parameters.AddWithValue("@PROVINCENUM", strProvinceNum);
                    }
                    else
                    {
                        foreach (DataColumn col in ds.Tables["TBPRJDOCDIC"].Columns)
                        {
                            if (!OutDs.Tables["TBPRJDOCDIC"].Columns.Contains(col.ColumnName)) continue;
                            adapter.SelectCommand.Parameters["@" + col.ColumnName.ToUpper()].Value = row[col.ColumnName];
                        }
                        adapter.SelectCommand.Parameters["@PROVINCENUM"].Value = strProvinceNum;
                    }
                    adapter.SelectCommand.ExecuteNonQuery();
                }

                // The deletes and inserts of all three tables take effect together here; a failure
                // anywhere before this undoes all of them.
                tran.Commit(); //确认事务
                return true;
            }
            catch (Exception E)
            {
                if (tran != null)
                    tran.Rollback();  //回滚事务
                strErrMsg = E.Message;
                return false;
            }
            finally
            {
                // The probe DataSet, adapter and transaction are released here; the downloaded ds
                // is left for the caller to dispose.
                conn.Close();
                if (OutDs != null) OutDs.Dispose();
                if (adapter != null) adapter.Dispose();
                if (tran != null) tran.Dispose();
                tran = null;
                adapter = null;
                OutDs = null;
            }
        }

        /// <summary>
        /// 从中心服务器下载法人证书基本信息，企业单位内部管理负责部门信息，审查单位基本信息数据
        /// </summary>
        /// <param name="strProvinceNum">辖区证书编码</param>
        /// <param name="strErrMsg">返回错误信息</param>
        /// <returns>成功返回true,失败返回false</returns>

        public bool DownloadCorpBasicInfoData(string strProvinceNum, out string strErrMsg)
        {
            // Same checks and fetch sequence as DownloadPrjDocData.
            strErrMsg = "";
            bool bSuccess;

            if (m_UserInfo.SerialNumber == "")
            {
                strErrMsg = "您还未进行软件注册！不能从远程服务器上下载数据！";
                return false;
            }
            if (m_UserInfo.RecStateNum == "001")
            {
                strErrMsg = "单位基本信息还未进行上报！请先上报本单位的基本信息后，方能进行相应的数据下载操作！";
                return false;
            }

            bSuccess = true;
            if (m_serverIP == "")
            {
                bSuccess = GetServerUrl(out strErrMsg);
                if (!bSuccess) return false;
            }

            ELLALIXService ws = null;
            DataSet OutDs = null;
            GetManageService(out ws);
            try
            {
                // Unlike the certificate download, strProvinceNum is sent to the service here
                // rather than to the local update.
                byte[] byteOutDs = ws.GetCorpBasicInfoDataSet(strProvinceNum, out strErrMsg);
                if (byteOutDs != null)
                    OutDs = DecompressDataSet(byteOutDs, out strErrMsg);
            }
            catch (Exception)
            {
                if (OutDs != null) OutDs.Dispose();
                OutDs = null;
                strErrMsg = "无法连接到远程服务器！";
                return false;
            }
            finally
            {
                ws.Dispose();
                ws = null;
            }

            if (OutDs == null) return false;
            // UpdateCorpBasicInfoData receives only the DataSet; its result is returned after the
            // DataSet is disposed.
            bSuccess = this.UpdateCorpBasicInfoData(OutDs, out strErrMsg);
            OutDs.Dispose();
            return bSuccess;
        }
        #endregion




    }
}

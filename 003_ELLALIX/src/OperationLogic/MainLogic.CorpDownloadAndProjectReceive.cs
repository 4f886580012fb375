/*
 * Pulls data from the remote ELLALIX service and merges it into the local OleDb database.
 * DownloadCenSorShipBasicInfoData checks the user's registration state and resolves the server
 * address if it is still empty. It then fetches a compressed DataSet, decompresses it and passes
 * it to UpdateCenSorShipBasicInfoData, which inserts or updates rows keyed by FullCorpCode inside
 * one transaction; UpdateCorpBasicInfoData does the same for another table.
 * ReceiveCenSorProjectInfo gathers the local project numbers, starts an asynchronous service call
 * and returns at once, and its completion handler stores the reply and reports progress through
 * the shared download state object.
 */
namespace ELLALIX.OperationLogic
{
    using System;
    using System.Data;
    using System.Data.OleDb;
    using System.Drawing.Printing;
    using System.Windows.Forms;
    using ELLALIX.QMIService;

    public partial class MainLogic
    {
        /// <summary>
        /// Merges the tbCorpBasicInfo table of ds into the local table of the same name and returns
        /// false with strErrMsg set on any failure. Each incoming row updates the local row with
        /// the same FullCorpCode or is inserted if there is none. Only columns present in both
        /// tables are written. The loop stops at the first failing row, and the rollback then
        /// undoes every row already written.
        /// </summary>
        private bool UpdateCorpBasicInfoData(DataSet ds, out string strErrMsg)
        {
            strErrMsg = "";
            OleDbTransaction transaction = null;
            OleDbDataAdapter adapter = null;
            DataTable dataTable = null;
            // Loading the whole local table serves two purposes: its columns drive the generated
            // SQL, and its rows are the snapshot used to decide between update and insert.
            string selectCommandText = "select * from tbCorpBasicInfo";
            string insertCommand = "insert into tbCorpBasicInfo({0}) values({1})";
            string updateCommand = "update tbCorpBasicInfo set {0} where FullCorpCode=@FULLCORPCODE";
            string strColumns = "";
            string strValues = "";
            string strSetValues = "";
            DataRow[] rowArray = null;
            if (!this.InitConnection(out strErrMsg))
            {
                return false;
            }
            try
            {
                adapter = new OleDbDataAdapter(selectCommandText, this.conn);
                dataTable = new DataTable();
                adapter.Fill(dataTable);
                // Columns are taken in local table order and upper-cased, and FullCorpCode is left
                // out of the SET list because it is the key in the WHERE clause.
                foreach (DataColumn column in dataTable.Columns)
                {
                    if (ds.Tables["tbCorpBasicInfo"].Columns.Contains(column.ColumnName))
                    {
                        strColumns = strColumns + "," + column.ColumnName.ToUpper();
                        strValues = strValues + ",@" + column.ColumnName.ToUpper();
                        if (string.Compare(column.ColumnName, "FullCorpCode", true) != 0)
                        {
                            strSetValues = strSetValues + string.Format(",{0}=@{0}", column.ColumnName.ToUpper());
                        }
                    }
                }
                // Drops the leading comma from each list. If no column is shared, or FullCorpCode
                // is the only shared one, a list is empty and Substring(1) throws; the catch turns
                // that into a false return.
                strColumns = strColumns.Substring(1);
                strValues = strValues.Substring(1);
                strSetValues = strSetValues.Substring(1);
                // Example: local columns FullCorpCode, CorpName, Addr and incoming columns
                // FullCorpCode, CorpName give "insert into tbCorpBasicInfo(FULLCORPCODE,CORPNAME)
                // values(@FULLCORPCODE,@CORPNAME)" and "update tbCorpBasicInfo set
                // CORPNAME=@CORPNAME where FullCorpCode=@FULLCORPCODE".
                insertCommand = string.Format(insertCommand, strColumns, strValues);
                updateCommand = string.Format(updateCommand, strSetValues);
                // The transaction begins only after the read. Every write then runs through the
                // adapter's SelectCommand, so that command must be enlisted in the transaction
                // before any ExecuteNonQuery on this connection.
                transaction = this.conn.BeginTransaction();
                adapter.SelectCommand.Transaction = transaction;
                foreach (DataRow row in ds.Tables["tbCorpBasicInfo"].Rows)
                {
                    // The same command object is reused for every row, so the previous row's
                    // parameters must be cleared first.
                    adapter.SelectCommand.Parameters.Clear();
                    // The lookup searches the snapshot filled before the loop, not the database. A
                    // row inserted earlier in this loop is therefore not found, so a new
                    // FullCorpCode that appears twice in ds takes the insert path twice.
                    rowArray = dataTable.Select("FullCorpCode='" + row["FullCorpCode"].ToString() + "'");
                    if ((rowArray != null) && (rowArray.Length > 0))
                    {
                        adapter.SelectCommand.CommandText = updateCommand;
                        foreach (DataColumn column in dataTable.Columns)
                        {
                            if (ds.Tables["tbCorpBasicInfo"].Columns.Contains(column.ColumnName) && string.Compare(column.ColumnName, "FullCorpCode", true) != 0)
                            {
                                // Parameters are added in local table column order, the same order
                                // that was used to build the SET list; FULLCORPCODE goes last, for
                                // the WHERE clause.
                                adapter.SelectCommand.Parameters.AddWithValue("@" + column.ColumnName.ToUpper(), row[column.ColumnName]);
                            }
                        }
                        adapter.SelectCommand.Parameters.AddWithValue("@FULLCORPCODE", row["FullCorpCode"]);
                        adapter.SelectCommand.ExecuteNonQuery();
                    }
                    else
                    {
                        adapter.SelectCommand.CommandText = insertCommand;
                        foreach (DataColumn column in dataTable.Columns)
                        {
                            if (ds.Tables["tbCorpBasicInfo"].Columns.Contains(column.ColumnName))
                            {
                                // OleDb binds parameters by position, not by name. This loop walks
                                // the columns in the same order and with the same filter used to
                                // build strValues, so each value lands in its matching
                                // placeholder.
                                adapter.SelectCommand.Parameters.AddWithValue("@" + column.ColumnName.ToUpper(), row[column.ColumnName]);
                            }
                        }
                        adapter.SelectCommand.ExecuteNonQuery();
                    }
                }
                // The commit is reached only after every incoming row has been written.
                transaction.Commit();
                return true;
            }
            catch (Exception exception)
            {
                // transaction is still null when the failure happens before BeginTransaction, for
                // example during Fill or while building the column lists; then there is nothing to
                // roll back.
                if (transaction != null)
                {
                    transaction.Rollback();
                }
                strErrMsg = exception.Message;
                return false;
            }
            finally
            {
                // The finally block also runs after the return statements above, so the connection
                // is closed on success as well as on failure.
                this.conn.Close();
                if (dataTable != null)
                {
                    dataTable.Dispose();
                }
                if (adapter != null)
                {
                    adapter.Dispose();
                }
                if (transaction != null)
                {
                    transaction.Dispose();
                }
                transaction = null;
                adapter = null;
                dataTable = null;
            }
        }

        /// <summary>
        /// Runs synchronously: checks registration, downloads the compressed data set for
        /// strProvinceNum, and merges it through UpdateCenSorShipBasicInfoData. It returns that
        /// method's result, or false with strErrMsg set if an earlier step fails.
        /// </summary>
        public bool DownloadCenSorShipBasicInfoData(string strProvinceNum, out string strErrMsg)
        {
            strErrMsg = "";
            // Both user-state checks run before any network or database work, so an unregistered
            // user never reaches the server.
            if (this.m_UserInfo.SerialNumber == "")
            {
                strErrMsg = "您还未进行软件注册！不能从远程服务器上下载数据！";
                return false;
            }
            if (this.m_UserInfo.RecStateNum == "001")
            {
                strErrMsg = "单位基本信息还未进行上报！请先上报本单位的基本信息后，方能进行相应的数据下载操作！";
                return false;
            }
            bool bSuccess = true;
            // The server address is looked up only when m_serverIP is empty, and a failed lookup
            // ends the call with GetServerUrl's message.
            if (this.m_serverIP == "")
            {
                bSuccess = this.GetServerUrl(out strErrMsg);
                if (!bSuccess)
                {
                    return false;
                }
            }
            ELLALIXService manageService = null;
            DataSet ds = null;
            this.GetManageService(out manageService);
            try
            {
                // A null buffer leaves ds null, so the method returns false with whatever message
                // the service put in strErrMsg.
                byte[] buffer = manageService.DownloadCenSorShipBasicInfoDataSet(strProvinceNum, out strErrMsg);
                if (buffer != null)
                {
                    ds = this.DecompressDataSet(buffer, out strErrMsg);
                }
            }
            catch (Exception)
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
                ds = null;
                strErrMsg = "无法连接到远程服务器！";
                return false;
            }
            finally
            {
                // The service proxy is disposed on every path, including the early return from the
                // catch.
                manageService.Dispose();
                manageService = null;
            }
            if (ds == null)
            {
                return false;
            }
            // The downloaded data set is disposed whatever the merge returns.
            bSuccess = this.UpdateCenSorShipBasicInfoData(ds, out strErrMsg);
            ds.Dispose();
            return bSuccess;
        }

        /// <summary>
        /// Same upsert as UpdateCorpBasicInfoData, applied to tbCensorDepartInfo and keyed by
        /// FullCorpCode. Column matching, parameter order, snapshot lookup, transaction and cleanup
        /// all behave identically.
        /// </summary>
        private bool UpdateCenSorShipBasicInfoData(DataSet ds, out string strErrMsg)
        {
            strErrMsg = "";
            OleDbTransaction transaction = null;
            OleDbDataAdapter adapter = null;
            DataTable dataTable = null;
            string selectCommandText = "select * from tbCensorDepartInfo";
            string insertCommand = "insert into tbCensorDepartInfo({0}) values({1})";
            string updateCommand = "update tbCensorDepartInfo set {0} where FullCorpCode=@FULLCORPCODE";
            string strColumns = "";
            string strValues = "";
            string strSetValues = "";
            DataRow[] rowArray = null;
            if (!this.InitConnection(out strErrMsg))
            {
                return false;
            }
            try
            {
                adapter = new OleDbDataAdapter(selectCommandText, this.conn);
                dataTable = new DataTable();
                adapter.Fill(dataTable);
                foreach (DataColumn column in dataTable.Columns)
                {
                    if (ds.Tables["tbCensorDepartInfo"].Columns.Contains(column.ColumnName))
                    {
                        strColumns = strColumns + "," + column.ColumnName.ToUpper();
                        strValues = strValues + ",@" + column.ColumnName.ToUpper();
                        if (string.Compare(column.ColumnName, "FullCorpCode", true) != 0)
                        {
                            strSetValues = strSetValues + string.Format(",{0}=@{0}", column.ColumnName.ToUpper());
                        }
                    }
                }
                strColumns = strColumns.Substring(1);
                strValues = strValues.Substring(1);
                strSetValues = strSetValues.Substring(1);
                insertCommand = string.Format(insertCommand, strColumns, strValues);
                updateCommand = string.Format(updateCommand, strSetValues);
                transaction = this.conn.BeginTransaction();
                adapter.SelectCommand.Transaction = transaction;
                foreach (DataRow row in ds.Tables["tbCensorDepartInfo"].Rows)
                {
                    adapter.SelectCommand.Parameters.Clear();
                    rowArray = dataTable.Select("FullCorpCode='" + row["FullCorpCode"].ToString() + "'");
                    if ((rowArray != null) && (rowArray.Length > 0))
                    {
                        adapter.SelectCommand.CommandText = updateCommand;
                        foreach (DataColumn column in dataTable.Columns)
                        {
                            if (ds.Tables["tbCensorDepartInfo"].Columns.Contains(column.ColumnName) && string.Compare(column.ColumnName, "FullCorpCode", true) != 0)
                            {
                                adapter.SelectCommand.Parameters.AddWithValue("@" + column.ColumnName.ToUpper(), row[column.ColumnName]);
                            }
                        }
                        adapter.SelectCommand.Parameters.AddWithValue("@FULLCORPCODE", row["FullCorpCode"]);
                        adapter.SelectCommand.ExecuteNonQuery();
                    }
                    else
                    {
                        adapter.SelectCommand.CommandText = insertCommand;
                        foreach (DataColumn column in dataTable.Columns)
                        {
                            if (ds.Tables["tbCensorDepartInfo"].Columns.Contains(column.ColumnName))
                            {
                                adapter.SelectCommand.Parameters.AddWithValue("@" + column.ColumnName.ToUpper(), row[column.ColumnName]);
                            }
                        }
                        adapter.SelectCommand.ExecuteNonQuery();
                    }
                }
                transaction.Commit();
                return true;
            }
            catch (Exception exception)
            {
                if (transaction != null)
                {
                    transaction.Rollback();
                }
                strErrMsg = exception.Message;
                return false;
            }
            finally
            {
                this.conn.Close();
                if (dataTable != null)
                {
                    dataTable.Dispose();
                }
                if (adapter != null)
                {
                    adapter.Dispose();
                }
                if (transaction != null)
                {
                    transaction.Dispose();
                }
                transaction = null;
                adapter = null;
                dataTable = null;
            }
        }

        /// <summary>
        /// A true result only means the asynchronous request was started. The final outcome reaches
        /// the caller later through IsEnd and Result on tempELLALIXDownLoadDataState. Every failure
        /// before that point is reported as text on the same object and returns false.
        /// </summary>
        public bool ReceiveCenSorProjectInfo(string strProvinceNum, ELLALIXDownLoadDataState tempELLALIXDownLoadDataState)
        {
            DataSet ds = null;
            ELLALIXService tempELLALIXService = null;
            OleDbDataAdapter adapter = null;
            string strErrMsg = "";
            // Only local projects that already have a server number are sent.
            string selectCommandText = "select ServerPrjNum from tbCensorPrjInfo where ServerPrjNum is not null";
            string strPrjNums = "";
            if (!this.InitConnection(out strErrMsg))
            {
                tempELLALIXDownLoadDataState.SetDUpdateText(strErrMsg + "\r\n");
                return false;
            }
            tempELLALIXDownLoadDataState.SetDUpdateText("开始读取下载审查信息的报审项目数据......\r\n");
            try
            {
                adapter = new OleDbDataAdapter(selectCommandText, this.conn);
                ds = new DataSet();
                adapter.Fill(ds);
                // Builds a comma-separated list of project numbers: rows "A1" and "B2" give
                // ",A1,B2", and the next step trims it to "A1,B2".
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    strPrjNums = strPrjNums + "," + row["ServerPrjNum"].ToString();
                }
                if (strPrjNums != "")
                {
                    strPrjNums = strPrjNums.Substring(1);
                }
                // With no numbers to send there is nothing to request, so the call ends before any
                // server lookup.
                if (strPrjNums == "")
                {
                    tempELLALIXDownLoadDataState.SetDUpdateText("没有需要下载审查信息的报审项目数据！\r\n");
                    return false;
                }
            }
            catch (Exception exception)
            {
                tempELLALIXDownLoadDataState.SetDUpdateText("读取需要下载审查信息的报审项目数据出错：" + exception.Message + "\r\n");
                return false;
            }
            finally
            {
                // The connection is closed before the network phase, so the database is not held
                // open while the request is in progress.
                this.conn.Close();
                if (ds != null)
                {
                    ds.Dispose();
                }
                if (adapter != null)
                {
                    adapter.Dispose();
                }
                adapter = null;
                ds = null;
            }
            if (this.m_serverIP == "")
            {
                bool bSuccess = this.GetServerUrl(out strErrMsg);
                // GetServerUrl's message is posted to the state object even when the lookup
                // succeeds.
                tempELLALIXDownLoadDataState.SetDUpdateText(strErrMsg + "\r\n");
                if (!bSuccess)
                {
                    return false;
                }
            }
            this.GetManageService(out tempELLALIXService);
            tempELLALIXDownLoadDataState.SetDUpdateText("开始下载......\r\n");
            tempELLALIXDownLoadDataState.ServerIP = this.m_serverIP;
            try
            {
                // A new proxy is created for each call, and the handler is attached before the
                // asynchronous call starts so that the completion is not missed. Disposing the
                // proxy on success is left to the handler.
                tempELLALIXService.ReceiveCenSorProjectInfoCompleted += new ReceiveCenSorProjectInfoCompletedEventHandler(this.tempELLALIXService_ReceiveCenSorProjectInfoCompleted);
                tempELLALIXService.ReceiveCenSorProjectInfoAsync(strPrjNums, tempELLALIXDownLoadDataState);
            }
            catch (Exception)
            {
                tempELLALIXService.Dispose();
                tempELLALIXService = null;
                tempELLALIXDownLoadDataState.SetDUpdateText("无法连接主管部门远程服务器！\r\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Completion handler for the call started in ReceiveCenSorProjectInfo. It disposes the
        /// proxy that raised the event, and it reports through the state object passed as
        /// UserState. IsEnd is set on every branch so that the watcher sees the end. Result is
        /// assigned only on the success branch, so after an error it keeps whatever value it
        /// already had.
        /// </summary>
        private void tempELLALIXService_ReceiveCenSorProjectInfoCompleted(object sender, ReceiveCenSorProjectInfoCompletedEventArgs e)
        {
            ELLALIXService service = sender as ELLALIXService;
            service.Dispose();
            service = null;
            ELLALIXDownLoadDataState userState = e.UserState as ELLALIXDownLoadDataState;
            if (e.Error != null)
            {
                userState.SetDUpdateText(e.Error.Message + "\r\n下载失败！\r\n");
                userState.IsEnd = true;
            }
            else if (e.Result == null)
            {
                userState.SetDUpdateText(e.strErrMsg + "\r\n下载失败！\r\n");
                userState.IsEnd = true;
            }
            else
            {
                userState.SetDUpdateText("已经成功将远程服务器上的审查信息接收到本地！\r\n");
                string strErrMsg = "";
                // The decompressed set is passed to UpdateReceiveCenSorProjectInfo and disposed
                // afterwards. The success message before it refers only to the download, not to
                // storing the data.
                DataSet ds = this.DecompressDataSet(e.Result, out strErrMsg);
                bool bSuccess = this.UpdateReceiveCenSorProjectInfo(ds, userState);
                ds.Dispose();
                userState.SetDUpdateText("项目审查信息下载结束！\r\n");
                userState.IsEnd = true;
                userState.Result = bSuccess;
            }
        }
    }
}

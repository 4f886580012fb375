/*
 * Moves client messages and sign-picture records between a local OleDb database and remote web
 * services, and fetches policy files through a local cache folder. Messages are fetched in stages.
 * GetServerUrl resolves the server address, DownLoadReciveMessageDataSet starts an asynchronous
 * call, and its completion handler decompresses the reply, stores unseen rows through
 * UpdateDownLoadReciveMessageInfo and returns the stored numbers through
 * UpLoadReciveMessageDataSetStatus. Progress text goes to one shared ELLALIXDownLoadDataState
 * throughout. Local methods page, delete and mark messages read, and keep m_UserInfo.MessageCount
 * in step with the unread count. Each database method calls InitConnection before using the shared
 * conn and closes conn in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace ELLALIX.OperationLogic
{
    public partial class MainLogic
    {
        /// <summary>
        /// 下载文件
        /// 本地文件  strNewFileName
        /// 从服务器上下载政策文件（Excel）
        /// </summary>
        /// <param name="strProvinceNum"></param>
        /// <param name="strFullCorpCode"></param>
        /// <param name="strLinkFileName"></param>
        /// <param name="strNewFileName"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public bool DownloadLocalLinkFileInfo(string strProvinceNum, string strFullCorpCode, string strLinkFileName, string strNewFileName, out string strErrMsg)
        {
            strErrMsg = "";
            
            // The file is cached under its link name in PolicyFlies beside the executable. A
            // cached copy is used before anything else, and strNewFileName receives a copy that
            // overwrites any existing file, so the cached file stays for later calls.
            string strPath = Application.StartupPath + "\\PolicyFlies\\" + strLinkFileName;
            if (File.Exists(strPath))
            {
                try
                {
                    File.Copy(strPath, strNewFileName, true);
                    return true;
                }
                catch (Exception ex)
                {
                    strErrMsg = ex.Message;
                    return false;
                }
                
            }
            // Registration and a server address are only needed when nothing is cached; a serial
            // number of only spaces counts as unregistered because of Trim.
            if (m_UserInfo.SerialNumber.Trim() == "")
            {
                strErrMsg = "产品还未注册！";
                return false;
            }
            byte[] buf = null;
            // m_serverIP is resolved lazily. GetServerUrl either fills it or returns false with
            // its own error text already in strErrMsg.
            if (m_serverIP == "")
            {
                bool boolResult = GetServerUrl(out strErrMsg);
                if (boolResult == false)
                    return false;
            }
            // The URL is the server address, DownLoad, an optional corporation folder and the file
            // name. For corp code A1 and file p.xls it ends in DownLoad/A1/p.xls; an empty corp
            // code drops the folder part.
            string strUrl = m_serverIP + "/DownLoad/";
            if (strFullCorpCode != "")
                strUrl = strUrl + strFullCorpCode + "/";
            strUrl += strLinkFileName;

            

            FileStream fs = null;
            System.Net.WebClient client =null;
            try
            {
               // The cache folder is created on first use so the FileStream below can create the
               // file in it.
               if(!Directory.Exists( Application.StartupPath + "\\PolicyFlies\\"))
                   Directory.CreateDirectory(Application.StartupPath + "\\PolicyFlies\\");
                
                client = new System.Net.WebClient();
                // A configured proxy is used for the request; the true argument lets local
                // addresses bypass it.
                if (m_ProxyServer != "")
                    client.Proxy =new System.Net.WebProxy(m_ProxyServer, true); 
                 // The whole file is read into memory, written to the cache path (replacing any
                 // older copy) and then copied to the caller's destination. A failure at any step
                 // returns false with the exception message.
                 buf = client.DownloadData(strUrl);
                fs = new FileStream(strPath, FileMode.Create, FileAccess.Write);
                fs.Write(buf, 0, buf.Length);
                fs.Flush();
                fs.Close();
                fs.Dispose();
                fs = null;

                File.Copy(strPath, strNewFileName, true);

                return true;


            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return false;
            }
            finally {
                // Runs on every exit. fs is already null after a complete write, so it is only
                // closed here when writing stopped part-way.
                if (client != null)
                    client.Dispose();
                if (fs != null) {
                    fs.Close();
                    fs.Dispose();
                }
                client = null;
                fs = null;
                buf = null;
            }

            
        }
        /// <summary>
        /// 下载接收的消息
        /// </summary>
        /// <param name="strProvinceNum"></param>
        /// <param name="tempQEIDownLoadDataState"></param>
        /// <returns></returns>
        public bool DownLoadReciveMessageDataSet(string strProvinceNum, ELLALIXDownLoadDataState tempQEIDownLoadDataState)
        {
            // Starts a background fetch of received messages and returns true as soon as the
            // request is issued. The outcome arrives later in
            // tempQEIService_DownLoadReciveMessageDataSetCompleted, which reports through the same
            // state object, so callers watch its IsEnd and Result rather than this return value.
            ELLALIX.QMIService.ELLALIXService tempQEIService = null;

            bool boolResult = true;
            string strErrMsg = "";
            if (m_serverIP == "")
            {

                // If the address lookup fails, the error text goes to the state and false is
                // returned; no asynchronous call is started.
                boolResult = GetServerUrl(out strErrMsg);
                if (boolResult == false)
                {
                    tempQEIDownLoadDataState.SetDUpdateText(strErrMsg + "\r\n");
                    return false;
                }
            }

            // GetManageService supplies the service proxy. The completion handler disposes it once
            // the call finishes, and the catch below disposes it if starting the call throws.
            GetManageService(out tempQEIService);
            tempQEIDownLoadDataState.ServerIP = m_serverIP;
            tempQEIDownLoadDataState.SetDUpdateText("开始接收......\r\n");
            try
            {
                tempQEIService.DownLoadReciveMessageDataSetCompleted += new ELLALIX.QMIService.DownLoadReciveMessageDataSetCompletedEventHandler(tempQEIService_DownLoadReciveMessageDataSetCompleted);
                // The state object is passed as the call's user state and comes back to the
                // handler as e.UserState; m_UserInfo.SerialNumber is the request argument.
                tempQEIService.DownLoadReciveMessageDataSetAsync(m_UserInfo.SerialNumber, tempQEIDownLoadDataState);

                


                return true;
            }
            catch (Exception ex)
            {
                tempQEIService.Dispose();
                tempQEIService = null;
                tempQEIDownLoadDataState.SetDUpdateText("无法连接主管部门远程服务器！\r\n");
                return false;
            }

        }

        private void tempQEIService_DownLoadReciveMessageDataSetCompleted(object sender, ELLALIX.QMIService.DownLoadReciveMessageDataSetCompletedEventArgs e)
        {

            // Runs when the asynchronous download finishes and disposes the proxy first. It then
            // ends the run with IsEnd set in one of three cases: after a transport error, after a
            // null result, or after a full save. Only the last case sets Result, to the outcome of
            // saving.
            ELLALIX.QMIService.ELLALIXService tempQEIService = sender as ELLALIX.QMIService.ELLALIXService;
            tempQEIService.Dispose();
            tempQEIService = null;

            ELLALIXDownLoadDataState uqeiDownLoadDataState = e.UserState as ELLALIXDownLoadDataState;

            if (e.Error != null)
            {
                uqeiDownLoadDataState.SetDUpdateText(e.Error.Message + "\r\n接收失败！\r\n");
                uqeiDownLoadDataState.IsEnd = true;
                return;
            }
            // A null result without a transport error is reported with the service's own
            // e.strErrMsg text.
            if (e.Result == null)
            {

                uqeiDownLoadDataState.SetDUpdateText(e.strErrMsg + "\r\n接收失败！\r\n");

                uqeiDownLoadDataState.IsEnd = true;
                return;
            }

            uqeiDownLoadDataState.SetDUpdateText("已经成功将远程服务器上的消息接收到本地！\r\n");

            string strErrMsg = "";
            // e.Result is passed through DecompressDataSet to get the DataSet whose first table
            // holds the messages.
            DataSet ds = DecompressDataSet(e.Result, out strErrMsg);
            string strMsgLists = "";
            bool boolResult = UpdateDownLoadReciveMessageInfo(ds, uqeiDownLoadDataState,out strMsgLists);
            ds.Dispose();
            // strMsgLists is built with a comma before each number, so Substring(1) drops the
            // first one: ",5,7" becomes "5,7" before it is sent back to the server. An empty list
            // sends nothing.
            if (strMsgLists != "")
            {
                strMsgLists = strMsgLists.Substring(1);
                UpLoadReciveMessageDataSetStatus(uqeiDownLoadDataState, strMsgLists);
            }
            uqeiDownLoadDataState.SetDUpdateText("消息接收结束！\r\n");
            uqeiDownLoadDataState.IsEnd = true;
            uqeiDownLoadDataState.Result = boolResult;


        }
        public bool UpdateDownLoadReciveMessageInfo(DataSet ds, ELLALIXDownLoadDataState tempQEIDownLoadDataState, out string strMsgLists)
        {
            // Inserts each downloaded message not yet in TBMESSAGE. It collects the numbers of all
            // rows, new and already stored, into strMsgLists so the server marks every one as
            // received. Afterwards it recounts unread messages into m_UserInfo.MessageCount.
            tempQEIDownLoadDataState.SetDUpdateText("开始保存已经接收到的消息基本信息......\r\n");

            strMsgLists = "";
            string strErrMsg = "";
            System.Data.OleDb.OleDbDataAdapter da = null;
            System.Data.DataTable dt = null;
            System.Data.DataRow[] drFind = null;

            // Existing message numbers are loaded once into dt and checked in memory, so a message
            // already stored is skipped rather than inserted again.
            string strCmdText = "select MESSAGENUM from TBMESSAGE;";

            // ISSEE is written as the literal 0, so every inserted message starts unread; all
            // other values are parameters.
            string strInsertText = "INSERT INTO TBMESSAGE(MESSAGENUM,SENDDATETIME,ISSEE,MSGCONTENT,SENDTYPE,MANAGEDEPARTNAME,fujianname,fujian) VALUES(@MESSAGENUM,@SENDDATETIME,0,@MSGCONTENT,@SENDTYPE,@MANAGEDEPARTNAME,@fujianname,@fujian)";
            string strManagedepartName = "";

            bool boolResult = InitConnection(out strErrMsg);
            if (boolResult == false)
            {
                tempQEIDownLoadDataState.SetDUpdateText(strErrMsg +"\r\n");
                return false;
            }

            try
            {


                da = new System.Data.OleDb.OleDbDataAdapter(strCmdText, conn);
                dt = new System.Data.DataTable();
                da.Fill(dt);

                // The adapter's SelectCommand is reused as the insert command on the same
                // connection. It is run directly with ExecuteNonQuery, not through Fill.
                da.SelectCommand.CommandText = strInsertText;



                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    // The filter compares MESSAGENUM with the text of the incoming value placed
                    // directly into the expression.
                    drFind = dt.Select("MESSAGENUM=" + dr["MESSAGENUM"].ToString());
                    if (drFind != null && drFind.Length > 0)
                    {

                        // Messages already stored are still listed so that their received flag is
                        // updated on the server.
                        strMsgLists += "," + dr["MESSAGENUM"].ToString();
                        continue;
                    }
                    // A null or false SENDTYPE labels the message as a system message; a true one
                    // stores the sending department's name.
                    if (dr["SENDTYPE"] == System.DBNull.Value || !(bool)dr["SENDTYPE"])
                        strManagedepartName = "系统消息";
                    else
                        strManagedepartName = dr["MANAGEDEPARTNAME"].ToString();

                    // Parameters are created once, on the first row that needs inserting, and
                    // later rows only overwrite their values. OleDb binds parameters by position,
                    // so the add order must follow the VALUES list: MESSAGENUM, SENDDATETIME,
                    // MSGCONTENT, SENDTYPE, MANAGEDEPARTNAME, fujianname, fujian.
                    if (da.SelectCommand.Parameters.Count <= 0)
                    {
                        da.SelectCommand.Parameters.AddWithValue("@MESSAGENUM", dr["MESSAGENUM"]);
                        da.SelectCommand.Parameters.AddWithValue("@SENDDATETIME", dr["SENDDATETIME"]);
                        // SENDDATETIME is given the Date type so the provider passes it to the
                        // database as a date value.
                        da.SelectCommand.Parameters["@SENDDATETIME"].OleDbType = System.Data.OleDb.OleDbType.Date;
                        // Empty content is stored as NULL rather than as an empty string.
                        if (dr["MSGCONTENT"].ToString() == "")
                            da.SelectCommand.Parameters.AddWithValue("@MSGCONTENT", System.DBNull.Value);
                        else
                            da.SelectCommand.Parameters.AddWithValue("@MSGCONTENT", dr["MSGCONTENT"]);
                        da.SelectCommand.Parameters.AddWithValue("@SENDTYPE", dr["SENDTYPE"]);
                        da.SelectCommand.Parameters.AddWithValue("@MANAGEDEPARTNAME", strManagedepartName);

                        da.SelectCommand.Parameters.AddWithValue("@fujianname", dr["fujianname"]);
                        da.SelectCommand.Parameters.AddWithValue("@fujian", dr["fujian"]);

                    }
                    else
                    {
                        da.SelectCommand.Parameters["@MESSAGENUM"].Value = dr["MESSAGENUM"];
                        da.SelectCommand.Parameters["@SENDDATETIME"].Value = dr["SENDDATETIME"];

                        if (dr["MSGCONTENT"].ToString() == "")
                            da.SelectCommand.Parameters["@MSGCONTENT"].Value = System.DBNull.Value;
                        else
                            da.SelectCommand.Parameters["@MSGCONTENT"].Value = dr["MSGCONTENT"];
                        da.SelectCommand.Parameters["@SENDTYPE"].Value = dr["SENDTYPE"];
                        da.SelectCommand.Parameters["@MANAGEDEPARTNAME"].Value = strManagedepartName;

                        da.SelectCommand.Parameters["@fujianname"].Value = dr["fujianname"];
                        da.SelectCommand.Parameters["@fujian"].Value = dr["fujian"];
                    }


                    da.SelectCommand.ExecuteNonQuery();

                    strMsgLists += "," + dr["MESSAGENUM"].ToString();

                }

                // Parameters are cleared so the insert values are not sent with the count query.
                da.SelectCommand.Parameters.Clear();

                da.SelectCommand.CommandText = "select count(MESSAGENUM) from TBMESSAGE where issee=0";
                object obj = da.SelectCommand.ExecuteScalar();
                // The count replaces m_UserInfo.MessageCount; a null or DBNull result sets it to
                // 0.
                if (obj != null && obj != System.DBNull.Value)
                    m_UserInfo.MessageCount = (int)obj;
                else
                    m_UserInfo.MessageCount = 0;

                return true;
            }
            catch (Exception ex)
            {
                // On failure the error goes to the progress text and false is returned. Rows
                // inserted before the failure remain, and strMsgLists keeps the numbers collected
                // so far.
                tempQEIDownLoadDataState.SetDUpdateText("保存已接收的消息到本系统中时报错：" + ex.Message + " \r\n");
                return false;
            }
            finally
            {
                conn.Close();
                if (dt != null)
                    dt.Dispose();
                if (da != null)
                    da.Dispose();
                da = null;
                dt = null;
            }


        }


        /// <summary>
        /// 把所有下载到本地的消息在远程服务器上的接收标识进行更新
        /// </summary>
        /// <param name="tempQEIDownLoadDataState"></param>
        /// <param name="strMsgLists"></param>
        public void UpLoadReciveMessageDataSetStatus(ELLALIXDownLoadDataState tempQEIDownLoadDataState, string strMsgLists)
        {
            // Sends the comma-separated message numbers so the server marks them received. Success
            // or failure only changes the progress text, nothing is returned, and the service
            // proxy is disposed on every path.
            tempQEIDownLoadDataState.SetDUpdateText("开始保存已经接收到的消息在远程服务器上的接收标识......\r\n");
            ELLALIX.QMIService.ELLALIXService tempQEIService = null;
            bool boolResult = true;
            string strErrMsg = "";


            GetManageService(out tempQEIService);
            try
            {


                boolResult = tempQEIService.UpLoadReciveMessageDataSetStatus(strMsgLists, out strErrMsg);
                if (boolResult == false)
                    tempQEIDownLoadDataState.SetDUpdateText(string.Format("在更新接收消息在远程服务器上的标识失败：{0} \r\n", strErrMsg));
                else
                    tempQEIDownLoadDataState.SetDUpdateText("更新接收消息在远程服务器上的标识成功！\r\n");
            }
            catch (Exception ex)
            {
                tempQEIDownLoadDataState.SetDUpdateText("在更新接收消息服务器状态的时候无法连接到远程服务器！\r\n");
                
            }
            finally
            {
                tempQEIService.Dispose();
                tempQEIService = null;
            }
           
        }

        /// <summary>
        /// 获取服务器
        /// </summary>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public bool GetServerUrl(out string strErrMsg)
        {
            // Resolves m_serverIP from the province in m_UserInfo. The province number selects a
            // row of tempServerUrlDT, that row's ID is sent to the name server, and the returned
            // address is stored with a trailing slash and written into ELLALIX.xml. m_serverIP is
            // cleared first, so a failure never leaves an earlier address in place.
            strErrMsg = "";
            m_serverIP = "";
            DataRow dr = null;
            if (m_UserInfo.ProvinceNum == "")
            {
                strErrMsg = "请先注册！";
                return false;
            }
            if (tempServerUrlDT != null)
            {
                // ProvinceNum goes unquoted into the filter expression, and only the first
                // matching row is used.
                DataRow[] drFind = tempServerUrlDT.Select(string.Format("ProvinceNum={0}", m_UserInfo.ProvinceNum));
                if (drFind != null && drFind.Length > 0)
                {
                    dr = drFind[0];
                    m_strProvinceID = dr["ID"].ToString();
                }
            }
            if (m_strProvinceID == "")
            {
                strErrMsg = "当前省份对应的信息不存在！";
                return false;
            }
            ELLALIX.BelralinService.NameServer nameServer = new ELLALIX.BelralinService.NameServer();

            // The name server call uses the configured timeout and, when set, the same proxy as
            // other requests.
            nameServer.Timeout = m_nTimeOut;

            if (m_ProxyServer != "")
                nameServer.Proxy = new System.Net.WebProxy(m_ProxyServer, true); 

            try
            {
                try
                {
                    // The slash is added only to a non-empty address, so the check below still
                    // catches an empty reply.
                    m_serverIP = nameServer.getConfigUrl(2501, "0",m_strProvinceID);
                    if (m_serverIP != "" && !m_serverIP.EndsWith("/"))
                        m_serverIP += "/";
                }
                catch (Exception)
                {
                    strErrMsg = "读取主管部门服务器地址失败，请稍候再试！";
                    return false;
                }
            }
            finally {
                nameServer.Dispose();
                nameServer = null;
            }

            
            // Both a null reply and an empty reply count as no address.
            if (m_serverIP == null || m_serverIP == "")
            {
                strErrMsg = "读取主管部门服务器地址不存在！";
                return false;
            }

            XmlDocument tempXD = null;
            string strXDFile = Application.StartupPath + "\\ELLALIX.xml";
            // The address and province ID are saved on the Setup element of ELLALIX.xml, and only
            // when that file exists. Any error while updating the file is ignored, so the method
            // still returns true.
            if (File.Exists(strXDFile))
            {
                try {
                    tempXD = new XmlDocument();
                    tempXD.Load(strXDFile);

                    tempXD.DocumentElement["Setup"].SetAttribute("ServerIP", m_serverIP);
                    tempXD.DocumentElement["Setup"].SetAttribute("ProvinceID", m_strProvinceID);

                    // A read-only file is reset to Archive, which clears the read-only flag so
                    // Save can overwrite it.
                    if ((File.GetAttributes(strXDFile) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        FileInfo tempFI = new FileInfo(strXDFile);
                        tempFI.Attributes = FileAttributes.Archive;
                        tempFI = null;
                    }
                    tempXD.Save(strXDFile);
                }
                catch (Exception ex) { 
                
                }
                
            }

            return true;
        }



        public DataSet GetSendMessageInfoDataSet(string strFilter, string strOrder, int nPageSize, ref int nPageIndex, ref int nRecordSetCount, ref int nPageCount, out string strErrMsg)
        {
            // Returns one page of TBMESSAGE rows matching strFilter. The filter is appended after
            // (1=1), so it must start with an operator such as and. The method counts matches
            // first, works out the page count and moves nPageIndex into range, then fills only
            // that page. The default order puts unread rows first and newest first within each
            // group.
            strErrMsg = "";
            nRecordSetCount = 0;
            nPageCount = 0;

            System.Data.OleDb.OleDbCommand tempCmd = null;
            System.Data.OleDb.OleDbDataAdapter tempAdapter = null;
            System.Data.DataSet tempDataSet = null;
            object recordcount = null;
            int firstIndex = 0;
            string strCmdText = "select count(TBMESSAGE.MESSAGENUM) from TBMESSAGE TBMESSAGE where (1=1) {0}";
            string sqlSelect = "select TBMESSAGE.* from TBMESSAGE TBMESSAGE where (1=1) {0} order by {1}";
            if (strOrder == null || strOrder == "")
                strOrder = "TBMESSAGE.issee,TBMESSAGE.SENDDATETIME desc";

            strCmdText = string.Format(strCmdText, strFilter);
            sqlSelect = string.Format(sqlSelect, strFilter, strOrder);

            bool boolResult = InitConnection(out strErrMsg);
            if (boolResult == false)
                return null;
            try
            {
                tempCmd = new System.Data.OleDb.OleDbCommand();
                tempCmd.Connection = conn;
                tempCmd.CommandText = strCmdText;

                recordcount = tempCmd.ExecuteScalar();

                nRecordSetCount = int.Parse(recordcount.ToString());
                // The page count rounds up: 25 records at 10 per page give 25/10=2, and because
                // 20<25 it becomes 3. A page size of zero throws here, and the catch returns null
                // with the message.
                nPageCount = nRecordSetCount / nPageSize;
                if (nPageCount * nPageSize < nRecordSetCount)
                    nPageCount = nPageCount + 1;

                // An index past the end moves to the last page, and one below 1 moves to 1. With
                // no records the page count is 0, so a positive index becomes 0. firstIndex then
                // works out to -nPageSize and is raised to 0.
                if (nPageIndex > nPageCount)
                    nPageIndex = nPageCount;
                else
                {
                    if (nPageIndex <= 0)
                        nPageIndex = 1;
                }
                firstIndex = (nPageIndex - 1) * nPageSize;
                if (firstIndex < 0) firstIndex = 0;

                tempDataSet = new DataSet();
                tempAdapter = new System.Data.OleDb.OleDbDataAdapter(tempCmd);
                
                tempAdapter.SelectCommand.CommandText = sqlSelect;
                // Fill skips firstIndex rows and keeps at most nPageSize rows. For page 3 at size
                // 10 it returns rows 20 to 29 of the ordered result, in a table named TBMESSAGE.
                tempAdapter.Fill(tempDataSet, firstIndex, nPageSize, "TBMESSAGE");

                tempAdapter.SelectCommand.Parameters.Clear();
                // The unread count is refreshed on each page request so m_UserInfo.MessageCount
                // follows the database.
                tempAdapter.SelectCommand.CommandText = "select count(MESSAGENUM) from TBMESSAGE where issee=0";
                recordcount = tempAdapter.SelectCommand.ExecuteScalar();
                if (recordcount != null && recordcount != System.DBNull.Value)
                    m_UserInfo.MessageCount = (int)recordcount;
                else
                    m_UserInfo.MessageCount = 0;




                return tempDataSet;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return null;
            }
            finally {
                conn.Close();
                if (tempDataSet != null)
                    tempDataSet.Dispose();
                if (tempAdapter != null)
                    tempAdapter.Dispose();
                if (tempCmd != null)
                    tempCmd.Dispose();
                tempCmd = null;
                tempAdapter = null;
                recordcount = null;
            }

        }
        public bool DeleteMessage(string strID, out string strErrMsg)
        {
            // Deletes one message by number; a number that matches no row still returns true.
            strErrMsg = "";
            System.Data.OleDb.OleDbCommand tempCmd = null;
            string strCmdText = "delete from TBMESSAGE where MESSAGENUM=@MESSAGENUM";
            bool boolResult = InitConnection(out strErrMsg);
            if (boolResult == false)
                return false;
            try
            {
                tempCmd = new System.Data.OleDb.OleDbCommand(strCmdText, conn);
                tempCmd.Parameters.AddWithValue("@MESSAGENUM", strID);

                tempCmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return false;
            }
            finally {
                conn.Close();
                if (tempCmd != null)
                    tempCmd.Dispose();
                tempCmd = null;
            }
        }
        /// <summary>
        /// 更新消息状态（点击后修改为已读）
        /// </summary>
        /// <param name="strID"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public bool UpdateMessageStatus(string strID, out string strErrMsg)
        {
            // Marks a message read. MessageCount is lowered by one after the update whatever the
            // row's earlier state, and floored at 0; the count queries in other methods reset it
            // from the database.
            strErrMsg = "";

            System.Data.OleDb.OleDbCommand tempCmd = null;
            string strCmdText = "Update TBMESSAGE set Issee=1 where MESSAGENUM=@MESSAGENUM";
            bool boolResult = InitConnection(out strErrMsg);
            if (boolResult == false)
                return false;
            try
            {
                tempCmd = new System.Data.OleDb.OleDbCommand(strCmdText, conn);
                tempCmd.Parameters.AddWithValue("@MESSAGENUM", strID);
                
                tempCmd.ExecuteNonQuery();
                m_UserInfo.MessageCount = m_UserInfo.MessageCount - 1;
                if (m_UserInfo.MessageCount < 0)
                    m_UserInfo.MessageCount = 0;

                return true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return false;
            }
            finally {
                conn.Close();
                if (tempCmd != null)
                    tempCmd.Dispose();
                tempCmd = null;
            }

        }


        public void AsyncReciveMessage()
        {
            // Starts a background message fetch only when both the province number and the serial
            // number are set. The state starts with Result false and the return value is not
            // checked, so progress and outcome are held only in that state object.
            if (m_UserInfo.ProvinceNum == "" || m_UserInfo.SerialNumber == "")
                return;
            ELLALIXDownLoadDataState tempState = new ELLALIXDownLoadDataState();
            tempState.Result = false;

             DownLoadReciveMessageDataSet(m_UserInfo.ProvinceNum, tempState);
        }


        /// <summary>
        /// 未领取防伪标识码上报单表
        /// </summary>
        /// <param name="strFilter"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public DataTable GetNoRegSigPicBuBaoDataSet(string strFilter, out string strErrMsg)
        {
            // Returns tbNoRegsigpic rows whose DeclareInfoNum is null or empty, narrowed by
            // strFilter. The filter is appended after that condition, so it must begin with an
            // operator such as and.
            strErrMsg = "";

            System.Data.OleDb.OleDbCommand tempCmd = null;
            System.Data.OleDb.OleDbDataAdapter tempAdapter = null;
            DataSet tempDataSet = null;
            string strCmdText = string.Format(@"select * from tbNoRegsigpic where (DeclareInfoNum is null or  DeclareInfoNum ='')  {0}", strFilter);

            bool boolResult = InitConnection(out strErrMsg);
            if (boolResult == false)
                return null;
            try
            {

                tempCmd = new System.Data.OleDb.OleDbCommand();
                tempCmd.Connection = conn;
                tempDataSet = new DataSet();
                tempAdapter = new System.Data.OleDb.OleDbDataAdapter(tempCmd);
                tempAdapter.SelectCommand.CommandText = strCmdText;
                tempAdapter.Fill(tempDataSet);


                // CorpIsReported is a display column added to the result: isreported text 1 gives
                // 是 (yes), and anything else, NULL included, gives 否 (no).
                tempDataSet.Tables[0].Columns.Add("CorpIsReported");
                foreach (DataRow dr in tempDataSet.Tables[0].Rows)
                {
                    if (dr["isreported"].ToString() == "1")
                    {
                        dr["CorpIsReported"] = "是";
                    }
                    else
                    {
                        dr["CorpIsReported"] = "否";
                    }
                }




            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                conn.Close();
                if (tempDataSet != null)
                    tempDataSet.Dispose();
                if (tempAdapter != null)
                    tempAdapter.Dispose();
                if (tempCmd != null)
                    tempCmd.Dispose();
                tempCmd = null;
                tempAdapter = null;
            }

            return tempDataSet.Tables[0];

        }


        /// <summary>
        /// 领取防伪标识码
        /// nAddType: 0-新增，1-修改；
        /// </summary>
        /// <param name="nAddType"></param>
        /// <param name="ds"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public bool DoneNoRegSigPicBuBao(int nAddType, DataSet ds, out string strErrMsg)
        {
            // Writes the first row of the tbnoregsigpic table in ds by deleting any row with the
            // same sigpicnum and inserting it again, so adding (0) and editing (1) take the same
            // path. Any other nAddType runs only the delete.
            strErrMsg = "";
            DataTable ownerdt =ds.Tables["tbnoregsigpic"];
            DataRow ownerdr = ownerdt.Rows[0];
            System.Data.OleDb.OleDbCommand tempCmd = null;
            System.Data.OleDb.OleDbParameter[] parastemp = null;


            string strCmdText = "";
            string strCmdText1 = "";

            strCmdText = "delete from tbnoregsigpic where  sigpicnum =@sigpicnum";
            if (nAddType == 0 || nAddType == 1)
            {
                strCmdText1 += " insert into tbNoRegsigpic(sigpicnum ,personname,personcard,corpname,SigPic,isreported,LearnSpeciality,specialityname,specialityname2,specialityname3,nowspecialitybdate,TechTitleName,statenum,fullcorpcode,ownercity) values(@sigpicnum,@personname,@personcard,@corpname,@SigPic,@isreported,@LearnSpeciality,@specialityname,@specialityname2,@specialityname3,@nowspecialitybdate,@TechTitleName,@statenum,@fullcorpcode,@ownercity)";
            }



            bool boolResult = InitConnection(out strErrMsg);
            if (boolResult == false)
                return false;

            try
            {


                tempCmd = new System.Data.OleDb.OleDbCommand();
                tempCmd.Connection = conn;


                tempCmd.CommandText = strCmdText;
                tempCmd.Parameters.AddWithValue("@sigpicnum", Convert.ToString(ds.Tables["tbnoregsigpic"].Rows[0]["sigpicnum"]));
                tempCmd.ExecuteNonQuery();
                // Parameters are cleared so the delete's value is not carried into the city
                // lookup.
                tempCmd.Parameters.Clear();
                if (nAddType == 0 || nAddType == 1)
                {

                    // The city name is looked up from CityNum and kept in m_UserInfo.CityName,
                    // then stored as ownercity; a missing city converts to an empty string.
                    tempCmd.CommandText = @"select cityname from tbcitydic where citynum=@citynum";
                    tempCmd.Parameters.AddWithValue("@citynum", m_UserInfo.CityNum);
                    m_UserInfo.CityName = Convert.ToString(tempCmd.ExecuteScalar());
                    tempCmd.Parameters.Clear();

                    // OleDb binds these by position, so the array follows the column order of the
                    // insert. isreported is always 0, and statenum, fullcorpcode and ownercity
                    // come from m_UserInfo rather than from the row.
                    parastemp = new System.Data.OleDb.OleDbParameter[] { 
                        new System.Data.OleDb.OleDbParameter("@sigpicnum", Convert.ToString(ownerdr["sigpicnum"])),
                        new System.Data.OleDb.OleDbParameter("@personname", Convert.ToString(ownerdr["personname"])),
                        new System.Data.OleDb.OleDbParameter("@personcard", Convert.ToString(ownerdr["personcard"])),
                        new System.Data.OleDb.OleDbParameter("@corpname", Convert.ToString(ownerdr["corpname"])),
                        new System.Data.OleDb.OleDbParameter("@SigPic", ownerdr["SigPic"]),
                        new System.Data.OleDb.OleDbParameter("@isreported", Convert.ToInt32(0)),
                        new System.Data.OleDb.OleDbParameter("@LearnSpeciality", Convert.ToString(ownerdr["LearnSpeciality"])),
                        new System.Data.OleDb.OleDbParameter("@specialityname", Convert.ToString(ownerdr["specialityname"])),
                        new System.Data.OleDb.OleDbParameter("@specialityname2", Convert.ToString(ownerdr["specialityname2"])),
                        new System.Data.OleDb.OleDbParameter("@specialityname3", Convert.ToString(ownerdr["specialityname3"])),
                        new System.Data.OleDb.OleDbParameter("@nowspecialitybdate", Convert.ToString(ownerdr["nowspecialitybdate"])),
                        new System.Data.OleDb.OleDbParameter("@TechTitleName", Convert.ToString(ownerdr["TechTitleName"])),
                        new System.Data.OleDb.OleDbParameter("@statenum", Convert.ToString(m_UserInfo.ProvinceNum)),
                        new System.Data.OleDb.OleDbParameter("@fullcorpcode", Convert.ToString(m_UserInfo.CorpCode)),
                        new System.Data.OleDb.OleDbParameter("@ownercity", Convert.ToString(m_UserInfo.CityName))
                    };
                    tempCmd.CommandText = strCmdText1;
                    tempCmd.Parameters.AddRange(parastemp);
                    tempCmd.ExecuteNonQuery();
                }

                return true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return false;
            }
            finally {
                if (tempCmd != null)
                    tempCmd.Dispose();
                conn.Close();
                tempCmd = null;
            }


        }

        /// <summary>
        /// 申报未领取防伪标识码与证件是否对应
        /// 更新申报日期和类型
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public bool ReportNoRegSigPicBuBao(DataSet ds, out string strErrMsg)
        {
            // Flags every row of the first table in ds as reported, with the current local time,
            // in one update inside a transaction.
            strErrMsg = "";
            System.Data.OleDb.OleDbCommand tempCmd = null;
            DataTable ownerdt = ds.Tables[0];
            System.Data.OleDb.OleDbTransaction tran = null;
            List<System.Data.OleDb.OleDbParameter> paraList = new List<System.Data.OleDb.OleDbParameter>();

            // reportdate is formatted into the SQL text as yyyy-MM-dd HH:mm:ss rather than passed
            // as a parameter.
            string strCmdText = string.Format("update tbNoRegsigpic set isreported=1,reportdate='{0}' where sigpicnum in(", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            foreach (DataRow row in ownerdt.Rows)
            {

                // Each row adds a numbered placeholder and a parameter with the same index, so
                // placeholders and parameters stay in the same order.
                strCmdText += string.Format("@sigpicnum{0},", paraList.Count);
                paraList.Add(new System.Data.OleDb.OleDbParameter("@sigpicnum" + paraList.Count, Convert.ToString(row["sigpicnum"])));
            }
            // The closing '' takes up the trailing comma: two rows give
            // in(@sigpicnum0,@sigpicnum1,''). An empty table gives in(''), which matches only an
            // empty sigpicnum.
            strCmdText += "'')";



            bool boolResult = InitConnection(out strErrMsg);
            if (boolResult == false)
                return false;

            try
            {
                tempCmd = new System.Data.OleDb.OleDbCommand();
                tempCmd.Connection = conn;

                // BeginTransaction needs an open connection, so InitConnection must leave conn
                // open. The update is rolled back if it throws.
                tran = tempCmd.Connection.BeginTransaction();
                tempCmd.Transaction = tran;


                tempCmd.CommandText = strCmdText;
                tempCmd.Parameters.AddRange(paraList.ToArray());
                tempCmd.ExecuteNonQuery();

                tran.Commit();


                return true;
            }
            catch (Exception ex)
            {

                if (tran != null)
                    tran.Rollback();

                strErrMsg = ex.Message;
                return false;
            }
            finally {

                if (tran != null)
                    tran.Dispose();
                if (tempCmd != null)
                    tempCmd.Dispose();
                conn.Close();
                tran = null;
                tempCmd = null;

            }

        }



        /// <summary>
        /// 根据字典表的名称返回字典数据集DataSet
        /// </summary>
        /// <param name="ListName"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public DataSet GetDicDataSet(string[] ListName, out string strErrMsg)
        {
            // Fills one DataSet table per name in ListName, each named after its source table and
            // holding all its rows. An empty array gives an empty DataSet, and a failure on any
            // table returns null.
            strErrMsg = "";
            System.Data.OleDb.OleDbCommand tempCmd = null;
            System.Data.OleDb.OleDbDataAdapter tempAdapter = null;
            DataSet oDataset = new DataSet();
            bool boolResult = InitConnection(out strErrMsg);
            if (boolResult == false)
                return null;
            try
            {
                string strCommand;
                tempCmd = new System.Data.OleDb.OleDbCommand();
                tempCmd.Connection = conn;
                tempAdapter = new System.Data.OleDb.OleDbDataAdapter(tempCmd);

                foreach (string strTableName in ListName)
                {
                    // The names go straight into the SQL text, so each must be a table name of the
                    // local database.
                    strCommand = string.Format("select * from {0}", strTableName);
                    tempCmd.CommandText = strCommand;
                    // The adapter was built on tempCmd, so changing CommandText changes what each
                    // Fill reads.
                    tempAdapter.Fill(oDataset, strTableName);
                }


                return oDataset;


            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {

                
                if (tempCmd != null)
                    tempCmd.Dispose();
                conn.Close();
                tempCmd = null;

            }


        }

        /// <summary>
        /// 上传备案标识信息
        /// </summary>
        /// <param name="strOutBeiAnSigPicXml"></param>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public bool UpLoadBeiAnSigPicData(DataSet strOutBeiAnSigPicXml, out string strErrMsg)
        {
            // Sends sign-picture records to the service at strNoRegSigPicIP. The DataSet travels
            // as its XML text, and the sigpic bytes of each row of the first table go in a
            // parallel array in row order. Only a service result of 1 counts as success; any other
            // result returns false with the service's message in strErrMsg.
            strErrMsg = "";

            if (strNoRegSigPicIP == "")
            {
                strErrMsg = "服务器地址为空，请点击“更新服务器地址”按钮进行或者服务器地址！";
                return false;
            }
            string SecretKey = "YOUR_SECRET_KEY";
            // ValidateKey is the Base64 form of the string's bytes in the system's default ANSI
            // encoding.
            String ValidateKey =Convert.ToBase64String(System.Text.Encoding.Default.GetBytes("YOUR_VALIDATE_KEY"));
            ELLALIX.EIReceiveService.EIReceiveService tempEIReceiveService = null;

            GetEIReceiveService(strNoRegSigPicIP,out tempEIReceiveService);

            try
            {
                string strXml = strOutBeiAnSigPicXml.GetXml();

                List<byte[]> tempLIST = new List<byte[]>();
                
                foreach (DataRow dr in strOutBeiAnSigPicXml.Tables[0].Rows)
                {

                    // A sigpic value that is not a byte array is added as null, which keeps the
                    // array aligned with the rows.
                    tempLIST.Add(dr["sigpic"] as byte[]); 
                }
                int nResult = tempEIReceiveService.UpLoadBeiAnSigPicData(SecretKey, ValidateKey, strXml, tempLIST.ToArray(), out strErrMsg);
                if (nResult != 1)
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                strErrMsg = "无法连接主管部门远程服务器！" + ex.Message;
                return false;
            }
            finally
            {
                // The proxy is disposed on every path, including failed calls.
                tempEIReceiveService.Dispose();
                tempEIReceiveService = null;
            }







            return true;


        }

        private void GetEIReceiveService(string strServerIP, out ELLALIX.EIReceiveService.EIReceiveService tempEIReceiveService)
        {
            // Builds the receive-service proxy for a given server address. It points at
            // KCSJServices/EIReceiveService.asmx under that address with a timeout of 1,800,000
            // milliseconds, which is 30 minutes.
            tempEIReceiveService = new ELLALIX.EIReceiveService.EIReceiveService();
            tempEIReceiveService.Url = strServerIP + "/KCSJServices/EIReceiveService.asmx";
            tempEIReceiveService.Timeout = 1800000;

        }

        /// <summary>
        /// 读取省份字典表的内容
        /// </summary>
        /// <param name="strErrMsg"></param>
        /// <returns></returns>
        public DataTable ReadProvinceDicDicDataSet(out string strErrMsg)
        {
            // Reads all of TBPROVINCEDIC into a new DataTable; a failure returns null with the
            // exception message.
            strErrMsg = "";
            DataTable dt = null;
            System.Data.OleDb.OleDbDataAdapter da = null;
            string strCmdText = "select * from TBPROVINCEDIC";

            bool boolResult = InitConnection(out strErrMsg);
            if (boolResult == false)
                return null;

            try
            {
                da = new System.Data.OleDb.OleDbDataAdapter(strCmdText, conn);
                dt = new System.Data.DataTable();
                da.Fill(dt);

                return dt;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                conn.Close();
                if (dt != null)
                    dt.Dispose();

                if (da != null)
                    da.Dispose();

                da = null;
                dt = null;
            }

        }

    }
}

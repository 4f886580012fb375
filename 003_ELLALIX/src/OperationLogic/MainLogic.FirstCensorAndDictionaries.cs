/*
 * Moves first-censor (preliminary review) project data between the local OLE DB database and a
 * remote service, and reads and edits several local dictionary tables. For an upload, the project
 * row and the corp basic info are read into one DataSet, compressed and sent. After the server
 * accepts it, the row is marked as reported locally. For a download, the codes of reported
 * projects are sent in an asynchronous call, and the completion handler writes each returned row
 * back in its own transaction. Every method calls InitConnection before using the shared conn and
 * closes conn in its finally. The server address in m_serverIP is resolved once through
 * GetServerUrl before GetManageService creates a client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Data;
namespace ELLALIX.OperationLogic
{
   public partial class MainLogic
    {
       /// <summary>
       /// 上报项目基本信息
       /// </summary>
       /// <param name="strID">上报的项目ID</param>
       /// <param name="isProvince">是不是上报省</param>
       /// <returns></returns>
       public bool UploadFirstCensorInfo(string strID,  bool isProvince,
            out string strErrMsg)
        {
            // The out message must be assigned on every path. An empty string means no error was
            // recorded.
            strErrMsg = "";
            // The upload is refused before any database or network work when the user's
            // SerialNumber is an empty string.
            if (m_UserInfo.SerialNumber == "" )
            {
                strErrMsg = "您还未进行软件注册！不能进行项目的上报操作！";
                return false;
            }

            DataSet ds = null;
            OleDbDataAdapter odda = null;
            // OLE DB binds parameters by position to the ? placeholders, so the name given to
            // AddWithValue is only a label.
            string strCmd1 = "select * from tbFirstCensor "
                + " where Row_GUID=?";
            // The whole corp table is read with no filter. Only its first row's province and city
            // fields are read later, though all of its rows go into the compressed DataSet.
            string strTempCmd = "select * from tbBuildCorpBasicInfo ";

            if (!InitConnection(out strErrMsg))
            {
                return false;
            }
            try
            {
                odda = new OleDbDataAdapter(strCmd1, conn);
                // A null ID is replaced by an empty string so the parameter always has a value.
                odda.SelectCommand.Parameters.AddWithValue("@Row_GUID", strID ?? "");
                ds = new DataSet();
                // The DataSet table names given here are the names that the row checks below, and
                // the compressed payload, use.
                odda.Fill(ds,"tbFirstCensor");
                // The adapter is reused for the second query, which has no placeholder, so the
                // first query's parameter is cleared before it runs.
                odda.SelectCommand.Parameters.Clear();
                odda.SelectCommand.CommandText = strTempCmd;
                odda.Fill(ds,"tbBuildCorpBasicInfo");
               
            }
            catch (Exception exp)
            {
                strErrMsg = exp.Message;
                return false;
            }
            finally
            {
                // The connection is closed here, before the remote call, so the database is not
                // held open during network I/O.
                conn.Close();
                if (odda != null)
                    odda.Dispose();
                odda = null;
            }
            // Both tables must have at least one row. Otherwise the method returns with a message
            // and contacts no server.
            if (ds.Tables["tbFirstCensor"].Rows.Count <= 0)
            {
                strErrMsg ="上报项目基本信息为空！不能进行上报。";
                return false;
            }
            if (ds.Tables["tbBuildCorpBasicInfo"].Rows.Count <= 0)
            {
                strErrMsg = "单位基本信息为空！不能进行上报。";
                return false;
            }

            QMIService.ELLALIXService tempELLALIXService = null;
            bool bResult = true;
            //工程的省市代码
            string strProvinceCode = ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["ProvinceNum"].ToString();
            string strCityCode = ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["CityNum"].ToString();
            byte[] buffer=null;
            // The server address is looked up only when none is cached yet. A lookup failure
            // returns with GetServerUrl's message.
            if (this.m_serverIP == "")
            {
                bResult = this.GetServerUrl(out strErrMsg);
                if (!bResult)
                    return false;
            }

            GetManageService(out tempELLALIXService);
            // The whole DataSet, with both tables, is compressed into the byte buffer that is
            // sent. Any message from compression is overwritten by the upload call.
            buffer = CompressionDataSet(ds, out strErrMsg);

            try
            {
                // isProvince is passed through unchanged. The server's boolean result and message
                // become this method's result.
                bResult = tempELLALIXService.UploadFirstCensor(buffer,isProvince, out strErrMsg);
            }
            catch (Exception exp)
            {
               
                strErrMsg = "2.无法连接到远程服务器！" + exp.Message;
                return false;
            }
            finally
            {
                // The finally block runs on success and on failure alike, so the client and the
                // DataSet are released either way.
                tempELLALIXService.Dispose();
                tempELLALIXService = null;
                ds.Dispose();
                ds = null;
                buffer = null;
            }
            // A rejection by the server leaves the local status untouched.
            if (!bResult)
                return false;
            //保存本地的上报状态
            bResult = SaveFirstCensorUploadStatus(strID, out strErrMsg);
            if (!bResult)
            {
                strErrMsg = "项目上报成功！但在保存项目本地上报状态时报错：" + strErrMsg;
                return false;

            }
            return true;
        }

        //更新本地初步上报之后的状态
        public bool SaveFirstCensorUploadStatus(string strID,
            out string strErrMsg)
        {
            // Marks one tbFirstCensor row as reported by setting SHZTNUM to 1 and stamping
            // ReportDate. The single update runs inside a transaction that is rolled back on
            // error.
            strErrMsg = "";
            OleDbCommand odc = null;
            OleDbTransaction odt = null;
            string strTemp = "";
            //更改项目的状态为已经报送
            string strCmd = "UPDATE tbFirstCensor SET SHZTNUM=1,ReportDate=? WHERE Row_GUID = ?";

            if (!InitConnection(out strErrMsg))
            {
                // The message is prefixed as a post-upload failure because this method runs after
                // a successful upload.
                strErrMsg = "上报成功！保存上报状态的时候出错：" + strErrMsg;
                return false;
            }
            try
            {
                odc = new OleDbCommand();
                odc.Connection = conn;
                odt = conn.BeginTransaction();
                odc.Transaction = odt;
                // DateTime.Now.ToString() formats with the current culture, so the stored date
                // text depends on the machine's regional settings.
                strTemp = System.DateTime.Now.ToString();
                odc.CommandText = strCmd;
                odc.Parameters.AddWithValue("@ReportDate", strTemp);
                odc.Parameters.AddWithValue("@Row_GUID", strID ?? "");
                // The affected row count is not checked, so an ID that matches no row still
                // commits and returns true.
                odc.ExecuteNonQuery();
                
                odt.Commit();
                return true;
            }
            catch (Exception exp)
            {
                if (odt != null)
                    odt.Rollback();
                strErrMsg = exp.Message;
                return false;
            }
            finally
            {
                conn.Close();
                if (odt != null)
                    odt.Dispose();
                if (odc != null)
                    odc.Dispose();

            }
        }

       /// <summary>
       /// A true result only means the asynchronous request was started. The final outcome arrives
       /// later in the completion handler, which sets IsEnd and Result on the state object and
       /// reports progress through SetDUpdateText.
       /// </summary>
       public bool ReceiveFirstCensorInfo(string strProvinceNum,ELLALIXDownLoadDataState tempELLALIXDownLoadDataState)
        {
            DataSet dsTemp = null;
            QMIService.ELLALIXService tempELLALIXService = null;
            OleDbDataAdapter odda = null;
            string strErrMsg = "";

            //需要获取已经赋给项目编号的审查项目接收信息
            string strCmd1 = "select PrjCode from tbFirstCensor where SHZTNum <> 0";

            string strPrjCodes = "";
            if (!InitConnection(out strErrMsg))
            {
                tempELLALIXDownLoadDataState.SetDUpdateText(strErrMsg + "\r\n");
                return false;
            }
            tempELLALIXDownLoadDataState.SetDUpdateText("开始读取下载审查信息的报审项目数据......" + "\r\n");
            try
            {
                odda = new OleDbDataAdapter(strCmd1, conn);
                dsTemp = new DataSet();
                odda.Fill(dsTemp);

                // Builds a quoted, comma-separated code list. For codes A and B the loop yields
                // ",'A','B'", and Substring(1) below turns it into "'A','B'".
                foreach (DataRow dr in dsTemp.Tables[0].Rows)
                {
                    strPrjCodes += ",'" + dr["PrjCode"].ToString() + "'";      
                }
                if (strPrjCodes != "")
                    strPrjCodes = strPrjCodes.Substring(1);
                // With no reported projects, the method returns false without contacting the
                // server.
                if (strPrjCodes == "")
                {
                    tempELLALIXDownLoadDataState.SetDUpdateText("没有需要下载审查信息的报审项目数据！" + "\r\n");
                    return false;
                }
            }
            catch (Exception exp)
            {
                tempELLALIXDownLoadDataState.SetDUpdateText("读取需要下载审查信息的报审项目数据出错：" + exp.Message + "\r\n");
                return false;
            }
            finally
            {
                // The connection is closed before the network call. The temporary DataSet is
                // released because only the code string is needed from here on.
                conn.Close();
                if (dsTemp != null)
                    dsTemp.Dispose();
                if (odda !=null)
                    odda.Dispose();
                odda = null;
                dsTemp = null;
            }

            if (this.m_serverIP == "")
            {
                // GetServerUrl's message is written to the progress text whether or not the lookup
                // succeeded.
                bool bresult = GetServerUrl(out strErrMsg);
                tempELLALIXDownLoadDataState.SetDUpdateText(strErrMsg + "\r\n");
                if (!bresult)
                    return false;
            }

            GetManageService(out tempELLALIXService);
            tempELLALIXDownLoadDataState.SetDUpdateText("开始下载......" + "\r\n");
            // The state object records the server address used for this download.
            tempELLALIXDownLoadDataState.ServerIP = this.m_serverIP;

            //服务回调时，临时事件响应方法
            try
            {
                //允许服务回调
                tempELLALIXService.ReceiveFirstCensorInfoCompleted += new QMIService.ReceiveFirstCensorInfoCompletedEventHandler(tempELLALIXService_ReceiveFirstCensorInfoCompleted);
                // The state object is passed as userState, which is how the handler gets it back
                // from e.UserState.
                tempELLALIXService.ReceiveFirstCensorInfoAsync(strPrjCodes,tempELLALIXDownLoadDataState);
                return true;
            }
            catch (Exception)
            {
                // Only exceptions thrown while starting the call land here. The handler will not
                // run, so the client is disposed here instead.
                tempELLALIXService.Dispose();
                tempELLALIXService = null;

                tempELLALIXDownLoadDataState.SetDUpdateText("无法连接主管部门远程服务器！" + "\r\n");
                return false;
            }

        }

        /// <summary>
        /// Runs when the asynchronous download finishes, and first disposes the client that raised
        /// it. It has three outcomes: a transport error, a null Result that carries the server's
        /// strErrMsg, or received data. IsEnd is set to true in all three, but Result is assigned
        /// only in the data branch.
        /// </summary>
        private void tempELLALIXService_ReceiveFirstCensorInfoCompleted(object sender, ELLALIX.QMIService.ReceiveFirstCensorInfoCompletedEventArgs e)
        {
            QMIService.ELLALIXService tempELLALIXService = sender as QMIService.ELLALIXService;
            tempELLALIXService.Dispose();
            tempELLALIXService = null;
            ELLALIXDownLoadDataState tempELLALIXDownLoadDataState = e.UserState as ELLALIXDownLoadDataState;

            if (e.Error != null)
            {
                tempELLALIXDownLoadDataState.SetDUpdateText(e.Error.Message + "\r\n" + "下载失败！" + "\r\n");

                tempELLALIXDownLoadDataState.IsEnd = true;
            }
            else
            {
                if (e.Result == null)
                {
                    tempELLALIXDownLoadDataState.SetDUpdateText(e.strErrMsg + "\r\n" + "下载失败！" + "\r\n");
                    tempELLALIXDownLoadDataState.IsEnd = true;
                }
                else
                {
                    tempELLALIXDownLoadDataState.SetDUpdateText("已经成功将远程服务器上的审查信息接收到本地！" + "\r\n");

                    string strTempErrMsg = "";
                    //解压下载的文件

                    DataSet dsTemp = DecompressDataSet(e.Result, out strTempErrMsg);

                    //更新接收到的项目信息到本地库中
                    bool bresult = UpdateReceiveFirstCensorInfo(dsTemp, tempELLALIXDownLoadDataState);
                    dsTemp.Dispose();
                    tempELLALIXDownLoadDataState.SetDUpdateText("项目审查信息下载结束！" + "\r\n");
                    tempELLALIXDownLoadDataState.IsEnd = true;
                    // Result carries the outcome of the local save, which is set after IsEnd.
                    tempELLALIXDownLoadDataState.Result = bresult;

                }
            }

        }
        /// <summary>
        /// 把下载的项目信息更新到本系统库中
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="tempELLALIXDownLoadDataState"></param>
        /// <returns></returns>
        public bool UpdateReceiveFirstCensorInfo(DataSet ds, ELLALIXDownLoadDataState tempELLALIXDownLoadDataState)
        {
            tempELLALIXDownLoadDataState.SetDUpdateText("开始保存已经接收到的审查信息......\r\n");
            string strErrMsg = "";
            OleDbTransaction odt = null;
            OleDbDataAdapter odda = null;
            OleDbCommand odc = null;
            DataSet dstemp = null;

            // The condition 1<>1 returns no rows, only the column schema. These six columns decide
            // which fields are copied from each downloaded row.
            string strCmd = "select SHZTNum ,SHYJ ,SHDate,FCDepartName,FCFileNum,PrjCode "
                + " from tbFirstCensor where 1<>1";
            // Although the placeholders are named, OLE DB binds them by position. PrjCode is the
            // last selected column, so its parameter is added last and lines up with the WHERE
            // placeholder after all the SET placeholders.
            string strUpdateCmd = "update tbFirstCensor set {0} where PrjCode =@PrjCode";
            
            string strSetValues = "";

            if (!InitConnection(out strErrMsg))
            {
                tempELLALIXDownLoadDataState.SetDUpdateText(strErrMsg + "\r\n");
                return false;
            }
            try
            {
                odda = new OleDbDataAdapter(strCmd, conn);
                dstemp = new DataSet();
                odda.Fill(dstemp, "tbFirstCensor1");
                

                odc = new OleDbCommand();
                odc.Connection = conn;
                // Each downloaded row gets its own transaction, so a failing row is rolled back
                // alone and the loop moves on to the next one.
                foreach (DataRow dr in ds.Tables["tbFirstCensor"].Rows)
                {
                    strSetValues = "";
                    // The downloaded table is expected to have a PrjName column, which is used
                    // only in the progress messages.
                    tempELLALIXDownLoadDataState.SetDUpdateText(string.Format("开始保存项目：{0} 审查信息......" + "\r\n", dr["PrjName"]));
                    try
                    {
                        odt = conn.BeginTransaction();
                        odc.Transaction = odt;
                       

                        // The command object is shared across rows, so the previous row's
                        // parameters are removed first.
                        odc.Parameters.Clear();

                        foreach (DataColumn dc in dstemp.Tables["tbFirstCensor1"].Columns)
                        {
                            // Columns missing from the downloaded table are skipped for both the
                            // parameter list and the SET list, so the local values for those
                            // columns stay unchanged.
                            if (!ds.Tables["tbFirstCensor"].Columns.Contains(dc.ColumnName))
                                continue;
                            odc.Parameters.AddWithValue("@"+dc.ColumnName.ToUpper(), dr[dc.ColumnName]);
                            // DateTime columns get the Date OLE DB type explicitly.
                            if (dc.DataType == typeof(DateTime))
                                odc.Parameters["@" + dc.ColumnName.ToUpper()].OleDbType = OleDbType.Date;
                            
                            // PrjCode gets a parameter, for the WHERE clause, but is kept out of
                            // the SET list.
                            if (string.Compare(dc.ColumnName, "PRJCODE", true) == 0)
                                continue;
                            // For example, SHZTNum and SHYJ give
                            // ",[SHZTNUM]=@SHZTNUM,[SHYJ]=@SHYJ", and the leading comma is removed
                            // below.
                            strSetValues += string.Format(",[{0}]=@{0}",dc.ColumnName.ToUpper());
                        }
                        if (strSetValues != "")
                            strSetValues = strSetValues.Substring(1);
                        odc.CommandText = string.Format(strUpdateCmd, strSetValues);
                        odc.ExecuteNonQuery();
                        odt.Commit();
                        tempELLALIXDownLoadDataState.SetDUpdateText(string.Format("保存项目：{0} 审查信息成功！" + "\r\n", dr["PrjName"]));
                    }
                    catch (Exception exp)
                    {
                        if (odt != null)
                            odt.Rollback();
                        tempELLALIXDownLoadDataState.SetDUpdateText(string.Format( "保存项目：{0} 审查信息失败！\r\n原因：{1}" + "\r\n",dr["PrjName"], exp.Message));
                    }
                    finally
                    {
                        if (odt != null)
                            odt.Dispose();
                        odt = null;
                    }

                }
                // The check runs after the loop. The return value only tells whether any rows were
                // received, and failures on single rows are reported only through the progress
                // text.
                if (ds.Tables["tbFirstCensor"].Rows.Count <= 0)
                {
                    tempELLALIXDownLoadDataState.SetDUpdateText("远程服务器上没有可下载的审查信息！" + "\r\n");

                    return false;
                }
                return true;
            }
            catch (Exception exp)
            {
                tempELLALIXDownLoadDataState.SetDUpdateText("保存已下载的项目到本系统中时报错：" + exp.Message + " \r\n");
                return false;
            }
            finally
            {
                
                conn.Close();
                if (dstemp != null)
                    dstemp.Dispose();
                if (odt != null)
                    odt.Dispose();
                if (odda != null)
                    odda.Dispose();
                if (odc != null)
                    odc.Dispose();
                odc = null;
                odt = null;
                odda = null;
                dstemp = null;
            }

        }
       /// <summary>
       /// 读出已有的项目信息字典
       /// </summary>
       /// <param name="strFilter"></param>
       /// <param name="strErrMsg"></param>
       /// <returns></returns>
      public DataSet ReadSelectProjectDicDataSet(string strFilter, out string strErrMsg)
       {
           // strFilter is inserted verbatim after "where (1=1)", so a non-empty filter must begin
           // with a connector such as " and ...". An empty filter returns every project.
           strErrMsg = "";
           DataSet ds = null;
           OleDbDataAdapter odda = null;

           // The left joins keep project rows that have no matching state, type or city entry, and
           // those rows get null names.
           string strCmd = @"select tbCensorPrjInfo.*,tbCensorTypeDic.CensorTypeName, tbCensorStateDic.CensorStateName,tbCityDic.CityName 
from (((tbCensorPrjInfo 
left join tbCensorStateDic 
  on tbCensorStateDic.CensorStateNum = tbCensorPrjInfo.CensorStateNum) 
 left join tbCensorTypeDic 
   on tbCensorTypeDic.CensorTypeNum   = tbCensorPrjInfo.CensorTypeNum)  
  left join tbCityDic         
    on tbCityDic.CityNum               = tbCensorPrjInfo.CityNum) 
     where (1=1) {0} order by PrjNum desc";

           if (!InitConnection(out strErrMsg))
           {
               return null;
           }
           try
            {
                odda = new OleDbDataAdapter(string.Format(strCmd,strFilter), conn);
                ds = new DataSet();

                // The result table is named tbCorpBasicInfo, and callers look it up by that name.
                odda.Fill(ds,"tbCorpBasicInfo");
                return ds;
            }
            catch (Exception exp)
            {
                strErrMsg = exp.Message;
                return null;
            }
            finally
            {
                conn.Close();
                if (ds !=null)
                    ds.Dispose();
                if (odda != null)
                    odda.Dispose();
                odda = null;
                ds = null;
            }
       }

      /// <summary>
      /// 删除报审项目信息
      /// </summary>
      /// <param name="strID"></param>
      /// <param name="strErrMsg"></param>
      /// <returns></returns>
      public bool DeleteFirstCensor(string strID, out string strErrMsg)
      {
          // Deletes one tbFirstCensor row by Row_GUID inside a transaction. An ID that matches no
          // row still returns true.
          strErrMsg = "";
          OleDbTransaction odt;
          OleDbCommand odc;
          string strCmd;
          if (!InitConnection(out strErrMsg))
          {
              return false;
          }
          odt = null;
          odc = null;
          strCmd = "delete from tbFirstCensor "
                + " where Row_GUID=?";
          try
          {
              odt = conn.BeginTransaction();
              odc = new OleDbCommand(strCmd, conn);
              odc.Parameters.AddWithValue("@Row_GUID", strID ?? "");
              odc.Transaction = odt;
              odc.ExecuteNonQuery();
              odt.Commit();
              return true;
          }
          catch (Exception exp)
          {
              if (odt != null)
                  odt.Rollback();
              strErrMsg = exp.Message;
              return false;
          }
          finally
          {
              conn.Close();
              if (odt != null)
                  odt.Dispose();
              if (odc != null)
                  odc.Dispose();
              odc = null;
              odt = null;
          }
      }

      /// <summary>
      /// 读出要打印的报审项目数据
      /// </summary>
      /// <param name="strRow_GUID"></param>
      /// <param name="strErrMsg"></param>
      /// <returns></returns>
      public DataSet GetFirstCensorPrintDataSet(string strRow_GUID,
          out string strErrMsg)
      {
          // Returns the single project row joined with the display names of its TZLY, XMLB, XMXZ
          // and SHZT codes, or null with a message when nothing matches.
          strErrMsg = "";
          DataSet ds = null;
          OleDbDataAdapter odda = null;

          string strCmd = @"select tbFirstCensor.*,tbTZLYDic.TZLYName, tbXMLBDic.XMLBName,tbXMXZDic.XMXZName,tbSHZTDic.SHZTName 
from ((((tbFirstCensor 
left join tbTZLYDic 
  on tbTZLYDic.TZLYNum = tbFirstCensor.TZLYNum) 
 left join tbXMLBDic 
   on tbXMLBDic.XMLBNum   = tbFirstCensor.XMLBNum)  
  left join tbXMXZDic 
    on tbXMXZDic.XMXZNum   = tbFirstCensor.XMXZNum) 
 left join tbSHZTDic 
   on tbSHZTDic.SHZTNum   = tbFirstCensor.SHZTNum) 
     where Row_GUID= ?";


          if (!InitConnection(out strErrMsg))
          {
              return null;
          }
          try
          {
              odda = new OleDbDataAdapter(strCmd, conn);
              odda.SelectCommand.Parameters.AddWithValue("@Row_GUID", strRow_GUID ?? "");
              ds = new DataSet();

              odda.Fill(ds, "tbFirstCensor");

              #region 判断一般信息是否为空
              // With no matching row, ds is disposed and set to null here, so the finally block
              // has nothing left to dispose.
              if (ds.Tables["tbFirstCensor"].Rows.Count <= 0)
              {
                  ds.Dispose();
                  ds = null;
                  strErrMsg = "初步设计信息为空！";
                  return null;
              }
              #endregion
              return ds;
          }
          catch (Exception exp)
          {
              strErrMsg = exp.Message;
              return null;
          }
          finally
          {
              conn.Close();
              if (ds != null)
              {
                  ds.Dispose();
              }
              if (odda != null)
                  odda.Dispose();
              odda = null;
              ds = null;

          }
      }


      /// <summary>
      /// 删除省市设计单位信息
      /// </summary>
      /// <param name="strID"></param>
      /// <param name="strRecStateNum"></param>
      /// <param name="strErrMsg"></param>
      /// <returns></returns>
      public bool DeleteDesignCorpHeadInfo(string strID,string strRecStateNum,out string strErrMsg)
      {
          // A record whose RecStateNum is "001" is physically deleted. Any other value, including
          // null, keeps the row and sets RecStateNum to '101'. This runs without a transaction.
          strErrMsg = "";
          OleDbCommand odc;
          string strCmd;

          if (!InitConnection(out strErrMsg))
          {
              return false;
          }
          odc = null;
          strCmd = "delete from tbDesignCorpHead where PrjUserNum=?";
          if (strRecStateNum != "001")
              strCmd = "update tbDesignCorpHead set RecStateNum='101' where PrjUserNum=?;";
          try
          {
              odc = new OleDbCommand(strCmd, conn);
              odc.Parameters.AddWithValue("@PrjUserNum", strID ?? "");
              odc.ExecuteNonQuery();
              return true;
          }
          catch (Exception exp)
          {
              strErrMsg = exp.Message;
              return false;
          }
          finally
          {
              conn.Close();
              if (odc != null)
                  odc.Dispose();
              odc = null;
          }
      }

      /// <summary>
      /// 保存省市设计单位信息
      /// </summary>
      /// <param name="dr"></param>
      /// <param name="strErrMsg"></param>
      /// <returns></returns>
      public bool SaveDesignCorpHeadInfo(DataRow dr, out string strErrMsg)
      {
          strErrMsg = "";

          OleDbTransaction odt;
          OleDbDataAdapter odda;
          object objTemp;
          DataTable dt;
          string strcmd;
          string strField, strValue;

          if (!InitConnection(out strErrMsg))
          {
              return false;
          }

          odt = null;
          odda = null;
          objTemp = null;
          dt = null;

          strcmd = "INSERT INTO tbDesignCorpHead({0}) values({1})";

          strField = "";
          strValue = "";
          try
          {
              // Only the columns of dt are used below, to build the INSERT field list and the
              // parameter list.
              odda = new OleDbDataAdapter("select * from tbDesignCorpHead where PrjUserNum<-1000000", conn);
              dt = new DataTable();
              odda.Fill(dt);
              // Both lists follow dt.Columns order, which keeps fields and positional parameters
              // aligned. For columns PrjUserNum, Name and Memo the result is
              // "PRJUSERNUM,NAME,[MEMO]" and "@PRJUSERNUM,@NAME,@MEMO".
              foreach (DataColumn dc in dt.Columns)
              {
                  if (dc.ColumnName.ToUpper() == "MEMO")
                      strField += ",[MEMO]";
                  else
                      strField += "," + dc.ColumnName.ToUpper();

                  strValue += ",@" + dc.ColumnName.ToUpper();
              }
              // Substring(1) removes the leading comma. The table must have at least one column
              // for this call to work.
              strField = strField.Substring(1);
              strValue = strValue.Substring(1);

              strcmd = string.Format(strcmd, strField, strValue);
              odt = conn.BeginTransaction();
              // The adapter's select command is reused as a general command for the delete, the
              // max lookup and the insert, all inside this one transaction.
              odda.SelectCommand.Transaction = odt;

              // A Modified row is saved by deleting the stored record and inserting it again with
              // the same PrjUserNum. Any other row state gets a new key.
              if (dr.RowState == DataRowState.Modified)
              {
                  odda.SelectCommand.CommandText = "delete from tbDesignCorpHead where PrjUserNum=?";
                  odda.SelectCommand.Parameters.AddWithValue("@PrjUserNum", dr["PrjUserNum"].ToString());
                  odda.SelectCommand.ExecuteNonQuery();
                  odda.SelectCommand.Parameters.Clear();
              }
              else
              {
                  // The new key is the current maximum plus one. With a maximum of 7 the row gets
                  // 8, and with an empty table it gets 1. The key is written back into the
                  // caller's DataRow.
                  odda.SelectCommand.CommandText = "select max(PrjUserNum) from tbDesignCorpHead";
                  objTemp = odda.SelectCommand.ExecuteScalar();
                  if (objTemp != null && objTemp != DBNull.Value)
                      dr["PrjUserNum"] = (int)objTemp + 1;
                  else
                      dr["PrjUserNum"] = 1;
              }

              odda.SelectCommand.CommandText = strcmd;
              foreach (DataColumn dc in dt.Columns)
              {
                  // String columns are passed as they are. Other columns whose value prints as
                  // empty text, such as DBNull, are sent as DBNull.
                  if (dc.DataType == typeof(string))
                      odda.SelectCommand.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), dr[dc.ColumnName.ToUpper()]);
                  else if (dr[dc.ColumnName.ToUpper()].ToString() == "")
                      odda.SelectCommand.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), DBNull.Value);
                  else
                      odda.SelectCommand.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), dr[dc.ColumnName.ToUpper()]);
              }

              odda.SelectCommand.ExecuteNonQuery();
              odt.Commit();
              return true;
          }
          catch (Exception exp)
          {
              if (odt != null)
                  odt.Rollback();
              strErrMsg = exp.Message;
              return false;
          }
          finally
          {
              conn.Close();
              if (odt != null)
                  odt.Dispose();
              if (odda != null)
                  odda.Dispose();
              odda = null;
              odt = null;
          }
      }




      /// <summary>
      /// 取数据更新类型字典及表清单
      /// </summary>
      /// <param name="strErrMsg"></param>
      /// <returns></returns>
      public DataSet ReadDataUpdateDicInfo(out string strErrMsg)
      {
          // Each Fill(ds) without a table name fills the default table name, so the first table is
          // renamed before the second Fill. The second query then creates a new table at index 1
          // instead of merging into the first.
          strErrMsg = "";
          DataSet ds = null;
          OleDbDataAdapter odda = null;
          string strCmd = "select * from tbDataUpdateTypeDic";
          string strCmd2 = "select * from tbDataUpdateTableList order by UpdateTypeNum,TableListNum";

          if (!InitConnection(out strErrMsg))
          {
              return null;
          }
          try
          {
              odda = new OleDbDataAdapter(strCmd, conn);
              ds = new DataSet();
              odda.Fill(ds);
              ds.Tables[0].TableName = "tbDataUpdateTypeDic";
              odda.SelectCommand.CommandText = strCmd2;
              odda.Fill(ds);
              ds.Tables[1].TableName = "tbDataUpdateTableList";

              return ds;
          }
          catch (Exception exp)
          {
              strErrMsg = exp.Message;
              return null;
          }
          finally
          {
              conn.Close();
              if (ds != null)
                  ds.Dispose();
              if (odda != null)
                  odda.Dispose();

              odda = null;
              ds = null;
          }
      }
 
      /// <summary>
      /// 读取系统字典信息
      /// </summary>
      /// <param name="strSQL"></param>
      /// <param name="strErrMsg"></param>
      /// <returns></returns>
      public DataTable GetSystemDictionaryDataTable(string strSQL, out string strErrMsg)
      {
          // strSQL is executed exactly as given, and any error comes back as a null table plus the
          // message.
          strErrMsg = "";
          DataTable dt = null;
          OleDbDataAdapter odda = null;

          if (!InitConnection(out strErrMsg))
          {
              return null;
          }
          try
          {
              odda = new OleDbDataAdapter(strSQL, conn);
              dt = new DataTable();

              odda.Fill(dt);

              return dt;
          }
          catch (Exception exp)
          {
              strErrMsg = exp.Message;
              return null;
          }
          finally
          {
              conn.Close();
              if (dt != null)
                  dt.Dispose();
              if (odda != null)
                  odda.Dispose();

              odda = null;
              dt = null;
          }
      }

      /// <summary>
      /// 保存审查专业字典信息
      /// </summary>
      /// <param name="dt"></param>
      /// <param name="strErrMsg"></param>
      /// <returns></returns>
      public bool SaveCensorSpecialtyInfo(DataTable dt, out string strErrMsg)
      {
          // All inserts, updates and deletes for the table's changed rows run in one transaction,
          // and rows in the Unchanged state are skipped. Row states are not reset here.
          strErrMsg = "";
          OleDbTransaction odt;
          OleDbCommand odc;
          string strCmd1, strCmd2, strCmd3;
          if (!InitConnection(out strErrMsg))
          {
              return false;
          }

          odt = null;
          odc = null;
          // New rows are inserted with serverspenum set to null and isdeleted set to 0.
          strCmd1 = "INSERT INTO TBCENSORSPECIALTYDIC(spenum,spename,serverspenum,isdeleted) values(?,?,null,0)";//新增
          strCmd2 = "UPDATE TBCENSORSPECIALTYDIC SET spenum=?,spename=? where spenum=?";//修改
          strCmd3 = "delete from TBCENSORSPECIALTYDIC where spenum=?";//删除
          try
          {
              odt = conn.BeginTransaction();
              odc = new OleDbCommand();
              odc.Connection = conn;
              odc.Transaction = odt;



              foreach (DataRow dr in dt.Rows)
              {
                  odc.Parameters.Clear();
                  if (dr.RowState == DataRowState.Added)
                  {
                      odc.CommandText = strCmd1;
                      odc.Parameters.AddWithValue("@spenum", dr["spenum"]);
                      odc.Parameters.AddWithValue("@spename", dr["spename"]);
                  }
                  else if (dr.RowState == DataRowState.Modified)
                  {
                      odc.CommandText = strCmd2;
                      odc.Parameters.AddWithValue("@spenum", dr["spenum"]);
                      odc.Parameters.AddWithValue("@spename", dr["spename"]);
                      // The update finds the record by its original spenum, so a row whose key was
                      // edited can still be matched.
                      odc.Parameters.AddWithValue("@oldspenum", dr["spenum", DataRowVersion.Original]);
                  }
                  else if (dr.RowState == DataRowState.Deleted)
                  {
                      odc.CommandText = strCmd3;
                      // A deleted row only exposes its original values, so the key is read from
                      // the Original version.
                      odc.Parameters.AddWithValue("@oldspenum", dr["spenum", DataRowVersion.Original]);
                  }
                  else
                      continue;

                  odc.ExecuteNonQuery();
              }
              odt.Commit();
              return true;
          }
          catch (Exception exp)
          {
              if (odt != null)
                  odt.Dispose();
              strErrMsg = exp.Message;
              return false;
          }
          finally
          {
              conn.Close();
              if (odt != null)
                  odt.Dispose();
              if (odc != null)
                  odc.Dispose();
              odc = null;
              odt = null;
          }
      }


      /// <summary>
      /// 获取项目勘察报告类别信息字典
      /// </summary>
      /// <param name="strErrMsg">返回空语句</param>
      /// <returns></returns>
      public DataTable GetPrjDocDataTable(string strFilter, out string strErrMsg)
      {
          strErrMsg = "";
          DataTable dt = null;
          OleDbDataAdapter odda = null;
          string strCmd = @"select TBPRJDOCDIC.*,tbCensorTypeDic.CensorTypeName,tbprjdocTypeDic.prjdocTypeName,tbCensorTypeDic.CensorTypeNum from (TBPRJDOCDIC TBPRJDOCDIC 
  left join tbprjdocTypeDic on tbprjdocTypeDic.prjdocTypeNum=TBPRJDOCDIC.prjdocTypeNum)
  left join tbCensorTypeDic on tbCensorTypeDic.CensorTypeNum=tbprjdocTypeDic.CensorTypeNum
  where (1=1) {0} order by TBPRJDOCDIC.DocNum";
          // The filter is inserted as text after "where (1=1)", the same way as in
          // ReadSelectProjectDicDataSet.
          strCmd = string.Format(strCmd, strFilter);
          if (!InitConnection(out strErrMsg))
          {
              return null;
          }
          try
          {
              odda = new OleDbDataAdapter(strCmd, conn);
              dt = new DataTable();

              odda.Fill(dt);

              #region
              // Adds a 1-based row number column. Rows 0, 1 and 2 get 1, 2 and 3, in the DocNum
              // order of the query.
              dt.Columns.Add("nIndex", typeof(int));
              for (int nIndex = 0; nIndex < dt.Rows.Count; nIndex++)
              {
                  dt.Rows[nIndex]["nIndex"] = nIndex + 1;
              }
              #endregion

              return dt;
          }
          catch (Exception exp)
          {
              strErrMsg = exp.Message;
              return null;
          }
          finally
          {
              conn.Close();
              if (dt != null)
                  dt.Dispose();
              if (odda != null)
                  odda.Dispose();

              odda = null;
              dt = null;
          }
      }

      /// <summary>
      /// 取项目勘察报告类别字典信息
      /// </summary>
      /// <returns></returns>
      public DataSet GetPrjDocDicDataTable(out string strErrMsg)
      {
          // Reads three lookup tables into one DataSet. Each table is renamed right after its Fill
          // so that the next Fill creates a new table at the next index.
          strErrMsg = "";
          DataSet ds = null;
          OleDbDataAdapter odda = null;
          string strCmd = "select * from tbprjdocTypeDic";
          string strCmd2 = "select * from tbCensorTypeDic";
          string strCmd3 = "select PRJDOCSUBTYPENAME,PRJDOCTYPENUM from TBPRJDOCDIC order by PRJDOCTYPENUM";

          if (!InitConnection(out strErrMsg))
          {
              
              return null;
          }
          try
          {
              odda = new OleDbDataAdapter(strCmd, conn);
              ds = new DataSet();
              odda.Fill(ds);
              ds.Tables[0].TableName = "tbprjdocTypeDic";
              odda.SelectCommand.CommandText = strCmd2;
              odda.Fill(ds);
              ds.Tables[1].TableName = "tbCensorTypeDic";
              odda.SelectCommand.CommandText = strCmd3;
              odda.Fill(ds);
              ds.Tables[2].TableName = "TBPRJDOCDIC";
              return ds;
          }
          catch (Exception exp)
          {
              strErrMsg = exp.Message;
              return null;
          }
          finally
          {
              conn.Close();
              if (ds != null)
                  ds.Dispose();
              if (odda != null)
                  odda.Dispose();

              odda = null;
              ds = null;
          }
      }

    }
}

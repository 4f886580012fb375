/*
 * Copies data received from a remote service into a local OleDb database through two methods of
 * the shared MainLogic partial class. UpdateReceiveCenSorProjectInfo takes a received DataSet of
 * review projects with their sub-projects, design staff and attached documents. It matches each
 * row to local rows by its server-side number and writes each project in its own transaction,
 * reporting progress through the passed state object. DownloadLocalInfoInfoDataSet lists the
 * public document numbers already stored for a province, asks the remote service for policy file
 * data, decompresses it and inserts only rows not already held. Both methods work on the shared
 * conn field: each calls InitConnection before using it and closes it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Windows.Forms;
using ELLALIX;
using System.Net.Mail;

namespace ELLALIX.OperationLogic
{
    public partial class MainLogic
    {
        /// <summary>
        /// 跟新已经接收的审查数据集中的项目信息
        /// </summary>
        public bool UpdateReceiveCenSorProjectInfo(DataSet ds,ELLALIXDownLoadDataState tempELLALIXDownLoadDataState)
        {
            // Returns true only when the setup steps succeed and the received tbCensorPrjInfo
            // table has at least one row. A project whose own transaction fails is logged and
            // skipped, and does not change the return value. ds must hold the four tables named
            // below, and each must carry the server-side number columns used in the Select
            // filters.
            tempELLALIXDownLoadDataState.SetDUpdateText("开始保存已经接收到的审查信息......\r\n");

            string strErrMsg = "";
            OleDbTransaction tr = null;
            OleDbDataAdapter dataAdapter = null;
            OleDbCommand cmd = null;
            DataSet dsLocal = null;

            // dr holds matches found in ds or in the local key tables; drLocal holds the local
            // match for a single child row.
            DataRow[] dr = null;
            DataRow[] drLocal = null;
            Object objRes = null;

            // These four queries load every local row's local key, server-side key and
            // recstatenum. Received rows can then be matched to local keys in memory with
            // DataTable.Select instead of one query per row.
            string strSql1 = "select PrjNum      ,ServerPrjNum    ,recstatenum     from tbCensorPrjInfo";
            string strSql2 = "select SubPrjNum  ,ServerSubPrjNum ,recstatenum     from tbCensorSubPrjInfo";
            string strSql3 = "select PrjUserNum ,ServerPrjUserNum,recstatenum     from tbPrjDesignEconUserInfo";
            string strSql4 = "select DocNum     ,ServerDocNum    ,recstatenum     from tbCensorPrjDocInfoDetail";



            // These queries are used only for their column sets. The column and parameter lists
            // below are built from these local schemas, filtered by what ds contains, so a
            // received column that the local table lacks is never written.
            string strSql01 = "select *       from tbCensorPrjInfo          where PrjNum       = -1000";
            string strSql02 = "select *       from tbCensorSubPrjInfo       where SubPrjNum    = -1000";
            string strSql03 = "select *       from tbPrjDesignEconUserInfo  where PrjUserNum   = -1000";
            string strSql04 = "select *       from tbCensorPrjDocInfoDetail where DocNum       = -1000";

            // The {0} and {1} placeholders are filled once, before the row loop, with the column
            // and parameter lists derived from the schemas.
            string strSql_Insert1 = "insert into tbCensorPrjInfo ({0})         values({1})";
            string strSql_Insert2 = "insert into tbCensorSubPrjInfo({0})       values({1})";
            string strSql_Insert3 = "insert into tbPrjDesignEconUserInfo({0})  values({1})";
            string strSql_Insert4 = "insert into tbCensorPrjDocInfoDetail({0}) values({1})";

            // Each update has its key in the WHERE clause, after every SET placeholder. OleDb
            // binds parameters by position, not by name, so the key parameter must be the last one
            // added when these statements run.
            string strSql_Update1 = "update tbCensorPrjInfo         set  {0} where PrjNum    =@PRJNUM";
            string strSql_Update2 = "update tbCensorSubPrjInfo      set  {0} where SubPrjNum =@SUBPRJNUM";
            string strSql_Update3 = "update tbPrjDesignEconUserInfo set  {0} where PrjUserNum=@PRJUSERNUM";
            string strSql_Update4 = "update tbCensorPrjDocInfoDetail set {0} where DocNum    =@DOCNUM";

            // Scratch strings reused for each of the four tables and reset to empty after each
            // table's statements are formatted.
            string strColumns_Insert = "";
            string strValues_Insert = "";
            string strColumns_Update = "";


            //已经存在审查相关信息，需要做更新操作
            string strPrjNum = "";
            string strSubPrjNum = "";
            string strPrjUserNum = "";
            string strDocNum = "";
            // blNew records whether the current command is an insert (true) or an update (false).
            // It decides whether the key is bound in column order or appended at the end.
            bool blNew = true;
            // On a connection failure the message is reported and nothing is read or written.
            if (!InitConnection(out strErrMsg))
            {
                tempELLALIXDownLoadDataState.SetDUpdateText(strErrMsg + "\r\n");
                return false;
            }
            try
            {
                dataAdapter = new OleDbDataAdapter(strSql1, conn);
                dsLocal = new DataSet();


                // The tables whose names end in 1 hold the matching keys; the unsuffixed tables
                // hold only schemas. All eight fills reuse one adapter by swapping its command
                // text.
                dataAdapter.Fill(dsLocal,"tbCensorPrjInfo1");

                dataAdapter.SelectCommand.CommandText = strSql2;
                dataAdapter.Fill(dsLocal, "tbCensorSubPrjInfo1");

                dataAdapter.SelectCommand.CommandText = strSql3;
                dataAdapter.Fill(dsLocal, "tbPrjDesignEconUserInfo1");

                dataAdapter.SelectCommand.CommandText = strSql4;
                dataAdapter.Fill(dsLocal, "tbCensorPrjDocInfoDetail1");

                dataAdapter.SelectCommand.CommandText = strSql01;
                dataAdapter.Fill(dsLocal, "tbCensorPrjInfo");
                dataAdapter.SelectCommand.CommandText = strSql02;
                dataAdapter.Fill(dsLocal, "tbCensorSubPrjInfo");
                dataAdapter.SelectCommand.CommandText = strSql03;
                dataAdapter.Fill(dsLocal, "tbPrjDesignEconUserInfo");
                dataAdapter.SelectCommand.CommandText = strSql04;
                dataAdapter.Fill(dsLocal, "tbCensorPrjDocInfoDetail");

                // Builds the project insert from local columns that also appear in ds, plus
                // PRJNUM, which is always included because its value is generated or looked up
                // here. For local columns PrjNum, PrjName and Memo, with ds holding only PrjName,
                // the insert becomes ([PRJNUM],[PRJNAME]) values(@PRJNUM,@PRJNAME).
                foreach (DataColumn aDataColumn in dsLocal.Tables["tbCensorPrjInfo"].Columns)
                {
                    if (!ds.Tables["tbCensorPrjInfo"].Columns.Contains(aDataColumn.ColumnName) && aDataColumn.ColumnName.ToUpper() != "PRJNUM")
                        continue;
                    strColumns_Insert = strColumns_Insert + ",[" + aDataColumn.ColumnName.ToUpper() + "]";
                    strValues_Insert = strValues_Insert + ",@" + aDataColumn.ColumnName.ToUpper();
                    // The key column is left out of the SET list, so an update never changes the
                    // key.
                    if (string.Compare(aDataColumn.ColumnName, "PRJNUM", true) == 0)
                        continue;
                    strColumns_Update = strColumns_Update + string.Format(",[{0}]=@{0}", aDataColumn.ColumnName.ToUpper());
                }
                // Each list starts with a comma; dropping the first character removes it, and an
                // empty list stays empty.
                if (strColumns_Insert != "")
                    strColumns_Insert = strColumns_Insert.Substring(1);
                if (strValues_Insert != "")
                    strValues_Insert = strValues_Insert.Substring(1);
                if (strColumns_Update != "")
                    strColumns_Update = strColumns_Update.Substring(1);

                strSql_Insert1 = string.Format(strSql_Insert1, strColumns_Insert,strValues_Insert);


                strSql_Update1 = string.Format(strSql_Update1, strColumns_Update);


                strColumns_Insert = "";
                strValues_Insert = "";
                strColumns_Update = "";

                // For sub-projects, PRJNUM is forced in because it takes the parent's local key,
                // and SUBPRJNUM is forced in because the local key is generated. Only the MEMO
                // column is wrapped in brackets, in both the insert and the SET list.
                foreach (DataColumn aDataColumn in dsLocal.Tables["tbCensorSubPrjInfo"].Columns)
                {
                    if (!ds.Tables["tbCensorSubPrjInfo"].Columns.Contains(aDataColumn.ColumnName) && aDataColumn.ColumnName.ToUpper() != "PRJNUM" &&
                        aDataColumn.ColumnName.ToUpper() != "SUBPRJNUM")
                        continue;

                    if (aDataColumn.ColumnName.ToUpper() == "MEMO")
                        strColumns_Insert = strColumns_Insert + ",[MEMO]";
                    else
                        strColumns_Insert = strColumns_Insert + "," + aDataColumn.ColumnName.ToUpper();

                    strValues_Insert = strValues_Insert + ",@" + aDataColumn.ColumnName.ToUpper();

                    // SUBPRJNUM joins the insert lists but not the SET list, which therefore still
                    // holds PRJNUM and the received columns in local column order.
                    if (string.Compare(aDataColumn.ColumnName, "SUBPRJNUM", true) == 0)
                        continue;

                    if (aDataColumn.ColumnName.ToUpper() == "MEMO")
                        strColumns_Update = strColumns_Update + string.Format(",[{0}]=@{0}", aDataColumn.ColumnName.ToUpper());
                    else
                        strColumns_Update = strColumns_Update + string.Format(",{0}=@{0}", aDataColumn.ColumnName.ToUpper());
                }
                if (strColumns_Insert != "")
                    strColumns_Insert = strColumns_Insert.Substring(1);
                if (strValues_Insert != "")
                    strValues_Insert = strValues_Insert.Substring(1);
                if (strColumns_Update != "")
                    strColumns_Update = strColumns_Update.Substring(1);

                strSql_Insert2 = string.Format(strSql_Insert2, strColumns_Insert, strValues_Insert);

                strSql_Update2 = string.Format(strSql_Update2, strColumns_Update);


                strColumns_Insert = "";
                strValues_Insert = "";
                strColumns_Update = "";

                // The design staff table follows the same rule, with PRJUSERNUM as its generated
                // key and no bracketed column.
                foreach (DataColumn aDataColumn in dsLocal.Tables["tbPrjDesignEconUserInfo"].Columns)
                {
                    if (!ds.Tables["tbPrjDesignEconUserInfo"].Columns.Contains(aDataColumn.ColumnName) && aDataColumn.ColumnName.ToUpper() != "PRJNUM" &&
                       aDataColumn.ColumnName.ToUpper() != "PRJUSERNUM")
                        continue;

                    strColumns_Insert = strColumns_Insert + "," + aDataColumn.ColumnName.ToUpper();

                    strValues_Insert = strValues_Insert + ",@" + aDataColumn.ColumnName.ToUpper();

                    if (string.Compare(aDataColumn.ColumnName, "PRJUSERNUM", true) == 0)
                        continue;

                    strColumns_Update = strColumns_Update + string.Format(",{0}=@{0}", aDataColumn.ColumnName.ToUpper());
                }
                if (strColumns_Insert != "")
                    strColumns_Insert = strColumns_Insert.Substring(1);
                if (strValues_Insert != "")
                    strValues_Insert = strValues_Insert.Substring(1);
                if (strColumns_Update != "")
                    strColumns_Update = strColumns_Update.Substring(1);

                strSql_Insert3 = string.Format(strSql_Insert3, strColumns_Insert, strValues_Insert);

                strSql_Update3 = string.Format(strSql_Update3, strColumns_Update);

                strColumns_Insert = "";
                strValues_Insert = "";
                strColumns_Update = "";

                // The document table does the same, with DOCNUM as its generated key.
                foreach (DataColumn aDataColumn in dsLocal.Tables["tbCensorPrjDocInfoDetail"].Columns)
                {
                    if (!ds.Tables["tbCensorPrjDocInfoDetail"].Columns.Contains(aDataColumn.ColumnName) && aDataColumn.ColumnName.ToUpper() != "PRJNUM" &&
                       aDataColumn.ColumnName.ToUpper() != "DOCNUM")
                        continue;

                    strColumns_Insert = strColumns_Insert + "," + aDataColumn.ColumnName.ToUpper();

                    strValues_Insert = strValues_Insert + ",@" + aDataColumn.ColumnName.ToUpper();

                    if (string.Compare(aDataColumn.ColumnName, "DOCNUM", true) == 0)
                        continue;

                    strColumns_Update = strColumns_Update + string.Format(",{0}=@{0}", aDataColumn.ColumnName.ToUpper());

                }
                if (strColumns_Insert != "")
                    strColumns_Insert = strColumns_Insert.Substring(1);
                if (strValues_Insert != "")
                    strValues_Insert = strValues_Insert.Substring(1);
                if (strColumns_Update != "")
                    strColumns_Update = strColumns_Update.Substring(1);

                strSql_Insert4 = string.Format(strSql_Insert4, strColumns_Insert, strValues_Insert);

                strSql_Update4 = string.Format(strSql_Update4, strColumns_Update);

                // One command object serves every statement below. Its text, transaction and
                // parameters are replaced before each use, which is why Parameters.Clear runs at
                // the start of each row.
                cmd = new OleDbCommand();
                cmd.Connection = conn;
                // Each received project is saved with its children in its own transaction, so a
                // failure rolls back only that project and the loop moves on to the next.
                foreach (DataRow aDataRow in ds.Tables["tbCensorPrjInfo"].Rows)
                {
                    strPrjNum = "";
                    tempELLALIXDownLoadDataState.SetDUpdateText(string.Format("开始保存项目：{0} 审查信息......\r\n",aDataRow["PrjName"]));

                    // The received server-side number is concatenated into the filter expression,
                    // and the first local match supplies the local key. This lookup sits outside
                    // the per-project try, so an exception here ends the whole method through the
                    // outer catch.
                    dr = dsLocal.Tables["tbCensorPrjInfo1"].Select("ServerPrjNum=" + aDataRow["ServerPrjNum"].ToString());
                    if (dr != null && dr.Length > 0)
                        strPrjNum = dr[0]["PrjNum"].ToString();
                    // Received review state codes are mapped to local codes: 002 stays 002, 013
                    // becomes 004, 008 becomes 005, and every other value, including DBNull, which
                    // prints as empty, becomes 003. The new value is written back into the row in
                    // ds, so the caller's data is changed too.
                    if (aDataRow["CensorStateNum"].ToString() == "002")
                        aDataRow["CensorStateNum"] = "002";
                    else if (aDataRow["CensorStateNum"].ToString() == "013")
                        aDataRow["CensorStateNum"] = "004";
                    else if (aDataRow["CensorStateNum"].ToString() == "008")
                        aDataRow["CensorStateNum"] = "005";
                    else
                        aDataRow["CensorStateNum"] = "003";
                    try
                    {
                        // The transaction is opened per project and attached to the shared command
                        // before any statement runs.
                        tr = conn.BeginTransaction();
                        cmd.Transaction = tr;
                        cmd.Parameters.Clear();
                        // A project with no local match gets max(PrjNum)+1 as its key. With local
                        // keys 3 and 41 the new key is 42, and an empty table returns DBNull, so
                        // the key is 1. The unboxing cast succeeds only when the provider returns
                        // an Int32.
                        if (strPrjNum == "")
                        {
                            cmd.CommandText = "select max(PrjNum) from tbCensorPrjInfo";
                            objRes= cmd.ExecuteScalar();
                            if (objRes != null && objRes != DBNull.Value)
                                strPrjNum = ((int)objRes + 1).ToString();
                            else
                                strPrjNum = "1";

                            cmd.CommandText = strSql_Insert1;
                            blNew = true;
                        }
                        else
                        {
                            // An existing project is not updated in place. Its row is deleted and
                            // reinserted under the same PrjNum inside the transaction, so local
                            // columns that ds lacks are not carried over and take the table's
                            // defaults.
                            cmd.CommandText = "delete from tbCensorPrjInfo where PrjNum=" + strPrjNum;
                            cmd.ExecuteNonQuery();
                            cmd.CommandText = strSql_Insert1;
                            blNew = true;
                        }
                        // Parameters are added in local schema order with the same filter as the
                        // column list, so each value lines up with its positional placeholder.
                        foreach (DataColumn aCol in dsLocal.Tables["tbCensorPrjInfo"].Columns)
                        {
                            if (string.Compare(aCol.ColumnName, "PrjNum", true) == 0)
                                cmd.Parameters.AddWithValue("@" + aCol.ColumnName.ToUpper(), strPrjNum);
                            else
                            {
                                if (!ds.Tables["tbCensorPrjInfo"].Columns.Contains(aCol.ColumnName))
                                    continue;
                                cmd.Parameters.AddWithValue("@" + aCol.ColumnName.ToUpper(), aDataRow[aCol.ColumnName]);

                            }
                            // DateTime columns get OleDbType.Date explicitly, overriding the type
                            // AddWithValue inferred.
                            if (aCol.DataType == typeof(DateTime))
                                cmd.Parameters["@" + aCol.ColumnName.ToUpper()].OleDbType = OleDbType.Date;

                        }
                        cmd.ExecuteNonQuery();

                        //保存项目分册数据集
                        dr=ds.Tables["tbCensorSubPrjInfo"].Select("ServerPrjNum=" + aDataRow["ServerPrjNum"].ToString());
                        // Sub-projects are picked from ds by the parent's server-side number, not
                        // by any local key.
                        if (dr != null && dr.Length > 0)
                        {
                            foreach (DataRow aDataRow2 in dr)
                            {
                                cmd.Parameters.Clear();
                                strSubPrjNum = "";
                                drLocal = dsLocal.Tables["tbCensorSubPrjInfo1"].Select("ServerSubPrjNum=" + aDataRow2["ServerSubPrjNum"].ToString());
                                // A sub-project already stored locally is updated in place under
                                // its existing SubPrjNum, unlike the parent project, which is
                                // deleted and reinserted.
                                if (drLocal != null && drLocal.Length > 0)
                                {
                                    strSubPrjNum = drLocal[0]["SubPrjNum"].ToString();
                                    cmd.CommandText = strSql_Update2;
                                    blNew = false;
                                }
                                else
                                {
                                    // These reads run inside the open transaction, so keys
                                    // generated earlier for the same project are already counted.
                                    // With a current max of 10, two new sub-projects get 11 and
                                    // 12.
                                    cmd.CommandText = "select max(SubPrjNum) from tbCensorSubPrjInfo";
                                    objRes = cmd.ExecuteScalar();
                                    if (objRes != null && objRes != DBNull.Value)
                                        strSubPrjNum = ((int)objRes + 1).ToString();
                                    else
                                        strSubPrjNum = "1";

                                    cmd.CommandText = strSql_Insert2;
                                    blNew = true;
                                }
                                foreach (DataColumn aCol in dsLocal.Tables["tbCensorSubPrjInfo"].Columns)
                                {
                                    // PrjNum always takes the parent's local key, on both insert
                                    // and update.
                                    if (string.Compare(aCol.ColumnName, "PrjNum", true) == 0)
                                        cmd.Parameters.AddWithValue("@" + aCol.ColumnName.ToUpper(), strPrjNum);
                                    else if (string.Compare(aCol.ColumnName, "SubPrjNum", true) == 0)
                                    {
                                        // On an update the key is skipped here because SUBPRJNUM
                                        // is not in the SET list and must be bound last for the
                                        // WHERE clause.
                                        if (blNew)
                                            cmd.Parameters.AddWithValue("@" + aCol.ColumnName.ToUpper(), strSubPrjNum);
                                    }
                                    else
                                    {
                                        if (!ds.Tables["tbCensorSubPrjInfo"].Columns.Contains(aCol.ColumnName))
                                            continue;
                                        cmd.Parameters.AddWithValue("@" + aCol.ColumnName.ToUpper(), aDataRow2[aCol.ColumnName]);

                                    }
                                    if (aCol.DataType == typeof(DateTime))
                                        cmd.Parameters["@" + aCol.ColumnName.ToUpper()].OleDbType = OleDbType.Date;
                                }
                                // Appended after all SET values to fill the WHERE placeholder.
                                // With local columns PrjNum, SubPrjNum and SubPrjName, an update
                                // binds @PRJNUM, then @SUBPRJNAME, then @SUBPRJNUM.
                                if (!blNew)
                                    cmd.Parameters.AddWithValue("@SUBPRJNUM", strSubPrjNum);
                                cmd.ExecuteNonQuery();
                            }
                        }

                        //保存项目设计人员信息数据表
                        dr = ds.Tables["tbPrjDesignEconUserInfo"].Select("ServerPrjNum=" + aDataRow["ServerPrjNum"].ToString());
                        // Design staff rows follow the same pattern: match on ServerPrjUserNum and
                        // update, or generate PrjUserNum and insert.
                        if (dr != null && dr.Length > 0)
                        {
                            foreach (DataRow aDataRow2 in dr)
                            {
                                strPrjUserNum = "";
                                cmd.Parameters.Clear();
                                drLocal = dsLocal.Tables["tbPrjDesignEconUserInfo1"].Select("ServerPrjUserNum=" + aDataRow2["ServerPrjUserNum"].ToString());
                                if (drLocal != null && drLocal.Length > 0)
                                {
                                    strPrjUserNum = drLocal[0]["PrjUserNum"].ToString();
                                    cmd.CommandText = strSql_Update3;
                                    blNew = false;
                                }
                                else
                                {
                                    cmd.CommandText = "select max(PrjUserNum) from tbPrjDesignEconUserInfo";
                                    objRes = cmd.ExecuteScalar();
                                    if (objRes != null && objRes != DBNull.Value)
                                        strPrjUserNum = ((int)objRes + 1).ToString();
                                    else
                                        strPrjUserNum = "1";

                                    cmd.CommandText = strSql_Insert3;
                                    blNew = true;
                                }

                                foreach (DataColumn aCol in dsLocal.Tables["tbPrjDesignEconUserInfo"].Columns)
                                {
                                    if (string.Compare(aCol.ColumnName, "PrjNum", true) == 0)
                                        cmd.Parameters.AddWithValue("@" + aCol.ColumnName.ToUpper(), strPrjNum);
                                    else if (string.Compare(aCol.ColumnName, "PrjUserNum", true) == 0)
                                    {
                                        if (blNew)
                                            cmd.Parameters.AddWithValue("@" + aCol.ColumnName.ToUpper(), strPrjUserNum);
                                    }
                                    else
                                    {
                                        if (!ds.Tables["tbPrjDesignEconUserInfo"].Columns.Contains(aCol.ColumnName))
                                            continue;
                                        cmd.Parameters.AddWithValue("@" + aCol.ColumnName.ToUpper(), aDataRow2[aCol.ColumnName]);

                                    }
                                    if (aCol.DataType == typeof(DateTime))
                                        cmd.Parameters["@" + aCol.ColumnName.ToUpper()].OleDbType = OleDbType.Date;
                                }
                                // As for sub-projects, the key goes last to match the WHERE
                                // clause.
                                if (!blNew)
                                    cmd.Parameters.AddWithValue("@PRJUSERNUM", strPrjUserNum);
                                cmd.ExecuteNonQuery();
                            }
                        }

                        //保存项目审查附件
                        dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("ServerPrjNum=" + aDataRow["ServerPrjNum"].ToString());
                        // Attached document rows follow the same pattern, matched on ServerDocNum
                        // and keyed locally by DocNum.
                        if (dr != null && dr.Length > 0)
                        {
                            foreach (DataRow aDataRow2 in dr)
                            {
                                cmd.Parameters.Clear();
                                strDocNum = "";
                                drLocal = dsLocal.Tables["tbCensorPrjDocInfoDetail1"].Select("ServerDocNum=" + aDataRow2["ServerDocNum"].ToString());
                                if (drLocal != null && drLocal.Length > 0)
                                {
                                    strDocNum = drLocal[0]["DocNum"].ToString();
                                    cmd.CommandText = strSql_Update4;
                                    blNew = false;
                                }
                                else
                                {
                                    cmd.CommandText = "select max(DocNum) from tbCensorPrjDocInfoDetail";
                                    objRes = cmd.ExecuteScalar();
                                    if (objRes != null && objRes != DBNull.Value)
                                        strDocNum = ((int)objRes + 1).ToString();
                                    else
                                        strDocNum = "1";

                                    cmd.CommandText = strSql_Insert4;
                                    blNew = true;
                                }
                                foreach (DataColumn aCol in dsLocal.Tables["tbCensorPrjDocInfoDetail"].Columns)
                                {
                                    if (string.Compare(aCol.ColumnName, "PrjNum", true) == 0)
                                        cmd.Parameters.AddWithValue("@" + aCol.ColumnName.ToUpper(), strPrjNum);
                                    else if (string.Compare(aCol.ColumnName, "DocNum", true) == 0)
                                    {
                                        if (blNew)
                                            cmd.Parameters.AddWithValue("@" + aCol.ColumnName.ToUpper(), strDocNum);
                                    }
                                    else
                                    {
                                        if (!ds.Tables["tbCensorPrjDocInfoDetail"].Columns.Contains(aCol.ColumnName) )
                                            continue;
                                        cmd.Parameters.AddWithValue("@" + aCol.ColumnName.ToUpper(), aDataRow2[aCol.ColumnName]);

                                    }
                                    if (aCol.DataType == typeof(DateTime))
                                        cmd.Parameters["@" + aCol.ColumnName.ToUpper()].OleDbType = OleDbType.Date;
                                }
                                if (!blNew)
                                    cmd.Parameters.AddWithValue("@DOCNUM", strDocNum);
                                cmd.ExecuteNonQuery();
                            }
                        }
                        // Commit runs only after the project, its sub-projects, staff and
                        // documents have all been written. An exception before this point leaves
                        // none of them saved.
                        tr.Commit();
                        tempELLALIXDownLoadDataState.SetDUpdateText(string.Format("保存项目：{0} 审查信息成功！\r\n", aDataRow["PrjName"]));
                    }
                    catch (Exception ex)
                    {
                        // tr is still null only if BeginTransaction itself threw.
                        if (tr != null)
                            tr.Rollback();
                        tempELLALIXDownLoadDataState.SetDUpdateText(string.Format("保存项目：{0} 审查信息失败！\r\n原因：{1}\r\n", aDataRow["PrjName"], ex.Message));
                    }
                    finally
                    {
                        // tr is disposed and cleared each iteration, so the next project starts a
                        // fresh transaction and the outer finally finds nothing left to dispose.
                        if (tr != null)
                            tr.Dispose();
                        tr = null;
                    }
                }

                // Checked after the loop. An empty table reports that the server had nothing to
                // download and returns false, while a non-empty table returns true even if every
                // project failed.
                if (ds.Tables["tbCensorPrjInfo"].Rows.Count <= 0)
                {
                    tempELLALIXDownLoadDataState.SetDUpdateText("远程服务器上没有可下载的审查信息！\r\n");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Reached for failures outside the per-project try, such as a missing table in ds,
                // a filter that Select cannot parse, or a schema fill error.
                tempELLALIXDownLoadDataState.SetDUpdateText("保存已下载的项目到本系统中时报错：" + ex.Message + " \r\n");
                return false;
            }
            finally
            {
                // conn is closed on every exit path, including the returns inside try.
                conn.Close();
                if (dsLocal != null)
                    dsLocal.Dispose();
                if (tr != null)
                    tr.Dispose();
                if (dataAdapter != null)
                    dataAdapter.Dispose();
                if (cmd != null)
                    cmd.Dispose();
                cmd = null;
                tr = null;
                dataAdapter = null;
                dsLocal = null;
            }
        }

        /// <summary>
        /// 根据审查机构所在省市信息下载相应的政府公开文件信息数据集
        /// </summary>
        /// <param name="strProvinceNum">省市信息</param>
        /// <param name="strErrMsg">错误信息</param>
        public bool DownloadLocalInfoInfoDataSet(string strProvinceNum, out string strErrMsg)
        {
            // Returns true when the download and the insert of new rows both succeed. On false,
            // strErrMsg holds a reason from InitConnection, the local query, the service,
            // decompression or the insert.
            strErrMsg = "";

            // Only the empty string is rejected here.
            if (strProvinceNum == "")
            {
                strErrMsg = "请填写审查机构所在的省份信息！";
                return false;
            }

            OleDbDataAdapter da = new OleDbDataAdapter();
            DataTable table = null;
            string strPolicyNum = "";
            List<string> arrList = null;
            if (!InitConnection(out strErrMsg))
                return false;
            try
            {
                // Reads the document numbers already stored for this province. They serve both as
                // the list sent to the service and as the skip list during insertion.
                da = new OleDbDataAdapter("select RegionPubDocNum from tbRegionPubDoc where ProvinceNum=@PROVINCENUM", conn);
                da.SelectCommand.Parameters.AddWithValue("@PROVINCENUM", strProvinceNum);
                table = new DataTable();

                da.Fill(table);

                arrList = new List<string>();
                foreach (DataRow dr in table.Rows)
                {
                    arrList.Add(dr["RegionPubDocNum"].ToString());

                    // For local rows 3 and 7 the list becomes ",3,7" and then "3,7". With no rows
                    // it stays empty and is sent as an empty string.
                    strPolicyNum = strPolicyNum + "," + dr["RegionPubDocNum"].ToString();
                }
                if (strPolicyNum != "")
                    strPolicyNum = strPolicyNum.Substring(1);
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return false;
            }
            finally
            {
                // The connection is closed before the remote call and reopened through
                // InitConnection for the insert phase.
                conn.Close();
                if (table != null)
                    table.Dispose();
                if (da != null)
                    da.Dispose();
            }

            ELLALIX.QMIService.ELLALIXService mServer = null;
            // The server address is resolved only while m_serverIP is still empty, and a
            // GetServerUrl failure is returned with its message.
            if (m_serverIP == "")
            {
                bool ret = GetServerUrl(out strErrMsg);
                if (!ret) return false;
            }
            GetManageService(out mServer);
            System.Data.DataSet mDataSet = null;
            try
            {
                //下载地方政府公开文件信息数据集
                byte[] serverDataSetBufferBys = mServer.DownloadPolicyFliesInfoDataSet(strPolicyNum, out strErrMsg);
                // A null buffer leaves mDataSet null, which returns false below with whatever
                // message the service set.
                if (serverDataSetBufferBys != null)
                    mDataSet = DecompressDataSet(serverDataSetBufferBys, out strErrMsg);
            }
            catch (Exception)
            {
                // An exception from the call or from decompression is reported as a connection
                // failure, replacing the original message.
                if (mDataSet != null)
                    mDataSet.Dispose();
                mDataSet = null;
                strErrMsg = "无法连接到远程服务器！";
                return false;
            }
            finally
            {
                // The service proxy is disposed after the call, whether or not the call succeeded.
                mServer.Dispose();
                mServer = null;
            }

            if (mDataSet == null)
                return false;
            // The insert adds PROVINCENUM itself, so a downloaded province column is left out.
            if (mDataSet.Tables[0].Columns.Contains("PROVINCENUM"))
                mDataSet.Tables[0].Columns.Remove("PROVINCENUM");

            string strsql = "";
            // PROVINCENUM always closes both lists, so its parameter must also be added last.
            string strInsertTemplate = "insert into {0}({1},PROVINCENUM) values({2},@PROVINCENUM)";
            string strColumns = "";
            string strValues = "";
            if (!InitConnection(out strErrMsg))
                return false;

            try
            {
                // Only the local table's column set is needed here. Downloaded columns missing
                // locally are skipped in both the column list and the parameters.
                da = new OleDbDataAdapter("select top 1 * from tbRegionPubDoc", conn);
                table = new DataTable();
                da.Fill(table);

                foreach (DataColumn ptDataColumn in mDataSet.Tables[0].Columns)
                {
                    if (!table.Columns.Contains(ptDataColumn.ColumnName))
                        continue;
                    strColumns += string.Format(",{0}", ptDataColumn.ColumnName.ToUpper());
                    strValues += string.Format(",@{0}", ptDataColumn.ColumnName.ToUpper());
                }
                // If no downloaded column matches a local one, strColumns is empty and
                // Substring(1) throws, which the catch turns into false with that exception's
                // message.
                strColumns = strColumns.Substring(1);
                strValues = strValues.Substring(1);

                strsql = string.Format(strInsertTemplate, "tbRegionPubDoc", strColumns, strValues);

                // The adapter's select command is reused as the insert command and run directly
                // with ExecuteNonQuery; the adapter fills nothing after this point.
                da.SelectCommand.CommandText = strsql;

                foreach (DataRow ptDataRow in mDataSet.Tables[0].Rows)
                {
                    // Rows whose RegionPubDocNum is already stored for this province are skipped,
                    // so a repeated download adds only new documents.
                    if (arrList.Contains(ptDataRow["RegionPubDocNum"].ToString()))
                        continue;

                    // Parameters are created on the first row that is inserted, in the same column
                    // order as the insert list. Later rows only replace values by name, which
                    // keeps that order.
                    if (da.SelectCommand.Parameters.Count <= 0)
                    {
                        foreach (DataColumn ptDataColumn in mDataSet.Tables[0].Columns)
                        {
                            if (!table.Columns.Contains(ptDataColumn.ColumnName))
                                continue;

                            da.SelectCommand.Parameters.AddWithValue("@" + ptDataColumn.ColumnName.ToUpper(), ptDataRow[ptDataColumn.ColumnName]);

                            // byte[] columns are bound as VarBinary and DateTime columns as Date;
                            // other types keep what AddWithValue inferred.
                            if (ptDataColumn.DataType == typeof(byte[]))
                                da.SelectCommand.Parameters["@" + ptDataColumn.ColumnName.ToUpper()].OleDbType = OleDbType.VarBinary;
                            else if (ptDataColumn.DataType == typeof(DateTime))
                                da.SelectCommand.Parameters["@" + ptDataColumn.ColumnName.ToUpper()].OleDbType = OleDbType.Date;
                        }
                        da.SelectCommand.Parameters.AddWithValue("@PROVINCENUM", strProvinceNum);
                    }
                    else
                    {
                        foreach (DataColumn ptDataColumn in mDataSet.Tables[0].Columns)
                        {
                            if (!table.Columns.Contains(ptDataColumn.ColumnName))
                                continue;

                            da.SelectCommand.Parameters["@" + ptDataColumn.ColumnName.ToUpper()].Value = ptDataRow[ptDataColumn.ColumnName];
                        }
                        da.SelectCommand.Parameters["@PROVINCENUM"].Value = strProvinceNum;
                    }
                    // Each row is inserted on its own, with no transaction, so an exception stops
                    // the loop but keeps the rows already inserted.
                    da.SelectCommand.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return false;
            }
            finally
            {
                conn.Close();
                if (da != null)
                    da.Dispose(); da = null;
                // mDataSet is never null here, because the null case returned before this try.
                mDataSet.Dispose();
            }
        }
    }
}

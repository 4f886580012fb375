/*
 * Saves a project row in tbCensorPrjInfo together with rows of four dependent tables keyed on its
 * PrjNum, saves or removes single dependent rows, and reads lookup tables into DataSets. Every
 * method first calls InitConnection, uses the shared conn only if that returns true, and closes
 * conn in its finally block, so each call stands alone. Saves replace rather than update: an
 * existing row is deleted and re-inserted under the same key inside a transaction, and a new row
 * gets the table's current maximum key plus one. Insert statements are built at run time from
 * column lists, and since OleDb binds parameters by position, parameters are added in the same
 * column order as the placeholders. Exceptions inside the try blocks are caught, an open
 * transaction is rolled back, and the method returns false or null with the exception message in
 * strErrMsg.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace ELLALIX.OperationLogic
{
    public partial class MainLogic
    {
        /// <summary>
        /// 保存送审报建项目基本信息
        /// </summary>
        /// <param name="dr">送审报建项目基本信息</param>
        /// <param name="ds">送审材料</param>
        /// <param name="strErrMsg">错误信息</param>
        public bool SaveCensorPrjInfo(DataRow dr, DataSet ds, out string strErrMsg)
        {
            // The message is set before anything else so the out parameter holds a value on every
            // return path, including the early return when the connection cannot be opened.
            strErrMsg = "";
            if (!this.InitConnection(out strErrMsg))
                return false;
            // Cleared again so a successful save returns an empty message even if InitConnection
            // wrote something while still returning true.
            strErrMsg = "";
            OleDbTransaction dbTran = null;
            OleDbCommand cmd = null;
            OleDbDataAdapter ada = null;
            object obj = null;
            DataTable tableSchema = null;
            // The insert lists every column of the incoming row's table, so the caller's DataTable
            // must match tbCensorPrjInfo column for column; a column the database lacks makes the
            // insert fail and the whole save roll back.
            string strSql = "insert into tbCensorPrjInfo({0}) values({1})";
            string fields = "", fieldParameters = "", prjnum = "",priField="";
            // Each column adds a leading comma, and Substring(1) then drops the first one: columns
            // PrjNum and PrjName give "PRJNUM,PRJNAME" and "@PRJNUM,@PRJNAME". This runs before
            // the try, so a table with no columns throws from Substring straight to the caller.
            foreach (DataColumn dc in dr.Table.Columns)
            {
                fields += "," + dc.ColumnName.ToUpper();
                fieldParameters += ",@" + dc.ColumnName.ToUpper();
            }
            fields = fields.Substring(1);
            fieldParameters = fieldParameters.Substring(1);
            strSql = string.Format(strSql, fields, fieldParameters);

            try
            {
                // The project row and all dependent rows are written under this one transaction,
                // so a failure anywhere leaves the database as it was before the call.
                dbTran = conn.BeginTransaction();
                cmd = new OleDbCommand();
                cmd.Connection = conn;
                cmd.Transaction = dbTran;

                // An empty PrjNum or -1 marks a new project: it takes the highest stored PrjNum
                // plus one, so with a current maximum of 41 it becomes 42, and an empty table
                // yields 1. The number is written back into dr, and the caller's row then carries
                // the assigned key.
                if (dr["PrjNum"].ToString() == "" || dr["PrjNum"].ToString() == "-1")
                {
                    cmd.CommandText = "select max(PrjNum) from tbCensorPrjInfo";
                    obj = cmd.ExecuteScalar();
                    if (obj != null && obj != System.DBNull.Value)
                        dr["PrjNum"] = (int)obj + 1;
                    else
                        dr["PrjNum"] = 1;
                }
                else
                {
                    // An existing project is replaced by delete then insert; the dependent rows
                    // are not touched here and are handled per row further down.
                    cmd.CommandText = "delete from tbCensorPrjInfo where PrjNum=@PRJNUM";
                    cmd.Parameters.AddWithValue("@PRJNUM", dr["PrjNum"]);
                    cmd.ExecuteNonQuery();
                    // Cleared so the delete's parameter does not sit in front of the insert's
                    // parameters, which bind by position.
                    cmd.Parameters.Clear();
                }
                //保存项目基本信息
                cmd.CommandText = strSql;
                // Iterates the same columns in the same order as the loop that built the
                // placeholders, which keeps each value bound to its matching placeholder.
                foreach (DataColumn dc in dr.Table.Columns)
                {
                    // Date columns are given OleDbType.Date explicitly, with DBNull kept as a
                    // database null; every other column lets AddWithValue infer its type from the
                    // value.
                    if (dc.DataType == typeof(DateTime))
                    {
                        cmd.Parameters.Add("@" + dc.ColumnName.ToUpper(), OleDbType.Date);
                        if (dr[dc.ColumnName] != System.DBNull.Value)
                            cmd.Parameters["@" + dc.ColumnName.ToUpper()].Value = dr[dc.ColumnName];
                        else
                            cmd.Parameters["@" + dc.ColumnName.ToUpper()].Value = System.DBNull.Value;

                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), dr[dc.ColumnName]);
                    }
                }
                cmd.ExecuteNonQuery();

                //保存附件材料信息
                prjnum = dr["PrjNum"].ToString();
                // Without a DataSet, or with an empty one, only the project row is saved and
                // committed.
                if (ds != null && ds.Tables.Count > 0)
                {
                    cmd.Parameters.Clear();
                    // The adapter is built on cmd itself, so ada.SelectCommand is that same
                    // command object, still bound to conn and dbTran; every dependent statement
                    // below therefore runs inside the transaction.
                    ada = new OleDbDataAdapter(cmd);
                    foreach (DataTable dt in ds.Tables)
                    {
                        // Empty tables and any copy of the project table are skipped. Each known
                        // dependent table is paired with its key column, and a table with any
                        // other name is not saved.
                        if (dt.Rows.Count <= 0 || dt.TableName.ToUpper() == "TBCENSORPRJINFO") continue;
                        if (string.Compare(dt.TableName, "tbCensorPrjDocInfoDetail", true) == 0)
                            priField = "DocNum";
                        else if (string.Compare(dt.TableName, "tbPrjDesignEconUserInfo", true) == 0)
                            priField = "PrjUserNum";
                        else if (string.Compare(dt.TableName, "tbCensorSubPrjInfo", true) == 0)
                            priField = "SubPrjNum";
                        else if (string.Compare(dt.TableName, "tbDesignCorpHead", true) == 0)
                            priField = "PrjUserNum";
                        else
                            continue;
                        // Fills only the destination table's columns (at most one row), giving the
                        // column list used to build this table's insert.
                        ada.SelectCommand.CommandText = "select top 1 * from " + dt.TableName;
                        tableSchema = new DataTable();
                        ada.Fill(tableSchema);
                        fields = "";
                        fieldParameters = "";
                        // Only columns present in both the database table and the caller's table
                        // are inserted, in database order. MEMO is bracketed in the column list,
                        // while its parameter name stays @MEMO.
                        foreach (DataColumn dc in tableSchema.Columns)
                        {
                            if (!dt.Columns.Contains(dc.ColumnName))
                                continue;
                            if (dc.ColumnName.ToUpper() == "MEMO")
                                fields += ",[MEMO]";
                            else
                                fields += "," + dc.ColumnName.ToUpper();
                            fieldParameters += ",@" + dc.ColumnName.ToUpper();
                        }
                        fields = fields.Substring(1);
                        fieldParameters = fieldParameters.Substring(1);
                        strSql = string.Format("insert into {0}({1}) values({2})", dt.TableName, fields, fieldParameters);

                        //执行sql语句保存
                        foreach (DataRow drChild in dt.Rows)
                        {
                            ada.SelectCommand.Parameters.Clear();
                            // Every child row is tied to the project key saved above, including a
                            // project that was just given a new number.
                            drChild["PrjNum"] = prjnum;
                            // A row that already has its key replaces the stored row of this project
                            // with that key. A new row gets max+1, read inside the same transaction
                            // after the previous row was inserted, so the numbers run on: with a
                            // current max of 7, three rows get 8, 9 and 10.
                            if (drChild[priField] != System.DBNull.Value)
                            {
                                ada.SelectCommand.CommandText = string.Format("delete from {0} where {1}=@{1} and PrjNum=@PRJNUM", dt.TableName, priField);
                                ada.SelectCommand.Parameters.AddWithValue("@" + priField, drChild[priField]);
                                ada.SelectCommand.Parameters.AddWithValue("@PRJNUM", prjnum);
                                ada.SelectCommand.ExecuteNonQuery();
                                ada.SelectCommand.Parameters.Clear();
                            }
                            else
                            {
                                ada.SelectCommand.CommandText = string.Format("select max({1}) from {0}", dt.TableName, priField);
                                obj = ada.SelectCommand.ExecuteScalar();
                                if (obj != null && obj != System.DBNull.Value)
                                    drChild[priField] = (int)obj + 1;
                                else
                                    drChild[priField] = 1;
                            }
                            // Parameters are added in schema order over the same filtered columns
                            // as the insert text, so positions line up with the placeholders.
                            foreach (DataColumn dc in tableSchema.Columns)
                            {
                                if (!dt.Columns.Contains(dc.ColumnName))
                                    continue;
                                ada.SelectCommand.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), drChild[dc.ColumnName]);
                            }
                            ada.SelectCommand.CommandText = strSql;
                            ada.SelectCommand.ExecuteNonQuery();
                        }
                        // The schema table is rebuilt for each dependent table; it is disposed and
                        // cleared here so the finally block does not dispose it a second time.
                        tableSchema.Dispose();
                        tableSchema = null;
                    }
                }
                // Commit only after the project row and every dependent row have been written; any
                // exception before this point ends in the rollback below.
                dbTran.Commit();
                return true;
            }
            catch (Exception ex)
            {
                // dbTran is null when the exception came from BeginTransaction itself, in which
                // case there is nothing to roll back.
                if (dbTran != null)
                    dbTran.Rollback();
                strErrMsg = ex.Message;
                return false;
            }
            finally
            {
                // The connection is closed on success and on failure alike, so the next call
                // reopens it through InitConnection.
                conn.Close();
                if (dbTran != null)
                    dbTran.Dispose();
                if (cmd != null)
                    cmd.Dispose();
                if (ada != null)
                    ada.Dispose();
                if (tableSchema != null)
                    tableSchema.Dispose();
                cmd = null;
                dbTran = null;
                ada = null;
                tableSchema = null;
            }
        }

        /// <summary>
        /// 删除送审报建项目
        /// </summary>
        /// <param name="strID">项目编号</param>
        /// <param name="strErrMsg">错误信息</param>
        public bool DeleteCensorPrjInfo(string strID, out string strErrMsg)
        {
            // Removes a project and every row of the four dependent tables that carries its
            // PrjNum.
            strErrMsg = "";
            if (!this.InitConnection(out strErrMsg))
                return false;
            OleDbTransaction dbTran = null;
            OleDbCommand cmd = null;
            //删除项目附件材料
            string strSqlPrjDoc = "delete from tbCensorPrjDocInfoDetail where PrjNum=@PrjNum";
            //删除勘察设计文审负责人记录
            string strSqlPrjUser = "delete from tbPrjDesignEconUserInfo  where PrjNum=@PrjNum";
            //删除子项信息
            string strSqlSubPrj = "delete from tbCensorSubPrjInfo       where PrjNum=@PrjNum";
            //删除设计单位负责人记录
            string strSqlCorpHead = "delete from tbDesignCorpHead        where PrjNum=@PrjNum";
            //删除项目信息
            string strSqlPrj = "delete from tbCensorPrjInfo          where PrjNum=@PrjNum";
            try
            {
                // If any one of the statements fails, the rollback in the catch undoes the deletes
                // that already ran.
                dbTran = conn.BeginTransaction();
                // Dependent rows go first and the project row last, all in one transaction, so
                // either all five deletes take effect or none does.
                cmd = new OleDbCommand(strSqlPrjDoc, conn);
                cmd.Transaction = dbTran;
                // The single parameter is reused by all five statements, each of which has exactly
                // one placeholder.
                cmd.Parameters.AddWithValue("@PrjNum", strID);
                cmd.ExecuteNonQuery();

                cmd.CommandText = strSqlPrjUser;
                cmd.ExecuteNonQuery();

                cmd.CommandText = strSqlSubPrj;
                cmd.ExecuteNonQuery();

                cmd.CommandText = strSqlCorpHead;
                cmd.ExecuteNonQuery();

                cmd.CommandText = strSqlPrj;
                cmd.ExecuteNonQuery();

                // A project number with no matching rows still commits and returns true, since
                // deletes that affect no rows do not raise an error.
                dbTran.Commit();
                return true;
            }
            catch (Exception ex)
            {
                if (dbTran != null)
                    dbTran.Rollback();
                strErrMsg = ex.Message;
                return false;
            }
            finally
            {
                conn.Close();
                if (dbTran != null)
                    dbTran.Dispose();
                if (cmd != null)
                    cmd.Dispose();
                cmd = null;
                dbTran = null;
            }
        }

        /// <summary>
        /// 读取子项基本信息的数据字典
        /// </summary>
        /// <param name="strErrMsg">读取过程错误信息</param>
        /// <returns>项目基本信息数据集</returns>
        public DataSet ReadCensorSubPrjInfoDicDataSet(out string strErrMsg)
        {
            // Reads two lookup tables into one DataSet, each under its source table name, so
            // callers can find them by that name.
            strErrMsg = "";
            DataSet ds = null;
            OleDbDataAdapter ada = null;
            string sta1 = @"select * from tbPrjBaseTypeDic";
            string sta2 = @"select * from tbPrjSafeLevelDic";
            // On a failed connection the method returns null with the message in strErrMsg, the
            // same result as a failed query.
            if (!this.InitConnection(out strErrMsg))
                return null;
            try
            {
                // A single adapter is reused by swapping its command text; each Fill adds a new
                // table to the DataSet under the given name.
                ada = new OleDbDataAdapter(sta1, conn);
                ds = new DataSet();
                ada.Fill(ds, "tbPrjBaseTypeDic");
                ada.SelectCommand.CommandText = sta2;
                ada.Fill(ds, "tbPrjSafeLevelDic");
                return ds;
            }
            catch (Exception ex)
            {
                // A failure in the second Fill also returns null, and the table already read is
                // not handed back.
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                conn.Close();
                if (ds != null)
                    ds.Dispose();
                if (ada != null)
                    ada.Dispose();
                ada = null;
                ds = null;
            }
        }

        /// <summary>
        /// 读取子项基本信息的数据字典
        /// </summary>
        /// <param name="strErrMsg">读取过程错误信息</param>
        /// <returns>项目基本信息数据集</returns>
        public DataSet ReadHouseDesignCensorSubPrjInfoDicDataSet(out string strErrMsg)
        {
            // Same pattern as the two-table reader, extended to five lookup tables, each stored
            // under its source table name.
            strErrMsg = "";
            DataSet ds = null;
            OleDbDataAdapter ada = null;
            string sta1 = @"select * from tbPrjBaseTypeDic";
            string sta2 = @"select * from tbPrjSafeLevelDic";
            string sta3 = @"select * from tbPrjFunkholeLevelDic";
            string sta4 = @"select * from tbFireproofLevelDic";
            string sta5 = @"select * from HeatingSystemTypeDic";
            if (!this.InitConnection(out strErrMsg))
                return null;
            try
            {
                // The adapter is created on the first query and then reused, with each step
                // changing only the command text before the next Fill.
                ada = new OleDbDataAdapter(sta1, conn);//民用建筑基本类型
                ds = new DataSet();
                ada.Fill(ds, "tbPrjBaseTypeDic");
                ada.SelectCommand.CommandText = sta2;//安全等级
                ada.Fill(ds, "tbPrjSafeLevelDic");
                ada.SelectCommand.CommandText = sta3;//人防等级
                ada.Fill(ds, "tbPrjFunkholeLevelDic");
                ada.SelectCommand.CommandText = sta4;//耐火等级
                ada.Fill(ds, "tbFireproofLevelDic");
                ada.SelectCommand.CommandText = sta5;//供暖系统类型
                ada.Fill(ds, "HeatingSystemTypeDic");
                return ds;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                conn.Close();
                if (ds != null)
                    ds.Dispose();
                if (ada != null)
                    ada.Dispose();
                ada = null;
                ds = null;
            }
        }

        /// <summary>
        /// 保存子项信息
        /// </summary>
        /// <param name="dr">子项信息</param>
        /// <param name="strErrMsg">错误信息</param>
        public bool SaveCensorSubPrjInfo(DataRow dr, out string strErrMsg)
        {
            // Saves one tbCensorSubPrjInfo row by replacing the stored row or inserting a new one,
            // within its own transaction.
            strErrMsg = "";
            if (!this.InitConnection(out strErrMsg))
                return false;
            OleDbTransaction dbTran = null;
            OleDbDataAdapter ada = null;
            object obj = null;
            DataTable tableSchema = null;
            string strSql = "INSERT INTO tbCensorSubPrjInfo({0}) values({1})";
            string fields = "", fieldParameters = "";
            try
            {
                // The filter returns no rows as long as no SubPrjNum is below -1000000, so Fill
                // brings back the table's columns only; those columns drive both the insert text
                // and its parameters.
                ada = new OleDbDataAdapter("select * from tbCensorSubPrjInfo where SubPrjNum<-1000000", conn);
                tableSchema = new DataTable();
                ada.Fill(tableSchema);
                foreach (DataColumn dc in tableSchema.Columns)
                {
                    // MEMO is put in brackets in the column list, while the parameter is still
                    // named @MEMO.
                    if (dc.ColumnName.ToUpper() == "MEMO")
                        fields += ",[MEMO]";
                    else
                        fields += "," + dc.ColumnName.ToUpper();
                    fieldParameters += ",@" + dc.ColumnName.ToUpper();
                }
                fields = fields.Substring(1);
                fieldParameters = fieldParameters.Substring(1);
                strSql = string.Format(strSql, fields, fieldParameters);
                // The schema read runs before the transaction is started; from here on the
                // adapter's command is enlisted in dbTran.
                dbTran = conn.BeginTransaction();
                ada.SelectCommand.Transaction = dbTran;
                // Only a row in Modified state keeps its SubPrjNum and has the stored copy deleted
                // first. Any other state, including Unchanged, receives a new number, the current
                // maximum plus one, which is written back into dr.
                if (dr.RowState == DataRowState.Modified)
                {
                    ada.SelectCommand.CommandText = "delete from tbCensorSubPrjInfo where SubPrjNum=@SUBPRJNUM";
                    ada.SelectCommand.Parameters.AddWithValue("@SUBPRJNUM", dr["SubPrjNum"]);
                    ada.SelectCommand.ExecuteNonQuery();
                    ada.SelectCommand.Parameters.Clear();
                }
                else
                {
                    ada.SelectCommand.CommandText = "select max(SubPrjNum) from tbCensorSubPrjInfo";
                    obj = ada.SelectCommand.ExecuteScalar();
                    if (obj != null && obj != System.DBNull.Value)
                        dr["SubPrjNum"] = (int)obj + 1;
                    else
                        dr["SubPrjNum"] = 1;
                }
                ada.SelectCommand.CommandText = strSql;
                // The row must have every column of the database table; a missing one throws
                // inside the try, which rolls back and returns false.
                foreach (DataColumn dc in tableSchema.Columns)
                {
                    // String columns pass their value unchanged, so an empty string stays an empty
                    // string. A non-string column whose text is empty, which covers DBNull, is
                    // sent as a database null.
                    if (dc.DataType == typeof(string))
                        ada.SelectCommand.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), dr[dc.ColumnName.ToUpper()]);
                    else if (dr[dc.ColumnName.ToUpper()].ToString() == "")
                        ada.SelectCommand.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), System.DBNull.Value);
                    else
                        ada.SelectCommand.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), dr[dc.ColumnName.ToUpper()]);
                }
                // This insert is the only write in the new-row path; in the Modified path it runs
                // after the delete, and both commit or roll back together.
                ada.SelectCommand.ExecuteNonQuery();
                dbTran.Commit();
                return true;
            }
            catch (Exception ex)
            {
                if (dbTran != null)
                    dbTran.Rollback();
                strErrMsg = ex.Message;
                return false;
            }
            finally
            {
                conn.Close();
                if (dbTran != null)
                    dbTran.Dispose();
                if (ada != null)
                    ada.Dispose();
                ada = null;
                dbTran = null;
            }
        }
        /// <summary>
        /// 删除录入的子项记录
        /// </summary>
        /// <param name="strID">子项编号</param>
        /// <param name="strRecStateNum">记录状态，如果为作废状态则删除记录，否则更改一个状态标志位</param>
        /// <param name="strErrMsg">错误信息</param>
        public bool DeleteCensorSubPrjInfo(string strID, string strRecStateNum, out string strErrMsg)
        {
            // Removes or flags a single sub-project row with one statement and no transaction.
            strErrMsg = "";
            if (!this.InitConnection(out strErrMsg))
                return false;
            OleDbCommand cmd = null;
            string strSql = "delete from tbCensorSubPrjInfo where SubPrjNum=@SubPrjNum";
            // A state of "001" deletes the row outright. Any other value, including null or empty,
            // keeps the row and sets its RecStateNum to '101'.
            if (strRecStateNum != "001")
                strSql = "update tbCensorSubPrjInfo set RecStateNum='101' where SubPrjNum=@SubPrjNum;";
            try
            {
                cmd = new OleDbCommand(strSql, conn);
                // The id is bound as a string; the database converts it for the comparison with
                // SubPrjNum.
                cmd.Parameters.AddWithValue("@SubPrjNum", strID);
                cmd.ExecuteNonQuery();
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
                if (cmd != null)
                    cmd.Dispose();
                cmd = null;
            }
        }

        /// <summary>
        /// 读取勘察设计文审信息的数据字典
        /// </summary>
        /// <param name="strErrMsg">读取过程错误信息</param>
        /// <returns>项目基本信息数据集</returns>
        public DataSet ReadDesignEconUserInfoDicDataSet(out string strErrMsg)
        {
            // Reads four lookup tables into one DataSet in a fixed order, each under its source
            // table name.
            strErrMsg = "";
            DataSet ds = null;
            OleDbDataAdapter ada = null;
            string sta1 = @"select * from tbSexDic";
            string sta2 = @"select * from tbIDTypeDic";
            string sta3 = @"select * from tbProfessionalPositionDic";
            string sta4 = @"select * from tbRegEngineerTypeDic";
            if (!this.InitConnection(out strErrMsg))
                return null;
            try
            {
                // One adapter is reused for all four queries, with only the command text changed
                // before each Fill.
                ada = new OleDbDataAdapter(sta1, conn);
                ds = new DataSet();
                ada.Fill(ds, "tbSexDic");
                ada.SelectCommand.CommandText = sta2;
                ada.Fill(ds, "tbIDTypeDic");
                ada.SelectCommand.CommandText = sta3;
                ada.Fill(ds, "tbProfessionalPositionDic");
                ada.SelectCommand.CommandText = sta4;
                ada.Fill(ds, "tbRegEngineerTypeDic");
                return ds;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                conn.Close();
                if (ds != null)
                    ds.Dispose();
                if (ada != null)
                    ada.Dispose();
                ada = null;
                ds = null;
            }
        }

        /// <summary>
        /// 保存勘察设计文审负责人信息
        /// </summary>
        /// <param name="dr">勘察设计文审负责人信息</param>
        /// <param name="strErrMsg">错误信息</param>
        public bool SaveDesignEconUserInfo(DataRow dr, out string strErrMsg)
        {
            // Saves one tbPrjDesignEconUserInfo row keyed on PrjUserNum, following the same
            // replace-or-insert steps as the sub-project save.
            strErrMsg = "";
            if (!this.InitConnection(out strErrMsg))
                return false;
            OleDbTransaction dbTran = null;
            OleDbDataAdapter ada = null;
            object obj = null;
            DataTable tableSchema = null;
            string strSql = "INSERT INTO tbPrjDesignEconUserInfo({0}) values({1})";
            string fields = "", fieldParameters = "";
            try
            {
                // The negative bound is expected to match no rows, so Fill yields only the column
                // list for the insert.
                ada = new OleDbDataAdapter("select * from tbPrjDesignEconUserInfo where PrjUserNum<-1000000", conn);
                tableSchema = new DataTable();
                ada.Fill(tableSchema);
                foreach (DataColumn dc in tableSchema.Columns)
                {
                    if (dc.ColumnName.ToUpper() == "MEMO")
                        fields += ",[MEMO]";
                    else
                        fields += "," + dc.ColumnName.ToUpper();
                    fieldParameters += ",@" + dc.ColumnName.ToUpper();
                }
                fields = fields.Substring(1);
                fieldParameters = fieldParameters.Substring(1);
                strSql = string.Format(strSql, fields, fieldParameters);
                dbTran = conn.BeginTransaction();
                ada.SelectCommand.Transaction = dbTran;
                // A Modified row keeps its PrjUserNum and replaces the stored row. Every other row
                // state takes the maximum PrjUserNum plus one, for example 15 when the highest is
                // 14, or 1 in an empty table.
                if (dr.RowState == DataRowState.Modified)
                {
                    ada.SelectCommand.CommandText = "delete from tbPrjDesignEconUserInfo where PrjUserNum=@PRJUSERNUM";
                    ada.SelectCommand.Parameters.AddWithValue("@PRJUSERNUM", dr["PrjUserNum"]);
                    ada.SelectCommand.ExecuteNonQuery();
                    ada.SelectCommand.Parameters.Clear();
                }
                else
                {
                    ada.SelectCommand.CommandText = "select max(PrjUserNum) from tbPrjDesignEconUserInfo";
                    obj = ada.SelectCommand.ExecuteScalar();
                    if (obj != null && obj != System.DBNull.Value)
                        dr["PrjUserNum"] = (int)obj + 1;
                    else
                        dr["PrjUserNum"] = 1;
                }
                ada.SelectCommand.CommandText = strSql;
                // Values are bound in schema order; an empty value in a non-string column becomes
                // a database null, while a string column keeps an empty string.
                foreach (DataColumn dc in tableSchema.Columns)
                {
                    if (dc.DataType == typeof(string))
                        ada.SelectCommand.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), dr[dc.ColumnName.ToUpper()]);
                    else if (dr[dc.ColumnName.ToUpper()].ToString() == "")
                        ada.SelectCommand.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), System.DBNull.Value);
                    else
                        ada.SelectCommand.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), dr[dc.ColumnName.ToUpper()]);
                }
                ada.SelectCommand.ExecuteNonQuery();
                // Reached only after the insert succeeds, so the delete in the Modified path is
                // never committed alone.
                dbTran.Commit();
                return true;
            }
            catch (Exception ex)
            {
                if (dbTran != null)
                    dbTran.Rollback();
                strErrMsg = ex.Message;
                return false;
            }
            finally
            {
                conn.Close();
                if (dbTran != null)
                    dbTran.Dispose();
                if (ada != null)
                    ada.Dispose();
                ada = null;
                dbTran = null;
            }
        }
        
        /// <summary>
        /// 删除录入的勘察设计文审记录
        /// </summary>
        /// <param name="strID">负责人记录编号</param>
        /// <param name="strRecStateNum">记录状态，如果为作废状态则删除记录，否则更改一个状态标志位</param>
        /// <param name="strErrMsg">错误信息</param>
        public bool DeleteDesignEconUserInfo(string strID, string strRecStateNum, out string strErrMsg)
        {
            // Removes or flags a single reviewer row, with the same rule as the sub-project
            // delete.
            strErrMsg = "";
            if (!this.InitConnection(out strErrMsg))
                return false;
            OleDbCommand cmd = null;
            string strSql = "delete from tbPrjDesignEconUserInfo where PrjUserNum=@PrjUserNum";
            // A state of "001" deletes the row; any other value sets RecStateNum to '101' and
            // keeps the row.
            if (strRecStateNum != "001")
                strSql = "update tbPrjDesignEconUserInfo set RecStateNum='101' where PrjUserNum=@PrjUserNum;";
            try
            {
                cmd = new OleDbCommand(strSql, conn);
                cmd.Parameters.AddWithValue("@PrjUserNum", strID);
                cmd.ExecuteNonQuery();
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
                if (cmd != null)
                    cmd.Dispose();
                cmd = null;
            }
        }
        
        /// <summary>
        /// 读取送审材料的数据字典
        /// </summary>
        /// <param name="strCensorTypeNum">报审类型</param>
        /// <param name="strErrMsg">读取过程错误信息</param>
        /// <returns>项目基本信息数据集</returns>
        public DataSet ReadCensorPrjDocInfoDetailDicDataSet(string strCensorTypeNum, out string strErrMsg)
        {
            // Reads the document types for one review type together with the complete subtype
            // table.
            strErrMsg = "";
            DataSet ds = null;
            OleDbDataAdapter ada = null;
            string sta1 = "SELECT PrjDocTypeNum,PrjDocTypeName FROM tbPrjDocTypeDic where CensorTypeNum=@CensorTypeNum";
            string sta2 = "select * from tbPrjDocSubTypeDic";
            if (!this.InitConnection(out strErrMsg))
                return null;
            try
            {
                ada = new OleDbDataAdapter(sta1, conn);
                // Only the first query has a placeholder, so the review type filters
                // tbPrjDocTypeDic alone.
                ada.SelectCommand.Parameters.AddWithValue("@CensorTypeNum", strCensorTypeNum);
                ds = new DataSet();
                ada.Fill(ds, "tbPrjDocTypeDic");
                // The parameter is removed before the second query, which has no placeholder.
                ada.SelectCommand.Parameters.Clear();
                ada.SelectCommand.CommandText = sta2;
                ada.Fill(ds, "tbPrjDocSubTypeDic");
                return ds;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                conn.Close();
                if (ds != null)
                    ds.Dispose();
                if (ada != null)
                    ada.Dispose();
                ada = null;
                ds = null;
            }
        }

        /// <summary>
        /// 保存送审材料附件信息
        /// </summary>
        /// <param name="dr">送审材料</param>
        /// <param name="strErrMsg">错误信息</param>
        public bool SaveCensorPrjDocInfoDetailInfo(DataRow dr, out string strErrMsg)
        {
            // Saves one tbCensorPrjDocInfoDetail row keyed on DocNum with the same
            // replace-or-insert steps as the other single-row saves.
            strErrMsg = "";
            if (!this.InitConnection(out strErrMsg))
                return false;
            OleDbTransaction dbTran = null;
            OleDbDataAdapter ada = null;
            object obj = null;
            DataTable tableSchema = null;
            string strSql = "INSERT INTO tbCensorPrjDocInfoDetail({0}) values({1})";
            string fields = "", fieldParameters = "";
            try
            {
                // The DocNum bound is expected to return no rows, leaving only the column list for
                // building the insert.
                ada = new OleDbDataAdapter("select * from tbCensorPrjDocInfoDetail where DocNum<-1000000", conn);
                tableSchema = new DataTable();
                ada.Fill(tableSchema);
                foreach (DataColumn dc in tableSchema.Columns)
                {
                    if (dc.ColumnName.ToUpper() == "MEMO")
                        fields += ",[MEMO]";
                    else
                        fields += "," + dc.ColumnName.ToUpper();
                    fieldParameters += ",@" + dc.ColumnName.ToUpper();
                }
                fields = fields.Substring(1);
                fieldParameters = fieldParameters.Substring(1);
                strSql = string.Format(strSql, fields, fieldParameters);
                dbTran = conn.BeginTransaction();
                ada.SelectCommand.Transaction = dbTran;
                // A Modified row keeps its DocNum and replaces the stored row; any other state
                // takes the maximum DocNum plus one, written back into dr.
                if (dr.RowState == DataRowState.Modified)
                {
                    ada.SelectCommand.CommandText = "delete from tbCensorPrjDocInfoDetail where DocNum=@DOCNUM";
                    ada.SelectCommand.Parameters.AddWithValue("@DOCNUM", dr["DocNum"]);
                    ada.SelectCommand.ExecuteNonQuery();
                    ada.SelectCommand.Parameters.Clear();
                }
                else
                {
                    ada.SelectCommand.CommandText = "select max(DocNum) from tbCensorPrjDocInfoDetail";
                    obj = ada.SelectCommand.ExecuteScalar();
                    if (obj != null && obj != System.DBNull.Value)
                        dr["DocNum"] = (int)obj + 1;
                    else
                        dr["DocNum"] = 1;
                }
                ada.SelectCommand.CommandText = strSql;
                // Each schema column becomes one parameter in schema order; non-string columns
                // with empty text are sent as database nulls.
                foreach (DataColumn dc in tableSchema.Columns)
                {
                    if (dc.DataType == typeof(string))
                        ada.SelectCommand.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), dr[dc.ColumnName.ToUpper()]);
                    else if (dr[dc.ColumnName.ToUpper()].ToString() == "")
                        ada.SelectCommand.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), System.DBNull.Value);
                    else
                        ada.SelectCommand.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), dr[dc.ColumnName.ToUpper()]);
                }
                ada.SelectCommand.ExecuteNonQuery();
                dbTran.Commit();
                return true;
            }
            catch (Exception ex)
            {
                if (dbTran != null)
                    dbTran.Rollback();
                strErrMsg = ex.Message;
                return false;
            }
            finally
            {
                conn.Close();
                if (dbTran != null)
                    dbTran.Dispose();
                if (ada != null)
                    ada.Dispose();
                ada = null;
                dbTran = null;
            }
        }

        /// <summary>
        /// 删除录入材料信息
        /// </summary>
        /// <param name="strID">材料编号</param>
        /// <param name="strRecStateNum">记录状态</param>
        /// <param name="strErrMsg">错误信息</param>
        public bool DeleteCensorPrjDocInfoDetailInfo(string strID, string strRecStateNum, out string strErrMsg)
        {
            // Deletes one document row by DocNum with a single statement and no transaction.
            strErrMsg = "";
            if (!this.InitConnection(out strErrMsg))
                return false;
            OleDbCommand cmd = null;
            string strSql = "delete from tbCensorPrjDocInfoDetail where DocNum=@DocNum";
            try
            {
                cmd = new OleDbCommand(strSql, conn);
                // The id is bound as a string; a DocNum with no matching row still returns true.
                cmd.Parameters.AddWithValue("@DocNum", strID);
                cmd.ExecuteNonQuery();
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
                if (cmd != null)
                    cmd.Dispose();
                cmd = null;
            }
        }

        /// <summary>
        /// 得到指定省市的送审材料清单
        /// </summary>
        public DataTable GetStandardPrjDocData(string strCensorTypeNum, string strProvinceNum, out string strErrMsg)
        {
            // Reads the standard document list for one review type and province, with each
            // document's type name attached.
            strErrMsg = "";
            OleDbDataAdapter ada = null;
            DataTable standardPrjDocDataTable = null;
            // The left join keeps every matching document even when no type row matches, in which
            // case PrjDocTypeName is null. The review type is bound twice under two names because
            // the query uses it in two places and parameters bind by position.
            string strSqlDoc = "SELECT tbPrjDocDic.*,tbPrjDocTypeDic.PrjDocTypeName FROM tbPrjDocDic LEFT JOIN tbPrjDocTypeDic ON (tbPrjDocDic.PrjDocTypeNum = tbPrjDocTypeDic.PrjDocTypeNum and tbPrjDocDic.ProvinceNum=tbPrjDocTypeDic.ProvinceNum and tbPrjDocTypeDic.CensorTypeNum=@CensorTypeNum) where tbPrjDocDic.CensorTypeNum=@CensorTypeNum2 and tbPrjDocDic.ProvinceNum=@ProvinceNum";
            // An empty province selects the rows whose ProvinceNum is null instead of matching a
            // value.
            if (strProvinceNum == "")
            {
                strSqlDoc = "SELECT tbPrjDocDic.*,tbPrjDocTypeDic.PrjDocTypeName FROM tbPrjDocDic LEFT JOIN tbPrjDocTypeDic ON (tbPrjDocDic.PrjDocTypeNum = tbPrjDocTypeDic.PrjDocTypeNum and tbPrjDocDic.ProvinceNum=tbPrjDocTypeDic.ProvinceNum and tbPrjDocTypeDic.CensorTypeNum=@CensorTypeNum) where tbPrjDocDic.CensorTypeNum=@CensorTypeNum2 and tbPrjDocDic.ProvinceNum is null";
            }
            if (!this.InitConnection(out strErrMsg))
                return null;
            try
            {
                standardPrjDocDataTable = new DataTable();
                ada = new OleDbDataAdapter(strSqlDoc, conn);
                ada.SelectCommand.Parameters.AddWithValue("@CensorTypeNum", strCensorTypeNum);
                ada.SelectCommand.Parameters.AddWithValue("@CensorTypeNum2", strCensorTypeNum);
                // The province parameter is added only for the query that contains its
                // placeholder, so both query forms receive exactly as many parameters as they have
                // placeholders.
                if (strProvinceNum != "")
                    ada.SelectCommand.Parameters.AddWithValue("@ProvinceNum", strProvinceNum);
                ada.Fill(standardPrjDocDataTable);
                // The table is renamed after the source table, and an IsSelected column is added
                // after the fill, so every row starts with DBNull in it.
                standardPrjDocDataTable.TableName = "tbPrjDocDic";
                standardPrjDocDataTable.Columns.Add("IsSelected", typeof(bool));
                return standardPrjDocDataTable;
            }
            catch (Exception ex)
            {
                // On failure the method returns null and the error text; an empty result is still
                // a table with no rows, not null.
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                conn.Close();
                if (standardPrjDocDataTable != null)
                    standardPrjDocDataTable.Dispose();
                if (ada != null)
                    ada.Dispose();
                ada = null;
            }
        }
    }
}

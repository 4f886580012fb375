/*
 * Reads printing and first-censor data from an OleDb database and saves first-censor records.
 * Every method works through the shared `conn` field: it calls `InitConnection`, runs its queries
 * through one `OleDbDataAdapter` or `OleDbCommand`, and closes `conn` in `finally`. Each method
 * reports failure by returning null or false and putting the exception message in `strErrMsg`. The
 * filter and order arguments are raw SQL fragments placed straight into the query text. Reading a
 * project's print data can also insert a yearly print number. Saving replaces a record inside a
 * transaction.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;


namespace ELLALIX.OperationLogic
{
    /// <summary>
    /// 主程序逻辑类
    /// </summary>
    public partial class MainLogic
    {
        /// <summary>
        /// Returns one row per document type for the project, with the summed `DOCCOUNT` of its
        /// detail rows. Rows whose `RECSTATENUM` is '101' are left out of the sums.
        /// </summary>
        public DataTable GetPrintPrjDocData(string strPrjNum, out string strErrMsg)
        {
            strErrMsg = "";
            OleDbDataAdapter OleDapter = null;
            DataTable dataTable = null;

            // The explicit `is null` test is needed because `RECSTATENUM <> '101'` is unknown, not
            // true, for a null value. Without it, detail rows with no state would drop out of the
            // sums.
            string sql = "select PRJDOCTYPENum,sum(DOCCOUNT) as SumDocCount from tbCensorPrjDocInfoDetail where ((RECSTATENUM <>'101') or (RECSTATENUM is null)) and PrjNum=? group by PRJDOCTYPENum";
            // `InitConnection` must succeed before any query runs. On failure its message stays in
            // `strErrMsg` and the method returns null without entering `try`.
            if (!InitConnection(out strErrMsg))
                return null;

            try
            {
                dataTable = new DataTable();
                OleDapter = new OleDbDataAdapter(sql, conn);
                // OleDb binds parameters by position, not by name. The single value here fills the
                // single `?` in the `WHERE` clause.
                OleDapter.SelectCommand.Parameters.AddWithValue("?", strPrjNum);
                OleDapter.Fill(dataTable);

                return dataTable;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                // This runs on every path, including the early returns from `try` and `catch`, so
                // the shared connection is closed after each call.
                conn.Close();

                if (dataTable != null) dataTable.Dispose();
                if (OleDapter != null) OleDapter.Dispose();

                OleDapter = null;
            }
        }

        /// <summary>
        /// Lists the document types of censor type '001' that have no live detail row for this
        /// project. Live means a state other than '101', or no state. An empty table means every
        /// such type already has at least one row.
        /// </summary>
        public DataTable GetPrintPrjDocData2(string strPrjNum, out string strErrMsg)
        {
            strErrMsg = "";
            OleDbDataAdapter OleDapter = null;
            DataTable dataTable = null;

            // The subquery applies the same state rule as `GetPrintPrjDocData`, so both methods
            // count the same rows as present.
            string sql = "select PRJDOCTYPENum from TBPRJDOCTYPEDIC where censortypenum='001' and prjdoctypenum not in (select distinct PRJDOCTYPENum from tbCensorPrjDocInfoDetail where PrjNum=? and (RECSTATENUM <>'101' or RECSTATENUM is null))";
            if (!InitConnection(out strErrMsg))
                return null;

            try
            {
                dataTable = new DataTable();
                OleDapter = new OleDbDataAdapter(sql, conn);
                OleDapter.SelectCommand.Parameters.AddWithValue("?", strPrjNum);
                OleDapter.Fill(dataTable);

                return dataTable;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                conn.Close();

                if (dataTable != null) dataTable.Dispose();
                if (OleDapter != null) OleDapter.Dispose();

                OleDapter = null;
            }
        }

        /// <summary>
        /// 读取选取单位信息数据集。
        /// </summary>
        /// <param name="IsLoadDicData">如果为True，则加载字典表。</param>
        /// <param name="strFilter">查询条件（不带sql整体意义上的where）。</param>
        /// <param name="strErrMsg">如果读取时发生错误，返回错误信息。</param>
        /// <returns>数据集。如果发生错误，返回 Null。</returns>
        public DataSet ReadSelectCorpDicDataSet(bool IsLoadDicData, string strFilter, out string strErrMsg)
        {
            // Fills the company table, joined to city and title-level names. When `IsLoadDicData`
            // is true, it also fills the province and title-level dictionaries into the same
            // `DataSet`.
            strErrMsg = "";
            DataSet dataSet = null;
            OleDbDataAdapter OleDapter = null;

            string sql_province = "select * from tbProvinceDic";
            string sql_TITLELEVEL = "select * from tbCertTitleLevelDic";

            // `(1=1)` lets an empty `strFilter` still give valid SQL. A non-empty filter must
            // begin with its own connective, such as " and CorpName like ...", because it is
            // appended directly after it. The `LEFT OUTER JOIN`s keep companies whose city or
            // title level has no match, with null names.
            string sql_ins = @"SELECT tbCorpBasicInfo.FullCorpCode, tbCorpBasicInfo.CorpName,  
             tbCorpBasicInfo.TITLELEVEL, tbCorpBasicInfo.LinkMan, tbCorpBasicInfo.LinkPhone, 
             tbCorpBasicInfo.CertTypeNum, tbCorpBasicInfo.CertCode, 
             tbCertTitleLevelDic.TITLELEVELNAME, tbCityDic.CityName
             FROM ((tbCorpBasicInfo 
                    LEFT OUTER JOIN tbCityDic             ON tbCorpBasicInfo.CityNum    = tbCityDic.CityNum) 
                   LEFT OUTER JOIN tbCertTitleLevelDic ON tbCorpBasicInfo.TITLELEVEL = tbCertTitleLevelDic.TITLELEVEL) 
             WHERE (1=1) {0}";

            if (!InitConnection(out strErrMsg))
                return null;

            try
            {
                // `string.Format` places `strFilter` into `{0}` as-is. Any braces or quotes in it
                // become part of the SQL text.
                OleDapter = new OleDbDataAdapter(string.Format(sql_ins, strFilter), conn);
                dataSet = new DataSet();
                // Each fill is stored under a fixed table name, which callers use to find the
                // tables in the `DataSet`.
                OleDapter.Fill(dataSet, "tbCorpBasicInfo");
                if (IsLoadDicData)
                {
                    // The same adapter is reused by swapping `CommandText`. This works because the
                    // dictionary queries take no parameters.
                    OleDapter.SelectCommand.CommandText = sql_province;
                    OleDapter.Fill(dataSet, "tbProvinceDic");
                    OleDapter.SelectCommand.CommandText = sql_TITLELEVEL;
                    OleDapter.Fill(dataSet, "tbCertTitleLevelDic");
                }

                return dataSet;
            }
            catch (Exception ex)
            {                
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                conn.Close();

                if (dataSet != null) dataSet.Dispose();
                if (OleDapter != null) OleDapter.Dispose();
                OleDapter = null;
                dataSet = null;
            }
        }

        /// <summary>
        /// 读取选取技审机构信息数据集。
        /// </summary>
        /// <param name="IsLoadDicData">如果为True，则加载字典表。</param>
        /// <param name="strFilter">查询条件（不带sql整体意义上的where）。</param>
        /// <param name="strErrMsg">如果读取时发生错误，返回错误信息。</param>
        /// <returns>数据集。如果发生错误，返回 Null。</returns>
        public DataSet ReadSelectCensorDptDicDataSet(bool IsLoadDicData, string strFilter, out string strErrMsg)
        {
            strErrMsg = "";
            DataSet dataSet = null;
            OleDbDataAdapter OleDapter = null;
            string sql_CensorShipTitleLevel = "select * from tbCensorShipTitleLevelDic";
            // Returns every department column plus the level name. A department whose level number
            // matches no dictionary row still appears, with a null `CensorShipTitleLevelName`.
            string sql_ins = @" SELECT  tbCensorDepartInfo.*, tbCensorShipTitleLevelDic.CensorShipTitleLevelName
                FROM tbCensorDepartInfo
                LEFT JOIN tbCensorShipTitleLevelDic 
                ON tbCensorDepartInfo.CensorShipTitleLevelNum = tbCensorShipTitleLevelDic.CensorShipTitleLevelNum
                WHERE (1=1) {0}";

            if (!InitConnection(out strErrMsg))
                return null;

            try
            {
                // `strFilter` follows the same rule as in `ReadSelectCorpDicDataSet`: it is empty
                // or starts with " and ...".
                OleDapter = new OleDbDataAdapter(string.Format(sql_ins, strFilter), conn);
                dataSet = new DataSet();
                OleDapter.Fill(dataSet, "tbCensorDepartInfo");
                if (IsLoadDicData)
                {
                    OleDapter.SelectCommand.CommandText = sql_CensorShipTitleLevel;
                    OleDapter.Fill(dataSet, "tbCensorShipTitleLevelDic");
                }

                return dataSet;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                conn.Close();

                if (dataSet != null) dataSet.Dispose();
                if (OleDapter != null) OleDapter.Dispose();

                OleDapter = null;
                dataSet = null;
            }
        }

        /// <summary>
        /// 读项目打印数据集。
        /// </summary>
        /// <param name="strPrjNum">项目编码。</param>
        /// <param name="strErrMsg">如果读取时发生错误，返回错误信息。</param>
        /// <returns>数据集。如果发生错误，返回 Null。</returns>
        public DataSet GetCensorProjectPrintDataSet(string strPrjNum, string strDiscTableNames, out string strErrMsg)
        {
            // Builds the print data for one project. It fills the project row with its dictionary
            // names, its sub-projects, its design and economy staff, and its document details,
            // plus any extra tables listed in `strDiscTableNames`. It then merges base and
            // structure type names into the project row and attaches a print number for the
            // current year.
            strErrMsg = "";
            DataSet dataSet = null;
            OleDbDataAdapter OleDapter = null;

            List<string> discTableNames = new List<string>();
            // The two `top 1` subqueries pull the certificate code and department name from the
            // department whose `FULLCORPCODE` matches the project. If several departments share
            // that code, only one of them is used.
            string sql_ins = "select tbCensorPrjInfo.*,tbPrjStructureTypeDic.STRUCTURETYPENAME,tbCheckResultDic.CheckResultName,tbCensorTypeDic.CensorTypeName, " +
                             "(select top 1 CensorCertCode from tbCensorDepartInfo where FULLCORPCODE=tbCensorPrjInfo.CensorDepartFullcorpCode) as CensorCertCode, " +
                             " (select top 1 DepartName     from tbCensorDepartInfo where FULLCORPCODE=tbCensorPrjInfo.CensorDepartFullcorpCode) as DepartName, " +
                             " tbPrjDefenceLevelDic.PRJDEFENCELEVELNAME,tbPrjLevelDic.PRJLEVELNAME,HeatingSystemTypeDic.HeatingSystemTypeName,tbProvinceDic.ProvinceName,tbCityDic.CityName," +
                             "tbPrjEconTypeDic.PrjEconTypeName,tbPrjTypeDic.PrjTypeName,tbPrjPropertyDic.PrjPropertyName,tbPrjFunctionDic.PrjFunctionName,tbPrjTradeTypeDic.PrjTradeTypeName " +
                             "from (((((((((((((tbCensorPrjInfo  " +
                             "left JOIN tbProvinceDic         ON  tbCensorPrjInfo.ProvinceNum          = tbProvinceDic.ProvinceNum) " +
                             " left JOIN tbCityDic             ON  tbCensorPrjInfo.CityNum              = tbCityDic.CityNum) " +
                             " left JOIN tbPrjStructureTypeDic ON  tbCensorPrjInfo.StructureTypeNum     = tbPrjStructureTypeDic.StructureTypeNum) " +
                             " left JOIN tbPrjDefenceLevelDic  ON  tbCensorPrjInfo.PrjDefenceLevelNum   = tbPrjDefenceLevelDic.PrjDefenceLevelNum) " +
                             " left JOIN tbPrjLevelDic         ON  tbCensorPrjInfo.PrjLevelNum          = tbPrjLevelDic.PrjLevelNum) " +
                             " left join tbCheckResultDic      on  tbCensorPrjInfo.CheckResultNum       = tbCheckResultDic.CheckResultNum) " +
                             " left join HeatingSystemTypeDic  on  tbCensorPrjInfo.HeatingSystemTypeNum = HeatingSystemTypeDic.HeatingSystemTypeNum) " +
                             " left join tbPrjEconTypeDic      on  tbCensorPrjInfo.PrjEconTypeNum       = tbPrjEconTypeDic.PrjEconTypeNum) " +
                             " left join tbPrjTypeDic          on  tbCensorPrjInfo.PrjTypeNum           = tbPrjTypeDic.PrjTypeNum) " +
                             " left join tbPrjPropertyDic      on  tbCensorPrjInfo.PrjPropertyNum       = tbPrjPropertyDic.PrjPropertyNum) " +
                             " left join tbPrjFunctionDic      on  tbCensorPrjInfo.PrjFunctionNum       = tbPrjFunctionDic.PrjFunctionNum) " +
                             " left join tbPrjTradeTypeDic      on  tbCensorPrjInfo.PrjTradeTypeNum     = tbPrjTradeTypeDic.PrjTradeTypeNum) " +
                             " left join tbCensorTypeDic       on  tbCensorPrjInfo.CensorTypeNum        = tbCensorTypeDic.CensorTypeNum) " +
                             " where PrjNum= ?";
            // This query, and the staff query after it, has exactly one `?`. The `strPrjNum` value
            // bound for the project query is reused for both.
            string sql_sub = @" SELECT tbCensorSubPrjInfo.SubPrjNum,tbCensorSubPrjInfo.SubPrjName,tbCensorSubPrjInfo.FloorCount,tbCensorSubPrjInfo.PJRSIZE, 
                                tbCensorSubPrjInfo.BottomFloorCount,tbCensorSubPrjInfo.BuildHeight, tbCensorSubPrjInfo.Area, 
                                tbCensorSubPrjInfo.BaseTypeNum,tbCensorSubPrjInfo.BaseTypeName, 
                                tbCensorSubPrjInfo.StructureTypeNum, tbCensorSubPrjInfo.PrjLevelNum,tbCensorSubPrjInfo.SafeLevelNum, 
                                tbCensorSubPrjInfo.Invest,tbPrjLevelDic.PrjLevelName, 
                                tbCensorSubPrjInfo.IsSuperHighBuilding, tbCensorSubPrjInfo.Memo, tbPrjSafeLevelDic.SafeLevelName, 
                                tbPrjStructureTypeDic.StructureTypeName,tbFireproofLevelDic.FireproofLevelName 
                                FROM ((((tbCensorSubPrjInfo 
                                LEFT OUTER JOIN tbPrjSafeLevelDic     ON tbCensorSubPrjInfo.SafeLevelNum     = tbPrjSafeLevelDic.SafeLevelNum) 
                                LEFT OUTER JOIN tbPrjLevelDic         ON tbCensorSubPrjInfo.PrjLevelNum      = tbPrjLevelDic.PrjLevelNum) 
                                LEFT OUTER JOIN tbPrjStructureTypeDic ON tbCensorSubPrjInfo.StructureTypeNum = tbPrjStructureTypeDic.StructureTypeNum) 
                                LEFT OUTER JOIN tbFireproofLevelDic   ON tbCensorSubPrjInfo.FireproofLevelNum= tbFireproofLevelDic.FireproofLevelNum) 
                                where tbCensorSubPrjInfo.PrjNum = ?";

            // `ProfessionalPositionName` is rebuilt as name + full-width parenthesis + `leveldesc`
            // + closing parenthesis, replacing the plain dictionary name.
            string sql_designeconuser = @" SELECT  tbPrjDesignEconUserInfo.PrjUserNum ,tbPrjDesignEconUserInfo.UserName, tbPrjDesignEconUserInfo.SPECIALITYNAME,tbPrjDesignEconUserInfo.REGSEALNUM, tbPrjDesignEconUserInfo.SexNum, 
                                  tbPrjDesignEconUserInfo.IDTypeNum, tbPrjDesignEconUserInfo.IDCard, 
                                  tbPrjDesignEconUserInfo.PrjDuty, 
                                  tbPrjDesignEconUserInfo.ProfessionalPositionNum, 
                                  tbPrjDesignEconUserInfo.RegEngineerTypeNum, tbSexDic.SexName,tbIDTypeDic.IDTypeName, 
                                  tbRegEngineerTypeDic.RegEngineerTypeName,(tbProfessionalPositionDic.ProfessionalPositionName + '（' + tbProfessionalPositionDic.leveldesc +'）') as ProfessionalPositionName 
                                  FROM ((((tbPrjDesignEconUserInfo 
                                  LEFT JOIN tbSexDic                  ON tbPrjDesignEconUserInfo.SexNum                  = tbSexDic.SexNum) 
                                  LEFT JOIN tbIDTypeDic               ON tbPrjDesignEconUserInfo.IDTypeNum               = tbIDTypeDic.IDTypeNum) 
                                  LEFT JOIN tbRegEngineerTypeDic      ON tbPrjDesignEconUserInfo.RegEngineerTypeNum      = tbRegEngineerTypeDic.RegEngineerTypeNum) 
                                  LEFT JOIN tbProfessionalPositionDic ON tbPrjDesignEconUserInfo.ProfessionalPositionNum = tbProfessionalPositionDic.ProfessionalPositionNum) 
                                  Where PrjNum = ?";

            // The two `?` in the join condition come before the one in `WHERE`. The values must
            // therefore be bound as province, censor type, then project number. Because the join
            // is a `LEFT JOIN`, a document with no matching dictionary entry for that province and
            // type still appears, with a null type name.
            string sql_Design_doc = @" SELECT tbCensorPrjDocInfoDetail.DocNum,tbCensorPrjDocInfoDetail.DocName,tbCensorPrjDocInfoDetail.PrjDocTypeNum,tbCensorPrjDocInfoDetail.WenNo,
                                       tbCensorPrjDocInfoDetail.PrjDocSubTypeName,
                                       tbCensorPrjDocInfoDetail.DocCount,tbCensorPrjDocInfoDetail.Remark, tbPrjDocTypeDic.PrjDocTypeName
                                       FROM tbCensorPrjDocInfoDetail
                                       LEFT JOIN tbPrjDocTypeDic ON (tbCensorPrjDocInfoDetail.PrjDocTypeNum = tbPrjDocTypeDic.PrjDocTypeNum and tbPrjDocTypeDic.ProvinceNum=? and tbPrjDocTypeDic.CensorTypeNum=?)
                                       WHERE tbCensorPrjDocInfoDetail.PrjNum=? order by tbCensorPrjDocInfoDetail.PrjDocTypeNum";


            string[] strTableNames;
            // The table list is split on ';' and blank entries are dropped. For example,
            // "tbA;;tbB" gives tbA and tbB. Entries are not trimmed, so " tbB" keeps its space. A
            // null list is not "", so `Split` is called on null and throws before the `try` block.
            if (strDiscTableNames != "")
            {
                strTableNames = strDiscTableNames.Split(';');
                foreach (string tname in strTableNames)
                {
                    if (tname.Trim() == "")
                        continue;
                    else
                        discTableNames.Add(tname);
                }
            }

            if (!InitConnection(out strErrMsg))
                return null;

            try
            {
                OleDapter = new OleDbDataAdapter(sql_ins, conn);
                OleDapter.SelectCommand.Parameters.AddWithValue("?", strPrjNum);
                dataSet = new DataSet();
                OleDapter.Fill(dataSet, "tbCensorPrjInfo");
                // With no project row there is nothing to print. The method returns null with a
                // message, and later code depends on row 0 existing.
                if (dataSet.Tables["tbCensorPrjInfo"].Rows.Count <= 0)
                {
                    dataSet.Dispose();
                    dataSet = null;
                    strErrMsg = "项目基本信息为空！";
                    return null;
                }

                OleDapter.SelectCommand.CommandText = sql_sub;
                OleDapter.Fill(dataSet, "tbCensorSubPrjInfo");

                OleDapter.SelectCommand.CommandText = sql_designeconuser;
                OleDapter.Fill(dataSet, "tbPrjDesignEconUserInfo");

                // "-1" is only a fallback. The earlier return guarantees a row here, so both
                // values always come from row 0.
                string strProvinceNum = "-1", strCensorTypeNum = "-1";
                if (dataSet.Tables["tbCensorPrjInfo"].Rows.Count > 0)
                {
                    strProvinceNum = dataSet.Tables["tbCensorPrjInfo"].Rows[0]["ProvinceNum"].ToString();
                    strCensorTypeNum = dataSet.Tables["tbCensorPrjInfo"].Rows[0]["CensorTypeNum"].ToString();
                }

                // The old single parameter must be cleared before the three new ones are added.
                // Otherwise it would take the first `?` position.
                OleDapter.SelectCommand.Parameters.Clear();
                OleDapter.SelectCommand.CommandText = sql_Design_doc;
                OleDapter.SelectCommand.Parameters.AddWithValue("?", strProvinceNum);
                OleDapter.SelectCommand.Parameters.AddWithValue("?", strCensorTypeNum);
                OleDapter.SelectCommand.Parameters.AddWithValue("?", strPrjNum);
                OleDapter.Fill(dataSet, "tbCensorPrjDocInfoDetail");

                // The extra-table queries have no placeholders, so no parameters may remain. Each
                // table is stored under the name exactly as given.
                OleDapter.SelectCommand.Parameters.Clear();
                foreach (string tname in discTableNames)
                {
                    OleDapter.SelectCommand.CommandText = "select * from " + tname;
                    OleDapter.Fill(dataSet, tname);
                }

                // These lists collect distinct base and structure type names from the project and
                // all its sub-projects, in first-seen order.
                List<string> baseTypes = new List<string>();
                List<string> structTypes = new List<string>();

                // `BaseTypeName` comes from `tbCensorPrjInfo.*`, and `StructureTypeName` comes
                // from the joined dictionary. Only the base name is trimmed before its emptiness
                // test. The value that is added is always untrimmed.
                if (dataSet.Tables["tbCensorPrjInfo"].Rows[0]["BaseTypeName"].ToString().Trim() != "")
                    baseTypes.Add(dataSet.Tables["tbCensorPrjInfo"].Rows[0]["BaseTypeName"].ToString());

                if (dataSet.Tables["tbCensorPrjInfo"].Rows[0]["StructureTypeName"].ToString() != "")
                    structTypes.Add(dataSet.Tables["tbCensorPrjInfo"].Rows[0]["StructureTypeName"].ToString());

                // Duplicates are found by exact string comparison, so names differing only in
                // spaces count as different.
                foreach (DataRow dr in dataSet.Tables["tbCensorSubPrjInfo"].Rows)
                {
                    if (dr["BaseTypeName"].ToString() != "" && !(baseTypes.Contains(dr["BaseTypeName"].ToString())))
                        baseTypes.Add(dr["BaseTypeName"].ToString());

                    if (dr["StructureTypeName"].ToString() != "" && !(structTypes.Contains(dr["StructureTypeName"].ToString())))
                        structTypes.Add(dr["StructureTypeName"].ToString());
                }

                string strBaseTypesTemp = "";
                string strStructureTypesTemp = "";

                // Each name is prefixed with a full-width comma. For example, names A and B give
                // "，A，B", and the `Substring(1)` below turns this into "A，B".
                foreach (string str in baseTypes)
                {
                    strBaseTypesTemp = strBaseTypesTemp + "，" + str;
                }

                foreach (string str in structTypes)
                {
                    strStructureTypesTemp = strStructureTypesTemp + "，" + str;
                }

                if (strBaseTypesTemp != "") strBaseTypesTemp = strBaseTypesTemp.Substring(1);
                if (strStructureTypesTemp != "") strStructureTypesTemp = strStructureTypesTemp.Substring(1);

                // Only the in-memory row changes. The merged lists replace the project's own
                // values for printing, and nothing is written back.
                dataSet.Tables["tbCensorPrjInfo"].Rows[0]["BaseTypeName"] = strBaseTypesTemp;
                dataSet.Tables["tbCensorPrjInfo"].Rows[0]["StructureTypeName"] = strStructureTypesTemp;

                // A project keeps one print number per calendar year. A new project takes the
                // year's highest `Number` plus one, stored both as an integer and as a six-digit
                // string.
                string strPrintNumber = "";
                int nNumber = 0;
                OleDapter.SelectCommand.CommandText = string.Format("select PrintNumber from tbProjectPrintNumberManage where PrjNum=? and PrintYear={0}", DateTime.Now.Year);
                OleDapter.SelectCommand.Parameters.AddWithValue("?", strPrjNum);
                // `ExecuteScalar` runs directly on the command, so it relies on `conn` being open
                // after `InitConnection`. Each parameter is cleared after use so the next
                // statement starts with none.
                object objNumber = OleDapter.SelectCommand.ExecuteScalar();
                OleDapter.SelectCommand.Parameters.Clear();
                if (objNumber == null || objNumber == DBNull.Value)
                {
                    OleDapter.SelectCommand.CommandText = string.Format("select Max(Number) from tbProjectPrintNumberManage where PrintYear={0}", DateTime.Now.Year);
                    objNumber = OleDapter.SelectCommand.ExecuteScalar();
                    if (objNumber == null || objNumber == DBNull.Value)
                    {
                        strPrintNumber = "000001";
                        nNumber = 1;
                    }
                    else
                    {
                        // The unboxing cast works only if `Max(Number)` comes back as an `Int32`.
                        // Any other type throws, and the `catch` returns null. Padding example: a
                        // maximum of 41 gives 42, then 1000042, then "000042". From 1000000 upward
                        // the six digits wrap, for example 1000000 gives "000000".
                        nNumber = ((int)objNumber) + 1;
                        strPrintNumber = (1000000 + nNumber).ToString().Substring(1);
                    }

                    // The year, string and number are formatted into the SQL text, and only
                    // `PrjNum` is a parameter. The insert is written at once, so a later failure
                    // in this call does not remove it.
                    OleDapter.SelectCommand.CommandText = string.Format("insert into tbProjectPrintNumberManage(PrjNum,PrintYear,PrintNumber,[Number]) values(?,{0},'{1}',{2})", DateTime.Now.Year, strPrintNumber, nNumber);
                    OleDapter.SelectCommand.Parameters.AddWithValue("?", strPrjNum);
                    OleDapter.SelectCommand.ExecuteNonQuery();
                    OleDapter.SelectCommand.Parameters.Clear();
                }
                else
                {
                    // An existing number for this project and year is reused, so repeated prints
                    // in the same year show the same number.
                    strPrintNumber = objNumber.ToString();
                }

                // `NUMBER` is added after all fills, so no query result can clash with it. It
                // holds the string form with leading zeros.
                dataSet.Tables["tbCensorPrjInfo"].Columns.Add("NUMBER", typeof(System.String));
                if (dataSet.Tables["tbCensorPrjInfo"].Rows.Count > 0)
                    dataSet.Tables["tbCensorPrjInfo"].Rows[0]["NUMBER"] = strPrintNumber;

                return dataSet;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                conn.Close();

                if (dataSet != null) dataSet.Dispose();
                if (OleDapter != null) OleDapter.Dispose();

                OleDapter = null;
                dataSet = null;
            }
        }

        /// <summary>
        /// Loads the three first-censor dictionaries into one `DataSet`, under their own table
        /// names, using one reused adapter.
        /// </summary>
        public DataSet ReadFirstCensorDicDataSet(out string strErrMsg)
        {
            strErrMsg = "";
            DataSet dataSet = null;
            OleDbDataAdapter OleDapter = null;
            string sql_TZLY = "select * from tbTZLYDic";
            string sql_XMLB = "select * from tbXMLBDic";
            string sql_XMXZ = "select * from tbXMXZDic";

            if (!InitConnection(out strErrMsg))
                return null;

            try
            {
                OleDapter = new OleDbDataAdapter(sql_TZLY, conn);
                dataSet = new DataSet();
                OleDapter.Fill(dataSet, "tbTZLYDic");
                OleDapter.SelectCommand.CommandText = sql_XMLB;
                OleDapter.Fill(dataSet, "tbXMLBDic");
                OleDapter.SelectCommand.CommandText = sql_XMXZ;
                OleDapter.Fill(dataSet, "tbXMXZDic");

                return dataSet;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                conn.Close();

                if (dataSet != null) dataSet.Dispose();
                if (OleDapter != null) OleDapter.Dispose();

                OleDapter = null;
                dataSet = null;
            }
        }

        /// <summary>
        /// 读取初步审查信息数据集。（每次只能读一张表，因为直接从查询语句读取的。）
        /// 
        /// </summary>
        /// <param name="strFilter">查询条件（不带sql整体意义上的where）</param>
        /// <param name="strOrder">排序条件（不带order</param>
        /// <param name="nPageSize">每页记录数</param>
        /// <param name="nPageIndex">从0开始的当前页，此为传入值</param>
        /// <param name="nRecordSetCount">记录总数</param>
        /// <param name="nPageCount">页面总数</param>
        /// <param name="strErrMsg">如果读取时发生错误，返回错误信息</param>
        /// <returns>数据集。如果发生错误，返回 Null</returns>
        public DataSet ReadFirstCensorDataSet(string strFilter, string strOrder, int nPageSize, ref int nPageIndex, ref int nRecordSetCount, ref int nPageCount, out string strErrMsg)
        {
            // The three `ref` counts are reset here, so their incoming values are ignored. Only
            // `nPageIndex` is read as input.
            nRecordSetCount = 0;
            nPageCount = 0;
            strErrMsg = "";
            DataSet dataSet = null;
            OleDbCommand OleDCmd = null;
            OleDbDataAdapter OleDapter = null;
            object objResult = null;
            int iRowPos = 0;

            // The count query uses the same joins and filter as the data query, so the page count
            // matches the rows the data query can return.
            string sql_ins_total =  @"select count(tbFirstCensor.PrjCode) 
                                    from ((((tbFirstCensor 
                                      left join tbTZLYDic   on tbTZLYDic.TZLYNum = tbFirstCensor.TZLYNum) 
                                      left join tbXMLBDic   on tbXMLBDic.XMLBNum   = tbFirstCensor.XMLBNum)
                                       left join tbXMXZDic   on tbXMXZDic.XMXZNum   = tbFirstCensor.XMXZNum) 
                                      left join tbSHZTDic   on tbSHZTDic.SHZTNum   = tbFirstCensor.SHZTNum) 
                                      where (1=1) {0}";

            string sql_ins = @"select tbFirstCensor.*,tbTZLYDic.TZLYName, 
                               tbXMLBDic.XMLBName,tbXMXZDic.XMXZName,tbSHZTDic.SHZTName 
                               from ((((tbFirstCensor 
                               left join tbTZLYDic   on tbTZLYDic.TZLYNum = tbFirstCensor.TZLYNum)
                               left join tbXMLBDic   on tbXMLBDic.XMLBNum   = tbFirstCensor.XMLBNum) 
                               left join tbXMXZDic   on tbXMXZDic.XMXZNum   = tbFirstCensor.XMXZNum) 
                               left join tbSHZTDic   on tbSHZTDic.SHZTNum   = tbFirstCensor.SHZTNum) 
                               where (1=1) {0} order by {1}";

            // An empty order falls back to `PrjCode` descending. `strOrder`, like `strFilter`, is
            // placed into the SQL unchanged.
            if (strOrder == "")
                strOrder = " tbFirstCensor.PrjCode desc";

            sql_ins_total = string.Format(sql_ins_total, strFilter);
            sql_ins = string.Format(sql_ins, strFilter, strOrder);

            if (!InitConnection(out strErrMsg))
                return null;

            try
            {
                OleDCmd = new OleDbCommand();
                OleDCmd.Connection = conn;
                OleDCmd.CommandText = sql_ins_total;
                objResult = OleDCmd.ExecuteScalar();
                // `count(...)` counts only rows with a non-null `PrjCode`.
                nRecordSetCount = int.Parse(objResult.ToString());
                // This is a ceiling division. For example, 45 records at 20 per page gives 45 / 20
                // = 2, and since 2 * 20 = 40 < 45, the result is 3 pages. A page size of 0 throws
                // `DivideByZeroException`, which the `catch` turns into a null return.
                nPageCount = nRecordSetCount / nPageSize;
                if (nPageCount * nPageSize < nRecordSetCount)
                    nPageCount = nPageCount + 1;
                // The page index is clamped to the range 1..`nPageCount` and written back to the
                // caller. With no records, `nPageCount` is 0, so any positive index becomes 0.
                if (nPageIndex > nPageCount)
                    nPageIndex = nPageCount;
                else if (nPageIndex <= 0)
                    nPageIndex = 1;
                // The index is treated as 1-based: page 1 starts at row 0, and page 3 of 20 starts
                // at row 40. An index of 0 (no records) gives -20, which the next line raises to
                // 0.
                iRowPos = (nPageIndex - 1) * nPageSize;
                if (iRowPos < 0) iRowPos = 0;
                dataSet = new DataSet();
                // The adapter wraps the same command object. Setting `CommandText` therefore
                // replaces the count query with the data query on the same connection.
                OleDapter = new OleDbDataAdapter(OleDCmd);
                OleDapter.SelectCommand.CommandText = sql_ins;
                // This `Fill` overload skips the first `iRowPos` result rows and keeps at most
                // `nPageSize` in "tbFirstCensor". The query itself still reads from the start of
                // the result.
                OleDapter.Fill(dataSet, iRowPos, nPageSize, "tbFirstCensor");

                return dataSet;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                conn.Close();

                if (dataSet != null) dataSet.Dispose();
                if (OleDCmd != null) OleDCmd.Dispose();
                if (OleDapter != null) OleDapter.Dispose();

                OleDapter = null;
                dataSet = null;
                OleDCmd = null;
            }
        }

        /// <summary>
        /// 读取初步审查信息数据集。
        /// 
        /// </summary>
        /// <param name="strID">初步审查项目的Row_GUID</param>
        /// <param name="strErrMsg">如果读取时发生错误，返回错误信息</param>
        /// <returns>数据集。如果发生错误，返回 Null</returns>
        public DataSet ReadFirstCensorInfo(string strID, out string strErrMsg)
        {
            // Returns the three first-censor dictionaries plus the `tbFirstCensor` row whose
            // `Row_GUID` matches `strID`. That row serves as the source for editing an existing
            // record.
            strErrMsg = "";
            DataSet dataSet = null;
            OleDbDataAdapter OleDapter = null;
            string sql_TZLY = "select * from tbTZLYDic";
            string sql_XMLB = "select * from tbXMLBDic";
            string sql_XMXZ = "select * from tbXMXZDic";

            string sql_ins = @"select tbFirstCensor.* from tbFirstCensor where tbFirstCensor.Row_GUID=?";

            if (!InitConnection(out strErrMsg))
                return null;

            try
            {
                // The dictionary queries take no parameters, so the only parameter added is the
                // one for the final query.
                OleDapter = new OleDbDataAdapter(sql_TZLY, conn);
                dataSet = new DataSet();
                OleDapter.Fill(dataSet, "tbTZLYDic");
                OleDapter.SelectCommand.CommandText = sql_XMLB;
                OleDapter.Fill(dataSet, "tbXMLBDic");
                OleDapter.SelectCommand.CommandText = sql_XMXZ;
                OleDapter.Fill(dataSet, "tbXMXZDic");

                OleDapter.SelectCommand.CommandText = sql_ins;
                // A null `strID` is bound as an empty string rather than as a null parameter
                // value.
                OleDapter.SelectCommand.Parameters.AddWithValue("?", strID ?? "");
                OleDapter.Fill(dataSet, "tbFirstCensor");

                return dataSet;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                conn.Close();

                if (dataSet != null) dataSet.Dispose();
                if (OleDapter != null) OleDapter.Dispose();

                OleDapter = null;
                dataSet = null;
            }
        }

        /// <summary>
        /// 保存项目信息，允许添加和修改数据。
        /// 
        /// </summary>
        /// <param name="dr">存放项目信息的数据行</param>
        /// <param name="ds">存放退补类型明细的数据集。如果没有退补类型明细，这里传入Null</param>
        /// <param name="strErrMsg">如果读取时发生错误，返回错误信息</param>
        /// <returns>True为成功，False为失败</returns>
        public bool SaveFirstCensorInfo(DataRow dr, DataSet ds, out string strErrMsg)
        {
            // The transaction is started directly after this, so it relies on `InitConnection`
            // leaving `conn` open.
            if (!InitConnection(out strErrMsg))
                return false;

            strErrMsg = "";
            OleDbTransaction OleDTran = null;
            OleDbCommand OleDCmd = null;
            OleDbDataAdapter OleDapter = null;
            object objResult = null;
            DataTable dataTable = null;

            // The insert is built from every column of the row's table, so the table must contain
            // only columns that exist in `tbFirstCensor`.
            string sql_ins = "insert into tbFirstCensor({0}) values({1})";
            string sql_ins2 = "select count(*) from tbFirstCensor where PrjCode = ?";
            string strFields, strValues;
            strFields = "";
            strValues = "";
            // Each column adds one field name and one placeholder, in column order. For columns A
            // and B this gives "A,B" and "@A,@B" once the leading commas are removed. A table with
            // no columns leaves "" here, and `Substring(1)` then throws outside the `try` block.
            foreach (DataColumn dc in dr.Table.Columns)
            {
                strFields = strFields + "," + dc.ColumnName.ToUpper();
                strValues = strValues + ",@" + dc.ColumnName.ToUpper();
            }
            strFields = strFields.Substring(1);
            strValues = strValues.Substring(1);
            sql_ins = string.Format(sql_ins, strFields, strValues);

            try
            {
                OleDTran = conn.BeginTransaction();
                OleDCmd = new OleDbCommand();
                OleDCmd.Connection = conn;
                OleDCmd.Transaction = OleDTran;
                // A `Row_GUID` of "" or "-1" marks a new record. Any other value is treated as an
                // edit of the stored row with that `Row_GUID`.
                if (dr["Row_GUID"].ToString() == "" || dr["Row_GUID"].ToString() == "-1")
                {
                    // The new GUID is written into the caller's `DataRow` before any check runs.
                    // The row keeps it even when the save later fails.
                    dr["Row_GUID"] = System.Guid.NewGuid().ToString();
                    OleDCmd.CommandText = sql_ins2;
                    OleDCmd.Parameters.AddWithValue("?", dr["PrjCode"].ToString());
                    objResult = OleDCmd.ExecuteScalar();
                    // Any existing row with the same `PrjCode` blocks the insert. The count is
                    // compared as text, so "0" means no clash.
                    if (objResult != null && objResult.ToString() != "0")
                    {
                        strErrMsg = "“项目编号”重复，不能重复添加！";
                        return false;
                    }
                }
                else
                {
                    // For an edit, the record's own row is excluded, so keeping its `PrjCode`
                    // unchanged is not reported as a duplicate.
                    OleDCmd.CommandText = "select count(*) from tbFirstCensor where PrjCode = ? and Row_GUID<>?";
                    OleDCmd.Parameters.AddWithValue("?", dr["PrjCode"].ToString());
                    OleDCmd.Parameters.AddWithValue("?", dr["Row_GUID"].ToString());
                    objResult = OleDCmd.ExecuteScalar();
                    if (objResult != null && objResult.ToString() != "0")
                    {
                        strErrMsg = "“项目编号”重复，不能保存！";
                        return false;
                    }

                    OleDCmd.Parameters.Clear();
                    // An edit is done as delete-then-insert within the transaction. If the insert
                    // fails, the rollback restores the deleted row.
                    OleDCmd.CommandText = "delete from tbFirstCensor where Row_GUID=?";
                    OleDCmd.Parameters.AddWithValue("?", dr["Row_GUID"].ToString());
                    OleDCmd.ExecuteNonQuery();
                }

                OleDCmd.Parameters.Clear();
                OleDCmd.CommandText = sql_ins;
                // The OleDb parameter names are ignored, and values bind by position. This loop
                // walks the same column order as the one that built the placeholders, so each
                // value lands in its own field.
                foreach (DataColumn dc in dr.Table.Columns)
                {
                    // `DateTime` and `byte[]` columns get an explicit `OleDbType`, while other
                    // types are inferred by `AddWithValue`. `DBNull` is passed through as a null
                    // field value in every branch.
                    if (dc.DataType == typeof(System.DateTime))
                    {
                        OleDCmd.Parameters.Add("@" + dc.ColumnName.ToUpper(), OleDbType.Date);
                        if (dr[dc.ColumnName] != DBNull.Value)
                            OleDCmd.Parameters["@" + dc.ColumnName.ToUpper()].Value = dr[dc.ColumnName];
                        else
                            OleDCmd.Parameters["@" + dc.ColumnName.ToUpper()].Value = DBNull.Value;
                    }
                    else if (dc.DataType == typeof(System.Byte[]))
                    {
                        OleDCmd.Parameters.Add("@" + dc.ColumnName.ToUpper(), OleDbType.Binary);
                        if (dr[dc.ColumnName] != DBNull.Value)
                            OleDCmd.Parameters["@" + dc.ColumnName.ToUpper()].Value = dr[dc.ColumnName];
                        else
                            OleDCmd.Parameters["@" + dc.ColumnName.ToUpper()].Value = DBNull.Value;
                    }
                    else
                    {
                        OleDCmd.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), dr[dc.ColumnName]);
                    }
                }
                OleDCmd.ExecuteNonQuery();

                // The commit happens only after the delete, if any, and the insert have both
                // succeeded.
                OleDTran.Commit();

                return true;
            }
            catch (Exception ex)
            {
                // Any exception rolls back the whole transaction, so neither the delete nor the
                // insert is kept.
                if (OleDTran != null) OleDTran.Rollback();
                strErrMsg = ex.Message;
                return false;
            }
            finally
            {
                conn.Close();

                if (OleDTran != null) OleDTran.Dispose();
                if (OleDCmd != null) OleDCmd.Dispose();
                if (OleDapter != null) OleDapter.Dispose();
                if (dataTable != null) dataTable.Dispose();

                OleDCmd = null;
                OleDTran = null;
                OleDapter = null;
                dataTable = null;
            }
        }

    }
}

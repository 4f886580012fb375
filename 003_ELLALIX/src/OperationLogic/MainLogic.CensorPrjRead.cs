/*
 * Reads census project data over OLE DB into DataSets. ReadCensorPrjInfoDataSet counts the
 * matching projects, clamps the requested page into range and fills one page of the joined project
 * list. The three numbered loaders each fill one DataSet with lookup tables plus a single
 * project's records, and differ in which lookups and joins they include. Each public method opens
 * the shared conn through InitConnection, reports failure through strErrMsg with a null result,
 * and closes conn in its finally block once the try has started. In the loaders the project row
 * must be filled before the document detail query, because it supplies the province number.
 * ToSqlNumber and ToSqlText shape caller values before they are spliced into SQL text.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Drawing.Imaging;

namespace ELLALIX.OperationLogic
{
    public partial class MainLogic
    {
        /// <summary>
        /// 条件查询
        /// </summary>
        /// <param name="strFilter">查询条件</param>
        /// <param name="strOrder">排序条件</param>
        /// <param name="nPageSize">每页显示记录数</param>
        /// <param name="nPageIndex">当前页码数</param>
        /// <param name="nRecordSetCount">总记录数</param>
        /// <param name="nPageCount">总页数</param>
        /// <param name="strErrMsg">错误信息</param>
        /// <returns> 返回需查询dataset </returns>
        public DataSet ReadCensorPrjInfoDataSet(string strFilter, string strOrder, int nPageSize, ref int nPageIndex, ref int nRecordSetCount, ref int nPageCount, out string strErrMsg)
        {
            // The out and ref results are reset first, so a failed connection or count query
            // leaves callers with zero counts and an empty message instead of stale values.
            nRecordSetCount = 0;
            nPageCount = 0;
            strErrMsg = "";

            DataSet ds = null;
            OleDbCommand oc = null;
            OleDbDataAdapter oda = null;
            object oCount = null;
            // nPageTotalIndex is the zero-based row offset where the requested page starts, and it
            // is handed to Fill as its start record.
            int nPageTotalIndex = 0;
            //取初始值
            string template = "select count(tbCensorPrjInfo.PrjNum)" +
                 " from (((tbCensorPrjInfo" +
                " left join tbCensorStateDic" +
                 "   on tbCensorStateDic.CensorStateNum = tbCensorPrjInfo.CensorStateNum)" +
                " left join tbCensorTypeDic" +
                 "    on tbCensorTypeDic.CensorTypeNum   = tbCensorPrjInfo.CensorTypeNum)" +
                  "   left join tbCityDic" +
                "          on tbCityDic.CityNum               = tbCensorPrjInfo.CityNum)" +
               "  where (1=1) {0}";
            // Both queries carry the same joins and the same spliced filter, so the count from the
            // first matches the rows the second can page through; the second adds the lookup names
            // and the ordering. The filter goes right after "(1=1)", so a non-empty filter must
            // begin with a connective such as "and ..."; an empty filter selects every project.
            string template2 =
               "select tbCensorPrjInfo.PrjNum,tbCensorPrjInfo.ServerPrjNum,tbCensorPrjInfo.CensorTypeNum,tbCensorPrjInfo.CensorStateNum,tbCensorPrjInfo.PrjName,tbCensorPrjInfo.ReceiveCrePrjDate," +
               "tbCensorPrjInfo.EconCorpName,tbCensorPrjInfo.DesignCorpName,tbCensorPrjInfo.ManageDepartName,tbCensorPrjInfo.CenSorShipName,tbCensorTypeDic.CensorTypeName, " +
               "tbCensorStateDic.CensorStateName,tbCityDic.CityName" +
               " from (((tbCensorPrjInfo" +
               "  left join tbCensorStateDic" +
                "   on tbCensorStateDic.CensorStateNum = tbCensorPrjInfo.CensorStateNum)" +
               "  left join tbCensorTypeDic" +
                "    on tbCensorTypeDic.CensorTypeNum   = tbCensorPrjInfo.CensorTypeNum)" +
                 "   left join tbCityDic" +
               "          on tbCityDic.CityNum               = tbCensorPrjInfo.CityNum)" +
              "  where (1=1) {0} order by {1}";
            // An empty order falls back to type number ascending, then project number descending;
            // any other strOrder is placed verbatim after "order by", so it must be a valid column
            // list.
            if (strOrder == "")
                strOrder = "tbCensorPrjInfo.CensorTypeNum asc,tbCensorPrjInfo.PrjNum desc";
            // Both statements become fixed text here, before the connection is opened.
            template = String.Format(template, strFilter);
            template2 = String.Format(template2, strFilter, strOrder);
            // When InitConnection fails, its message is already in strErrMsg, and null is returned
            // with the counts left at the zeros set above.
            if (!InitConnection(out strErrMsg))
                return null;
            try
            {
                //获取记录总数
                oc = new OleDbCommand();
                // conn is the class's shared connection. This same command object is later handed
                // to the adapter, so the data query runs on it too.
                oc.Connection = conn;
                oc.CommandText = template;
                oCount = oc.ExecuteScalar();
                // ExecuteScalar yields the single count value, and parsing its ToString text
                // accepts whichever numeric type the provider returns.
                nRecordSetCount = Int32.Parse(oCount.ToString());
                // Page count is a ceiling division: 23 records with nPageSize 10 gives 23/10 = 2,
                // and since 2*10 < 23 it becomes 3. An nPageSize of zero throws here and ends in
                // the catch with a null result.
                nPageCount = nRecordSetCount / nPageSize;
                if (nPageCount * nPageSize < nRecordSetCount)
                    nPageCount = nPageCount + 1;
                // The requested page is clamped into range: asking for page 5 of 3 gives 3, and
                // page 0 or a negative page gives 1. With no records nPageCount is 0, so any
                // positive index becomes 0.
                if (nPageIndex > nPageCount)
                    nPageIndex = nPageCount;
                else
                    if (nPageIndex <= 0)
                    nPageIndex = 1;
                // With page 3 and size 10 the offset is (3-1)*10 = 20, which is the 21st row. The
                // clamp below covers the zero-record case, where page 0 would give -10.
                nPageTotalIndex = (nPageIndex - 1) * nPageSize;
                if (nPageTotalIndex < 0)
                    nPageTotalIndex = 0;
                //建立数据集
                ds = new DataSet();
                // The adapter wraps the count command, so changing SelectCommand.CommandText swaps
                // the count statement for the data statement on the same connection.
                oda = new OleDbDataAdapter(oc);
                oda.SelectCommand.CommandText = template2;
                // This Fill overload reads the ordered result and keeps at most nPageSize rows
                // starting at the offset, so paging happens on the client side; callers find the
                // rows under the table name tbCensorPrjInfo.
                oda.Fill(ds, nPageTotalIndex, nPageSize, "tbCensorPrjInfo");
                return ds;
            }
            catch (Exception ex)
            {
                // Any failure, including bad filter or order text, is reported only through
                // strErrMsg and a null result. nRecordSetCount and nPageCount keep whatever values
                // were set before the failure.
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                // The finally block runs on success too, so the shared connection is closed after
                // every call and must be opened by InitConnection again on the next call.
                conn.Close();
                if (ds != null)
                    ds.Dispose();
                if (oc != null)
                    oc.Dispose();
                if (oda != null)
                    oda.Dispose();
                oda = null;
                ds = null;
                oc = null;
            }
        }
        /// <summary>
        /// Loads lookup tables and one project's records into a single DataSet. Its level lookup
        /// keeps only codes whose middle character is 0, and its table list differs from those of
        /// the 002 and 003 loaders.
        /// </summary>
        public DataSet ReadCensorPrjInfo001(string strCensorTypeNum, string strID, string strCopyProjectID, out string strErrMsg)
        {
            strErrMsg = "";
            DataSet ds = null;
            OleDbDataAdapter oda = null;
            // readID picks the copy source. The copy ID is used only when strID is empty or "-1"
            // and strCopyProjectID is neither. For strID "-1" and copy "57", the main project row
            // (and so the province number) comes from project 57, while the child-table queries
            // below still use strID.
            string readID = ((strID == "" || strID == "-1") && (strCopyProjectID != "" && strCopyProjectID != "-1")) ? strCopyProjectID : strID;
            //获取需要的数据集表
            string template0 = "select * from tbProvinceDic";
            string template1 = "select * from tbCityDic";
            string template2 = "select * from tbPrjEconTypeDic";
            string template3 = "select * from tbPrjTypeDic";
            string template4 = "select * from tbPrjPropertyDic";
            string template5 = "select * from tbPrjFunctionDic";
            string template6 = "select * from tbPrjStructureTypeDic";
            // LIKE with '_0_' matches only three-character codes whose middle character is 0.
            string template7 = "select * from tbPrjLevelDic where PrjLevelNum LIKE '_0_'";
            string template8 = "select * from tbPrjDefenceLevelDic";
            string template9 = "select * from TBCERTTITLELEVELDIC";
            string template10 = "select * from tbPrjBaseTypeDic";
            string template11 = "select * from tbRegEngineerTypeDic";
            // Only the main project row uses readID. The sub-project, staff, document detail and
            // design head queries use strID, so when strID is empty they compare PrjNum with NULL,
            // which matches no rows, and when it is "-1" they compare with -1.
            string template12 = "select * from tbCensorPrjInfo where PrjNum=" + ToSqlNumber(readID);
            string template13 = "SELECT tbCensorSubPrjInfo.*,tbPrjLevelDic.PrjLevelName,tbPrjSafeLevelDic.SafeLevelName, tbPrjStructureTypeDic.StructureTypeName FROM (((tbCensorSubPrjInfo LEFT OUTER JOIN tbPrjSafeLevelDic     ON tbCensorSubPrjInfo.SafeLevelNum     = tbPrjSafeLevelDic.SafeLevelNum) LEFT OUTER JOIN tbPrjLevelDic         ON tbCensorSubPrjInfo.PrjLevelNum      = tbPrjLevelDic.PrjLevelNum) LEFT OUTER JOIN tbPrjStructureTypeDic ON tbCensorSubPrjInfo.StructureTypeNum = tbPrjStructureTypeDic.StructureTypeNum) where tbCensorSubPrjInfo.PrjNum =" + ToSqlNumber(strID);
            string template14 = " SELECT  tbPrjDesignEconUserInfo.*      ,tbSexDic.SexName,tbIDTypeDic.IDTypeName,tbRegEngineerTypeDic.RegEngineerTypeName,(tbProfessionalPositionDic.ProfessionalPositionName + '（' + tbProfessionalPositionDic.leveldesc +'）') as ProfessionalPositionName FROM ((((tbPrjDesignEconUserInfo LEFT OUTER JOIN tbSexDic                  ON tbPrjDesignEconUserInfo.SexNum                  = tbSexDic.SexNum) LEFT OUTER JOIN tbIDTypeDic               ON tbPrjDesignEconUserInfo.IDTypeNum               = tbIDTypeDic.IDTypeNum) LEFT OUTER JOIN tbRegEngineerTypeDic      ON tbPrjDesignEconUserInfo.RegEngineerTypeNum      = tbRegEngineerTypeDic.RegEngineerTypeNum) LEFT OUTER JOIN tbProfessionalPositionDic ON tbPrjDesignEconUserInfo.ProfessionalPositionNum = tbProfessionalPositionDic.ProfessionalPositionNum) Where tbPrjDesignEconUserInfo.PrjNum =" + ToSqlNumber(strID);
            // The placeholders are filled as {0} project number, {1} escaped census type inside
            // quotes and {2} province number. The province and type limits sit in the join
            // condition, so detail rows without a matching type still come back, with a null type
            // name.
            string template15 = "SELECT tbCensorPrjDocInfoDetail.*,tbPrjDocTypeDic.PrjDocTypeName FROM tbCensorPrjDocInfoDetail LEFT JOIN tbPrjDocTypeDic ON (tbCensorPrjDocInfoDetail.PrjDocTypeNum = tbPrjDocTypeDic.PrjDocTypeNum and tbPrjDocTypeDic.ProvinceNum={2} and tbPrjDocTypeDic.CensorTypeNum='{1}')WHERE tbCensorPrjDocInfoDetail.PrjNum={0}";
            // Both {0} slots take the same escaped census type. The ProvinceNum equality in the
            // join pairs each document with the type row for its own province.
            string template16 = "SELECT tbPrjDocDic.*,tbPrjDocTypeDic.PrjDocTypeName FROM tbPrjDocDic LEFT JOIN tbPrjDocTypeDic ON (tbPrjDocDic.PrjDocTypeNum = tbPrjDocTypeDic.PrjDocTypeNum and tbPrjDocDic.ProvinceNum = tbPrjDocTypeDic.ProvinceNum and tbPrjDocTypeDic.CensorTypeNum='{0}') where tbPrjDocDic.CensorTypeNum='{0}'";
            string template17 = "select * from tbCountyDic";
            string template18 = "select * from tbInvestNatureDic";
            string template19 = "select * from tbTheProjectFileDic";
            string template20 = "select * from tbDesignCorpHead where PrjNum=" + ToSqlNumber(strID);
            if (!InitConnection(out strErrMsg))
                return null;
            try
            {
                // One adapter serves every query by swapping its CommandText. Each Fill adds a new
                // table under the given name, and callers look the tables up by these names.
                oda = new OleDbDataAdapter(template0, conn);
                ds = new DataSet();
                oda.Fill(ds, "tbProvinceDic");
                oda.SelectCommand.CommandText = template1;
                oda.Fill(ds, "tbCityDic");
                oda.SelectCommand.CommandText = template2;
                oda.Fill(ds, "tbPrjEconTypeDic");
                oda.SelectCommand.CommandText = template3;
                oda.Fill(ds, "tbPrjTypeDic");
                oda.SelectCommand.CommandText = template4;
                oda.Fill(ds, "tbPrjPropertyDic");
                oda.SelectCommand.CommandText = template5;
                oda.Fill(ds, "tbPrjFunctionDic");
                oda.SelectCommand.CommandText = template6;
                oda.Fill(ds, "tbPrjStructureTypeDic");
                oda.SelectCommand.CommandText = template7;
                oda.Fill(ds, "tbPrjLevelDic");
                oda.SelectCommand.CommandText = template8;
                oda.Fill(ds, "tbPrjDefenceLevelDic");
                oda.SelectCommand.CommandText = template9;
                oda.Fill(ds, "TBCERTTITLELEVELDIC");
                oda.SelectCommand.CommandText = template10;
                oda.Fill(ds, "tbPrjBaseTypeDic");
                oda.SelectCommand.CommandText = template11;
                oda.Fill(ds, "tbRegEngineerTypeDic");
                oda.SelectCommand.CommandText = template12;
                oda.Fill(ds, "tbCensorPrjInfo");
                oda.SelectCommand.CommandText = template13;
                oda.Fill(ds, "tbCensorSubPrjInfo");
                oda.SelectCommand.CommandText = template14;
                oda.Fill(ds, "tbPrjDesignEconUserInfo");
                // The province number comes from the project row that was just loaded, so this
                // step must follow the tbCensorPrjInfo fill. With no such row it stays "-1".
                String strProvinceNum = "-1";
                if (ds.Tables["tbCensorPrjInfo"].Rows.Count > 0)
                    strProvinceNum = ds.Tables["tbCensorPrjInfo"].Rows[0]["ProvinceNum"].ToString();
                // strProvinceNum is inserted as raw text because it was read from the database row
                // rather than taken from the caller.
                oda.SelectCommand.CommandText = string.Format(template15, ToSqlNumber(strID), ToSqlText(strCensorTypeNum), strProvinceNum);
                oda.Fill(ds, "tbCensorPrjDocInfoDetail");
                oda.SelectCommand.CommandText = string.Format(template16, ToSqlText(strCensorTypeNum));
                oda.Fill(ds, "tbPrjDocDic");
                oda.SelectCommand.CommandText = template17;
                oda.Fill(ds, "tbCountyDic");
                oda.SelectCommand.CommandText = template18;
                oda.Fill(ds, "tbInvestNatureDic");
                oda.SelectCommand.CommandText = template19;
                oda.Fill(ds, "tbTheProjectFileDic");
                oda.SelectCommand.CommandText = template20;
                oda.Fill(ds, "tbDesignCorpHead");
                // The Boolean column exists only in the returned DataSet, not in the database
                // table, and every document row starts out selected.
                ds.Tables["tbPrjDocDic"].Columns.Add("IsSelected", System.Type.GetType("System.Boolean"));
                foreach (DataRow row in ds.Tables["tbPrjDocDic"].Rows)
                {
                    row["IsSelected"] = true;
                }
                return ds;
            }
            catch (Exception ex)
            {
                // On any failure the partly filled DataSet is dropped, and null is returned with
                // the exception message.
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                // The connection is closed both after returning data and after a failure.
                conn.Close();
                if (ds != null)
                    ds.Dispose();
                if (oda != null)
                    oda.Dispose();
                oda = null;
                ds = null;
            }
        }
        /// <summary>
        /// Follows the same flow as ReadCensorPrjInfo001 with a different set of lookup tables, a
        /// level lookup restricted to codes whose middle character is 2, and an added table of
        /// census department rows.
        /// </summary>
        public DataSet ReadCensorPrjInfo002(string strCensorTypeNum, string strID, string strCopyProjectID, out string strErrMsg)
        {
            strErrMsg = "";
            DataSet ds = null;
            OleDbDataAdapter oda = null;
            // The copy-source rule is the same as in ReadCensorPrjInfo001. Here the copy ID
            // replaces strID for both the project row and the census department lookup.
            string readID = ((strID == "" || strID == "-1") && (strCopyProjectID != "" && strCopyProjectID != "-1")) ? strCopyProjectID : strID;
            //获取需要的数据集表
            string template0 = "select * from tbProvinceDic";
            string template1 = "select * from tbCityDic";
            string template2 = "select * from tbPrjPropertyDic";
            string template3 = "select * from tbPrjTradeTypeDic";
            string template4 = "select * from tbPrjStructureTypeDic";
            string template5 = "select * from tbPrjLevelDic where PrjLevelNum LIKE '_2_'";
            string template6 = "select * from tbCheckResultDic";
            string template7 = "select * from TBCERTTITLELEVELDIC";
            string template8 = "select * from tbPrjBaseTypeDic";
            string template9 = "select * from tbCensorPrjInfo where PrjNum=" + ToSqlNumber(readID);
            string template10 = "SELECT tbCensorSubPrjInfo.*,tbPrjLevelDic.PrjLevelName,tbPrjSafeLevelDic.SafeLevelName,  tbPrjStructureTypeDic.StructureTypeName FROM (((tbCensorSubPrjInfo LEFT OUTER JOIN tbPrjSafeLevelDic     ON tbCensorSubPrjInfo.SafeLevelNum     = tbPrjSafeLevelDic.SafeLevelNum) LEFT OUTER JOIN tbPrjLevelDic         ON tbCensorSubPrjInfo.PrjLevelNum      = tbPrjLevelDic.PrjLevelNum) LEFT OUTER JOIN tbPrjStructureTypeDic ON tbCensorSubPrjInfo.StructureTypeNum = tbPrjStructureTypeDic.StructureTypeNum) where tbCensorSubPrjInfo.PrjNum =" + ToSqlNumber(strID);
            string template11 = " SELECT  tbPrjDesignEconUserInfo.*      ,tbSexDic.SexName,tbIDTypeDic.IDTypeName,tbRegEngineerTypeDic.RegEngineerTypeName,(tbProfessionalPositionDic.ProfessionalPositionName + '（' + tbProfessionalPositionDic.leveldesc +'）') as ProfessionalPositionName FROM ((((tbPrjDesignEconUserInfo LEFT OUTER JOIN tbSexDic                  ON tbPrjDesignEconUserInfo.SexNum                  = tbSexDic.SexNum) LEFT OUTER JOIN tbIDTypeDic               ON tbPrjDesignEconUserInfo.IDTypeNum               = tbIDTypeDic.IDTypeNum) LEFT OUTER JOIN tbRegEngineerTypeDic      ON tbPrjDesignEconUserInfo.RegEngineerTypeNum      = tbRegEngineerTypeDic.RegEngineerTypeNum) LEFT OUTER JOIN tbProfessionalPositionDic ON tbPrjDesignEconUserInfo.ProfessionalPositionNum = tbProfessionalPositionDic.ProfessionalPositionNum) Where tbPrjDesignEconUserInfo.PrjNum =" + ToSqlNumber(strID);
            string template12 = "SELECT tbCensorPrjDocInfoDetail.*,tbPrjDocTypeDic.PrjDocTypeName FROM tbCensorPrjDocInfoDetail LEFT JOIN tbPrjDocTypeDic ON (tbCensorPrjDocInfoDetail.PrjDocTypeNum = tbPrjDocTypeDic.PrjDocTypeNum and tbPrjDocTypeDic.ProvinceNum={2} and tbPrjDocTypeDic.CensorTypeNum='{1}')WHERE tbCensorPrjDocInfoDetail.PrjNum={0}";
            string template13 = "SELECT tbPrjDocDic.*,tbPrjDocTypeDic.PrjDocTypeName FROM tbPrjDocDic LEFT JOIN tbPrjDocTypeDic ON (tbPrjDocDic.PrjDocTypeNum = tbPrjDocTypeDic.PrjDocTypeNum and tbPrjDocDic.ProvinceNum = tbPrjDocTypeDic.ProvinceNum and tbPrjDocTypeDic.CensorTypeNum='{0}') where tbPrjDocDic.CensorTypeNum='{0}'";
            // The subquery takes the department code from the project row with the given number,
            // so the department list follows the copy source whenever readID is the copy ID.
            string template14 = "SELECT  tbCensorDepartInfo.*, tbCensorShipTitleLevelDic.CensorShipTitleLevelName FROM tbCensorDepartInfo LEFT JOIN tbCensorShipTitleLevelDic  ON tbCensorDepartInfo.CensorShipTitleLevelNum = tbCensorShipTitleLevelDic.CensorShipTitleLevelNum where tbCensorDepartInfo.FullCorpCode in(select CensorDepartFullcorpCode from tbCensorPrjInfo where PrjNum={0})";
            string template15 = "select * from tbCountyDic";
            string template16 = "select * from tbInvestNatureDic";
            string template17 = "select * from tbTheProjectFileDic";
            string template18 = "select * from tbDesignCorpHead where PrjNum=" + ToSqlNumber(strID);
            if (!InitConnection(out strErrMsg))
                return null;
            try
            {
                oda = new OleDbDataAdapter(template0, conn);
                ds = new DataSet();
                oda.Fill(ds, "tbProvinceDic");
                oda.SelectCommand.CommandText = template1;
                oda.Fill(ds, "tbCityDic");
                oda.SelectCommand.CommandText = template2;
                oda.Fill(ds, "tbPrjPropertyDic");
                oda.SelectCommand.CommandText = template3;
                oda.Fill(ds, "tbPrjTradeTypeDic");
                oda.SelectCommand.CommandText = template4;
                oda.Fill(ds, "tbPrjStructureTypeDic");
                oda.SelectCommand.CommandText = template5;
                oda.Fill(ds, "tbPrjLevelDic");
                oda.SelectCommand.CommandText = template6;
                oda.Fill(ds, "tbCheckResultDic");
                oda.SelectCommand.CommandText = template7;
                oda.Fill(ds, "TBCERTTITLELEVELDIC");
                oda.SelectCommand.CommandText = template8;
                oda.Fill(ds, "tbPrjBaseTypeDic");
                oda.SelectCommand.CommandText = template9;
                oda.Fill(ds, "tbCensorPrjInfo");
                oda.SelectCommand.CommandText = template10;
                oda.Fill(ds, "tbCensorSubPrjInfo");
                oda.SelectCommand.CommandText = template11;
                oda.Fill(ds, "tbPrjDesignEconUserInfo");
                // This step must follow the tbCensorPrjInfo fill, which here comes from template9.
                // The value stays "-1" when that project row is absent.
                String strProvinceNum = "-1";
                if (ds.Tables["tbCensorPrjInfo"].Rows.Count > 0)
                    strProvinceNum = ds.Tables["tbCensorPrjInfo"].Rows[0]["ProvinceNum"].ToString();
                oda.SelectCommand.CommandText = string.Format(template12, ToSqlNumber(strID), ToSqlText(strCensorTypeNum), strProvinceNum);
                oda.Fill(ds, "tbCensorPrjDocInfoDetail");
                oda.SelectCommand.CommandText = string.Format(template13, ToSqlText(strCensorTypeNum));
                oda.Fill(ds, "tbPrjDocDic");
                // This query uses readID, unlike the detail queries, so a copied project also
                // brings over the source project's census department.
                oda.SelectCommand.CommandText = string.Format(template14, ToSqlNumber(readID));
                oda.Fill(ds, "tbCensorDepartInfo");
                oda.SelectCommand.CommandText = template15;
                oda.Fill(ds, "tbCountyDic");
                oda.SelectCommand.CommandText = template16;
                oda.Fill(ds, "tbInvestNatureDic");
                oda.SelectCommand.CommandText = template17;
                oda.Fill(ds, "tbTheProjectFileDic");
                oda.SelectCommand.CommandText = template18;
                oda.Fill(ds, "tbDesignCorpHead");
                // As in the other loaders, IsSelected is added on the client side and set to true
                // for every row.
                ds.Tables["tbPrjDocDic"].Columns.Add("IsSelected", System.Type.GetType("System.Boolean"));
                foreach (DataRow row in ds.Tables["tbPrjDocDic"].Rows)
                {
                    row["IsSelected"] = true;                    
                }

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
                if (oda != null)
                    oda.Dispose();
                oda = null;
                ds = null;
            }
        }
        /// <summary>
        /// Follows the same flow for a third layout. It adds heating system and defence level
        /// lookups, and its sub-project query also joins the funkhole, fireproof and heating system
        /// names.
        /// </summary>
        public DataSet ReadCensorPrjInfo003(string strCensorTypeNum, string strID, string strCopyProjectID, out string strErrMsg)
        {
            strErrMsg = "";
            DataSet ds = null;
            OleDbDataAdapter oda = null;
            // The readID rule is the same as in the other two loaders.
            string readID = ((strID == "" || strID == "-1") && (strCopyProjectID != "" && strCopyProjectID != "-1")) ? strCopyProjectID : strID; 
            //获取需要的数据集表
            string template0 = "select * from tbProvinceDic";
            string template1 = "select * from tbCityDic";
            string template2 = "select * from HeatingSystemTypeDic";
            string template3 = "select * from tbPrjDefenceLeveldic";
            string template4 = "select * from tbPrjPropertyDic";
            string template5 = "select * from tbPrjFunctiondic";
            string template6 = "select * from tbPrjStructureTypeDic";
            string template7 = "select * from tbPrjLevelDic where PrjLevelNum LIKE '_2_'";
            string template8 = "select * from tbCheckResultDic";
            string template9 = "select * from TBCERTTITLELEVELDIC";
            string template10 = "select * from tbPrjBaseTypeDic";
            string template11 = "select * from tbCensorPrjInfo where PrjNum=" + ToSqlNumber(readID);
            // The nested left joins keep every sub-project row even when a lookup code has no
            // match; the missing names come back null.
            string template12 = "SELECT tbCensorSubPrjInfo.*,tbPrjLevelDic.PrjLevelName,tbPrjSafeLevelDic.SafeLevelName,  tbPrjStructureTypeDic.StructureTypeName, tbPrjFunkholeLevelDic.FunkholeLevelName,tbFireproofLevelDic.FireproofLevelName,HEATINGSYSTEMTYPEDIC.HeatingSystemTypeName FROM ((((((tbCensorSubPrjInfo LEFT OUTER JOIN tbPrjSafeLevelDic     ON tbCensorSubPrjInfo.SafeLevelNum      = tbPrjSafeLevelDic.SafeLevelNum) LEFT OUTER JOIN tbPrjLevelDic         ON tbCensorSubPrjInfo.PrjLevelNum       = tbPrjLevelDic.PrjLevelNum) LEFT OUTER JOIN tbPrjStructureTypeDic ON tbCensorSubPrjInfo.StructureTypeNum  = tbPrjStructureTypeDic.StructureTypeNum) LEFT OUTER JOIN tbPrjFunkholeLevelDic ON tbCensorSubPrjInfo.FunkholeLevelNum  = tbPrjFunkholeLevelDic.FunkholeLevelNum) LEFT OUTER JOIN tbFireproofLevelDic   ON tbCensorSubPrjInfo.FireproofLevelNum = tbFireproofLevelDic.FireproofLevelNum) LEFT JOIN HEATINGSYSTEMTYPEDIC   ON tbCensorSubPrjInfo.HeatingSystemTypeNum = HEATINGSYSTEMTYPEDIC.HeatingSystemTypeNum) where tbCensorSubPrjInfo.PrjNum =" + ToSqlNumber(strID);
            string template13 = " SELECT  tbPrjDesignEconUserInfo.*      ,tbSexDic.SexName,tbIDTypeDic.IDTypeName,tbRegEngineerTypeDic.RegEngineerTypeName,(tbProfessionalPositionDic.ProfessionalPositionName + '（' + tbProfessionalPositionDic.leveldesc +'）') as ProfessionalPositionName FROM ((((tbPrjDesignEconUserInfo LEFT OUTER JOIN tbSexDic                  ON tbPrjDesignEconUserInfo.SexNum                  = tbSexDic.SexNum) LEFT OUTER JOIN tbIDTypeDic               ON tbPrjDesignEconUserInfo.IDTypeNum               = tbIDTypeDic.IDTypeNum) LEFT OUTER JOIN tbRegEngineerTypeDic      ON tbPrjDesignEconUserInfo.RegEngineerTypeNum      = tbRegEngineerTypeDic.RegEngineerTypeNum) LEFT OUTER JOIN tbProfessionalPositionDic ON tbPrjDesignEconUserInfo.ProfessionalPositionNum = tbProfessionalPositionDic.ProfessionalPositionNum) Where tbPrjDesignEconUserInfo.PrjNum =" + ToSqlNumber(strID);
            string template14 = "SELECT tbCensorPrjDocInfoDetail.*,tbPrjDocTypeDic.PrjDocTypeName FROM tbCensorPrjDocInfoDetail LEFT JOIN tbPrjDocTypeDic ON (tbCensorPrjDocInfoDetail.PrjDocTypeNum = tbPrjDocTypeDic.PrjDocTypeNum and tbPrjDocTypeDic.ProvinceNum={2} and tbPrjDocTypeDic.CensorTypeNum='{1}')WHERE tbCensorPrjDocInfoDetail.PrjNum={0}";
            string template15 = "SELECT tbPrjDocDic.*,tbPrjDocTypeDic.PrjDocTypeName FROM tbPrjDocDic LEFT JOIN tbPrjDocTypeDic ON (tbPrjDocDic.PrjDocTypeNum = tbPrjDocTypeDic.PrjDocTypeNum and tbPrjDocDic.ProvinceNum = tbPrjDocTypeDic.ProvinceNum and tbPrjDocTypeDic.CensorTypeNum='{0}') where tbPrjDocDic.CensorTypeNum='{0}'";
            string template16 = "SELECT  tbCensorDepartInfo.*, tbCensorShipTitleLevelDic.CensorShipTitleLevelName FROM tbCensorDepartInfo LEFT JOIN tbCensorShipTitleLevelDic  ON tbCensorDepartInfo.CensorShipTitleLevelNum = tbCensorShipTitleLevelDic.CensorShipTitleLevelNum where tbCensorDepartInfo.FullCorpCode in(select CensorDepartFullcorpCode from tbCensorPrjInfo where PrjNum={0})";
            string template17 = "select * from tbCountyDic";
            string template18 = "select * from tbInvestNatureDic";
            string template19 = "select * from tbTheProjectFileDic";
            string template20 = "select * from tbDesignCorpHead where PrjNum=" + ToSqlNumber(strID);
            if (!InitConnection(out strErrMsg))
                return null;
            try
            {
                oda = new OleDbDataAdapter(template0, conn);
                ds = new DataSet();
                oda.Fill(ds, "tbProvinceDic");
                oda.SelectCommand.CommandText = template1;
                oda.Fill(ds, "tbCityDic");
                oda.SelectCommand.CommandText = template2;
                oda.Fill(ds, "HeatingSystemTypeDic");
                oda.SelectCommand.CommandText = template3;
                oda.Fill(ds, "tbPrjDefenceLeveldic");
                oda.SelectCommand.CommandText = template4;
                oda.Fill(ds, "tbPrjPropertyDic");
                oda.SelectCommand.CommandText = template5;
                oda.Fill(ds, "tbPrjFunctiondic");
                oda.SelectCommand.CommandText = template6;
                oda.Fill(ds, "tbPrjStructureTypeDic");
                oda.SelectCommand.CommandText = template7;
                oda.Fill(ds, "tbPrjLevelDic");
                oda.SelectCommand.CommandText = template8;
                oda.Fill(ds, "tbCheckResultDic");
                oda.SelectCommand.CommandText = template9;
                oda.Fill(ds, "TBCERTTITLELEVELDIC");
                oda.SelectCommand.CommandText = template10;
                oda.Fill(ds, "tbPrjBaseTypeDic");
                oda.SelectCommand.CommandText = template11;
                oda.Fill(ds, "tbCensorPrjInfo");
                oda.SelectCommand.CommandText = template12;
                oda.Fill(ds, "tbCensorSubPrjInfo");
                oda.SelectCommand.CommandText = template13;
                oda.Fill(ds, "tbPrjDesignEconUserInfo");
                // This step depends on the tbCensorPrjInfo fill from template11 above, and the
                // value stays "-1" when no project row was found.
                String strProvinceNum = "-1";
                if (ds.Tables["tbCensorPrjInfo"].Rows.Count > 0)
                    strProvinceNum = ds.Tables["tbCensorPrjInfo"].Rows[0]["ProvinceNum"].ToString();
                oda.SelectCommand.CommandText = string.Format(template14, ToSqlNumber(strID), ToSqlText(strCensorTypeNum), strProvinceNum);
                oda.Fill(ds, "tbCensorPrjDocInfoDetail");
                oda.SelectCommand.CommandText = string.Format(template15, ToSqlText(strCensorTypeNum));
                oda.Fill(ds, "tbPrjDocDic");
                // This query uses readID, so the department list follows the copy source just as
                // the project row does.
                oda.SelectCommand.CommandText = string.Format(template16, ToSqlNumber(readID));
                oda.Fill(ds, "tbCensorDepartInfo");
                oda.SelectCommand.CommandText = template17;
                oda.Fill(ds, "tbCountyDic");
                oda.SelectCommand.CommandText = template18;
                oda.Fill(ds, "tbInvestNatureDic");
                oda.SelectCommand.CommandText = template19;
                oda.Fill(ds, "tbTheProjectFileDic");
                oda.SelectCommand.CommandText = template20;
                oda.Fill(ds, "tbDesignCorpHead");
                // Every document row is marked selected in the client-side column.
                ds.Tables["tbPrjDocDic"].Columns.Add("IsSelected", System.Type.GetType("System.Boolean"));
                foreach (DataRow row in ds.Tables["tbPrjDocDic"].Rows)
                {
                    row["IsSelected"] = true;
                }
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
                if (oda != null)
                    oda.Dispose();
                oda = null;
                ds = null;
            }
        }
        //数字参数只允许合法数字进入SQL
        private static string ToSqlNumber(string strValue)
        {
            // Turns a caller value into SQL number text. Anything long.TryParse accepts is
            // re-rendered from the parsed value, so " 42 " becomes "42" and "-1" stays "-1".
            // Anything else, including empty text or null, becomes the literal NULL.
            long nValue;
            if (long.TryParse(strValue, out nValue))
                return nValue.ToString();
            return "NULL";
        }
        //字符串参数转义单引号
        private static string ToSqlText(string strValue)
        {
            // Doubles each single quote so the value stays inside its quoted literal: a'b becomes
            // a''b. Null passes through unchanged, and string.Format then renders it as empty
            // text, so the query compares with ''.
            return strValue == null ? null : strValue.Replace("'", "''");
        }
    }
}

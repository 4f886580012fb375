/*
 * Fills two Word print templates from a DataSet of review data for a housing construction project.
 * Print_HouseDesign numbers the rows of three detail tables and copies single values from the
 * first tbCensorPrjInfo row into %NAME% placeholders. It also turns coded choices into ticked (√)
 * or empty (□) boxes, totals the submitted document counts per document type, registers repeating
 * row regions, and then calls PrintDoc. Print_JieNengCenSor_House copies numbered field rows of
 * tbJieNengCensor into %fieldN% placeholders, and shows fields 60 to 62 as yes/no box pairs. In
 * both methods every placeholder has to be in t.ReplaceTable before PrintDoc runs, and PrintDoc
 * writes a file named from the project name and today's date.
 */
using System;
using System.Data;

namespace CenSorPrintDocument
{
    public partial class CensorProjectPrintDocument
    {
        #region 打印房屋建筑工程设计审查表
        /// <summary>
        /// 打印房屋建筑工程设计审查表
        /// </summary>
        /// <param name="ds">数据集</param>
        /// <param name="strPrjName">项目名称</param>
        /// <param name="strTemplateName">模板名称</param>
        public void Print_HouseDesign(DataSet ds, string strPrjName, string strTemplateName)
        {
            //添加序列列
            ds.Tables["tbCensorSubPrjInfo"].Columns.Add("RowNo", typeof(int));
            // The RowNo columns are added to the caller's own DataSet. DataColumnCollection.Add
            // rejects a name that already exists, so running this method twice on the same DataSet
            // throws.
            ds.Tables["tbPrjDesignEconUserInfo"].Columns.Add("RowNo", typeof(int));
            ds.Tables["tbCensorPrjDocInfoDetail"].Columns.Add("RowNo", typeof(int));
            // Each table gets 1-based numbers in its current row order, so three sub-project rows
            // get 1, 2 and 3.
            for (int i = 0; i < ds.Tables["tbCensorSubPrjInfo"].Rows.Count; i++)
            {
                ds.Tables["tbCensorSubPrjInfo"].Rows[i]["RowNo"] = i + 1;
            }
            for (int i = 0; i < ds.Tables["tbPrjDesignEconUserInfo"].Rows.Count; i++)
            {
                ds.Tables["tbPrjDesignEconUserInfo"].Rows[i]["RowNo"] = i + 1;
            }
            for (int i = 0; i < ds.Tables["tbCensorPrjDocInfoDetail"].Rows.Count; i++)
            {
                ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["RowNo"] = i + 1;
            }
            // The sub-project level column is renamed to SUBPRJ_PRJLEVELNAME, the name listed in
            // CensorSubPrjInfo below. The rename has to happen before AddLoopInfo receives that
            // list, and it stays on the caller's table.
            ds.Tables["tbCensorSubPrjInfo"].Columns["PRJLEVELNAME"].ColumnName = "SUBPRJ_PRJLEVELNAME";
            // Every later call fills this one template object, and PrintDoc at the end uses what
            // was collected.
            NewTemplatePrint t = new NewTemplatePrint(strTemplateName);

            // These column lists go to AddLoopInfo together with their tables. Every name must
            // exist in its table after the RowNo columns and the rename above.
            string[] CensorSubPrjInfo = { "RowNo", "SUBPRJNAME", "FLOORCOUNT", "BOTTOMFLOORCOUNT", "BUILDHEIGHT", "AREA"
                                        , "SUBPRJ_PRJLEVELNAME", "FIREPROOFLEVELNAME", "STRUCTURETYPENAME", "INVEST" };
            string[] UserInfo = { "RowNo", "USERNAME", "IDCARD", "SPECIALITYNAME", "REGENGINEERTYPENAME", "REGSEALNUM" };
            string[] CensorPrjDocInfoDetail = { "RowNo", "DOCNAME", "PrjDocTypeName", "DOCCOUNT", "REMARK" };
            //文本替换

            string replaceTxt = "";
            string replaceSelect = "";
            // Reused by each box group below. It holds the chosen option code, and later the
            // document total for one document type.
            int get选项数字 = 0;
            // All scalar placeholders read row 0 of tbCensorPrjInfo, so that table needs at least
            // one row. ToString turns a DBNull value into an empty string.
            t.ReplaceTable.Add("%PRJNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJNAME"].ToString());
            t.ReplaceTable.Add("%BARGAINNUM%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BARGAINNUM"].ToString());
            t.ReplaceTable.Add("%ADDRESS%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ADDRESS"].ToString());
            t.ReplaceTable.Add("%BUILDCORPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BUILDCORPNAME"].ToString());
            t.ReplaceTable.Add("%COPRCMAN%", ds.Tables["tbCensorPrjInfo"].Rows[0]["COPRCMAN"].ToString());
            t.ReplaceTable.Add("%OFFICEPHONE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["OFFICEPHONE"].ToString());
            t.ReplaceTable.Add("%EconCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpName"].ToString());
            t.ReplaceTable.Add("%EconCorpTitleLevel%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpTitleLevel"].ToString());
            t.ReplaceTable.Add("%EconCorpCertCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpCertCode"].ToString());
            t.ReplaceTable.Add("%DesignCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpName"].ToString());
            t.ReplaceTable.Add("%DesignCorpTitleLevel%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpTitleLevel"].ToString());
            t.ReplaceTable.Add("%DesignCorpCertCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpCertCode"].ToString());
            t.ReplaceTable.Add("%CENSORDEPARTCertCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorCertCode"].ToString());
            t.ReplaceTable.Add("%CENSORDEPARTName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DepartName"].ToString());

            t.ReplaceTable.Add("%ALLAREA%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLAREA"].ToString());
            t.ReplaceTable.Add("%BUILDHEIGHT%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BUILDHEIGHT"].ToString());
            t.ReplaceTable.Add("%FLOORCOUNT%", ds.Tables["tbCensorPrjInfo"].Rows[0]["FLOORCOUNT"].ToString());
            t.ReplaceTable.Add("%BOTTOMFLOORCOUNT%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BOTTOMFLOORCOUNT"].ToString());
            t.ReplaceTable.Add("%BaseTypeName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BaseTypeName"].ToString());
            t.ReplaceTable.Add("%STRUCTURETYPENAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["STRUCTURETYPENAME"].ToString());
            t.ReplaceTable.Add("%CHECKRESULTNUM%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CHECKRESULTNAME"].ToString());//工程勘察设计单位出具的设计文件抽查结果
            t.ReplaceTable.Add("%ALLINVEST%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLINVEST"].ToString());
            t.ReplaceTable.Add("%PRJLEVELNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJLEVELNAME"].ToString());
            t.ReplaceTable.Add("%FIRERISKTYPE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["FIRERISKTYPE"].ToString());
            t.ReplaceTable.Add("%MODULUSCOEFFICIENT%", ds.Tables["tbCensorPrjInfo"].Rows[0]["MODULUSCOEFFICIENT"].ToString());
            t.ReplaceTable.Add("%HOTRATE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["HOTRATE"].ToString());
            t.ReplaceTable.Add("%DIATHERMANCYWALL%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DIATHERMANCYWALL"].ToString());
            t.ReplaceTable.Add("%DIATHERMANCYDOOR%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DIATHERMANCYDOOR"].ToString());
            t.ReplaceTable.Add("%DIATHERMANCYHOUSE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DIATHERMANCYHOUSE"].ToString());
            t.ReplaceTable.Add("%HOUSEMATERIAL%", ds.Tables["tbCensorPrjInfo"].Rows[0]["HOUSEMATERIAL"].ToString());
            t.ReplaceTable.Add("%HOUSEPLY%", ds.Tables["tbCensorPrjInfo"].Rows[0]["HOUSEPLY"].ToString());
            t.ReplaceTable.Add("%WALLMATERIAL%", ds.Tables["tbCensorPrjInfo"].Rows[0]["WALLMATERIAL"].ToString());
            t.ReplaceTable.Add("%WALLPLY%", ds.Tables["tbCensorPrjInfo"].Rows[0]["WALLPLY"].ToString());
            t.ReplaceTable.Add("%FLOORMATERIAL%", ds.Tables["tbCensorPrjInfo"].Rows[0]["FLOORMATERIAL"].ToString());
            t.ReplaceTable.Add("%FLOORPLY%", ds.Tables["tbCensorPrjInfo"].Rows[0]["FLOORPLY"].ToString());
            t.ReplaceTable.Add("%WALLMATERIALNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["WALLMATERIALNAME"].ToString());
            t.ReplaceTable.Add("%WALLMATERIALPLY%", ds.Tables["tbCensorPrjInfo"].Rows[0]["WALLMATERIALPLY"].ToString());
            t.ReplaceTable.Add("%DOORWINDOWTYPENAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DOORWINDOWTYPENAME"].ToString());
            t.ReplaceTable.Add("%HEATINGSYSTEMTYPENUM%", ds.Tables["tbCensorPrjInfo"].Rows[0]["HEATINGSYSTEMTYPENaMe"].ToString());
            t.ReplaceTable.Add("%PrjCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjCode"].ToString());
            t.ReplaceTable.Add("%PRJDEFENCELEVELNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJDEFENCELEVELNAME"].ToString());
            //项目性质
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJPROPERTYNUM"].ToString() != "")
                get选项数字 = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJPROPERTYNUM"].ToString());
            else
                get选项数字 = -1;
            // If PRJPROPERTYNUM is "2", the boxes come out as _1 □, _2 √, _3 □. An empty value
            // sets -1, so all three stay □. A value that is not an integer makes int.Parse throw.
            for (int i = 1; i <= 3; i++)
            {
                replaceTxt = "%PRJPROPERTYNUM_" + i.ToString() + "%";
                if (i == get选项数字)
                    replaceSelect = "√";
                else
                    replaceSelect = "□";
                t.ReplaceTable.Add(replaceTxt, replaceSelect);
            }
            //项目功能分类
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJFUNCTIONNUM"].ToString() != "")
                get选项数字 = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJFUNCTIONNUM"].ToString());
            else
                get选项数字 = -1;
            // Same scheme for function options 1 to 4; a code outside 1 to 4 ticks none of these
            // four boxes.
            for (int i = 1; i <= 4; i++)
            {
                replaceTxt = "%PRJFUNCTIONNUM_" + i.ToString() + "%";
                if (i == get选项数字)
                    replaceSelect = "√";
                else
                    replaceSelect = "□";
                t.ReplaceTable.Add(replaceTxt, replaceSelect);
            }
            //工业建筑
            replaceTxt = "%PRJFUNCTIONNUM_9%";
            // Option 9 has its own box outside the 1 to 4 loop. It reuses the PRJFUNCTIONNUM code
            // still held in get选项数字, so this check has to stay directly after that loop.
            if (get选项数字 == 9)
                replaceSelect = "√";
            else
                replaceSelect = "□";
            t.ReplaceTable.Add(replaceTxt, replaceSelect);
            //超限项目
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["ISSUPERHIGHBUILDING"].ToString() == "")
                get选项数字 = 0;
            else
                get选项数字 = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["ISSUPERHIGHBUILDING"].ToString());
            // For the yes/no flags an empty value counts as 0, which ticks box _0. For example,
            // ISSUPERHIGHBUILDING "1" gives _0 □ and _1 √; a value other than 0 or 1 ticks neither
            // box.
            for (int i = 0; i <= 1; i++)
            {
                replaceTxt = "%ISSUPERHIGHBUILDING_" + i.ToString() + "%";
                if (i == get选项数字)
                    replaceSelect = "√";
                else
                    replaceSelect = "□";
                t.ReplaceTable.Add(replaceTxt, replaceSelect);
            }
            //是否列入限额目录
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["ISLIMITED"].ToString() == "")
                get选项数字 = 0;
            else
                get选项数字 = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["ISLIMITED"].ToString());
            for (int i = 0; i <= 1; i++)
            {
                replaceTxt = "%ISLIMITED_" + i.ToString() + "%";
                if (i == get选项数字)
                    replaceSelect = "√";
                else
                    replaceSelect = "□";
                t.ReplaceTable.Add(replaceTxt, replaceSelect);
            }
            //是否取得节能设计标识
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["HASLEESTEP"].ToString() == "")
                get选项数字 = 0;
            else
                get选项数字 = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["HASLEESTEP"].ToString());
            for (int i = 0; i <= 1; i++)
            {
                replaceTxt = "%HASLEESTEP_" + i.ToString() + "%";
                if (i == get选项数字)
                    replaceSelect = "√";
                else
                    replaceSelect = "□";
                t.ReplaceTable.Add(replaceTxt, replaceSelect);
            }
            //是否分户采暖
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["ISDIVIDEDHEATING"].ToString() == "")
                get选项数字 = 0;
            else
                get选项数字 = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["ISDIVIDEDHEATING"].ToString());
            for (int i = 0; i <= 1; i++)
            {
                replaceTxt = "%ISDIVIDEDHEATING_" + i.ToString() + "%";
                if (i == get选项数字)
                    replaceSelect = "√";
                else
                    replaceSelect = "□";
                t.ReplaceTable.Add(replaceTxt, replaceSelect);
            }
            //热计量仪
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["HASHEATINGGAGE"].ToString() == "")
                get选项数字 = 0;
            else
                get选项数字 = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["HASHEATINGGAGE"].ToString());
            for (int i = 0; i <= 1; i++)
            {
                replaceTxt = "%HASHEATINGGAGE_" + i.ToString() + "%";
                if (i == get选项数字)
                    replaceSelect = "√";
                else
                    replaceSelect = "□";
                t.ReplaceTable.Add(replaceTxt, replaceSelect);
            }
            //工程勘察与设计文件审查（含外墙保温节能、四新审查）标识
            DataRow[] dr = null;
            // ProvinceNum is read as text. An empty string means the dictionary lookup below runs
            // without a province filter.
            string strProvinceNum = ds.Tables["tbCensorPrjInfo"].Rows[0]["ProvinceNum"].ToString();
            DataRow[] drs = null;
            #region 判断json中存在特定字段，防止流转服务器报错找不到字段
            // The province filter is applied only when the dictionary table has a ProvinceNum
            // column and the project a province. Otherwise every document type with CensorTypeNum
            // '003' is listed. strProvinceNum goes into the filter without quotes, so it is
            // compared as a number.
            if (ds.Tables["tbPrjDocTypeDic"].Columns.Contains("ProvinceNum") && strProvinceNum != "")
            {
                drs = ds.Tables["tbPrjDocTypeDic"].Select("CensorTypeNum='003' and ProvinceNum=" + strProvinceNum);
            }
            else
            {
                // Without the filter, document types from every province with CensorTypeNum '003'
                // are included.
                drs = ds.Tables["tbPrjDocTypeDic"].Select("CensorTypeNum='003'");
            }
            #endregion
            // Each matching dictionary row produces a box placeholder and a total placeholder,
            // both keyed by its PrjDocTypeNum.
            if (drs != null && drs.Length > 0)
            {
                foreach (DataRow dataRow in drs)
                {
                    // Reset for each document type so one type's total does not carry into the
                    // next.
                    get选项数字 = 0;
                    // The type number goes into the filter unquoted, so the detail rows are
                    // matched numerically, and all detail rows of that type are summed.
                    dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("PrjDocTypeNum=" + dataRow["PrjDocTypeNum"].ToString());
                    if (dr != null && dr.Length > 0)
                    {
                        foreach (DataRow item in dr)
                        {
                            // The cast needs DOCCOUNT to hold a boxed int; a DBNull or any other
                            // stored type makes it throw.
                            get选项数字 += (int)item["DOCCOUNT"];
                        }
                    }
                    replaceTxt = "%PRJDOCTYPENUM_" + dataRow["PrjDocTypeNum"].ToString() + "%";
                    // Example: two detail rows of type 201 with counts 2 and 3 give
                    // %PRJDOCTYPENUM_201% = "√" and %SumDocCount_201% = "5". A total of 0 gives
                    // "□" and "&nbsp;".
                    if (get选项数字 > 0)
                        t.ReplaceTable.Add(replaceTxt, "√");
                    else
                        t.ReplaceTable.Add(replaceTxt, "□");

                    // The total placeholder uses "&nbsp;" rather than "0" when nothing was
                    // submitted.
                    replaceTxt = "%SumDocCount_" + dataRow["PrjDocTypeNum"].ToString() + "%";
                    if (get选项数字 > 0)
                        t.ReplaceTable.Add(replaceTxt, get选项数字.ToString());
                    else
                        t.ReplaceTable.Add(replaceTxt, "&nbsp;");
                }
            }
            // Types 201 to 207 and 299 get an empty entry when the dictionary loop did not add
            // them, for example when the province filter matches none. This way these placeholders
            // always have a value, and the Contains check keeps any entry the loop already made.
            if (!t.ReplaceTable.Contains("%PRJDOCTYPENUM_201%"))
                t.ReplaceTable.Add("%PRJDOCTYPENUM_201%", "");

            if (!t.ReplaceTable.Contains("%PRJDOCTYPENUM_202%"))
                t.ReplaceTable.Add("%PRJDOCTYPENUM_202%", "");

            if (!t.ReplaceTable.Contains("%PRJDOCTYPENUM_203%"))
                t.ReplaceTable.Add("%PRJDOCTYPENUM_203%", "");

            if (!t.ReplaceTable.Contains("%PRJDOCTYPENUM_204%"))
                t.ReplaceTable.Add("%PRJDOCTYPENUM_204%", "");

            if (!t.ReplaceTable.Contains("%PRJDOCTYPENUM_205%"))
                t.ReplaceTable.Add("%PRJDOCTYPENUM_205%", "");

            if (!t.ReplaceTable.Contains("%PRJDOCTYPENUM_206%"))
                t.ReplaceTable.Add("%PRJDOCTYPENUM_206%", "");

            if (!t.ReplaceTable.Contains("%PRJDOCTYPENUM_207%"))
                t.ReplaceTable.Add("%PRJDOCTYPENUM_207%", "");

            if (!t.ReplaceTable.Contains("%PRJDOCTYPENUM_299%"))
                t.ReplaceTable.Add("%PRJDOCTYPENUM_299%", "");

            // The same defaults are applied to the total placeholders of those eight types.
            if (!t.ReplaceTable.Contains("%SumDocCount_201%"))
                t.ReplaceTable.Add("%SumDocCount_201%", "");
            if (!t.ReplaceTable.Contains("%SumDocCount_202%"))
                t.ReplaceTable.Add("%SumDocCount_202%", "");
            if (!t.ReplaceTable.Contains("%SumDocCount_203%"))
                t.ReplaceTable.Add("%SumDocCount_203%", "");
            if (!t.ReplaceTable.Contains("%SumDocCount_204%"))
                t.ReplaceTable.Add("%SumDocCount_204%", "");
            if (!t.ReplaceTable.Contains("%SumDocCount_205%"))
                t.ReplaceTable.Add("%SumDocCount_205%", "");
            if (!t.ReplaceTable.Contains("%SumDocCount_206%"))
                t.ReplaceTable.Add("%SumDocCount_206%", "");
            if (!t.ReplaceTable.Contains("%SumDocCount_207%"))
                t.ReplaceTable.Add("%SumDocCount_207%", "");
            if (!t.ReplaceTable.Contains("%SumDocCount_299%"))
                t.ReplaceTable.Add("%SumDocCount_299%", "");
            //明细
            t.AddLoopInfo("%BeginLoop_SubPrjInfo%",
                "%EndLoop_SubPrjInfo%", ds.Tables["tbCensorSubPrjInfo"], CensorSubPrjInfo, 16, false);
            // The first designer and economist region gets this table with 4 and true, while the
            // other regions are given 16 and false.
            t.AddLoopInfo("%BeginLoop_PrjDesignEconUserInfo1%",
                "%EndLoop_PrjDesignEconUserInfo1%", ds.Tables["tbPrjDesignEconUserInfo"], UserInfo, 4, true);

            // With more than four user rows, the second table's marker placeholders are replaced
            // with blanks and a second loop over the same table is registered. Otherwise the area
            // between the markers is registered as not visible. For example, 6 rows show both
            // tables and 4 rows hide the second one.
            if (ds.Tables["tbPrjDesignEconUserInfo"].Rows.Count > 4)
            {
                t.ReplaceTable.Add("%BeginVisibleTable1%", "");
                t.ReplaceTable.Add("%EndVisibleTable1%", "");
                // This second loop receives the whole tbPrjDesignEconUserInfo table and the same
                // UserInfo column list as the first.
                t.AddLoopInfo("%BeginLoop_PrjDesignEconUserInfo2%",
                "%EndLoop_PrjDesignEconUserInfo2%", ds.Tables["tbPrjDesignEconUserInfo"], UserInfo, 16, false);
            }
            else
                t.AddNotVisibleAreaInfo("%BeginVisibleTable1%", "%EndVisibleTable1%");
            // The document list uses the RowNo values assigned above, so its rows print in
            // detail-table order starting at 1.
            t.AddLoopInfo("%BeginLoop_PrjDoc%",
                 "%EndLoop_PrjDoc%", ds.Tables["tbCensorPrjDocInfoDetail"], CensorPrjDocInfoDetail, 16, false);
            // The output name joins the project name, a fixed title and today's date as eight
            // digits, year first, inside full-width brackets.
            t.PrintDoc(strPrjName + "_项目报审表_房屋建筑工程设计（" + DateTime.Now.ToString("yyyyMMdd") + "）.doc");
        }
        #endregion

        #region 打印房屋建筑节能工程详细情况
        /// <summary>
        /// 打印房屋建筑节能工程详细情况
        /// </summary>
        /// <param name="ds">数据集</param>
        /// <param name="strPrjName">项目名称</param>
        /// <param name="strTemplateName">模板名称</param>
        public void Print_JieNengCenSor_House(DataSet ds, string strPrjName, string strTemplateName)
        {
            // This method adds nothing to the caller's DataSet; it only reads tbCensorPrjInfo and
            // tbJieNengCensor.
            NewTemplatePrint t = new NewTemplatePrint(strTemplateName);
            DataRow[] dr = null;
            string resultString = "";
            // nMax comes from the first project row and sets how many field numbers are read;
            // without a project row it defaults to 62. If nMax is below 60, the box pairs for
            // fields 60 to 62 are never added. A value that is not an integer makes int.Parse
            // throw.
            int nMax = ds.Tables["tbCensorPrjInfo"].Rows.Count > 0 ? int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["nMax"].ToString()) : 62;
            for (int i = 1; i <= nMax; i++)
            {
                resultString = "";
                // Looks up the row whose FieldName is field{i}. Only the first match is used, and
                // a missing row leaves resultString empty.
                dr = ds.Tables["tbJieNengCensor"].Select(string.Format("FieldName='field{0}'" , i));

                if (dr != null && dr.Length > 0)
                    resultString = dr[0]["FieldValue"].ToString();
                // Fields 60, 61 and 62 each become two boxes. "1" ticks _1, "0" ticks _2, and
                // anything else, including a missing row, ticks neither. Every other field number
                // goes in as plain text under %fieldN%.
                if (i == 60)
                {
                    if (resultString == "1")
                    {
                        t.ReplaceTable.Add("%field60_1%", "√");
                        t.ReplaceTable.Add("%field60_2%", "□");
                    }
                    else if (resultString == "0")
                    {
                        t.ReplaceTable.Add("%field60_1%", "□");
                        t.ReplaceTable.Add("%field60_2%", "√");
                    }
                    else
                    {
                        t.ReplaceTable.Add("%field60_1%", "□");
                        t.ReplaceTable.Add("%field60_2%", "□");
                    }

                }
                else if (i == 61)
                {
                    // Field 61 follows the same "1"/"0" rule as field 60.
                    if (resultString == "1")
                    {
                        t.ReplaceTable.Add("%field61_1%", "√");
                        t.ReplaceTable.Add("%field61_2%", "□");
                    }
                    else if (resultString == "0")
                    {
                        t.ReplaceTable.Add("%field61_1%", "□");
                        t.ReplaceTable.Add("%field61_2%", "√");
                    }
                    else
                    {
                        t.ReplaceTable.Add("%field61_1%", "□");
                        t.ReplaceTable.Add("%field61_2%", "□");
                    }
                }
                else if (i == 62)
                {
                    // Field 62 also follows that rule. Field numbers above 62 reach the plain-text
                    // branch when nMax is larger.
                    if (resultString == "1")
                    {
                        t.ReplaceTable.Add("%field62_1%", "√");
                        t.ReplaceTable.Add("%field62_2%", "□");
                    }
                    else if (resultString == "0")
                    {
                        t.ReplaceTable.Add("%field62_1%", "□");
                        t.ReplaceTable.Add("%field62_2%", "√");
                    }
                    else
                    {
                        t.ReplaceTable.Add("%field62_1%", "□");
                        t.ReplaceTable.Add("%field62_2%", "□");
                    }
                }
                else
                    t.ReplaceTable.Add("%field" + i + "%", resultString);
            }
            // The file name joins the project name, a fixed title and today's date as eight
            // digits.
            t.PrintDoc(strPrjName + "_节能报审表（" + DateTime.Now.ToString("yyyyMMdd") + "）.doc");
        }

        #endregion
    }
}

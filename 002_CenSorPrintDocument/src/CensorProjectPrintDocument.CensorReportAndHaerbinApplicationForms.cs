/*
 * Fills document templates with one project's data from a DataSet and prints them. Each Print_
 * method creates a NewTemplatePrint from the template name and adds placeholder keys to its
 * ReplaceTable: plain fields from row 0 of tbCensorPrjInfo, and coded fields as "√"/"□" check
 * boxes. It then calls PrintDoc with a file name built from the project name, a fixed form title
 * and today's date. Print_CensorReport first checks the project and censor tables and the state
 * code, and shows a notice otherwise. The application-form methods also rewrite rows in the
 * caller's DataSet and register two repeating sections through AddLoopInfo. The PreparePrint_
 * methods return semicolon-separated names of the dictionary tables that the matching print method
 * reads.
 */
namespace CenSorPrintDocument
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    public partial class CensorProjectPrintDocument
    {
        /// <summary>
        /// Needs the tables tbCensorPrjInfo, tbCensorInfo, tbspeccensorinfo and tbspeccensorinfo2
        /// in ds, and reads only row 0 of the first two. On every early exit it disposes ds and
        /// shows a notice. When it prints, ds is left undisposed for the caller.
        /// </summary>
        public void Print_CensorReport(DataSet ds, string strPrjName, string strTemplateName)
        {
            // Holds the glyph or text for the key being added. It is reused by every check-box and
            // slot loop below.
            string printValue = "";
            // No project row means there is nothing to print, and every later read of Rows[0]
            // would fail.
            if (ds.Tables["tbCensorPrjInfo"].Rows.Count <= 0)
            {
                ds.Dispose();
                MessageBox.Show("项目基本信息意外丢失！", "提示");
            }
            else
            {
                // The report also needs row 0 of tbCensorInfo, which supplies the overall result
                // and end date further down.
                if (ds.Tables["tbCensorInfo"].Rows.Count <= 0)
                {
                    ds.Dispose();
                    MessageBox.Show("技术性审查还未结束！", "提示");
                }
                else
                {
                    // Only state codes "006" and "008" go on to printing. Any other code falls
                    // through to the notice at the bottom of the method.
                    if ((ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorStateNum"].ToString() == "006") || (ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorStateNum"].ToString() == "008"))
                    {
                        if (ds.Tables["tbCensorInfo"].Rows.Count <= 0)
                        {
                            ds.Dispose();
                            MessageBox.Show("尚未生成审查报告，无法打印审查报告书！", "提示");
                        }
                        else
                        {
                            // Every value below goes into this object's ReplaceTable. Nothing is
                            // rendered until PrintDoc runs at the end.
                            NewTemplatePrint print = new NewTemplatePrint(strTemplateName);
                            // These scratch variables are shared by all the sections below, so
                            // each section must set them before using them.
                            string strKey = string.Empty;
                            int iChecked = 0;
                            DateTime dt = DateTime.MinValue;
                            DataRow[] drs = null;
                            // ToString turns a DBNull column into an empty string, so missing
                            // plain fields print as blanks rather than failing.
                            print.ReplaceTable.Add("%PRJNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJNAME"].ToString());
                            print.ReplaceTable.Add("%BARGAINNUM%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BARGAINNUM"].ToString());
                            print.ReplaceTable.Add("%ADDRESS%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ADDRESS"].ToString());
                            print.ReplaceTable.Add("%BUILDCORPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BUILDCORPNAME"].ToString());
                            print.ReplaceTable.Add("%COPRCMAN%", ds.Tables["tbCensorPrjInfo"].Rows[0]["COPRCMAN"].ToString());
                            print.ReplaceTable.Add("%OFFICEPHONE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["OFFICEPHONE"].ToString());
                            print.ReplaceTable.Add("%EconCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpName"].ToString());
                            print.ReplaceTable.Add("%EconCorpTitleLevel%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpTitleLevel"].ToString());
                            print.ReplaceTable.Add("%EconCorpCertCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpCertCode"].ToString());
                            print.ReplaceTable.Add("%DesignCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpName"].ToString());
                            print.ReplaceTable.Add("%DesignCorpTitleLevel%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpTitleLevel"].ToString());
                            print.ReplaceTable.Add("%DesignCorpCertCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpCertCode"].ToString());
                            print.ReplaceTable.Add("%CensorTypeName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorTypeName"].ToString());
                            print.ReplaceTable.Add("%PRJLEVELNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJLEVELNAME"].ToString());
                            print.ReplaceTable.Add("%AllArea%", ds.Tables["tbCensorPrjInfo"].Rows[0]["AllArea"].ToString());
                            print.ReplaceTable.Add("%BuildHeight%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildHeight"].ToString());
                            print.ReplaceTable.Add("%FLOORCOUNT%", ds.Tables["tbCensorPrjInfo"].Rows[0]["FLOORCOUNT"].ToString());
                            print.ReplaceTable.Add("%BOTTOMFLOORCOUNT%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BOTTOMFLOORCOUNT"].ToString());
                            // The key is spelled BaseTypeName but the column is read as
                            // baseTypeName. Column lookup in a DataTable falls back to a
                            // case-insensitive match when no exact match exists.
                            print.ReplaceTable.Add("%BaseTypeName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["baseTypeName"].ToString());
                            print.ReplaceTable.Add("%STRUCTURETYPENAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["STRUCTURETYPENAME"].ToString());
                            print.ReplaceTable.Add("%PRJDEFENCELEVELNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJDEFENCELEVELNAME"].ToString());
                            print.ReplaceTable.Add("%ALLINVEST%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLINVEST"].ToString());
                            print.ReplaceTable.Add("%PRJCODE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJCODE"].ToString());
                            print.ReplaceTable.Add("%ManageDepartName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ManageDepartName"].ToString());
                            print.ReplaceTable.Add("%CenSorShipName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorShipName"].ToString());
                            // An empty code becomes -1, which matches none of the slots 1 to 3, so
                            // all three boxes print unchecked. int.Parse throws on a non-numeric
                            // code. "002" parses to 2.
                            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJPROPERTYNUM"].ToString() != "")
                            {
                                iChecked = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJPROPERTYNUM"].ToString());
                            }
                            else
                            {
                                iChecked = -1;
                            }
                            // Writes %PRJPROPERTYNUM_1% to %PRJPROPERTYNUM_3%. For a code of 2,
                            // only _2 gets "√".
                            for (int i = 1; i <= 3; i++)
                            {
                                strKey = "%PRJPROPERTYNUM_" + i.ToString() + "%";
                                if (i == iChecked)
                                {
                                    printValue = "√";
                                }
                                else
                                {
                                    printValue = "□";
                                }
                                print.ReplaceTable.Add(strKey, printValue);
                            }
                            // Unlike the property code, an empty value here defaults to 0, so the
                            // _0 box is ticked. A value of "1" ticks _1 and leaves _0 as "□".
                            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["ISSUPERHIGHBUILDING"].ToString() == "")
                            {
                                iChecked = 0;
                            }
                            else
                            {
                                iChecked = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["ISSUPERHIGHBUILDING"].ToString());
                            }
                            for (int j = 0; j <= 1; j++)
                            {
                                strKey = "%ISSUPERHIGHBUILDING_" + j.ToString() + "%";
                                if (j == iChecked)
                                {
                                    printValue = "√";
                                }
                                else
                                {
                                    printValue = "□";
                                }
                                print.ReplaceTable.Add(strKey, printValue);
                            }
                            // Same rule as the super-high flag: an empty value ticks
                            // %ISLIMITED_0%.
                            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["ISLIMITED"].ToString() == "")
                            {
                                iChecked = 0;
                            }
                            else
                            {
                                iChecked = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["ISLIMITED"].ToString());
                            }
                            for (int k = 0; k <= 1; k++)
                            {
                                strKey = "%ISLIMITED_" + k.ToString() + "%";
                                if (k == iChecked)
                                {
                                    printValue = "√";
                                }
                                else
                                {
                                    printValue = "□";
                                }
                                print.ReplaceTable.Add(strKey, printValue);
                            }
                            // Here an empty result leaves both boxes unchecked instead of
                            // defaulting to 0. A value such as "1" ticks only %DEPCENSORRESULT_1%.
                            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPCENSORRESULT"].ToString() == "")
                            {
                                strKey = "%DEPCENSORRESULT_0%";
                                printValue = "□";
                                print.ReplaceTable.Add(strKey, printValue);
                                strKey = "%DEPCENSORRESULT_1%";
                                print.ReplaceTable.Add(strKey, printValue);
                            }
                            else
                            {
                                iChecked = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPCENSORRESULT"].ToString());
                                for (int n = 0; n <= 1; n++)
                                {
                                    strKey = "%DEPCENSORRESULT_" + n.ToString() + "%";
                                    if (n == iChecked)
                                    {
                                        printValue = "√";
                                    }
                                    else
                                    {
                                        printValue = "□";
                                    }
                                    print.ReplaceTable.Add(strKey, printValue);
                                }
                            }
                            // A null date prints as empty strings. Otherwise the value is cast
                            // straight to DateTime, which throws if the column holds another type.
                            // The year prints as four digits, and the month and day as zero-padded
                            // two digits.
                            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPCENSORDATE"] == DBNull.Value)
                            {
                                print.ReplaceTable.Add("%BYYYY%", "");
                                print.ReplaceTable.Add("%BMM%", "");
                                print.ReplaceTable.Add("%BDD%", "");
                            }
                            else
                            {
                                dt = (DateTime)ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPCENSORDATE"];
                                print.ReplaceTable.Add("%BYYYY%", dt.ToString("yyyy"));
                                print.ReplaceTable.Add("%BMM%", dt.ToString("MM"));
                                print.ReplaceTable.Add("%BDD%", dt.ToString("dd"));
                            }
                            // The template has exactly six specialty slots. Slot m takes row m-1
                            // of tbspeccensorinfo. With 4 rows, slots 5 and 6 take the blank
                            // branch, and any rows beyond the sixth are ignored.
                            for (int m = 1; m <= 6; m++)
                            {
                                strKey = "%specname_" + m.ToString() + "%";
                                if (ds.Tables["tbspeccensorinfo"].Rows.Count >= m)
                                {
                                    // Finds the result rows for this specialty by name. Single
                                    // quotes are doubled so the name stays a valid filter literal,
                                    // turning a'b into a''b. Only the first match is used below.
                                    drs = ds.Tables["tbspeccensorinfo2"].Select(string.Format("SpecName='{0}'", ds.Tables["tbspeccensorinfo"].Rows[m - 1]["SpecName"].ToString().Replace("'", "''")));
                                    printValue = ds.Tables["tbspeccensorinfo"].Rows[m - 1]["SpecName"].ToString();
                                    print.ReplaceTable.Add(strKey, printValue);
                                    // The exam date comes from the first matching row. A missing
                                    // match or a null date prints two spaces in each date part.
                                    if (((drs != null) && (drs.Length > 0)) && (drs[0]["ExamDate"] != DBNull.Value))
                                    {
                                        dt = (DateTime)drs[0]["ExamDate"];
                                        print.ReplaceTable.Add("%YYYY_" + m.ToString() + "%", dt.ToString("yyyy"));
                                        print.ReplaceTable.Add("%MM_" + m.ToString() + "%", dt.ToString("MM"));
                                        print.ReplaceTable.Add("%DD_" + m.ToString() + "%", dt.ToString("dd"));
                                    }
                                    else
                                    {
                                        print.ReplaceTable.Add("%YYYY_" + m.ToString() + "%", "  ");
                                        print.ReplaceTable.Add("%MM_" + m.ToString() + "%", "  ");
                                        print.ReplaceTable.Add("%DD_" + m.ToString() + "%", "  ");
                                    }
                                    // Only ExamResultNum "001" ticks the _1 box. Any other value,
                                    // or no matching row, ticks _0.
                                    if (((drs != null) && (drs.Length > 0)) && (drs[0]["ExamResultNum"].ToString() == "001"))
                                    {
                                        iChecked = 1;
                                    }
                                    else
                                    {
                                        iChecked = 0;
                                    }
                                    for (int resultIndex = 0; resultIndex <= 1; resultIndex++)
                                    {
                                        // Result index and slot are joined with no separator.
                                        // Index 1 in slot 3 gives "%CensorResultNum_13%". The keys
                                        // stay distinct because both numbers are single digits.
                                        strKey = "%CensorResultNum_" + resultIndex.ToString() + m.ToString() + "%";
                                        if (resultIndex == iChecked)
                                        {
                                            printValue = "√";
                                        }
                                        else
                                        {
                                            printValue = "□";
                                        }
                                        print.ReplaceTable.Add(strKey, printValue);
                                    }
                                }
                                else
                                {
                                    // An unused slot gets an underline in place of a name, blank
                                    // date parts and two unchecked result boxes. This way every
                                    // key in the template is still replaced.
                                    printValue = "_______";
                                    print.ReplaceTable.Add(strKey, printValue);
                                    print.ReplaceTable.Add("%YYYY_" + m.ToString() + "%", "  ");
                                    print.ReplaceTable.Add("%MM_" + m.ToString() + "%", "  ");
                                    print.ReplaceTable.Add("%DD_" + m.ToString() + "%", "  ");
                                    for (int emptyIndex = 0; emptyIndex <= 1; emptyIndex++)
                                    {
                                        strKey = "%CensorResultNum_" + emptyIndex.ToString() + m.ToString() + "%";
                                        printValue = "□";
                                        print.ReplaceTable.Add(strKey, printValue);
                                    }
                                }
                            }
                            // The overall result follows the same rule as each specialty: "001"
                            // ticks %CResultNum_1%, and anything else ticks %CResultNum_0%.
                            if (ds.Tables["tbCensorInfo"].Rows[0]["CensorResultNum"].ToString() == "001")
                            {
                                iChecked = 1;
                            }
                            else
                            {
                                iChecked = 0;
                            }
                            for (int finalIndex = 0; finalIndex <= 1; finalIndex++)
                            {
                                strKey = "%CResultNum_" + finalIndex.ToString() + "%";
                                if (finalIndex == iChecked)
                                {
                                    printValue = "√";
                                }
                                else
                                {
                                    printValue = "□";
                                }
                                print.ReplaceTable.Add(strKey, printValue);
                            }
                            // A null end date prints two spaces per part, matching the specialty
                            // slots and not the empty strings used for DEPCENSORDATE.
                            if (ds.Tables["tbCensorInfo"].Rows[0]["CensorEDate"] == DBNull.Value)
                            {
                                print.ReplaceTable.Add("%CYYYY%", "  ");
                                print.ReplaceTable.Add("%CMM%", "  ");
                                print.ReplaceTable.Add("%CDD%", "  ");
                            }
                            else
                            {
                                dt = (DateTime)ds.Tables["tbCensorInfo"].Rows[0]["CensorEDate"];
                                print.ReplaceTable.Add("%CYYYY%", dt.ToString("yyyy"));
                                print.ReplaceTable.Add("%CMM%", dt.ToString("MM"));
                                print.ReplaceTable.Add("%CDD%", dt.ToString("dd"));
                            }
                            // Today's date in yyyyMMdd goes into the file name, so printing on
                            // another day gives another name.
                            print.PrintDoc(strPrjName + "_技术性审查_审查报告书（" + DateTime.Now.ToString("yyyyMMdd") + "）.doc");
                        }
                    }
                    else
                    {
                        // Reached when the state code is neither "006" nor "008"; ds is disposed
                        // just as in the other early exits.
                        ds.Dispose();
                        MessageBox.Show("尚未生成审查报告，无法打印审查报告书！", "提示");
                    }
                }
            }
        }

        /// <summary>
        /// Names the four dictionary tables that Print_Econ_haerbin iterates to build its check-box
        /// keys. The DataSet passed to it must contain all four.
        /// </summary>
        public string PreparePrint_Econ_haerbin()
        {
            return "tbPrjEconTypeDic;tbPrjTypeDic;tbPrjPropertyDic;tbPrjFunctionDic";
        }

        /// <summary>
        /// Needs at least one row in tbCensorPrjInfo, since row 0 is read with no count check. It
        /// also needs tbCensorSubPrjInfo, tbCensorPrjDocInfoDetail and the dictionaries named by
        /// PreparePrint_Econ_haerbin.
        /// </summary>
        public void Print_Econ_haerbin(DataSet ds, string strPrjName, string strTemplateName)
        {
            // Rewrites the caller's rows in place before the table goes to AddLoopInfo, so a
            // second call on the same DataSet numbers and wraps them again. Example: row 0 with
            // DOCNAME "A", DocCount 2 and WENNO "B" becomes "1、A" and
            // "<u>&nbsp;2&nbsp;</u>份&nbsp;&nbsp;B".
            for (int i = 0; i < ds.Tables["tbCensorPrjDocInfoDetail"].Rows.Count; i++)
            {
                ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["DOCNAME"] = ((i + 1).ToString() + "、" + ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["DOCNAME"].ToString());
                ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["WENNO"] = "<u>&nbsp;" + ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["DocCount"].ToString() + "&nbsp;</u>份&nbsp;&nbsp;" + ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["WENNO"].ToString();
            }
            string tmpStr = "";
            string strKey = "";
            NewTemplatePrint NTPrint = new NewTemplatePrint(strTemplateName);
            //添加替换字符串
            NTPrint.ReplaceTable.Add("%NUMBER%", ds.Tables["tbCensorPrjInfo"].Rows[0]["NUMBER"]);
            // Values go into ReplaceTable as raw column objects, not strings as in
            // Print_CensorReport. A DBNull is stored as is, and NewTemplatePrint decides how it
            // renders.
            NTPrint.ReplaceTable.Add("%PRJNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJNAME"]);
            NTPrint.ReplaceTable.Add("%PRJCODE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJCODE"]);
            NTPrint.ReplaceTable.Add("%ADDRESS%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ADDRESS"]);
            NTPrint.ReplaceTable.Add("%BUILDCORPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BUILDCORPNAME"]);
            NTPrint.ReplaceTable.Add("%COPRCMAN%", ds.Tables["tbCensorPrjInfo"].Rows[0]["COPRCMAN"]);
            NTPrint.ReplaceTable.Add("%OFFICEPHONE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["OFFICEPHONE"]);
            NTPrint.ReplaceTable.Add("%ECONCORPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ECONCORPNAME"]);
            NTPrint.ReplaceTable.Add("%ECONCORPTITLELEVEL%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ECONCORPTITLELEVEL"]);
            NTPrint.ReplaceTable.Add("%ECONCORPCERTCODE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ECONCORPCERTCODE"]);
            // The key carries a PRJ_ prefix, while the sub-project loop below uses FLOORCOUNT and
            // BOTTOMFLOORCOUNT as its own column names.
            NTPrint.ReplaceTable.Add("%PRJ_FLOORCOUNT%", ds.Tables["tbCensorPrjInfo"].Rows[0]["FLOORCOUNT"]);
            NTPrint.ReplaceTable.Add("%PRJ_BOTTOMFLOORCOUNT%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BOTTOMFLOORCOUNT"]);
            NTPrint.ReplaceTable.Add("%ALLINVEST%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLINVEST"]);
            NTPrint.ReplaceTable.Add("%PRJLEVELNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJLEVELNAME"]);

            // Each dictionary row adds one box whose key number is its code parsed as an int, so
            // code "003" gives %PRJECONTYPE3%. The comparison uses the raw strings, so a project
            // value of "3" does not tick the "003" box. Two codes that parse to the same number
            // produce the same key.
            tmpStr = ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJECONTYPENUM"].ToString();
            foreach (DataRow dr in ds.Tables["tbPrjEconTypeDic"].Rows)
            {
                strKey = "%PRJECONTYPE" + int.Parse(dr["PRJECONTYPENUM"].ToString()).ToString() + "%";
                if (dr["PRJECONTYPENUM"].ToString() == tmpStr)
                {
                    NTPrint.ReplaceTable.Add(strKey, "√");
                }
                else
                {
                    NTPrint.ReplaceTable.Add(strKey, "□");
                }
            }

            // Same check-box rule for project type, giving keys %PRJTYPE<n>%.
            tmpStr = ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJTYPENUM"].ToString();
            foreach (DataRow dr in ds.Tables["tbPrjTypeDic"].Rows)
            {
                strKey = "%PRJTYPE" + int.Parse(dr["PRJTYPENUM"].ToString()).ToString() + "%";
                if (dr["PRJTYPENUM"].ToString() == tmpStr)
                {
                    NTPrint.ReplaceTable.Add(strKey, "√");
                }
                else
                {
                    NTPrint.ReplaceTable.Add(strKey, "□");
                }
            }

            // Same rule for project property. These keys are %PRJPROPERTY<n>%, without the NUM
            // used by the other two methods.
            tmpStr = ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJPROPERTYNUM"].ToString();
            foreach (DataRow dr in ds.Tables["tbPrjPropertyDic"].Rows)
            {
                strKey = "%PRJPROPERTY" + int.Parse(dr["PRJPROPERTYNUM"].ToString()).ToString() + "%";
                if (dr["PRJPROPERTYNUM"].ToString() == tmpStr)
                {
                    NTPrint.ReplaceTable.Add(strKey, "√");
                }
                else
                {
                    NTPrint.ReplaceTable.Add(strKey, "□");
                }
            }

            // Same rule for project function, giving keys %PRJFUNCTION<n>%.
            tmpStr = ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJFUNCTIONNUM"].ToString();
            foreach (DataRow dr in ds.Tables["tbPrjFunctionDic"].Rows)
            {
                strKey = "%PRJFUNCTION" + int.Parse(dr["PRJFUNCTIONNUM"].ToString()).ToString() + "%";
                if (dr["PRJFUNCTIONNUM"].ToString() == tmpStr)
                {
                    NTPrint.ReplaceTable.Add(strKey, "√");
                }
                else
                {
                    NTPrint.ReplaceTable.Add(strKey, "□");
                }
            }

            // Column names handed to AddLoopInfo for the sub-project and document sections. The
            // document columns are the ones rewritten at the top of this method.
            string[] columns = new string[] { "SUBPRJNAME", "FLOORCOUNT", "BOTTOMFLOORCOUNT", "BUILDHEIGHT", "AREA", "BASETYPENAME", "STRUCTURETYPENAME", "INVEST", "MEMO" };
            string[] columns2 = new string[] { "DOCNAME", "WENNO" };

            // The numbers 6 and 5 passed with each section are the same row thresholds tested
            // below for the count keys.
            NTPrint.AddLoopInfo("%BeginLoop_SubPrjInfo%", "%EndLoop_SubPrjInfo%", ds.Tables["tbCensorSubPrjInfo"], columns, 6, false);
            NTPrint.AddLoopInfo("%BeginLoop_PrjDoc%", "%EndLoop_PrjDoc%", ds.Tables["tbCensorPrjDocInfoDetail"], columns2, 5, false);

            // More than 6 sub-project rows gives rows + 4, so 9 rows gives 13. Up to 6 rows gives
            // 10, which is what the formula would give at 6, so the value grows by one per row
            // past the threshold.
            if (ds.Tables["tbCensorSubPrjInfo"].Rows.Count > 6)
            {
                NTPrint.ReplaceTable.Add("%subprjinfocount%", 5 + ds.Tables["tbCensorSubPrjInfo"].Rows.Count - 1);
            }
            else
            {
                NTPrint.ReplaceTable.Add("%subprjinfocount%", 10);
            }
            // More than 5 document rows gives rows + 1, so 8 rows gives 9. Otherwise the value is
            // fixed at 6, which also equals 5 + 1.
            if (ds.Tables["tbCensorPrjDocInfoDetail"].Rows.Count > 5)
            {
                NTPrint.ReplaceTable.Add("%tbCensorPrjDocInfoDetailCount%", 2 + ds.Tables["tbCensorPrjDocInfoDetail"].Rows.Count - 1);
            }
            else
            {
                NTPrint.ReplaceTable.Add("%tbCensorPrjDocInfoDetailCount%", 6);
            }
            // The file name uses the project name, the form title and today's date, like the other
            // print methods.
            NTPrint.PrintDoc(strPrjName + "_行政性审查申请表_工程勘察（" + DateTime.Now.ToString("yyyyMMdd") + "）.doc");
        }

        /// <summary>
        /// Names the two dictionary tables that Print_Design_haerbin iterates for its property and
        /// trade-type check boxes.
        /// </summary>
        public string PreparePrint_Design_haerbin()
        {
            return "tbPrjPropertyDic;tbPrjTradeTypeDic";
        }

        /// <summary>
        /// Reads row 0 of tbCensorPrjInfo without a count check. Like the Econ form, it rewrites
        /// tbCensorPrjDocInfoDetail in place, and it also renames a column of tbCensorSubPrjInfo.
        /// </summary>
        public void Print_Design_haerbin(DataSet ds, string strPrjName, string strTemplateName)
        {
            // Rewrites the caller's rows in place before the table goes to AddLoopInfo, so a
            // second call on the same DataSet numbers and wraps them again. Example: row 0 with
            // DOCNAME "A", DocCount 2 and WENNO "B" becomes "1、A" and
            // "<u>&nbsp;2&nbsp;</u>份&nbsp;&nbsp;B".
            for (int i = 0; i < ds.Tables["tbCensorPrjDocInfoDetail"].Rows.Count; i++)
            {
                ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["DOCNAME"] = ((i + 1).ToString() + "、" + ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["DOCNAME"].ToString());
                ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["WENNO"] = "<u>&nbsp;" + ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["DocCount"].ToString() + "&nbsp;</u>份&nbsp;&nbsp;" + ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["WENNO"].ToString();
            }
            // The rename is permanent on the caller's table and matches the name listed in the
            // loop columns below. On a second call with the same DataSet, Columns["PRJLEVELNAME"]
            // finds nothing, so this line throws.
            ds.Tables["tbCensorSubPrjInfo"].Columns["PRJLEVELNAME"].ColumnName = "SUBPRJ_PRJLEVELNAME";
            string tmpStr = "";
            string strKey = "";
            NewTemplatePrint NTPrint = new NewTemplatePrint(strTemplateName);
            //添加替换字符串
            NTPrint.ReplaceTable.Add("%NUMBER%", ds.Tables["tbCensorPrjInfo"].Rows[0]["NUMBER"]);
            // Same raw-object values as the Econ form, plus the design, department, check-result
            // and certificate fields.
            NTPrint.ReplaceTable.Add("%PRJNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJNAME"]);
            NTPrint.ReplaceTable.Add("%PRJCODE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJCODE"]);
            NTPrint.ReplaceTable.Add("%ADDRESS%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ADDRESS"]);
            NTPrint.ReplaceTable.Add("%BUILDCORPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BUILDCORPNAME"]);
            NTPrint.ReplaceTable.Add("%COPRCMAN%", ds.Tables["tbCensorPrjInfo"].Rows[0]["COPRCMAN"]);
            NTPrint.ReplaceTable.Add("%OFFICEPHONE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["OFFICEPHONE"]);
            NTPrint.ReplaceTable.Add("%ECONCORPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ECONCORPNAME"]);
            NTPrint.ReplaceTable.Add("%ECONCORPTITLELEVEL%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ECONCORPTITLELEVEL"]);
            NTPrint.ReplaceTable.Add("%ECONCORPCERTCODE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ECONCORPCERTCODE"]);
            NTPrint.ReplaceTable.Add("%DESIGNCORPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DESIGNCORPNAME"]);
            NTPrint.ReplaceTable.Add("%DESIGNCORPTITLELEVEL%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DESIGNCORPTITLELEVEL"]);
            NTPrint.ReplaceTable.Add("%DESIGNCORPCERTCODE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DESIGNCORPCERTCODE"]);
            NTPrint.ReplaceTable.Add("%DEPARTNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPARTNAME"]);
            NTPrint.ReplaceTable.Add("%CHECKRESULTNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CHECKRESULTNAME"]);
            NTPrint.ReplaceTable.Add("%CENSORCERTCODE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CENSORCERTCODE"]);
            NTPrint.ReplaceTable.Add("%ALLINVEST%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLINVEST"]);
            NTPrint.ReplaceTable.Add("%PRJLEVELNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJLEVELNAME"]);

            // Here the keys are %PRJPROPERTYNUM<n>%. Code "002" gives %PRJPROPERTYNUM2%, ticked
            // only when the project value is the same string "002".
            tmpStr = ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJPROPERTYNUM"].ToString();
            foreach (DataRow dr in ds.Tables["tbPrjPropertyDic"].Rows)
            {
                strKey = "%PRJPROPERTYNUM" + int.Parse(dr["PRJPROPERTYNUM"].ToString()).ToString() + "%";
                if (dr["PRJPROPERTYNUM"].ToString() == tmpStr)
                {
                    NTPrint.ReplaceTable.Add(strKey, "√");
                }
                else
                {
                    NTPrint.ReplaceTable.Add(strKey, "□");
                }
            }

            // Same string-match rule for trade type. A non-numeric dictionary code makes int.Parse
            // throw.
            tmpStr = ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJTRADETYPENUM"].ToString();
            foreach (DataRow dr in ds.Tables["tbPrjTradeTypeDic"].Rows)
            {
                strKey = "%PRJTRADETYPENUM" + int.Parse(dr["PRJTRADETYPENUM"].ToString()).ToString() + "%";
                if (dr["PRJTRADETYPENUM"].ToString() == tmpStr)
                {
                    NTPrint.ReplaceTable.Add(strKey, "√");
                }
                else
                {
                    NTPrint.ReplaceTable.Add(strKey, "□");
                }
            }

            // SUBPRJ_PRJLEVELNAME only exists because of the rename at the top of this method.
            string[] columns = new string[] { "SUBPRJNAME", "PJRSIZE", "MEMO", "SUBPRJ_PRJLEVELNAME" };
            string[] columns2 = new string[] { "DOCNAME", "WENNO" };

            // The thresholds here are 4 and 8, matching the count checks that follow.
            NTPrint.AddLoopInfo("%BeginLoop_SubPrjInfo%", "%EndLoop_SubPrjInfo%", ds.Tables["tbCensorSubPrjInfo"], columns, 4, false);
            NTPrint.AddLoopInfo("%BeginLoop_PrjDoc%", "%EndLoop_PrjDoc%", ds.Tables["tbCensorPrjDocInfoDetail"], columns2, 8, false);

            // More than 4 sub-project rows gives 3 + rows, so 6 rows gives 9. Otherwise the value
            // is 7, which equals 3 + 4 at the threshold.
            if (ds.Tables["tbCensorSubPrjInfo"].Rows.Count > 4)
            {
                NTPrint.ReplaceTable.Add("%subprjinfocount%", 3 + ds.Tables["tbCensorSubPrjInfo"].Rows.Count);
            }
            else
            {
                NTPrint.ReplaceTable.Add("%subprjinfocount%", 7);
            }
            // More than 8 document rows gives 1 + rows, so 10 rows gives 11. Otherwise the value
            // is 9, which equals 1 + 8.
            if (ds.Tables["tbCensorPrjDocInfoDetail"].Rows.Count > 8)
            {
                NTPrint.ReplaceTable.Add("%tbCensorPrjDocInfoDetailCount%", 1 + ds.Tables["tbCensorPrjDocInfoDetail"].Rows.Count);
            }
            else
            {
                NTPrint.ReplaceTable.Add("%tbCensorPrjDocInfoDetailCount%", 9);
            }
            // The file name uses this form's own title and today's date.
            NTPrint.PrintDoc(strPrjName + "_行政性审查申请表_市政工程设计（" + DateTime.Now.ToString("yyyyMMdd") + "）.doc");
        }

        /// <summary>
        /// Returns the property and function dictionary names in the same semicolon-separated
        /// format as the other PreparePrint_ methods.
        /// </summary>
        public string PreparePrint_HouseDesign_haerbin()
        {
            return "tbPrjPropertyDic;tbPrjFunctionDic";
        }
    }
}

/*
 * Fills a Word print template's placeholder table from a DataSet of project review data and prints
 * one administrative review form per call, saved as a .doc named after the project and today's
 * date. Two methods share one pattern: the survey form checks three supporting documents, and the
 * municipal design form checks seven documents and adds a two-column personnel table. For each
 * document, result code "001" ticks the first box, "002" ticks the second, and any other value or
 * a missing row leaves both boxes empty. The overall exam result works the same way with codes
 * "101" and "102". The design method changes the caller's DataSet in place.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Forms;

namespace CenSorPrintDocument
{
    public partial class CensorProjectPrintDocument
    {
        /// <summary>
        /// Builds the survey form: four project fields from the first project row, three document
        /// check-box pairs (%1% to %3%) and the overall result pair. It then prints straight away;
        /// nothing is returned.
        /// </summary>
        public void Print_Econ_CenSorIdea_haerbin(DataSet ds, string strPrjName, string strTemplateName)
        {
                // The template object collects every replacement in ReplaceTable, so every Add
                // below must happen before PrintDoc at the end.
                NewTemplatePrint np = new NewTemplatePrint(strTemplateName);
                // Needs at least one row in tbCensorPrjInfo, because Rows[0] throws
                // IndexOutOfRangeException on an empty table. Only the first row is read, and the
                // cell objects are passed as they are, so a DBNull value goes in unchanged.
                np.ReplaceTable.Add("%PrjLevelName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjLevelName"]);
                np.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"]);
                np.ReplaceTable.Add("%EconCorpTitleLevel%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpTitleLevel"]);
                np.ReplaceTable.Add("%DesignCorpTitleLevel%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpTitleLevel"]);

                // DataTable.Select returns an empty array, not null, when no row has exactly this
                // DocName. If several rows match, only drTmp[0] is used.
                DataRow[] drTmp = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='勘察设计招投标文件'");
                if (drTmp != null && drTmp.Length > 0)
                {
                    // The code is compared as text, so a DBNull or numeric cell matches neither
                    // "001" nor "002" and falls into the branch that leaves both boxes empty.
                    if (drTmp[0]["DocCensorResultNum"].ToString() == "001")
                    {
                        np.ReplaceTable.Add("%1%", "√");
                        np.ReplaceTable.Add("%1-1%", "□");
                    }
                    else if (drTmp[0]["DocCensorResultNum"].ToString() == "002")
                    {
                        np.ReplaceTable.Add("%1%", "□");
                        np.ReplaceTable.Add("%1-1%", "√");
                    }
                    else
                    {
                        np.ReplaceTable.Add("%1%", "□");
                        np.ReplaceTable.Add("%1-1%", "□");
                    }
                }
                else
                {
                    np.ReplaceTable.Add("%1%", "□");
                    np.ReplaceTable.Add("%1-1%", "□");
                }

                // Same tick scheme for the next document, written to %2% and %2-1%. The design
                // method reads this same DocName but writes it to %4%.
                drTmp = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='项目立项批复文件'");
                if (drTmp != null && drTmp.Length > 0)
                {
                    if (drTmp[0]["DocCensorResultNum"].ToString() == "001")
                    {
                        np.ReplaceTable.Add("%2%", "√");
                        np.ReplaceTable.Add("%2-1%", "□");
                    }
                    else if (drTmp[0]["DocCensorResultNum"].ToString() == "002")
                    {
                        np.ReplaceTable.Add("%2%", "□");
                        np.ReplaceTable.Add("%2-1%", "√");
                    }
                    else
                    {
                        np.ReplaceTable.Add("%2%", "□");
                        np.ReplaceTable.Add("%2-1%", "□");
                    }
                }
                else
                {
                    np.ReplaceTable.Add("%2%", "□");
                    np.ReplaceTable.Add("%2-1%", "□");
                }

                // Third and last document pair on the survey form, %3% and %3-1%. The design
                // method writes this DocName to %5% instead.
                drTmp = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='建设工程规划许可证'");
                if (drTmp != null && drTmp.Length > 0)
                {
                    if (drTmp[0]["DocCensorResultNum"].ToString() == "001")
                    {
                        np.ReplaceTable.Add("%3%", "√");
                        np.ReplaceTable.Add("%3-1%", "□");
                    }
                    else if (drTmp[0]["DocCensorResultNum"].ToString() == "002")
                    {
                        np.ReplaceTable.Add("%3%", "□");
                        np.ReplaceTable.Add("%3-1%", "√");
                    }
                    else
                    {
                        np.ReplaceTable.Add("%3%", "□");
                        np.ReplaceTable.Add("%3-1%", "□");
                    }
                }
                else
                {
                    np.ReplaceTable.Add("%3%", "□");
                    np.ReplaceTable.Add("%3-1%", "□");
                }

                // The Rows.Count guard means an empty tbPrjXingZhengDocCensorInfo gives two empty
                // boxes instead of an exception. Only the first row's ExamResultNum is checked:
                // "101" ticks censorresult1 and "102" ticks censorresult2.
                if (ds.Tables["tbPrjXingZhengDocCensorInfo"].Rows.Count > 0 && ds.Tables["tbPrjXingZhengDocCensorInfo"].Rows[0]["ExamResultNum"].ToString() == "101")
                {
                    np.ReplaceTable.Add("%censorresult1%", "√");
                    np.ReplaceTable.Add("%censorresult2%", "□");
                }
                else if (ds.Tables["tbPrjXingZhengDocCensorInfo"].Rows.Count > 0 && ds.Tables["tbPrjXingZhengDocCensorInfo"].Rows[0]["ExamResultNum"].ToString() == "102")
                {
                    np.ReplaceTable.Add("%censorresult1%", "□");
                    np.ReplaceTable.Add("%censorresult2%", "√");
                }
                else
                {
                    np.ReplaceTable.Add("%censorresult1%", "□");
                    np.ReplaceTable.Add("%censorresult2%", "□");
                }

                // The file name is the project name, a fixed form title and the local date as
                // yyyyMMdd, so two prints of the same project on one day get the same name.
                np.PrintDoc(strPrjName + "_行政性审查意见表_工程勘察（" + DateTime.Now.ToString("yyyyMMdd") + "）.doc");
        }

        /// <summary>
        /// Builds the municipal design form: the same four project fields, seven document check-box
        /// pairs (%1% to %7%), the overall result, and a personnel table folded into two
        /// side-by-side halves. The folding renames and adds columns in tbPrjDesignEconUserInfo and
        /// deletes rows from it.
        /// </summary>
        public void Print_Design_CenSorIdea_haerbin(DataSet ds, string strPrjName, string strTemplateName)
        {
                NewTemplatePrint np = new NewTemplatePrint(strTemplateName);
                np.ReplaceTable.Add("%PrjLevelName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjLevelName"]);
                np.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"]);
                np.ReplaceTable.Add("%EconCorpTitleLevel%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpTitleLevel"]);
                np.ReplaceTable.Add("%DesignCorpTitleLevel%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpTitleLevel"]);

                // Document checks follow the survey method's scheme. Each DocName literal must
                // match the stored text exactly, so a changed spelling silently gives two empty
                // boxes.
                DataRow[] drTmp = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='勘察设计招投标文件'");
                if (drTmp != null && drTmp.Length > 0)
                {
                    if (drTmp[0]["DocCensorResultNum"].ToString() == "001")
                    {
                        np.ReplaceTable.Add("%1%", "√");
                        np.ReplaceTable.Add("%1-1%", "□");
                    }
                    else if (drTmp[0]["DocCensorResultNum"].ToString() == "002")
                    {
                        np.ReplaceTable.Add("%1%", "□");
                        np.ReplaceTable.Add("%1-1%", "√");
                    }
                    else
                    {
                        np.ReplaceTable.Add("%1%", "□");
                        np.ReplaceTable.Add("%1-1%", "□");
                    }
                }
                else
                {
                    np.ReplaceTable.Add("%1%", "□");
                    np.ReplaceTable.Add("%1-1%", "□");
                }

                // Second design document pair, %2% and %2-1%.
                drTmp = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='方案设计招投标'");
                if (drTmp != null && drTmp.Length > 0)
                {
                    if (drTmp[0]["DocCensorResultNum"].ToString() == "001")
                    {
                        np.ReplaceTable.Add("%2%", "√");
                        np.ReplaceTable.Add("%2-1%", "□");
                    }
                    else if (drTmp[0]["DocCensorResultNum"].ToString() == "002")
                    {
                        np.ReplaceTable.Add("%2%", "□");
                        np.ReplaceTable.Add("%2-1%", "√");
                    }
                    else
                    {
                        np.ReplaceTable.Add("%2%", "□");
                        np.ReplaceTable.Add("%2-1%", "□");
                    }
                }
                else
                {
                    np.ReplaceTable.Add("%2%", "□");
                    np.ReplaceTable.Add("%2-1%", "□");
                }

                // Third document pair, %3% and %3-1%.
                drTmp = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='初步设计批复文件'");
                if (drTmp != null && drTmp.Length > 0)
                {
                    if (drTmp[0]["DocCensorResultNum"].ToString() == "001")
                    {
                        np.ReplaceTable.Add("%3%", "√");
                        np.ReplaceTable.Add("%3-1%", "□");
                    }
                    else if (drTmp[0]["DocCensorResultNum"].ToString() == "002")
                    {
                        np.ReplaceTable.Add("%3%", "□");
                        np.ReplaceTable.Add("%3-1%", "√");
                    }
                    else
                    {
                        np.ReplaceTable.Add("%3%", "□");
                        np.ReplaceTable.Add("%3-1%", "□");
                    }
                }
                else
                {
                    np.ReplaceTable.Add("%3%", "□");
                    np.ReplaceTable.Add("%3-1%", "□");
                }

                // Fourth document pair, %4% and %4-1%.
                drTmp = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='项目立项批复文件'");
                if (drTmp != null && drTmp.Length > 0)
                {
                    if (drTmp[0]["DocCensorResultNum"].ToString() == "001")
                    {
                        np.ReplaceTable.Add("%4%", "√");
                        np.ReplaceTable.Add("%4-1%", "□");
                    }
                    else if (drTmp[0]["DocCensorResultNum"].ToString() == "002")
                    {
                        np.ReplaceTable.Add("%4%", "□");
                        np.ReplaceTable.Add("%4-1%", "√");
                    }
                    else
                    {
                        np.ReplaceTable.Add("%4%", "□");
                        np.ReplaceTable.Add("%4-1%", "□");
                    }
                }
                else
                {
                    np.ReplaceTable.Add("%4%", "□");
                    np.ReplaceTable.Add("%4-1%", "□");
                }

                // Fifth document pair, %5% and %5-1%.
                drTmp = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='建设工程规划许可证'");
                if (drTmp != null && drTmp.Length > 0)
                {
                    if (drTmp[0]["DocCensorResultNum"].ToString() == "001")
                    {
                        np.ReplaceTable.Add("%5%", "√");
                        np.ReplaceTable.Add("%5-1%", "□");
                    }
                    else if (drTmp[0]["DocCensorResultNum"].ToString() == "002")
                    {
                        np.ReplaceTable.Add("%5%", "□");
                        np.ReplaceTable.Add("%5-1%", "√");
                    }
                    else
                    {
                        np.ReplaceTable.Add("%5%", "□");
                        np.ReplaceTable.Add("%5-1%", "□");
                    }
                }
                else
                {
                    np.ReplaceTable.Add("%5%", "□");
                    np.ReplaceTable.Add("%5-1%", "□");
                }

                // The parentheses sit inside the quoted literal, so Select treats them as part of
                // the text to match, not as expression syntax.
                drTmp = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='场地地震安全性评价批复文件(含评审意见)'");
                if (drTmp != null && drTmp.Length > 0)
                {
                    if (drTmp[0]["DocCensorResultNum"].ToString() == "001")
                    {
                        np.ReplaceTable.Add("%6%", "√");
                        np.ReplaceTable.Add("%6-1%", "□");
                    }
                    else if (drTmp[0]["DocCensorResultNum"].ToString() == "002")
                    {
                        np.ReplaceTable.Add("%6%", "□");
                        np.ReplaceTable.Add("%6-1%", "√");
                    }
                    else
                    {
                        np.ReplaceTable.Add("%6%", "□");
                        np.ReplaceTable.Add("%6-1%", "□");
                    }
                }
                else
                {
                    np.ReplaceTable.Add("%6%", "□");
                    np.ReplaceTable.Add("%6-1%", "□");
                }

                // Seventh and last document pair, %7% and %7-1%.
                drTmp = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='环境保护部门审批意见'");
                if (drTmp != null && drTmp.Length > 0)
                {
                    if (drTmp[0]["DocCensorResultNum"].ToString() == "001")
                    {
                        np.ReplaceTable.Add("%7%", "√");
                        np.ReplaceTable.Add("%7-1%", "□");
                    }
                    else if (drTmp[0]["DocCensorResultNum"].ToString() == "002")
                    {
                        np.ReplaceTable.Add("%7%", "□");
                        np.ReplaceTable.Add("%7-1%", "√");
                    }
                    else
                    {
                        np.ReplaceTable.Add("%7%", "□");
                        np.ReplaceTable.Add("%7-1%", "□");
                    }
                }
                else
                {
                    np.ReplaceTable.Add("%7%", "□");
                    np.ReplaceTable.Add("%7-1%", "□");
                }

                // Overall result, handled exactly as in the survey method.
                if (ds.Tables["tbPrjXingZhengDocCensorInfo"].Rows.Count > 0 && ds.Tables["tbPrjXingZhengDocCensorInfo"].Rows[0]["ExamResultNum"].ToString() == "101")
                {
                    np.ReplaceTable.Add("%censorresult1%", "√");
                    np.ReplaceTable.Add("%censorresult2%", "□");
                }
                else if (ds.Tables["tbPrjXingZhengDocCensorInfo"].Rows.Count > 0 && ds.Tables["tbPrjXingZhengDocCensorInfo"].Rows[0]["ExamResultNum"].ToString() == "102")
                {
                    np.ReplaceTable.Add("%censorresult1%", "□");
                    np.ReplaceTable.Add("%censorresult2%", "√");
                }
                else
                {
                    np.ReplaceTable.Add("%censorresult1%", "□");
                    np.ReplaceTable.Add("%censorresult2%", "□");
                }

                // Renames the caller's columns in place. These four names must exist, because
                // Columns[name] returns null for an unknown name and setting ColumnName then
                // throws. For the same reason, a second call with the same DataSet fails here,
                // since USERNAME is already renamed to USERNAME1.
                ds.Tables["tbPrjDesignEconUserInfo"].Columns["USERNAME"].ColumnName = "USERNAME1";
                ds.Tables["tbPrjDesignEconUserInfo"].Columns["SPECIALITYNAME"].ColumnName = "SPECIALITYNAME1";
                ds.Tables["tbPrjDesignEconUserInfo"].Columns["REGENGINEERTYPENAME"].ColumnName = "REGENGINEERTYPENAME1";
                ds.Tables["tbPrjDesignEconUserInfo"].Columns["REGSEALNUM"].ColumnName = "REGSEALNUM1";

                // Adds the right-half columns. Columns.Add throws DuplicateNameException if they
                // already exist.
                ds.Tables["tbPrjDesignEconUserInfo"].Columns.Add("USERNAME2", typeof(String));
                ds.Tables["tbPrjDesignEconUserInfo"].Columns.Add("SPECIALITYNAME2", typeof(String));
                ds.Tables["tbPrjDesignEconUserInfo"].Columns.Add("REGENGINEERTYPENAME2", typeof(String));
                ds.Tables["tbPrjDesignEconUserInfo"].Columns.Add("REGSEALNUM2", typeof(String));

                // i1 is the row count divided by two, rounded up. For 5 rows: 5/2 = 2, 2*2 != 5,
                // so i1 = 3. For 4 rows, i1 = 2. For 0 rows, i1 = 0.
                int i1 = ds.Tables["tbPrjDesignEconUserInfo"].Rows.Count / 2;     //得到行数
                if (i1 * 2 != ds.Tables["tbPrjDesignEconUserInfo"].Rows.Count)      //判断是奇数还是偶数
                    i1++;

                

                // With 0 or 1 row, nothing is folded. A single row keeps its right-half columns
                // empty.
                if (ds.Tables["tbPrjDesignEconUserInfo"].Rows.Count>1)
                {
                    // Copies each row from the lower half into the right-half columns of a row in
                    // the upper half. For 5 rows and i1 = 3, row 3 goes into row 0 and row 4 into
                    // row 1, and row 2's right half stays DBNull.
                    for (int i = i1; i < ds.Tables["tbPrjDesignEconUserInfo"].Rows.Count; i++)
                    {
                        ds.Tables["tbPrjDesignEconUserInfo"].Rows[i - i1]["USERNAME2"] = ds.Tables["tbPrjDesignEconUserInfo"].Rows[i]["USERNAME1"];
                        ds.Tables["tbPrjDesignEconUserInfo"].Rows[i - i1]["SPECIALITYNAME2"] = ds.Tables["tbPrjDesignEconUserInfo"].Rows[i]["SPECIALITYNAME1"];
                        ds.Tables["tbPrjDesignEconUserInfo"].Rows[i - i1]["REGENGINEERTYPENAME2"] = ds.Tables["tbPrjDesignEconUserInfo"].Rows[i]["REGENGINEERTYPENAME1"];
                        ds.Tables["tbPrjDesignEconUserInfo"].Rows[i - i1]["REGSEALNUM2"] = ds.Tables["tbPrjDesignEconUserInfo"].Rows[i]["REGSEALNUM1"];
                    }

                    // Deletes from the last row down to i1, so the indices still to visit never
                    // shift. AcceptChanges after each Delete removes the row from Rows and also
                    // commits the copied values. For 5 rows, rows 4 and 3 go, leaving 3.
                    for (int i = ds.Tables["tbPrjDesignEconUserInfo"].Rows.Count - 1; i >= i1; i--)
                    {
                        ds.Tables["tbPrjDesignEconUserInfo"].Rows[i].Delete();
                        ds.Tables["tbPrjDesignEconUserInfo"].AcceptChanges();
                    }
                }
                // %count% is i1 + 1 when more than 8 folded rows remain, and 9 otherwise. For
                // example, 20 people give i1 = 10 and "11", while 5 people give "9".
                if (i1 > 8)
                    np.ReplaceTable.Add("%count%", (i1 + 1).ToString());
                else
                    np.ReplaceTable.Add("%count%", "9");

                // Left-half columns come first, then right-half columns, in the same field order.
                // Together these are the eight columns the loop region receives.
                string[] strs = { "USERNAME1", "SPECIALITYNAME1", "REGENGINEERTYPENAME1", "REGSEALNUM1", "USERNAME2", "SPECIALITYNAME2", "REGENGINEERTYPENAME2", "REGSEALNUM2" };
                // Hands the folded table to the template's loop region, marked by the BeginLoop
                // and EndLoop placeholders, with the eight column names above. This must come
                // after the folding, because the table is passed in its current state.
                np.AddLoopInfo("%BeginLoop_PrjDesignEconUserInfo1%", "%EndLoop_PrjDesignEconUserInfo1%", ds.Tables["tbPrjDesignEconUserInfo"], strs, 8, false);


                // Same file-naming pattern as the survey form, with a different form title, so
                // each form type gets its own file name for the same project and day.
                np.PrintDoc(strPrjName + "_行政性审查意见表_市政工程设计（" + DateTime.Now.ToString("yyyyMMdd") + "）.doc");
        }
    }
}

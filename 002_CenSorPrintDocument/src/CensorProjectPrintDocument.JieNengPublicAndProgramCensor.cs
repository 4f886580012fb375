/*
 * Fills Word templates with values from a DataSet to produce three documents: an energy-saving
 * review form, a procedural review opinion and a procedural review receipt. Each method creates a
 * NewTemplatePrint from the given template name and collects placeholder-to-text pairs in its
 * ReplaceTable. It then makes one PrintDoc call, with a file name that joins the project name and
 * the current date. Choice fields become a row of boxes: the box matching the stored code gets "√"
 * and every other box gets "□". The two procedural methods check tbCensorPrjInfo first and show a
 * message box and return when a precondition fails. The opinion method also adds a numbered RowNo
 * column to the detail table and registers that table as a repeating loop in the template.
 */
using System;
using System.Data;

namespace CenSorPrintDocument
{
    /// <summary>
    /// 审查项目打印文档
    /// </summary>
    public partial class CensorProjectPrintDocument
    {
        /// <summary>
        /// 打印节能审查表
        /// </summary>
        /// <param name="ds">节能审查表数据集</param>
        /// <param name="strPrjName">项目名称</param>
        /// <param name="strTemplateName">模板文件名</param>
        public void Print_JieNengCenSor_Public(DataSet ds, string strPrjName, string strTemplateName)
        {
            // The template is opened before any field is read. Every placeholder below is only
            // queued in ReplaceTable until the single PrintDoc call at the end of the method.
            NewTemplatePrint vDocPrint = new NewTemplatePrint(strTemplateName);

            // Holds the Select result for the current field number and is overwritten on every
            // pass of the loop.
            System.Data.DataRow[] vDataRows = null;

            string strZhi = "";
            // The number of fields to print comes from nMax in the first tbCensorPrjInfo row, or
            // 62 when that table has no rows. For example, nMax "140" makes the loop visit field1
            // through field140. int.Parse throws if nMax holds text that is not an integer, and an
            // nMax below 1 skips the loop so no field placeholder is queued.
            int icount= ds.Tables["tbCensorPrjInfo"].Rows.Count>0? int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["nMax"].ToString()):62;
            // Field numbers run from 1 up to icount inclusive, matching placeholder names such as
            // %field1%.
            for (int i = 1; i <= icount; i++)
            {
                // Reset on every pass so that a field with no data row prints empty instead of
                // carrying over the previous field's value.
                strZhi = "";
                // Looks the value up by name in the name/value table. For example, i = 7 builds
                // the filter FieldName='field7'.
                vDataRows = ds.Tables["tbJieNengCensor"].Select(string.Format("FieldName='{0}{1}'",
                    "field", i));
                // When several rows share the same name, only the first one is used. When there is
                // no row, strZhi stays empty.
                if (vDataRows != null && vDataRows.Length > 0)
                    strZhi = vDataRows[0]["FieldValue"].ToString();

                // Fields numbered 100 and above are choice fields, expanded into per-option
                // placeholders %field{i}_{n}%. Lower numbers get one plain %field{i}% placeholder
                // holding the raw text.
                if (i >= 100)
                {
                    // 由于不够4个字符，需要补上格式 如：%替换字段++_替换内容%
                    if (i == 113)
                    {
                        // 建筑气候分区
                        if (strZhi == "1")
                        {
                            // Field 113 has seven options, and a stored "1" to "7" ticks the box
                            // with the same number. For example, "3" sets %field113_3% to "√" and
                            // _1, _2 and _4 to _7 to "□".
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "√");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_5%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_6%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_7%", i), "□");
                        }
                        else if (strZhi == "2")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "√");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_5%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_6%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_7%", i), "□");
                        }
                        else if (strZhi == "3")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "√");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_5%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_6%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_7%", i), "□");
                        }
                        else if (strZhi == "4")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "√");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_5%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_6%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_7%", i), "□");
                        }
                        else if(strZhi == "5")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_5%", i), "√");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_6%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_7%", i), "□");
                        }
                        else if (strZhi == "6")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_5%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_6%", i), "√");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_7%", i), "□");
                        }
                        else if (strZhi == "7")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_5%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_6%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_7%", i), "√");
                        }
                        else
                        {
                            // Any other value, including the empty string from a missing row,
                            // leaves all seven boxes unticked, so every placeholder is still
                            // replaced.
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_5%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_6%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_7%", i), "□");
                        }
                    }
                    else if(i == 116)
                    {
                        //民用建筑节能审查面积
                        if (strZhi == "1")
                        {
                            // Field 116 follows the same scheme with five options, ticked by "1"
                            // to "5".
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "√");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_5%", i), "□");
                        }
                        else if (strZhi == "2")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "√");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_5%", i), "□");
                        }
                        else if (strZhi == "3")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "√");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_5%", i), "□");
                        }
                        else if (strZhi == "4")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "√");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_5%", i), "□");
                        }
                        else if(strZhi == "5")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_5%", i), "√");
                        }
                        else
                        {
                            // Values outside "1" to "5" clear all five boxes for field 116.
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_5%", i), "□");
                        }
                    }
                    else if(i==100 || (i >= 106 && i <= 110))
                    {
                        // Field 100 and fields 106 to 110 inclusive have four options each, ticked
                        // by "1" to "4". For example, field108 = "2" gives %field108_2% "√" and
                        // the other three "□".
                        if (strZhi == "1")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "√");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "□");
                        }
                        else if (strZhi == "2")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "√");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "□");
                        }
                        else if (strZhi == "3")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "√");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "□");
                        }
                        else if (strZhi == "4")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "√");
                        }
                        else
                        {
                            // Any other value, such as "0" or empty, clears all four boxes.
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_4%", i), "□");
                        }
                    }
                    else if (i >= 133 && i <= 138)
                    {
                        // Fields 133 to 138 inclusive have three options, ticked by "1", "2" or
                        // "3".
                        if (strZhi == "1")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "√");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                        }
                        else if (strZhi == "2")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "√");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                        }
                        else if (strZhi == "3")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "√");
                        }
                        else
                        {
                            // Any other value clears all three boxes.
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_3%", i), "□");
                        }
                    }
                    else
                    {
                        // Every remaining number from 100 up falls here as a two-box field: 101 to
                        // 105, 111, 112, 114, 115, 117 to 132, and 139 onward. A stored "1" ticks
                        // the first box.
                        if (strZhi == "1")
                        {
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "√");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                        }
                        else if (strZhi == "0")
                        {
                            // Here "0", not "2", ticks the second box. For example, field120 = "0"
                            // gives %field120_1% "□" and %field120_2% "√".
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "√");
                        }
                        else
                        {
                            // Empty or any other value, "2" included, leaves both boxes unticked.
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_1%", i), "□");
                            vDocPrint.ReplaceTable.Add(string.Format("%field{0}_2%", i), "□");
                        }
                    }
                }
                else
                {
                    // Below 100 the stored text is inserted unchanged, and a missing field becomes
                    // an empty string.
                    vDocPrint.ReplaceTable.Add(string.Format("%field{0}%", i), strZhi);
                }
            }

            // The output name joins the project name, the form title and the current date as eight
            // digits in yyyyMMdd form, with no separators.
            vDocPrint.PrintDoc(strPrjName + "_节能审查表（" + DateTime.Now.ToString("yyyyMMdd") + "）.doc");
        }

        /// <summary>
        /// 打印程序性审查意见书
        /// </summary>
        /// <param name="ds">程序性审查表数据集</param>
        /// <param name="strPrjName">项目名称</param>
        /// <param name="strTemplateName">模板文件名</param>
        public void Print_ProgramCensor(DataSet ds, string strPrjName, string strTemplateName)
        {
            // Holds the box character chosen for each result code in the two loops near the end.
            string sZhi = "";
            string strCensorTypeNum = "";
            // Without a project row there is nothing to fill, so the method warns and returns
            // before the template is opened.
            if (!(ds.Tables["tbCensorPrjInfo"].Rows.Count > 0))
            {
                System.Windows.Forms.MessageBox.Show("项目基本信息意外丢失！", "提示");
                return;
            }
            // A missing review record also stops the method here, because all later reads index
            // Rows[0] of tbPrjDocCensorInfo.
            if (!(ds.Tables["tbPrjDocCensorInfo"].Rows.Count > 0))
            {
                System.Windows.Forms.MessageBox.Show("还未开始程序性审查！", "提示");
                return;
            }
            // The review type code read here selects one of the three document variants below.
            strCensorTypeNum = ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorTypeNum"].ToString();

            // The RowNo column is added to the caller's own table, so it remains after the call.
            // If the table already has a RowNo column, Columns.Add throws a
            // DuplicateNameException.
            ds.Tables["tbPrjDocCensorInfoDetail"].Columns.Add("RowNo", typeof(int));
            for (int i = 0; i < ds.Tables["tbPrjDocCensorInfoDetail"].Rows.Count; i++)
            {
                // Numbers the rows from 1 in their current table order. This gives the sequence
                // value that the loop prints in its first column.
                ds.Tables["tbPrjDocCensorInfoDetail"].Rows[i]["RowNo"] = i + 1;
            }

            // Both guards have run by this point, so the template is opened only when both tables
            // have a row.
            NewTemplatePrint wordPrint = new NewTemplatePrint(strTemplateName);

            string strFieldName = "";
            string strFileName = "";
            string strCensorUserName = "";
            string strExamUserName = "";
            string strExamDate = "";
            string strCensorDate = "";
            string strCensorResultNum = "";
            // Keeps MinValue unless ExamDate holds a value.
            DateTime dt = DateTime.MinValue;
            // Code "001" registers the %BeginV%/%EndV% pair with AddNotVisibleAreaInfo and adds no
            // design company. Codes "002" and "003" replace both markers with empty strings and
            // fill %DesignCorpname%. For any other code, no type placeholder is queued and
            // strFileName stays empty.
            if (strCensorTypeNum == "001")
            {
                wordPrint.AddNotVisibleAreaInfo("%BeginV%", "%EndV%");
                wordPrint.ReplaceTable.Add("%CensorTypeName%", "工程勘察");
                // {0} and {1} are filled by string.Format at the end with the project name and the
                // current date as yyyy-MM-dd.
                strFileName = "{0}_程序性审查意见书（工程勘察）({1}).doc";
            }
            else if (strCensorTypeNum == "002")
            {
                wordPrint.ReplaceTable.Add("%BeginV%", "");
                wordPrint.ReplaceTable.Add("%EndV%", "");
                wordPrint.ReplaceTable.Add("%CensorTypeName%", "市政工程设计");
                wordPrint.ReplaceTable.Add("%DesignCorpname%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DESIGNCORPNAME"].ToString());
                strFileName = "{0}_程序性审查意见书（市政工程设计）({1}).doc";
            }
            else if (strCensorTypeNum == "003")
            {
                wordPrint.ReplaceTable.Add("%BeginV%", "");
                wordPrint.ReplaceTable.Add("%EndV%", "");
                wordPrint.ReplaceTable.Add("%CensorTypeName%", "房屋建筑工程设计");
                wordPrint.ReplaceTable.Add("%DesignCorpname%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DESIGNCORPNAME"].ToString());
                strFileName = "{0}_程序性审查意见书（房屋建筑工程设计）({1}).doc";
            }


            // Year, month and day come from the exam date. A DBNull exam date fills all three
            // placeholders with empty strings instead.
            if (ds.Tables["tbPrjDocCensorInfo"].Rows[0]["ExamDate"] != System.DBNull.Value)
            {
                // The cast requires the column to hold a DateTime. Month and day are always two
                // digits, for example "03".
                dt = (DateTime)ds.Tables["tbPrjDocCensorInfo"].Rows[0]["ExamDate"];
                wordPrint.ReplaceTable.Add("%Year%", dt.ToString("yyyy"));
                wordPrint.ReplaceTable.Add("%Month%", dt.ToString("MM"));
                wordPrint.ReplaceTable.Add("%Day%", dt.ToString("dd"));
            }
            else
            {
                wordPrint.ReplaceTable.Add("%Year%", "");
                wordPrint.ReplaceTable.Add("%Month%", "");
                wordPrint.ReplaceTable.Add("%Day%", "");
            }

            // CensorUserName1 takes priority, and CensorUserName is used only when it is empty. A
            // DBNull value also converts to an empty string here, so a null counts as empty.
            if (ds.Tables["tbPrjDocCensorInfo"].Rows[0]["CensorUserName1"].ToString() != "")
                strCensorUserName = ds.Tables["tbPrjDocCensorInfo"].Rows[0]["CensorUserName1"].ToString();
            else
                strCensorUserName = ds.Tables["tbPrjDocCensorInfo"].Rows[0]["CensorUserName"].ToString();

            // The examiner name uses the same fallback: ExamUserName1 first, then ExamUserName.
            if (ds.Tables["tbPrjDocCensorInfo"].Rows[0]["ExamUserName1"].ToString() != "")
                strExamUserName = ds.Tables["tbPrjDocCensorInfo"].Rows[0]["ExamUserName1"].ToString();
            else
                strExamUserName = ds.Tables["tbPrjDocCensorInfo"].Rows[0]["ExamUserName"].ToString();

            // DBNull.ToString() returns an empty string, so this test skips null dates and leaves
            // the placeholder empty. A non-empty value must be a DateTime for the cast to succeed.
            if (ds.Tables["tbPrjDocCensorInfo"].Rows[0]["CensorDate"].ToString() != "") 
                strCensorDate= ((DateTime)ds.Tables["tbPrjDocCensorInfo"].Rows[0]["CensorDate"]).ToString("yyyy-MM-dd");
            // The same ExamDate read above is formatted again, this time as yyyy-MM-dd for the
            // %EXAMDATE% placeholder.
            if (ds.Tables["tbPrjDocCensorInfo"].Rows[0]["ExamDate"].ToString() != "") 
                strExamDate= ((DateTime)ds.Tables["tbPrjDocCensorInfo"].Rows[0]["ExamDate"]).ToString("yyyy-MM-dd");
            // Project text comes from row 0 of tbCensorPrjInfo and review text from row 0 of
            // tbPrjDocCensorInfo. Null columns print as empty strings.
            wordPrint.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
            wordPrint.ReplaceTable.Add("%BuildCorpname%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BUILDCORPNAME"].ToString());
            wordPrint.ReplaceTable.Add("%EconCorpname%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpName"].ToString());
            wordPrint.ReplaceTable.Add("%PRJCODE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJCODE"].ToString());
            wordPrint.ReplaceTable.Add("%censorshipname%", ds.Tables["tbCensorPrjInfo"].Rows[0]["censorshipname"].ToString());
            // %CENSORUSERNUM% and %EXAMUSERNUM% receive the names resolved above, with their
            // fallbacks applied.
            wordPrint.ReplaceTable.Add("%CENSORUSERNUM%", strCensorUserName);
            wordPrint.ReplaceTable.Add("%CENSORDATE%", strCensorDate);
            wordPrint.ReplaceTable.Add("%CensorIdea%", ds.Tables["tbPrjDocCensorInfo"].Rows[0]["CensorIdea"].ToString());
            wordPrint.ReplaceTable.Add("%EXAMUSERNUM%", strExamUserName);           
            wordPrint.ReplaceTable.Add("%EXAMDATE%", strExamDate);                
            wordPrint.ReplaceTable.Add("%EXAMIDEA%", ds.Tables["tbPrjDocCensorInfo"].Rows[0]["ExamIdea"].ToString());     

            // Each result code maps onto two boxes, 101 and 102. For example, CENSORRESULTNUM
            // "102" gives %CENSORRESULTNUM_101% "□" and %CENSORRESULTNUM_102% "√". Any other code,
            // empty included, leaves both boxes as "□".
            strCensorResultNum = ds.Tables["tbPrjDocCensorInfo"].Rows[0]["CENSORRESULTNUM"].ToString();
            for (int i = 101; i <= 102; i++)
            {
                strFieldName = "%CENSORRESULTNUM_" + i.ToString() + "%";
                // The match is an exact string comparison against the text of the loop number.
                if (i.ToString() == strCensorResultNum)
                    sZhi = "√";
                else
                    sZhi = "□";
                wordPrint.ReplaceTable.Add(strFieldName, sZhi);
            }
            // strCensorResultNum is reused for the exam result, which fills the
            // %EXAMRESULTNUM_101% and %EXAMRESULTNUM_102% boxes by the same rule.
            strCensorResultNum = ds.Tables["tbPrjDocCensorInfo"].Rows[0]["EXAMRESULTNUM"].ToString();
            for (int i = 101; i <= 102; i++)
            {
                strFieldName = "%EXAMRESULTNUM_" + i.ToString() + "%";
                if (i.ToString() == strCensorResultNum)
                    sZhi = "√";
                else
                    sZhi = "□";
                wordPrint.ReplaceTable.Add(strFieldName, sZhi);
            }
          // Names of the detail-table columns handed to the loop, in this order. RowNo is the
          // column added and numbered above.
          string[] strArray = new string[] 
              {"RowNo",//序号
               "DOCNAME",//文件名
               "PRJDOCTYPENAME",//文件类型
               "DocCensorResultName"
              };               // 文件审查结果
             // Registers the detail table as a repeated block between %BeginLoop% and %EndLoop%.
             // This happens after all single-value placeholders are queued and before PrintDoc.
             wordPrint.AddLoopInfo("%BeginLoop%",
                                  "%EndLoop%",
                                  ds.Tables["tbPrjDocCensorInfoDetail"],
                                  strArray, 16, false);            

            // For example, type "002" with project "P" produces "P_程序性审查意见书（市政工程设计）(" followed by
            // today's date as yyyy-MM-dd and ").doc".
            wordPrint.PrintDoc(string.Format(strFileName, strPrjName, DateTime.Now.ToString("yyyy-MM-dd")));
        }

        /// <summary>
        /// 生成程序性审查回执单
        /// </summary>
        /// <param name="ds">程序性审查表数据集</param>
        /// <param name="strPrjName">项目名称</param>
        /// <param name="strTemplateName">模板文件名</param>
        public void Print_ProgramCensorNotify(DataSet ds, string strPrjName, string strTemplateName)
        {
            // Without a project row the receipt is not produced; the method warns and returns
            // before the template is opened.
            if (!(ds.Tables["tbCensorPrjInfo"].Rows.Count > 0))
            {
                System.Windows.Forms.MessageBox.Show("项目基本信息意外丢失！", "提示");
                return;
            }
            // ProgramCenSorResultNum "101" blocks the receipt with a message that the procedural
            // review did not pass. The value is compared as text, so any other value, empty
            // included, lets printing continue.
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["ProgramCenSorResultNum"].ToString() == "101")
            {
                System.Windows.Forms.MessageBox.Show("程序性审查未通过，不能打印！", "提示");
                return;
            }

            // Space-padded defaults for the company line and the project code.
            string sBuildName = "            ：";
            string sPrjCode = "          ";

            NewTemplatePrint wordPrint = new NewTemplatePrint(strTemplateName);
            if (ds.Tables["tbCensorPrjInfo"].Rows.Count > 0)
            {
                // The company name is followed by a full-width colon, so a company "X" becomes
                // "X：".
                sBuildName = ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildCorpName"].ToString() + "：";
                sPrjCode = ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjCode"].ToString();
            }
            wordPrint.ReplaceTable.Add("%BuildName%", sBuildName);
            wordPrint.ReplaceTable.Add("%PrjCode%", sPrjCode);
            wordPrint.ReplaceTable.Add("%PrjName%", strPrjName);
            // The receipt date is the date of printing, not a date from the data: a four-digit
            // year and a two-digit month and day.
            wordPrint.ReplaceTable.Add("%yyyy%", DateTime.Now.Year.ToString());
            wordPrint.ReplaceTable.Add("%MM%", DateTime.Now.ToString("MM"));
            wordPrint.ReplaceTable.Add("%dd%", DateTime.Now.ToString("dd"));

            // The file name joins the project name and the current date as yyyy-MM-dd.
            wordPrint.PrintDoc(strPrjName + "_程序性审查回执（" + DateTime.Now.ToString("yyyy-MM-dd") + "）.doc");
        }
    }
}

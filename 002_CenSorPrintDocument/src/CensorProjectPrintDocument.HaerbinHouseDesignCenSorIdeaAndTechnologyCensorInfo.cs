/*
 * Fills two review-report templates for a housing design project from the tables in a DataSet,
 * then produces a .doc file for each. The administrative report hands values to NewTemplatePrint.
 * Those values are checkbox marks for each approval document, the overall result, and a
 * design/econ staff table folded into two side-by-side halves; NewTemplatePrint then writes the
 * file. The technical report reads a gb2312 template from the Templates folder and fills
 * project-level placeholders. It then copies the %PageB%…%PageE% section once per row of
 * tbSpecCensorInfo and expands the %LoopB%…%LoopE% rows inside each copy. Each method works on its
 * own, but the first one renames and adds columns in tbPrjDesignEconUserInfo, so that table cannot
 * be passed through it twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Collections;

namespace CenSorPrintDocument
{
    public partial class CensorProjectPrintDocument
    {
        /// <summary>
        /// 打印房屋建筑图纸审查意见书-深圳文本-黑龙江哈尔滨
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="strPrjName">项目名称</param>
        /// <param name="strTemplateName">模板名称</param>
        public void Print_HouseDesign_CenSorIdea_haerbin(DataSet ds, string strPrjName, string strTemplateName)
        {
            // Every placeholder value below is added to this object's ReplaceTable or loop info,
            // and none of it is used until PrintDoc is called at the end.
            NewTemplatePrint npt = new NewTemplatePrint(strTemplateName);

            // Header values come from the first row of tbCensorPrjInfo with no row-count check,
            // and they are passed as raw cell objects rather than strings.
            npt.ReplaceTable.Add("%PrjLevelName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjLevelName"]);
            npt.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"]);
            npt.ReplaceTable.Add("%EconCorpTitleLevel%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpTitleLevel"]);
            npt.ReplaceTable.Add("%DesignCorpTitleLevel%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpTitleLevel"]);

            // The same array is reused for all ten approval-document lookups that follow, and each
            // lookup replaces the previous result.
            DataRow[] drsXingZheng;
            #region 定义选项按钮 勾√ or 不勾□
            //项目建议书 批复文件
            drsXingZheng = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='项目立项批复文件'");
            // Each document block follows one pattern. Only the first row matching the DocName is
            // read. Code 001 ticks the first box of the pair (%n%), code 002 ticks the second
            // (%n-1%), and any other code or a missing row leaves both boxes empty. Every pair
            // therefore always gets exactly two values.
            if (drsXingZheng != null && drsXingZheng.Length > 0)
            {
                // The result code is compared as text, so a cell holding 001 with extra spaces or
                // a different width counts as "other" and leaves both boxes empty.
                if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "001")
                {
                    npt.ReplaceTable.Add("%1%", "√");
                    npt.ReplaceTable.Add("%1-1%", "□");
                }
                else if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "002")
                {
                    npt.ReplaceTable.Add("%1%", "□");
                    npt.ReplaceTable.Add("%1-1%", "√");
                }
                else
                {
                    npt.ReplaceTable.Add("%1%", "□");
                    npt.ReplaceTable.Add("%1-1%", "□");
                }
            }
            else
            {
                // No matching row for this document name: both boxes of pair 1 are printed
                // unticked.
                npt.ReplaceTable.Add("%1%", "□");
                npt.ReplaceTable.Add("%1-1%", "□");
            }
           
            //勘察设计招投标
            drsXingZheng = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='勘察设计招投标'");
            // Block for pair 2 (%2% / %2-1%), following the same 001/002/other rule as pair 1.
            if (drsXingZheng != null && drsXingZheng.Length > 0)
            {
                if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "001")
                {
                    npt.ReplaceTable.Add("%2%", "√");
                    npt.ReplaceTable.Add("%2-1%", "□");
                }
                else if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "002")
                {
                    npt.ReplaceTable.Add("%2%", "□");
                    npt.ReplaceTable.Add("%2-1%", "√");
                }
                else
                {
                    npt.ReplaceTable.Add("%2%", "□");
                    npt.ReplaceTable.Add("%2-1%", "□");
                }
            }
            else
            {
                npt.ReplaceTable.Add("%2%", "□");
                npt.ReplaceTable.Add("%2-1%", "□");
            }

            //初步设计方案 批复文件
            drsXingZheng = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='初步设计批复文件'");
            // Block for pair 3 (%3% / %3-1%).
            if (drsXingZheng != null && drsXingZheng.Length > 0)
            {
                if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "001")
                {
                    npt.ReplaceTable.Add("%3%", "√");
                    npt.ReplaceTable.Add("%3-1%", "□");
                }
                else if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "002")
                {
                    npt.ReplaceTable.Add("%3%", "□");
                    npt.ReplaceTable.Add("%3-1%", "√");
                }
                else
                {
                    npt.ReplaceTable.Add("%3%", "□");
                    npt.ReplaceTable.Add("%3-1%", "□");
                }
            }
            else
            {
                npt.ReplaceTable.Add("%3%", "□");
                npt.ReplaceTable.Add("%3-1%", "□");
            }

            //建设工程规划许可证
            drsXingZheng = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='建设工程规划许可证'");
            // Block for pair 4 (%4% / %4-1%).
            if (drsXingZheng != null && drsXingZheng.Length > 0)
            {
                if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "001")
                {
                    npt.ReplaceTable.Add("%4%", "√");
                    npt.ReplaceTable.Add("%4-1%", "□");
                }
                else if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "002")
                {
                    npt.ReplaceTable.Add("%4%", "□");
                    npt.ReplaceTable.Add("%4-1%", "√");
                }
                else
                {
                    npt.ReplaceTable.Add("%4%", "□");
                    npt.ReplaceTable.Add("%4-1%", "□");
                }
            }
            else
            {
                npt.ReplaceTable.Add("%4%", "□");
                npt.ReplaceTable.Add("%4-1%", "□");
            }

            //建筑工程消防设计审核意见 
            drsXingZheng = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='建筑工程消防设计审核意见书'");
            // Block for pair 5 (%5% / %5-1%). The filter text must match the stored DocName
            // exactly, including its last character, or the pair stays unticked.
            if (drsXingZheng != null && drsXingZheng.Length > 0)
            {
                if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "001")
                {
                    npt.ReplaceTable.Add("%5%", "√");
                    npt.ReplaceTable.Add("%5-1%", "□");
                }
                else if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "002")
                {
                    npt.ReplaceTable.Add("%5%", "□");
                    npt.ReplaceTable.Add("%5-1%", "√");
                }
                else
                {
                    npt.ReplaceTable.Add("%5%", "□");
                    npt.ReplaceTable.Add("%5-1%", "□");
                }
            }
            else
            {
                npt.ReplaceTable.Add("%5%", "□");
                npt.ReplaceTable.Add("%5-1%", "□");
            }
            //结合民用建筑修建防空地下室审批表
            drsXingZheng = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='结合民用建筑修建防空地下室审批表'");
            // Block for pair 6 (%6% / %6-1%).
            if (drsXingZheng != null && drsXingZheng.Length > 0)
            {
                if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "001")
                {
                    npt.ReplaceTable.Add("%6%", "√");
                    npt.ReplaceTable.Add("%6-1%", "□");
                }
                else if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "002")
                {
                    npt.ReplaceTable.Add("%6%", "□");
                    npt.ReplaceTable.Add("%6-1%", "√");
                }
                else
                {
                    npt.ReplaceTable.Add("%6%", "□");
                    npt.ReplaceTable.Add("%6-1%", "□");
                }
            }
            else
            {
                npt.ReplaceTable.Add("%6%", "□");
                npt.ReplaceTable.Add("%6-1%", "□");
            }
              //场地地震安全性评估

            drsXingZheng = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='场地地震安全性评价批复文件(含评审意见)'");
            // Block for pair 7 (%7% / %7-1%). The filter contains parentheses inside the quoted
            // literal, so they are matched as plain text.
            if (drsXingZheng != null && drsXingZheng.Length > 0)
            {
                if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "001")
                {
                    npt.ReplaceTable.Add("%7%", "√");
                    npt.ReplaceTable.Add("%7-1%", "□");
                }
                else if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "002")
                {
                    npt.ReplaceTable.Add("%7%", "□");
                    npt.ReplaceTable.Add("%7-1%", "√");
                }
                else
                {
                    npt.ReplaceTable.Add("%7%", "□");
                    npt.ReplaceTable.Add("%7-1%", "□");
                }
            }
            else
            {
                npt.ReplaceTable.Add("%7%", "□");
                npt.ReplaceTable.Add("%7-1%", "□");
            }
            //环境保护部门审批意见

            drsXingZheng = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='环境保护部门审批意见'");
            // Block for pair 8 (%8% / %8-1%).
            if (drsXingZheng != null && drsXingZheng.Length > 0)
            {
                if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "001")
                {
                    npt.ReplaceTable.Add("%8%", "√");
                    npt.ReplaceTable.Add("%8-1%", "□");
                }
                else if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "002")
                {
                    npt.ReplaceTable.Add("%8%", "□");
                    npt.ReplaceTable.Add("%8-1%", "√");
                }
                else
                {
                    npt.ReplaceTable.Add("%8%", "□");
                    npt.ReplaceTable.Add("%8-1%", "□");
                }
            }
            else
            {
                npt.ReplaceTable.Add("%8%", "□");
                npt.ReplaceTable.Add("%8-1%", "□");
            }

            //建设项目设计卫生审查认可书

            drsXingZheng = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='建设项目设计卫生审查认可书'");
            // Block for pair 9 (%9% / %9-1%).
            if (drsXingZheng != null && drsXingZheng.Length > 0)
            {
                if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "001")
                {
                    npt.ReplaceTable.Add("%9%", "√");
                    npt.ReplaceTable.Add("%9-1%", "□");
                }
                else if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "002")
                {
                    npt.ReplaceTable.Add("%9%", "□");
                    npt.ReplaceTable.Add("%9-1%", "√");
                }
                else
                {
                    npt.ReplaceTable.Add("%9%", "□");
                    npt.ReplaceTable.Add("%9-1%", "□");
                }
            }
            else
            {
                npt.ReplaceTable.Add("%9%", "□");
                npt.ReplaceTable.Add("%9-1%", "□");
            }
            //超限高层抗震设防专项审查意见

            drsXingZheng = ds.Tables["tbPrjXingZhengDocCensorInfoDetail"].Select("DocName='超限高层抗震设防专项审查意见'");
            // Block for pair 10 (%10% / %10-1%), the last of the document pairs.
            if (drsXingZheng != null && drsXingZheng.Length > 0)
            {
                if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "001")
                {
                    npt.ReplaceTable.Add("%10%", "√");
                    npt.ReplaceTable.Add("%10-1%", "□");
                }
                else if (drsXingZheng[0]["DocCensorResultNum"].ToString() == "002")
                {
                    npt.ReplaceTable.Add("%10%", "□");
                    npt.ReplaceTable.Add("%10-1%", "√");
                }
                else
                {
                    npt.ReplaceTable.Add("%10%", "□");
                    npt.ReplaceTable.Add("%10-1%", "□");
                }
            }
            else
            {
                npt.ReplaceTable.Add("%10%", "□");
                npt.ReplaceTable.Add("%10-1%", "□");
            }
           

            //综合行政性审查意见
            if (ds.Tables["tbPrjXingZhengDocCensorInfo"].Rows.Count > 0 && ds.Tables["tbPrjXingZhengDocCensorInfo"].Rows[0]["ExamResultNum"].ToString() == "101")
            {
                // The overall result uses codes 101 and 102 from the first row of
                // tbPrjXingZhengDocCensorInfo rather than 001/002. An empty table or any other
                // code leaves both boxes unticked.
                npt.ReplaceTable.Add("%censorresult1%", "√");
                npt.ReplaceTable.Add("%censorresult2%", "□");

            }
            else if (ds.Tables["tbPrjXingZhengDocCensorInfo"].Rows.Count > 0 && ds.Tables["tbPrjXingZhengDocCensorInfo"].Rows[0]["ExamResultNum"].ToString() == "102")
            {
                npt.ReplaceTable.Add("%censorresult1%", "□");
                npt.ReplaceTable.Add("%censorresult2%", "√");
            }
            else
            {
                npt.ReplaceTable.Add("%censorresult1%", "□");
                npt.ReplaceTable.Add("%censorresult2%", "□");
            }

            #endregion
            #region 初始化修改设计单位和经济复核单位名称
            //初始化修改设计单位和经济复核单位名称
            ds.Tables["tbPrjDesignEconUserInfo"].Columns["USERNAME"].ColumnName = "USERNAME1";
            // The renames give every existing staff column a 1 suffix, so each row's original data
            // becomes the left half of a two-column layout.
            ds.Tables["tbPrjDesignEconUserInfo"].Columns["SPECIALITYNAME"].ColumnName = "SPECIALITYNAME1";
            ds.Tables["tbPrjDesignEconUserInfo"].Columns["REGENGINEERTYPENAME"].ColumnName = "REGENGINEERTYPENAME1";
            ds.Tables["tbPrjDesignEconUserInfo"].Columns["REGSEALNUM"].ColumnName = "REGSEALNUM1";

            // These new right-half columns start as DBNull in every row and are filled only for
            // rows that receive a partner from the lower half of the table.
            ds.Tables["tbPrjDesignEconUserInfo"].Columns.Add("USERNAME2", typeof(string));
            ds.Tables["tbPrjDesignEconUserInfo"].Columns.Add("SPECIALITYNAME2", typeof(string));
            ds.Tables["tbPrjDesignEconUserInfo"].Columns.Add("REGENGINEERTYPENAME2", typeof(string));
            ds.Tables["tbPrjDesignEconUserInfo"].Columns.Add("REGSEALNUM2", typeof(string));

            // rowNum is the row count divided by two and rounded up. For example, 7 rows give 7/2
            // = 3, and 3*2 != 7 so it becomes 4. For 6 rows it stays 3.
            int rowNum = ds.Tables["tbPrjDesignEconUserInfo"].Rows.Count / 2;
            if (rowNum * 2 != ds.Tables["tbPrjDesignEconUserInfo"].Rows.Count)
                rowNum++;

            // With zero or one row nothing is moved. One row gives rowNum 1 and keeps its single
            // left half.
            if (ds.Tables["tbPrjDesignEconUserInfo"].Rows.Count > 1)
            {
                // Rows from rowNum onward are copied into the right half of rows 0, 1, and so on.
                // With 7 rows, rows 4, 5 and 6 go into rows 0, 1 and 2, and row 3 keeps an empty
                // right half.
                for (int i = rowNum; i < ds.Tables["tbPrjDesignEconUserInfo"].Rows.Count; i++)
                {
                    ds.Tables["tbPrjDesignEconUserInfo"].Rows[i - rowNum]["USERNAME2"] = ds.Tables["tbPrjDesignEconUserInfo"].Rows[i]["USERNAME1"];
                    ds.Tables["tbPrjDesignEconUserInfo"].Rows[i - rowNum]["SPECIALITYNAME2"] = ds.Tables["tbPrjDesignEconUserInfo"].Rows[i]["SPECIALITYNAME1"];
                    ds.Tables["tbPrjDesignEconUserInfo"].Rows[i - rowNum]["REGENGINEERTYPENAME2"] = ds.Tables["tbPrjDesignEconUserInfo"].Rows[i]["REGENGINEERTYPENAME1"];
                    ds.Tables["tbPrjDesignEconUserInfo"].Rows[i - rowNum]["REGSEALNUM2"] = ds.Tables["tbPrjDesignEconUserInfo"].Rows[i]["REGSEALNUM1"];
                }

                // Walking from the last index down means each removal leaves the lower indices
                // still to be visited unchanged. When the loop ends, exactly rowNum rows remain.
                for (int i = ds.Tables["tbPrjDesignEconUserInfo"].Rows.Count - 1; i >= rowNum; i--)
                {
                    ds.Tables["tbPrjDesignEconUserInfo"].Rows[i].Delete();
                    // AcceptChanges after each Delete commits the deletion, so the row leaves the
                    // Rows collection rather than staying there marked as deleted.
                    ds.Tables["tbPrjDesignEconUserInfo"].AcceptChanges();
                }
            }
            // %count% is rowNum + 1 when more than nine folded rows remain, and otherwise the
            // fixed 10. For example, 25 staff rows fold to 13 and give "14", while 8 rows fold to
            // 4 and give "10".
            if (rowNum > 9)
                npt.ReplaceTable.Add("%count%", (rowNum + 1).ToString());
            else
                npt.ReplaceTable.Add("%count%", "10");


            
            #endregion
            // The column order pairs each left-half field with its right-half field. These are the
            // names expected inside the loop markers of the template.
            string[] columns = new string[] { "USERNAME1", "SPECIALITYNAME1", "REGENGINEERTYPENAME1", "REGSEALNUM1","USERNAME2", "SPECIALITYNAME2", "REGENGINEERTYPENAME2", "REGSEALNUM2" };
            // The folded table is handed over with its eight columns, the begin and end loop
            // markers, the number 9 and false. The rows are read from the table as it stands after
            // the renames, copies and deletions above.
            npt.AddLoopInfo("%BeginLoop_PrjDesignEconUserInfo1%", "%EndLoop_PrjDesignEconUserInfo1%", ds.Tables["tbPrjDesignEconUserInfo"], columns, 9, false);

            // The output name is the project name, a fixed title, and today's date formatted as an
            // eight-digit year-month-day inside full-width parentheses.
            npt.PrintDoc(strPrjName + "_行政性审查意见表_房屋建筑设计（" +  System.DateTime.Now.ToString("yyyyMMdd") + "）.doc");


        }

        /// <summary>
        /// 打印技术性审查意见书-黑龙江-哈尔滨
        /// </summary>
        public void Print_Technology_CensorInfo_haerbin(DataSet ds, string strPrjName, string strTemplateName)
        {
            // Each of the three guards shows a message and returns before any file is read.
            // Project info and review info must both have a row, and IsCensorReport must not be
            // "1".
            if (ds.Tables["tbCensorPrjInfo"].Rows.Count <= 0)
            {
                MessageBox.Show("项目基本信息意外丢失！", "提示");
                return;
            }


            if (ds.Tables["tbCensorInfo"].Rows.Count <= 0)
            {
                MessageBox.Show("还未开始技术性审查！", "提示");
                return;
            }

            if (ds.Tables["tbCensorInfo"].Rows[0]["IsCensorReport"].ToString() == "1")
            {
                MessageBox.Show("请先选择审查阶段再打印！", "提示");
                return;
            }

            // fs is declared outside the try block so the finally block can close it if reading
            // fails partway.
            FileStream fs = null;
            byte[] buffer = null;
            try
            {
                // The template path is built from the application's startup folder plus a
                // Templates subfolder. A missing file raises an exception, which the catch shows
                // as a message before returning.
                fs = new FileStream(Application.StartupPath + "\\Templates\\" + strTemplateName, FileMode.Open, FileAccess.Read);
                buffer = new byte[fs.Length];
                // The whole file is read into one buffer sized from the stream length.
                fs.Read(buffer, 0, buffer.Length);
                fs.Close();
                fs.Dispose();
                fs = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示");
                return;
            }
            finally
            {
                // On the normal path fs has already been set to null, so this close only runs when
                // an exception left the stream open.
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
                fs = null;
            }

            // The template is decoded as gb2312, and it is treated as plain text from here on. All
            // placeholder work is string replacement on this text.
            string strSource = Encoding.GetEncoding("gb2312").GetString(buffer);
            // The same hashtable holds project-level keys first. It is cleared and refilled for
            // each spec page later.
            Hashtable _hashtable = new Hashtable();
            DateTime dt = DateTime.MinValue;
            string strKey = "";
            string strValue = "";
            // The full review name is kept here for the output file name, while %CensorName% below
            // gets the name with every 审 character removed.
            string strCensorName = ds.Tables["tbCensorInfo"].Rows[0]["CensorName"].ToString();

            // Project-level placeholders are replaced across the whole template before the page
            // section is cut out. Every repeated page therefore already carries the project and
            // company names.
            _hashtable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
            _hashtable.Add("%BuildCorpname%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildCorpname"].ToString());
            _hashtable.Add("%EconCorpname%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpname"].ToString());
            _hashtable.Add("%DesignCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpName"].ToString());
            _hashtable.Add("%CenSorShipName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CenSorShipName"].ToString());
            _hashtable.Add("%CensorName%", ds.Tables["tbCensorInfo"].Rows[0]["CensorName"].ToString().Replace("审", ""));
  

            // Without an end date, the year, month and day become &nbsp; runs, so the date line
            // keeps its width with no digits.
            if (ds.Tables["tbCensorInfo"].Rows[0]["CensorEDate"] == System.DBNull.Value)
            {
                _hashtable.Add("%year%", "&nbsp;&nbsp;&nbsp;&nbsp;");
                _hashtable.Add("%MM%", "&nbsp;&nbsp;");
                _hashtable.Add("%dd%", "&nbsp;&nbsp;");

            }
            else
            {
                // A non-null end date is cast directly to DateTime, and its year, month and day
                // are written as four, two and two digits.
                dt = (DateTime)ds.Tables["tbCensorInfo"].Rows[0]["CensorEDate"];
                _hashtable.Add("%year%", dt.ToString("yyyy"));
                _hashtable.Add("%MM%", dt.ToString("MM"));
                _hashtable.Add("%dd%", dt.ToString("dd"));
            }



            // The three result boxes are decided independently against codes 001, 002 and 003. At
            // most one is ticked, and any other code leaves all three empty.
            if (ds.Tables["tbCensorInfo"].Rows[0]["CensorResultNum"].ToString() == "001")
            {
                strKey = "%BCRNum_1%";
                strValue = "√";
                _hashtable.Add(strKey, strValue);
            }
            else
            {
                strKey = "%BCRNum_1%";
                strValue = "□";
                _hashtable.Add(strKey, strValue);
            }

            if (ds.Tables["tbCensorInfo"].Rows[0]["CensorResultNum"].ToString() == "002")
            {
                strKey = "%BCRNum_2%";
                strValue = "√";
                _hashtable.Add(strKey, strValue);

            }
            else
            {
                strKey = "%BCRNum_2%";
                strValue = "□";
                _hashtable.Add(strKey, strValue);
            }

            if (ds.Tables["tbCensorInfo"].Rows[0]["CensorResultNum"].ToString() == "003")
            {

                strKey = "%BCRNum_3%";
                strValue = "√";
                _hashtable.Add(strKey, strValue);
            }
            else
            {

                strKey = "%BCRNum_3%";
                strValue = "□";
                _hashtable.Add(strKey, strValue);
            }


            // Each key is replaced everywhere in strSource. Hashtable enumeration order is
            // unspecified, so no key is relied on to be replaced before another.
            foreach (string key in _hashtable.Keys)
            {

                strSource = strSource.Replace(key, _hashtable[key].ToString());
            }

            //说明子表的情况
            DataRow[] drs = null;
            //定义循环的列的名称
            string[] colnames = new string[] { 
           "PlotNo", "RuleBreakDesc", "RegionRuleDetail", "RuleBreakTypeName", "CensorResultName" };

            // pNo starts at 1, so the first spec page is numbered 2.
            int pNo = 1; //页码
            int curNo = 0; //当前已经填写的行数
            int restNo = 0;//本页还有几行没有填写
            string temp = "";//页面部分内容
            string temp_content = "";//loop 部分内容
            string row_content = "";//当前行或当前页
            string loop_content = "";//本页循环部分
            string result_content = "";//最后结果表
            string tag_b = "%PageB%";//页面开始
            string tag_e = "%PageE%";//页面结束

            // The page section markers are looked up in the already-filled template. If either is
            // missing or out of order, the template is reported as damaged and nothing is saved.
            int pb_index = strSource.IndexOf(tag_b);
            int pe_index = strSource.IndexOf(tag_e);
            if (pb_index < 0 || pe_index < 0 || pe_index <= pb_index)
            {
                MessageBox.Show("模板文件：" + strTemplateName + " 意外损坏！", "提示");
                return;
            }
            
            // The substring starts just after %PageB% and its length subtracts the length of
            // %PageE%. Both tags have seven characters, so it ends exactly before %PageE%. For
            // example, with %PageB% at index 100 and %PageE% at 500, it starts at 107, has length
            // 393, and ends at 500. The same applies to the loop tags below.
            temp = strSource.Substring(pb_index + tag_b.Length, pe_index - pb_index - tag_e.Length);
            tag_b = "%LoopB%";
            tag_e = "%LoopE%";
            // The loop markers are searched inside the page section only. Loop markers outside it
            // make the template count as damaged.
            pb_index = temp.IndexOf(tag_b);
            pe_index = temp.IndexOf(tag_e);
            if (pb_index < 0 || pe_index < 0 || pe_index <= pb_index)
            {
                MessageBox.Show("模板文件：" + strTemplateName + " 意外损坏！", "提示");
                return;
            }
            // temp_content is the single-row template. It is never modified, and each generated
            // row starts from a fresh copy of it.
            temp_content = temp.Substring(pb_index + tag_b.Length, pe_index - pb_index - tag_e.Length);

            // Each row of tbSpecCensorInfo produces one complete page copy, in table order.
            foreach (DataRow dr in ds.Tables["tbSpecCensorInfo"].Rows)
            {
                // Clearing is safe here because the project-level keys were already written into
                // strSource, and so into temp.
                _hashtable.Clear();

                _hashtable.Add("%SpecName%", dr["Specname"].ToString());
                _hashtable.Add("%CENSORIDEA%", dr["CensorIdea"].ToString());
                _hashtable.Add("%ExamUserName%", dr["ExamUserName2"].ToString());
                _hashtable.Add("%UserName%", dr["UserName2"].ToString());



                // The page number is incremented before use, so the spec rows get 2, 3, 4 and so
                // on.
                pNo++;
                _hashtable.Add("%PageIndex_1%", pNo.ToString());
                loop_content = "";
                // The filter compares SpecCensorInfoNum with the number written unquoted, so it is
                // a numeric comparison in the DataTable expression.
                drs = ds.Tables["tbCensorIdea"].Select("SpecCensorInfoNum=" + dr["SpecCensorInfoNum"].ToString());
                if (drs != null && drs.Length > 0)
                {
                    // Row numbering restarts at 1 for each spec page.
                    curNo = 0;
                    foreach (DataRow dr_loop in drs)
                    {
                        curNo++;
                        row_content = temp_content;
                        row_content = row_content.Replace("%CensorID%", curNo.ToString());
                        foreach (string colnm in colnames)
                        {
                            // Empty fields become &nbsp; so the table cell still gets some
                            // content.
                            if (dr_loop[colnm].ToString() != "")
                                row_content = row_content.Replace("%" + colnm + "%", dr_loop[colnm].ToString());
                            else
                                row_content = row_content.Replace("%" + colnm + "%", "&nbsp;");
                        }
                        // Filled rows are appended in the order returned by Select.
                        loop_content = loop_content + row_content;
                    }
                }

                // Each page is padded to 11 rows. With 4 review rows, restNo is 7 and blank rows 5
                // to 11 are added. With 11 or more rows, no padding is added and the table simply
                // grows.
                if (drs == null || drs.Length < 11)
                {
                    if (drs != null)
                        restNo = 11 - drs.Length;
                    else restNo = 11;

                    // curNo is reset to the real row count so the blank rows continue the
                    // numbering after the filled ones.
                    if (drs != null)
                        curNo = drs.Length;
                    else curNo = 0;
                    // Blank rows keep a visible number in %CensorID%, and every data column
                    // becomes &nbsp;.
                    for (int i = 0; i < restNo; i++)
                    {
                        curNo++;
                        row_content = temp_content;
                        //填入行号
                        row_content = row_content.Replace("%CensorID%", curNo.ToString());

                        //空行填入空格
                        foreach (string colnm in colnames)
                        {

                            row_content = row_content.Replace("%" + colnm + "%", "&nbsp;");

                        }
                        loop_content = loop_content + row_content;
                    }
                }

                // %a1% is the total number of review rows for this spec, padding not included.
                if (drs != null)
                    _hashtable.Add("%a1%", drs.Length.ToString());
                else _hashtable.Add("%a1%", "0");
                //判断"超出设计条件、规范和强条"

                drs = ds.Tables["tbCensorIdea"].Select("SpecCensorInfoNum=" + dr["SpecCensorInfoNum"].ToString() + " and RuleBreakTypeNum='002'");
                // %a2% counts rows whose RuleBreakTypeNum is 002.
                if (drs != null && drs.Length > 0)
                    _hashtable.Add("%a2%", drs.Length.ToString());
                else   _hashtable.Add("%a2%", "0");
                // %a3% counts rows whose type is neither 002 nor 099, so together with %a2% and
                // %a4% it covers the typed rows of %a1%.
                drs = ds.Tables["tbCensorIdea"].Select("SpecCensorInfoNum=" + dr["SpecCensorInfoNum"].ToString() + " and RuleBreakTypeNum not in('002','099')");
                if (drs != null && drs.Length > 0)
                    _hashtable.Add("%a3%", drs.Length.ToString());
                else  _hashtable.Add("%a3%", "0");

                // %a4% counts rows whose type is 099.
                drs = ds.Tables["tbCensorIdea"].Select("SpecCensorInfoNum=" + dr["SpecCensorInfoNum"].ToString() + " and RuleBreakTypeNum='099'");
                if (drs != null && drs.Length > 0)
                    _hashtable.Add("%a4%", drs.Length.ToString());
                else  _hashtable.Add("%a4%", "0");

                //填入页面替换
                row_content = temp;
                // The page placeholders are applied to a fresh copy of the page section, so each
                // spec gets its own values and temp stays unchanged for the next spec.
                foreach (string key in _hashtable.Keys)
                {
                    row_content = row_content.Replace(key, _hashtable[key].ToString());
                }

                //填入循环替换
                tag_b = "%LoopB%";
                tag_e = "%LoopE%";
                // The loop markers are found again in the filled copy, because the earlier
                // replacements may have changed their positions.
                pb_index = row_content.IndexOf(tag_b);
                pe_index = row_content.IndexOf(tag_e);
                // Remove deletes from the start of %LoopB% through the end of %LoopE%, and Insert
                // puts the generated rows at the same index. The single-row template is therefore
                // replaced by the 11 or more built rows.
                row_content = row_content.Remove(pb_index, pe_index - pb_index + tag_e.Length);
                row_content = row_content.Insert(pb_index, loop_content);

                // Finished pages are concatenated, so the output has one page section per spec
                // row.
                result_content = result_content + row_content;
            }

            // After the spec pages, pNo holds the spec count plus 2. For example, three specs use
            // pages 2 to 4, and %PageIndex% becomes 5.
            pNo++;
            tag_b = "%PageB%";
            tag_e = "%PageE%";
            pb_index = strSource.IndexOf(tag_b);
            pe_index = strSource.IndexOf(tag_e);
            // The original page section, both tags included, is swapped for all generated pages.
            // With no spec rows, it is simply removed.
            strSource = strSource.Remove(pb_index, pe_index - pb_index + tag_e.Length);
            strSource = strSource.Insert(pb_index, result_content);
            // %PageIndex% does not match the per-page %PageIndex_1% key, so this replacement only
            // touches placeholders outside the page section.
            strSource = strSource.Replace("%PageIndex%", pNo.ToString());
            
            // The default file name combines the project name, the unmodified review name and
            // today's eight-digit date.
            string strFileName = strPrjName + string.Format("_技术性审查_审查意见书【{0}】（{1}）", strCensorName, DateTime.Now.ToString("yyyyMMdd")) + ".doc";
            SaveFileDialog sFileDialog = new SaveFileDialog();
            sFileDialog.FileName = strFileName;
            // Cancelling the dialog ends the method without writing anything.
            if (sFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    fs = new FileStream(sFileDialog.FileName, FileMode.Create, FileAccess.Write);
                    // The text is encoded with gb2312, as the template was read, before it is written.
                    buffer = Encoding.GetEncoding("gb2312").GetBytes(strSource);
                    fs.Write(buffer, 0, buffer.Length);
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                    // After writing, the saved file is opened with whichever program the system
                    // associates with its extension.
                    System.Diagnostics.Process.Start(sFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "提示");
                    return;
                }
                finally
                {
                    // As with reading, this close only takes effect when an exception interrupted
                    // the write, because the success path already set fs to null.
                    if (fs != null)
                    {
                        fs.Close();
                        fs.Dispose();
                    }
                    fs = null;
                }
            }
        }

    }
}

/*
 * Builds a Word document of bad-conduct records for a project from a DataSet. It sorts each record
 * row by its company-type code into one of three HTML fragments. The fragments, project fields
 * from the first row of tbCensorPrjInfo, and three person tables are registered on a
 * NewTemplatePrint instance as placeholder replacements, visibility marker pairs and loop areas,
 * and PrintDoc then writes the file. A template section is kept only when at least one record row
 * of its company type exists; the marker pairs of the other sections go to AddNotVisibleAreaInfo.
 * Two person tables have their columns renamed in place first, and when either guard table is
 * empty the DataSet is disposed and a message box is shown instead of printing.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace CenSorPrintDocument
{
    public partial class CensorProjectPrintDocument
    {
        /// <summary>
        /// 生成不良行为记录
        /// </summary>
        /// <param name="ds">填写项目基本信息需要的DataSet</param>
        /// <param name="strPrjName">生成Word文件名称</param>
        /// <param name="strTemplateName">模板名称</param>
        public void Print_CensorBadInfo(DataSet ds, string strPrjName, string strTemplateName)
        {
            // First guard: with no bad-conduct rows there is nothing to print, so control goes to
            // the final else. tbCensorBadInfo must exist in the DataSet, because the table indexer
            // returns null for an unknown name and reading Rows from it would then throw.
            if (ds.Tables["tbCensorBadInfo"].Rows.Count > 0)
            {
                // Second guard: an empty tbCensorInfo means the technical review has not started,
                // as the message below says. This table's rows are only counted here and are not
                // read anywhere else in the method.
                if (ds.Tables["tbCensorInfo"].Rows.Count > 0)
                {
                    // The six person columns of the second table get the suffix 2 so they match
                    // the field list given to AddLoopInfo for the %JLoopB% area further down;
                    // table 1 keeps the plain names and table 3 gets suffix 3. The rename changes
                    // the caller's DataSet in place, so each column must still carry its original
                    // name when the method runs. A missing column makes Columns[...] return null
                    // and the assignment throw.
                    ds.Tables["tbPrjDesignEconUserInfo2"].Columns["USERNAME"].ColumnName = "USERNAME2";
                    ds.Tables["tbPrjDesignEconUserInfo2"].Columns["SEXNAME"].ColumnName = "SEXNAME2";
                    ds.Tables["tbPrjDesignEconUserInfo2"].Columns["IDTYPENAME"].ColumnName = "IDTYPENAME2";
                    ds.Tables["tbPrjDesignEconUserInfo2"].Columns["IDCARD"].ColumnName = "IDCARD2";
                    ds.Tables["tbPrjDesignEconUserInfo2"].Columns["PRJDUTY"].ColumnName = "PRJDUTY2";
                    ds.Tables["tbPrjDesignEconUserInfo2"].Columns["BadRecordDesc"].ColumnName = "BadRecordDesc2";

                    // Same rename with the suffix 3, for the table later fed to the %SHLoopB% loop
                    // area. The renaming happens before the company-type flags are known, so it
                    // takes place even when that section ends up not shown.
                    ds.Tables["tbPrjDesignEconUserInfo3"].Columns["USERNAME"].ColumnName = "USERNAME3";
                    ds.Tables["tbPrjDesignEconUserInfo3"].Columns["SEXNAME"].ColumnName = "SEXNAME3";
                    ds.Tables["tbPrjDesignEconUserInfo3"].Columns["IDTYPENAME"].ColumnName = "IDTYPENAME3";
                    ds.Tables["tbPrjDesignEconUserInfo3"].Columns["IDCARD"].ColumnName = "IDCARD3";
                    ds.Tables["tbPrjDesignEconUserInfo3"].Columns["PRJDUTY"].ColumnName = "PRJDUTY3";
                    ds.Tables["tbPrjDesignEconUserInfo3"].Columns["BadRecordDesc"].ColumnName = "BadRecordDesc3";

                    // Created once per call from the template name. Every replacement, visibility
                    // pair and loop area below is registered on this instance, and PrintDoc is
                    // called on it last.
                    NewTemplatePrint tp = new NewTemplatePrint(strTemplateName);

                    // Result collects the builder findings as Word HTML paragraphs. strKBadInfoDesc
                    // collects the surveyor findings and strSHBadInfoDesc the designer findings. Each
                    // CorpTypeNum flag is 0 until at least one row for that company is seen, then 1.
                    string Result = string.Empty;
                    //建设单位
                    int CorpTypeNum1 = 0;
                    //勘察单位
                    int CorpTypeNum2 = 0;
                    //设计单位
                    int CorpTypeNum3 = 0;

                    // strJ1 to strJ5 hold the heading label for codes 101 to 105. Each one is
                    // overwritten for every matching row and read only in the concatenation right
                    // after it, so after the loop each keeps just the last label of its code.
                    string strJ1 = "";
                    string strJ2 = "";
                    string strJ3 = "";
                    string strJ4 = "";
                    string strJ5 = "";

                    // strK1 is the label for every code 201 to 212 in the 002 group and is
                    // rewritten for each matching row.
                    string strK1 = "";
                    string strKBadInfoDesc = "";

                    string strSHBadInfoDesc = "";
                    // strSH1 plays the same role for the 003 group.
                    string strSH1 = "";

                    // Rows are taken in table order, so entries in each fragment appear in row
                    // order and are not sorted by code. Example: rows coded 103 then 101 for
                    // company type 001 put (3) before (1) in Result.
                    foreach (DataRow row in ds.Tables["tbCensorBadInfo"].Rows)
                    {
                        // Company-type codes are compared as strings, so the column text must be
                        // exactly 001, 002 or 003. A row with any other value, or with DBNull,
                        // which converts to an empty string, sets no flag and adds nothing.
                        if (row["BadCorpTypeNum"].ToString() == "001")
                        {
                            // The flag is set before the type code is checked, so a 001 row whose
                            // BADINFOTypeNum is outside 101 to 105 still makes the section
                            // visible, even though it adds no paragraph to Result.
                            CorpTypeNum1 = 1;
                            // Type codes are also compared as exact strings, so a value with extra
                            // spaces or a different width matches no branch.
                            if (row["BADINFOTypeNum"].ToString() == "101")
                            {
                                // The number in brackets comes from the type code, not from a
                                // running count. Only code 101 maps to (1), so a record set
                                // holding just codes 102 and 104 is labelled (2) and (4). Two rows
                                // with the same code both get the same label.
                                strJ1 = "(1)" + row["BADINFOTypeName"].ToString();
                                // Each record becomes two Word HTML paragraphs with identical
                                // styling: the label line, then the BADINFODESC text, each closed
                                // with an o:p element. BADINFOTypeName and BADINFODESC are
                                // concatenated as they stand.
                                Result = Result + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strJ1 + " <o:p></o:p></span></p>" +
                               "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";

                            }
                            else if (row["BADINFOTypeNum"].ToString() == "102")
                            {
                                strJ2 = "(2)" + row["BADINFOTypeName"].ToString();

                                Result = Result + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strJ2 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "103")
                            {
                                strJ3 = "(3)" + row["BADINFOTypeName"].ToString();

                                Result = Result + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strJ3 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "104")
                            {
                                strJ4 = "(4)" + row["BADINFOTypeName"].ToString();

                                Result = Result + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strJ4 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "105")
                            {
                                strJ5 = "(5)" + row["BADINFOTypeName"].ToString();

                                // Code 105 is the highest code handled for company type 001; any
                                // higher code in this group falls through every branch.
                                Result = Result + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strJ5 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                        }
                        else if (row["BadCorpTypeNum"].ToString() == "002")
                        {
                            // The 002 group uses codes 201 to 212, mapped to (1) through (12). As
                            // with 001, the flag is set for any 002 row, even one whose code
                            // matches no branch.
                            CorpTypeNum2 = 1;
                            if (row["BADINFOTypeNum"].ToString() == "201")
                            {
                                // Paragraphs for this group go to strKBadInfoDesc rather than
                                // Result, so the three groups stay in separate fragments even when
                                // rows of different company types are interleaved in the table.
                                strK1 = "(1)" + row["BADINFOTypeName"].ToString();
                                strKBadInfoDesc = strKBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strK1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";

                            }
                            else if (row["BADINFOTypeNum"].ToString() == "202")
                            {
                                strK1 = "(2)" + row["BADINFOTypeName"].ToString();

                                strKBadInfoDesc = strKBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strK1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "203")
                            {
                                strK1 = "(3)" + row["BADINFOTypeName"].ToString();

                                strKBadInfoDesc = strKBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strK1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "204")
                            {
                                strK1 = "(4)" + row["BADINFOTypeName"].ToString();

                                strKBadInfoDesc = strKBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strK1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "205")
                            {
                                strK1 = "(5)" + row["BADINFOTypeName"].ToString();

                                strKBadInfoDesc = strKBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strK1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "206")
                            {
                                strK1 = "(6)" + row["BADINFOTypeName"].ToString();

                                strKBadInfoDesc = strKBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strK1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "207")
                            {
                                strK1 = "(7)" + row["BADINFOTypeName"].ToString();

                                strKBadInfoDesc = strKBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strK1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "208")
                            {
                                strK1 = "(8)" + row["BADINFOTypeName"].ToString();

                                strKBadInfoDesc = strKBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strK1 + " <o:p></o:p></span></p>" +
                                 "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "209")
                            {
                                strK1 = "(9)" + row["BADINFOTypeName"].ToString();

                                strKBadInfoDesc = strKBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strK1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "210")
                            {
                                // Two-digit labels start here: code 210 gives (10), 211 gives (11)
                                // and 212 gives (12).
                                strK1 = "(10)" + row["BADINFOTypeName"].ToString();

                                strKBadInfoDesc = strKBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strK1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "211")
                            {
                                strK1 = "(11)" + row["BADINFOTypeName"].ToString();

                                strKBadInfoDesc = strKBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strK1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "212")
                            {
                                // Code 212 is the highest handled; a 002 row with code 213 or
                                // above sets the flag but adds no paragraph.
                                strK1 = "(12)" + row["BADINFOTypeName"].ToString();

                                strKBadInfoDesc = strKBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strK1 + " <o:p></o:p></span></p>" +
                                  "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                        }
                        else if (row["BadCorpTypeNum"].ToString() == "003")
                        {
                            // The 003 group reuses the same codes 201 to 212 as 002, so a code
                            // alone does not tell the groups apart; BadCorpTypeNum decides which
                            // fragment a row goes to.
                            CorpTypeNum3 = 1;
                            if (row["BADINFOTypeNum"].ToString() == "201")
                            {
                                strSH1 = "(1)" + row["BADINFOTypeName"].ToString();

                                // Appends to strSHBadInfoDesc, the fragment later placed at
                                // %SHBADINFODESC%.
                                strSHBadInfoDesc = strSHBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strSH1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";

                            }
                            else if (row["BADINFOTypeNum"].ToString() == "202")
                            {
                                strSH1 = "(2)" + row["BADINFOTypeName"].ToString();

                                strSHBadInfoDesc = strSHBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strSH1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "203")
                            {
                                strSH1 = "(3)" + row["BADINFOTypeName"].ToString();

                                strSHBadInfoDesc = strSHBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strSH1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "204")
                            {
                                strSH1 = "(4)" + row["BADINFOTypeName"].ToString();

                                strSHBadInfoDesc = strSHBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strSH1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "205")
                            {
                                strSH1 = "(5)" + row["BADINFOTypeName"].ToString();

                                strSHBadInfoDesc = strSHBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strSH1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "206")
                            {
                                strSH1 = "(6)" + row["BADINFOTypeName"].ToString();

                                strSHBadInfoDesc = strSHBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strSH1 + " <o:p></o:p></span></p>" +
                               "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "207")
                            {
                                strSH1 = "(7)" + row["BADINFOTypeName"].ToString();

                                strSHBadInfoDesc = strSHBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strSH1 + " <o:p></o:p></span></p>" +
                                 "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "208")
                            {
                                strSH1 = "(8)" + row["BADINFOTypeName"].ToString();

                                strSHBadInfoDesc = strSHBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strSH1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "209")
                            {
                                strSH1 = "(9)" + row["BADINFOTypeName"].ToString();

                                strSHBadInfoDesc = strSHBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strSH1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "210")
                            {
                                strSH1 = "(10)" + row["BADINFOTypeName"].ToString();

                                strSHBadInfoDesc = strSHBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strSH1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "211")
                            {
                                strSH1 = "(11)" + row["BADINFOTypeName"].ToString();

                                strSHBadInfoDesc = strSHBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strSH1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                            else if (row["BADINFOTypeNum"].ToString() == "212")
                            {
                                // Last handled code for 003; as in the other groups, unmatched
                                // codes add nothing.
                                strSH1 = "(12)" + row["BADINFOTypeName"].ToString();

                                strSHBadInfoDesc = strSHBadInfoDesc + "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + strSH1 + " <o:p></o:p></span></p>" +
                                "<p class=MsoNormal style='line-height:22.0pt;mso-line-height-rule:exactly'><span lang=EN-US style='font-family:宋体;letter-spacing:1.0pt;mso-bidi-font-weight:bold'>" + row["BADINFODESC"].ToString() + " <o:p></o:p></span></p>";
                            }
                        }
                    }

                    // Company type 001 controls the Page2 marker pair. When the flag is set, both
                    // markers are replaced with empty strings, so they disappear from the output
                    // while the text between them stays.
                    if (CorpTypeNum1 == 1)
                    {
                        tp.ReplaceTable.Add("%BeginVisiblePage2%", "");
                        tp.ReplaceTable.Add("%EndVisiblePage2%", "");
                    }
                    else
                    {
                        // Without any 001 row the pair is handed to AddNotVisibleAreaInfo instead,
                        // so on this path the two markers are never added to ReplaceTable.
                        tp.AddNotVisibleAreaInfo("%BeginVisiblePage2%", "%EndVisiblePage2%");
                    }

                    // Company type 002 controls Page1, so the page numbers in the marker names do
                    // not follow the 001/002/003 order of the codes.
                    if (CorpTypeNum2 == 1)
                    {
                        tp.ReplaceTable.Add("%BeginVisiblePage1%", "");
                        tp.ReplaceTable.Add("%EndVisiblePage1%", "");
                    }
                    else
                    {
                        tp.AddNotVisibleAreaInfo("%BeginVisiblePage1%", "%EndVisiblePage1%");
                    }

                    // Company type 003 controls Page3 and, nested inside it, the Page30/Page31
                    // pair.
                    if (CorpTypeNum3 == 1)
                    {
                        tp.ReplaceTable.Add("%BeginVisiblePage3%", "");
                        tp.ReplaceTable.Add("%EndVisiblePage3%", "");

                        // The pair opened by %BeginVisiblePage30% and closed by %EndVisiblePage31%
                        // is kept only when both 003 and 001 rows exist. Example: rows of type 003
                        // only give CorpTypeNum3 = 1 and CorpTypeNum1 = 0, so Page3 is kept while
                        // the 30/31 pair goes to AddNotVisibleAreaInfo.
                        if (CorpTypeNum1 == 1)
                        {
                            tp.ReplaceTable.Add("%BeginVisiblePage30%", "");
                            tp.ReplaceTable.Add("%EndVisiblePage31%", "");
                        }
                        else
                        {
                            // Here 003 rows exist but no 001 row, so only the 30/31 pair is passed
                            // on, while the Page3 markers above have already been replaced with
                            // empty strings.
                            tp.AddNotVisibleAreaInfo("%BeginVisiblePage30%", "%EndVisiblePage31%");
                        }
                    }
                    else
                    {
                        // When no 003 row exists, only the Page3 pair is registered. The
                        // Page30/Page31 markers are then neither replaced nor passed to
                        // AddNotVisibleAreaInfo.
                        tp.AddNotVisibleAreaInfo("%BeginVisiblePage3%", "%EndVisiblePage3%");
                    }

                    // Fields for the 002 section are filled only when that section is kept. Each
                    // value is read from the first row of tbCensorPrjInfo, which must hold at
                    // least one row here. The guards above count tbCensorBadInfo and tbCensorInfo,
                    // not this table.
                    if (CorpTypeNum2 == 1)
                    {
                        // The K, J and SH sections all read PrjName, CensorShipName and PrjCode
                        // from the same row, so every kept section shows the same project name,
                        // review company and project code.
                        tp.ReplaceTable.Add("%KPrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
                        tp.ReplaceTable.Add("%KCensorCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorShipName"].ToString());
                        tp.ReplaceTable.Add("%KPrjCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjCode"].ToString());
                        // The company name for this section comes from EconCorpName; the 001
                        // section below reads BuildCorpName and the 003 section reads
                        // DesignCorpName.
                        tp.ReplaceTable.Add("%KCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpName"].ToString());
                        // strKBadInfoDesc already holds Word HTML paragraphs. It is passed on as it
                        // stands and is not quoted as plain text.
                        tp.ReplaceTable.Add("%KBADINFODESC%", strKBadInfoDesc);

                        // Table 1 was not renamed, so its loop uses the original column names. The
                        // arguments 9 and false are passed the same way for all three loops.
                        string[] fieldsListComBa = { "USERNAME", "SEXNAME", "IDTYPENAME", "IDCARD", "PRJDUTY", "BadRecordDesc" };
                        tp.AddLoopInfo("%KLoopB%", "%KLoopE%", ds.Tables["tbPrjDesignEconUserInfo1"], fieldsListComBa, 9, false);
                    }

                    // The 001 section takes Result, the fragment built from codes 101 to 105.
                    if (CorpTypeNum1 == 1)
                    {
                        tp.ReplaceTable.Add("%JPrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
                        tp.ReplaceTable.Add("%JCensorCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorShipName"].ToString());
                        tp.ReplaceTable.Add("%JPrjCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjCode"].ToString());
                        tp.ReplaceTable.Add("%JCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildCorpName"].ToString());
                        tp.ReplaceTable.Add("%JBADINFODESC%", Result);

                        // These suffixed names exist only because of the rename at the top of the
                        // method; with the plain names, this field list would not match the
                        // table's columns.
                        string[] PrjDesignBaseInfolist = { "USERNAME2", "SEXNAME2", "IDTYPENAME2", "IDCARD2", "PRJDUTY2", "BadRecordDesc2" };
                        tp.AddLoopInfo("%JLoopB%", "%JLoopE%", ds.Tables["tbPrjDesignEconUserInfo2"], PrjDesignBaseInfolist, 9, false);
                    }

                    // The 003 section follows the same layout, with the SH placeholders and the
                    // table renamed with suffix 3.
                    if (CorpTypeNum3 == 1)
                    {
                        tp.ReplaceTable.Add("%SHPrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
                        tp.ReplaceTable.Add("%SHCensorCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorShipName"].ToString());
                        tp.ReplaceTable.Add("%SHPrjCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjCode"].ToString());
                        tp.ReplaceTable.Add("%SHCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpName"].ToString());
                        tp.ReplaceTable.Add("%SHBADINFODESC%", strSHBadInfoDesc);

                        // Declaring a second array with the same variable name is legal because
                        // each one lives in its own if block.
                        string[] PrjDesignBaseInfolist = { "USERNAME3", "SEXNAME3", "IDTYPENAME3", "IDCARD3", "PRJDUTY3", "BadRecordDesc3" };
                        tp.AddLoopInfo("%SHLoopB%", "%SHLoopE%", ds.Tables["tbPrjDesignEconUserInfo3"], PrjDesignBaseInfolist, 9, false);
                    }

                    // The file name is the project name, a fixed Chinese suffix, and the current
                    // local date as eight digits in year-month-day order inside full-width
                    // brackets. PrintDoc also runs when no row carries a recognised company type;
                    // in that case the Page1, Page2 and Page3 pairs have all gone to
                    // AddNotVisibleAreaInfo.
                    tp.PrintDoc(strPrjName + "_技术性审查_不良行为记录单（" + System.DateTime.Now.ToString("yyyyMMdd") + "）.doc");
                }
                else
                {
                    // The DataSet is disposed only on the two failure paths; the printing path
                    // leaves it to the caller.
                    ds.Dispose();
                    // The message says the technical review has not started, so the record sheet
                    // cannot be printed.
                    MessageBox.Show("尚未开始技术性审查，无法打印不良行为记录单！", "提示");
                }
            }
            else
            {
                // Reached when tbCensorBadInfo has no rows; tbCensorInfo is not checked on this
                // path.
                ds.Dispose();
                // The message says the bad-conduct record is empty, so the sheet cannot be
                // printed.
                MessageBox.Show("不良行为记录为空，无法打印不良行为记录单！", "提示");
            }
        }
    }
}

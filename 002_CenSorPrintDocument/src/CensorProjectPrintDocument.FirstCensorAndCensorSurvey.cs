/*
 * Fills printable review forms from a DataSet by putting column values into %Name% placeholders
 * held in a NewTemplatePrint's ReplaceTable, then calling PrintDoc. Print_FirstCensor reads row 0
 * of tbFirstCensor into one template, blanks null dates and shortens the others, and prints it
 * under a generated file name. Print_CensorSurvey reads the base template's text, cuts it before
 * </body>, and for each row of tbSpecCensorInfo picks a section template by the specialty name and
 * by two type codes from tbCensorPrjInfo. Each section comes back from a helper as a string and is
 * appended to the body before the closing tags are added and the whole text is printed. The
 * electrical helper builds its own NewTemplatePrint and turns each stored option number into a row
 * of √ and □ boxes.
 */
using System;
using System.Data;
using System.Windows.Forms;


namespace CenSorPrintDocument
{
    /// <summary>
    /// 打印站点，用于打印运维端的各种表格
    /// </summary>
    public partial class CensorProjectPrintDocument
    {
        /// <summary>
        /// 打印初步设计申报单（带*的为必填项）
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="strPrjName"></param>
        /// <param name="strTemplateName"></param>
        public void Print_FirstCensor(DataSet ds, string strPrjName, string strTemplateName)
        {
            // The table must exist, because the DataSet's name indexer yields null for a missing
            // table and this method has no try block. Only row 0 is read below, so any extra rows
            // are ignored; zero rows prints nothing.
            if (ds.Tables["tbFirstCensor"].Rows.Count <= 0) // 如果查询结果条数小于1条，则提示
            {
                // The caller's DataSet is disposed only on this early-return path. The success
                // path leaves the DataSet to the caller.
                ds.Dispose();
                MessageBox.Show("初步设计基本信息意外丢失！","提示");
                return;
            }

            // One template object per call. Every placeholder below is added to its ReplaceTable
            // before the single PrintDoc call at the end, so new fields must be added above that
            // call.
            NewTemplatePrint printDoc = new NewTemplatePrint(strTemplateName);

            // 设置参数
            // 项目基本信息
            printDoc.ReplaceTable.Add("%PrjCode%", ds.Tables["tbFirstCensor"].Rows[0]["Prjcode"].ToString());
            printDoc.ReplaceTable.Add("%PrjName%", ds.Tables["tbFirstCensor"].Rows[0]["PRJNAME"].ToString());
            printDoc.ReplaceTable.Add("%Address%", ds.Tables["tbFirstCensor"].Rows[0]["ADDRESS"].ToString());
            printDoc.ReplaceTable.Add("%OfficePhone%", ds.Tables["tbFirstCensor"].Rows[0]["OfficePhone"].ToString());
            
            // Each key reads the column of the same name, e.g. %CoprCMan% from CoprCMan. A column
            // absent from the table makes the DataRow indexer throw ArgumentException, which is
            // not caught here.
            printDoc.ReplaceTable.Add("%BuildCorpName%",ds.Tables["tbFirstCensor"].Rows[0]["BuildCorpName"].ToString());
            printDoc.ReplaceTable.Add("%CoprCMan%",ds.Tables["tbFirstCensor"].Rows[0]["CoprCMan"].ToString());

            printDoc.ReplaceTable.Add("%XMXZName%", ds.Tables["tbFirstCensor"].Rows[0]["XMXZName"].ToString());
            printDoc.ReplaceTable.Add("%TZLYName%", ds.Tables["tbFirstCensor"].Rows[0]["TZLYName"].ToString());
            printDoc.ReplaceTable.Add("%XMLBName%", ds.Tables["tbFirstCensor"].Rows[0]["XMLBName"].ToString());

            // Amounts are passed through ToString unchanged, so their format follows the column
            // type and the current culture, with no rounding here. A DBNull value prints as an
            // empty string.
            printDoc.ReplaceTable.Add("%AllInvest%", ds.Tables["tbFirstCensor"].Rows[0]["AllInvest"].ToString());
            printDoc.ReplaceTable.Add("%PrjModule%", ds.Tables["tbFirstCensor"].Rows[0]["PrjModule"].ToString());

            // 立项批文
            printDoc.ReplaceTable.Add("%LXDepartName%", ds.Tables["tbFirstCensor"].Rows[0]["LXDepartName"].ToString());
            printDoc.ReplaceTable.Add("%LXFileNum%", ds.Tables["tbFirstCensor"].Rows[0]["LXFileNum"].ToString());
            printDoc.ReplaceTable.Add("%LXModule%", ds.Tables["tbFirstCensor"].Rows[0]["LXModule"].ToString());

            // 用地规划许可证
            printDoc.ReplaceTable.Add("%YDDepartName%", ds.Tables["tbFirstCensor"].Rows[0]["YDDepartName"].ToString());
            printDoc.ReplaceTable.Add("%YDFileNum%", ds.Tables["tbFirstCensor"].Rows[0]["YDFileNum"].ToString());
            
            // 处理批复日期部分
            if (ds.Tables["tbFirstCensor"].Rows[0]["YDAwardDate"] == DBNull.Value) // 如果为空
            {
                // DBNull would become an empty string through ToString, but DateTime.Parse would
                // throw on that, so null dates are filtered out before any parsing.
                printDoc.ReplaceTable.Add("%YDAwardDate%", "");
            }
            else
            {
                // The value is turned to text in the current culture, parsed back, and cut to its
                // date part by ToShortDateString, dropping any time of day. A stored text that the
                // culture cannot parse throws FormatException, which nothing in this method
                // catches.
                printDoc.ReplaceTable.Add("%YDAwardDate%", DateTime.Parse(ds.Tables["tbFirstCensor"].Rows[0]["YDAwardDate"].ToString()).ToShortDateString());  // 如果不为空，则输出短日期
            }

            // 工程规划许可证
            printDoc.ReplaceTable.Add("%GCDepartName%", ds.Tables["tbFirstCensor"].Rows[0]["GCDepartName"].ToString());
            printDoc.ReplaceTable.Add("%GCFileNum%", ds.Tables["tbFirstCensor"].Rows[0]["GCFileNum"].ToString());

            // 处理批复日期部分
            if (ds.Tables["tbFirstCensor"].Rows[0]["GCAwardDate"] == DBNull.Value) // 如果为空
            {
                printDoc.ReplaceTable.Add("%GCAwardDate%", "");
            }
            else
            {
                // Same rule as the land-use date: each date key is added exactly once per call, on
                // either the empty branch or the parsed branch.
                printDoc.ReplaceTable.Add("%GCAwardDate%", DateTime.Parse(ds.Tables["tbFirstCensor"].Rows[0]["GCAwardDate"].ToString()).ToShortDateString());  // 如果不为空，则输出短日期
            }

            // 限高证
            printDoc.ReplaceTable.Add("%KZDepartName%", ds.Tables["tbFirstCensor"].Rows[0]["KZDepartName"].ToString());
            printDoc.ReplaceTable.Add("%KZFileNum%", ds.Tables["tbFirstCensor"].Rows[0]["KZFileNum"].ToString());

            // 处理批复日期部分
            if (ds.Tables["tbFirstCensor"].Rows[0]["KZAwardDate"] == DBNull.Value) // 如果为空
            {
                printDoc.ReplaceTable.Add("%KZAwardDate%", "");
            }
            else
            {
                // Height-limit approval date, handled by the same null check and short-date path.
                printDoc.ReplaceTable.Add("%KZAwardDate%", DateTime.Parse(ds.Tables["tbFirstCensor"].Rows[0]["KZAwardDate"].ToString()).ToShortDateString());  // 如果不为空，则输出短日期
            }

            // 经济专业情况
            printDoc.ReplaceTable.Add("%EconCorpName%", ds.Tables["tbFirstCensor"].Rows[0]["EconCorpName"].ToString());
            printDoc.ReplaceTable.Add("%EconCorpCertCode%", ds.Tables["tbFirstCensor"].Rows[0]["EconCorpCertCode"].ToString());
            printDoc.ReplaceTable.Add("%EconCorpAptitude%", ds.Tables["tbFirstCensor"].Rows[0]["EconCorpAptitude"].ToString());

            // 处理日期部分
            if (ds.Tables["tbFirstCensor"].Rows[0]["EconSignDate"] == DBNull.Value) // 如果为空
            {
                printDoc.ReplaceTable.Add("%EconSignDate%", "");
            }
            else
            {
                // Sign date for the economics unit, following the same DBNull-then-parse pattern
                // as the approval dates.
                printDoc.ReplaceTable.Add("%EconSignDate%", DateTime.Parse(ds.Tables["tbFirstCensor"].Rows[0]["EconSignDate"].ToString()).ToShortDateString());  // 如果不为空，则输出短日期
            }

            printDoc.ReplaceTable.Add("%EconMan%", ds.Tables["tbFirstCensor"].Rows[0]["EconMan"].ToString());
            printDoc.ReplaceTable.Add("%EconManTitle%", ds.Tables["tbFirstCensor"].Rows[0]["EconManTitle"].ToString());

            // 工程设计专业情况
            printDoc.ReplaceTable.Add("%DesignCorpName%", ds.Tables["tbFirstCensor"].Rows[0]["DesignCorpName"].ToString());
            printDoc.ReplaceTable.Add("%DesignCorpCertCode%", ds.Tables["tbFirstCensor"].Rows[0]["DesignCorpCertCode"].ToString());
            printDoc.ReplaceTable.Add("%DesignCorpAptitude%", ds.Tables["tbFirstCensor"].Rows[0]["DesignCorpAptitude"].ToString());

            // 处理日期部分
            if (ds.Tables["tbFirstCensor"].Rows[0]["DesignSignDate"] == DBNull.Value) // 如果为空
            {
                printDoc.ReplaceTable.Add("%DesignSignDate%", "");
            }
            else
            {
                // Design sign date, same pattern as the economics sign date above.
                printDoc.ReplaceTable.Add("%DesignSignDate%", DateTime.Parse(ds.Tables["tbFirstCensor"].Rows[0]["DesignSignDate"].ToString()).ToShortDateString());  // 如果不为空，则输出短日期
            }

            printDoc.ReplaceTable.Add("%DesignMan%", ds.Tables["tbFirstCensor"].Rows[0]["DesignMan"].ToString());
            printDoc.ReplaceTable.Add("%DesignManTitle%", ds.Tables["tbFirstCensor"].Rows[0]["DesignManTitle"].ToString());

            // 现场组情况
            printDoc.ReplaceTable.Add("%AllPersonInfo%", ds.Tables["tbFirstCensor"].Rows[0]["AllPersonInfo"].ToString());

            // 跨省报审
            printDoc.ReplaceTable.Add("%OutProvinceCaseNum%", ds.Tables["tbFirstCensor"].Rows[0]["OutProvinceCaseNum"].ToString());

            // 处理批复日期部分
            if (ds.Tables["tbFirstCensor"].Rows[0]["OutProvinceCaseDate"] == DBNull.Value) // 如果为空
            {
                printDoc.ReplaceTable.Add("%OutProvinceCaseDate%", "");
            }
            else
            {
                // Last date field. After it, the document is printed with the project name, the
                // form title and today's date as yyyyMMdd in the file name.
                printDoc.ReplaceTable.Add("%OutProvinceCaseDate%", DateTime.Parse(ds.Tables["tbFirstCensor"].Rows[0]["OutProvinceCaseDate"].ToString()).ToShortDateString());  // 如果不为空，则输出短日期
            }

            // 打印文档
            printDoc.PrintDoc(strPrjName + "_初步设计文件审查申报单（" + DateTime.Now.ToString("yyyyMMdd") + "）.doc");
        }

        /// <summary>
        /// 打印审查概况表
        /// </summary>
        /// <param name="ds">数据集</param>
        /// <param name="strPrjName">项目名称</param>
        /// <param name="strTemplateName">申报文件和目录的模板文档名称</param>
        public void Print_CensorSurvey(DataSet ds, string strPrjName, string strTemplateName)
        {
            // A missing table, an empty tbCensorPrjInfo, or a checkbox value that int.Parse
            // rejects all land in this catch. Nothing is printed and the error is shown, as
            // PrintDoc shows its own.
            try
            {
                // The base template holds the page header. Its two placeholders are registered
                // here before its text is read and the sections are appended.
                NewTemplatePrint printDoc = new NewTemplatePrint(strTemplateName);

                // 设置文档中用到的参数
                printDoc.ReplaceTable.Add("%BuildProjectName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildProjectName"].ToString());
                // %PrintDate% is today's date in 年月日 form with zero-padded month and day. The
                // output file name below takes yyyyMMdd from DateTime.Now instead.
                printDoc.ReplaceTable.Add("%PrintDate%", DateTime.Today.ToString("yyyy年MM月dd日"));
                
                // Working copy of the base template's text. Sections are concatenated onto it, and
                // the finished string is passed to PrintDoc explicitly.
                string strFileString = printDoc.FileString;

                // 去除文件尾部
                int j = strFileString.IndexOf("</body>");
                // Keeps only the text before the first </body>, so sections land inside the body.
                // If the template has no </body>, IndexOf gives -1, Substring throws, and the
                // catch below shows the message. The search is case-sensitive, so </BODY> is not
                // found.
                strFileString = strFileString.Substring(0, j);

                // Both codes are compared below as exact strings such as "002" and "003". Any
                // other value, including the empty string a DBNull gives, selects no section for
                // the specialties that depend on these codes.
                string strCensorType = ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorTypeNum"].ToString();
                string strPrjType = ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjFunctionNum"].ToString();

                // Shared by every loop pass and overwritten by whichever branch runs. The
                // electrical, road/bridge and geotechnical branches set it before checking whether
                // their survey table has rows.
                string strTemplateFile = "";

                // One pass per specialty row, in table order. Each helper reads row 0 of its own
                // survey table, so a specialty listed twice appends the same section twice.
                for (int i = 0; i < ds.Tables["tbSpecCensorInfo"].Rows.Count; i++)
                {
                    // Only the first matching branch applies, because names are matched by
                    // substring in the order of the else-if chain. A name like 建筑结构 contains both
                    // 结构 and 建筑, and takes the structure branch because 结构 is tested first.
                    string strSpecName = ds.Tables["tbSpecCensorInfo"].Rows[i]["SpecName"].ToString();
                    // Stays empty when no branch matches, when the survey table has no rows, or
                    // when the type codes match no case. In each of these cases nothing is
                    // appended for this row.
                    string inputContent = "";

                    // 只要是三类专业的，就使用模板输出文件
                    if (strSpecName.Contains("电气"))
                    {
                        // The electrical section uses one template whatever the review or project
                        // type. tbCensorSurvey_Elec must exist, or Rows is read on null and the
                        // catch handles it.
                        strTemplateFile = "CensorSurvey_Elec.htm";
                        if (ds.Tables["tbCensorSurvey_Elec"].Rows.Count > 0)
                            inputContent = ReplaceCensorSurvey_Elec(ds, strTemplateFile);
                    }
                    else if (strSpecName.Contains("结构"))
                    {
                        // Structure choice: review type 003 with project type 001 or 002 gives
                        // Struct1, and 003 with 003 gives Struct2. Review type 002 gives Struct3
                        // for any project type. For example, 003 with project type 004 appends
                        // nothing.
                        if (ds.Tables["tbCensorSurvey_Struct"].Rows.Count > 0)
                        {
                            // 按专业标准区分
                            if (strCensorType == "003") // 施工图不分项目类型
                            {
                                // 审查范围为被审[初步][施工]项目工程结构设计的安全性、社会公共利益及其他影响公共安全的内容
                                if (strPrjType == "001" || strPrjType == "002")
                                {
                                    strTemplateFile = "CensorSurvey_Struct1.htm";
                                    inputContent = ReplaceCensorSurvey_Struct1(ds, strTemplateFile);
                                }
                                else if (strPrjType == "003")
                                {
                                    strTemplateFile = "CensorSurvey_Struct2.htm";
                                    inputContent = ReplaceCensorSurvey_Struct2(ds, strTemplateFile);
                                }
                            }
                            else if (strCensorType == "002") // 施工图视情况而定
                            {
                                strTemplateFile = "CensorSurvey_Struct3.htm";
                                inputContent = ReplaceCensorSurvey_Struct3(ds, strTemplateFile);
                            }
                        }
                    }
                    else if (strSpecName.Contains("给排水"))
                    {
                        // Water supply and drainage depends only on the review type: 003 gives
                        // Water1 and 002 gives Water2. The project type is not consulted.
                        if (ds.Tables["tbCensorSurvey_Water"].Rows.Count > 0)
                        {
                            if (strCensorType == "003") // 施工图审查不分项目类型
                            {
                                strTemplateFile = "CensorSurvey_Water1.htm";
                                inputContent = ReplaceCensorSurvey_Water1(ds, strTemplateFile);
                            }
                            else if (strCensorType == "002") // 施工图视情况而定
                            {
                                strTemplateFile = "CensorSurvey_Water2.htm";
                                inputContent = ReplaceCensorSurvey_Water2(ds, strTemplateFile);
                            }
                        }
                    }
                    else if (strSpecName.Contains("建筑"))
                    {
                        // An architecture section is produced only for review type 003. Under it,
                        // project type 001 maps to Architect2, 002 to Architect1 and 003 to
                        // Architect3, so the file numbers do not follow the code order.
                        if (ds.Tables["tbCensorSurvey_Architect"].Rows.Count > 0)
                        {
                            if (strCensorType == "003") // 施工图审查不分项目类型
                            {
                                if (strPrjType == "001") // 初步设计
                                {
                                    strTemplateFile = "CensorSurvey_Architect2.htm";
                                    inputContent = ReplaceCensorSurvey_Architect2(ds, strTemplateFile);
                                }
                                else if (strPrjType == "002") // 施工图
                                {
                                    strTemplateFile = "CensorSurvey_Architect1.htm";
                                    inputContent = ReplaceCensorSurvey_Architect1(ds, strTemplateFile);
                                }
                                else if (strPrjType == "003") // 招标图
                                {
                                    strTemplateFile = "CensorSurvey_Architect3.htm";
                                    inputContent = ReplaceCensorSurvey_Architect3(ds, strTemplateFile);
                                }
                            }
                        }
                    }
                    else if (strSpecName.Contains("暖通") || strSpecName.Contains("热力"))
                    {
                        // HVAC and heating names share one set of templates. The choice follows
                        // the review type alone, as for water: 003 gives Hvac1 and 002 gives
                        // Hvac2.
                        if (ds.Tables["tbCensorSurvey_Hvac"].Rows.Count > 0)
                        {
                            if (strCensorType == "003") // 施工图审查不分项目类型
                            {
                                strTemplateFile = "CensorSurvey_Hvac1.htm";
                                inputContent = ReplaceCensorSurvey_Hvac1(ds, strTemplateFile);
                            }
                            else if (strCensorType == "002") // 施工图视情况而定
                            {
                                strTemplateFile = "CensorSurvey_Hvac2.htm";
                                inputContent = ReplaceCensorSurvey_Hvac2(ds, strTemplateFile);
                            }
                        }
                    }
                    else if (strSpecName.Contains("道路") || strSpecName.Contains("桥梁") || strSpecName.Contains("道桥"))
                    {
                        // Names with 道路, 桥梁 or 道桥 all map to one template, and no type code is
                        // consulted.
                        strTemplateFile = "CensorSurvey_Bridge.htm";
                        if (ds.Tables["tbCensorSurvey_Bridge"].Rows.Count > 0)
                            inputContent = ReplaceCensorSurvey_Bridge(ds, strTemplateFile);
                    }
                    else if (strSpecName.Contains("岩土"))
                    {
                        // The geotechnical section also uses one template regardless of review or
                        // project type.
                        strTemplateFile = "CensorSurvey_Rock.htm";
                        if (ds.Tables["tbCensorSurvey_Rock"].Rows.Count > 0)
                            inputContent = ReplaceCensorSurvey_Rock(ds, strTemplateFile);
                    }

                    // Sections are joined with no separator, so any spacing or page break between
                    // them has to come from the section templates themselves.
                    if (inputContent != "")
                    {
                        strFileString += inputContent;
                    }
                }

                // Closes the body that was cut open above. Whatever followed </body> in the base
                // template is replaced by exactly these two tags.
                strFileString += "</body></html>";
                // This is the two-argument PrintDoc, which takes the assembled text rather than
                // relying on the template alone as Print_FirstCensor does.
                printDoc.PrintDoc(strPrjName + "_审查概况表（" + DateTime.Now.ToString("yyyyMMdd") + "）.doc", strFileString);

            }
            catch(Exception ee)
            {
                // Every exception from this method and from the section helpers it calls ends
                // here. The method then returns normally after the prompt, which includes
                // ee.Message.
                MessageBox.Show("打印文档处理错误！" + ee.Message, "提示");
            }

        }

        /// <summary>
        /// 替换参数到电气内容
        /// </summary>
        /// <param name="ds">表格数据集</param>
        /// <param name="strTemplateName">要替换的表格名称</param>
        private string ReplaceCensorSurvey_Elec(DataSet ds, string strTemplateName)
        {
            // A separate template object from the caller's. Its ReplaceTable serves only this
            // section, which is why %BuildProjectName% is added again here.
            NewTemplatePrint printDoc = new NewTemplatePrint(strTemplateName);

            // Scratch values shared by all checkbox groups below. Each group sets iValue before
            // its loop, so no selection carries over from the previous group.
            string strTempParamName;
            string strTempParamValue = "";
            int iValue = 0;

            // Reads tbCensorPrjInfo row 0 again, so this helper depends on the same project row
            // that Print_CensorSurvey used.
            printDoc.ReplaceTable.Add("%BuildProjectName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildProjectName"].ToString());
            printDoc.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
            // Only row 0 of tbCensorSurvey_Elec is used. The caller calls this only when that
            // table has at least one row.
            printDoc.ReplaceTable.Add("%ElseContent%", ds.Tables["tbCensorSurvey_Elec"].Rows[0]["ElseContent"].ToString());
            printDoc.ReplaceTable.Add("%CENSORSHIPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CENSORSHIPNAME"].ToString()); // 审查单位

            // Each group stores one selected option number. An empty value, which is also what
            // DBNull converts to, becomes -1 so that no box matches. A non-numeric value makes
            // int.Parse throw, and the exception reaches the caller's catch.
            if (ds.Tables["tbCensorSurvey_Elec"].Rows[0]["FuHeJiBie"].ToString() != "")
                iValue = int.Parse(ds.Tables["tbCensorSurvey_Elec"].Rows[0]["FuHeJiBie"].ToString());
            else
                iValue = -1;

            // Fills %FuHeJiBie1% to %FuHeJiBie3%. The box whose 1-based position equals the stored
            // number gets √ and the others get □. For example, a stored 2 gives □ √ □, while 0 or
            // 4 is outside 1..3 and leaves all three unticked.
            for (int i = 1; i <= 3; i++)
            {
                strTempParamName = "%FuHeJiBie" + i.ToString() + "%";
                if (i == iValue)
                    strTempParamValue = "√";
                else
                    strTempParamValue = "□";

                printDoc.ReplaceTable.Add(strTempParamName, strTempParamValue);
            }

            if (ds.Tables["tbCensorSurvey_Elec"].Rows[0]["GongDianDY"].ToString() != "")
                iValue = int.Parse(ds.Tables["tbCensorSurvey_Elec"].Rows[0]["GongDianDY"].ToString());
            else
                iValue = -1;
            // Two positions. A stored 1 ticks the first box, a stored 2 the second, and anything
            // else leaves both as □.
            for (int i = 1; i <= 2; i++)
            {
                strTempParamName = "%GongDianDY" + i.ToString() + "%";
                if (i == iValue)
                    strTempParamValue = "√";
                else
                    strTempParamValue = "□";

                printDoc.ReplaceTable.Add(strTempParamName, strTempParamValue);
            }

            if (ds.Tables["tbCensorSurvey_Elec"].Rows[0]["DianYuanHL"].ToString() != "")
                iValue = int.Parse(ds.Tables["tbCensorSurvey_Elec"].Rows[0]["DianYuanHL"].ToString());
            else
                iValue = -1;
            // Four positions. The loop bound fixes how many numbered keys are added, here
            // %DianYuanHL1% to %DianYuanHL4%.
            for (int i = 1; i <= 4; i++)
            {
                strTempParamName = "%DianYuanHL" + i.ToString() + "%";
                if (i == iValue)
                    strTempParamValue = "√";
                else
                    strTempParamValue = "□";

                printDoc.ReplaceTable.Add(strTempParamName, strTempParamValue);
            }

            if (ds.Tables["tbCensorSurvey_Elec"].Rows[0]["PeiDianFS"].ToString() != "")
                iValue = int.Parse(ds.Tables["tbCensorSurvey_Elec"].Rows[0]["PeiDianFS"].ToString());
            else
                iValue = -1;
            // Two-position group, filled by the same compare-and-tick loop.
            for (int i = 1; i <= 2; i++)
            {
                strTempParamName = "%PeiDianFS" + i.ToString() + "%";
                if (i == iValue)
                    strTempParamValue = "√";
                else
                    strTempParamValue = "□";

                printDoc.ReplaceTable.Add(strTempParamName, strTempParamValue);
            }

            if (ds.Tables["tbCensorSurvey_Elec"].Rows[0]["XiaoFangBJKZ"].ToString() != "")
                iValue = int.Parse(ds.Tables["tbCensorSurvey_Elec"].Rows[0]["XiaoFangBJKZ"].ToString());
            else
                iValue = -1;
            // Three positions. Only one box in a group can ever be ticked, because a single number
            // is stored.
            for (int i = 1; i <= 3; i++)
            {
                strTempParamName = "%XiaoFangBJKZ" + i.ToString() + "%";
                if (i == iValue)
                    strTempParamValue = "√";
                else
                    strTempParamValue = "□";

                printDoc.ReplaceTable.Add(strTempParamName, strTempParamValue);
            }

            if (ds.Tables["tbCensorSurvey_Elec"].Rows[0]["DianNengBiaoSZ"].ToString() != "")
                iValue = int.Parse(ds.Tables["tbCensorSurvey_Elec"].Rows[0]["DianNengBiaoSZ"].ToString());
            else
                iValue = -1;
            // Five positions, so a stored 5 ticks the last box and 6 ticks none.
            for (int i = 1; i <= 5; i++)
            {
                strTempParamName = "%DianNengBiaoSZ" + i.ToString() + "%";
                if (i == iValue)
                    strTempParamValue = "√";
                else
                    strTempParamValue = "□";

                printDoc.ReplaceTable.Add(strTempParamName, strTempParamValue);
            }

            if (ds.Tables["tbCensorSurvey_Elec"].Rows[0]["DNBChaoBiaoFS"].ToString() != "")
                iValue = int.Parse(ds.Tables["tbCensorSurvey_Elec"].Rows[0]["DNBChaoBiaoFS"].ToString());
            else
                iValue = -1;
            // Two positions for the reading method, same rule.
            for (int i = 1; i <= 2; i++)
            {
                strTempParamName = "%DNBChaoBiaoFS" + i.ToString() + "%";
                if (i == iValue)
                    strTempParamValue = "√";
                else
                    strTempParamValue = "□";

                printDoc.ReplaceTable.Add(strTempParamName, strTempParamValue);
            }

            if (ds.Tables["tbCensorSurvey_Elec"].Rows[0]["ZongHeBuXian"].ToString() != "")
                iValue = int.Parse(ds.Tables["tbCensorSurvey_Elec"].Rows[0]["ZongHeBuXian"].ToString());
            else
                iValue = -1;
            // Three positions, same rule.
            for (int i = 1; i <= 3; i++)
            {
                strTempParamName = "%ZongHeBuXian" + i.ToString() + "%";
                if (i == iValue)
                    strTempParamValue = "√";
                else
                    strTempParamValue = "□";

                printDoc.ReplaceTable.Add(strTempParamName, strTempParamValue);
            }

            if (ds.Tables["tbCensorSurvey_Elec"].Rows[0]["DianXin"].ToString() != "")
                iValue = int.Parse(ds.Tables["tbCensorSurvey_Elec"].Rows[0]["DianXin"].ToString());
            else
                iValue = -1;
            // Three positions for the telecom group.
            for (int i = 1; i <= 3; i++)
            {
                strTempParamName = "%DianXin" + i.ToString() + "%";
                if (i == iValue)
                    strTempParamValue = "√";
                else
                    strTempParamValue = "□";

                printDoc.ReplaceTable.Add(strTempParamName, strTempParamValue);
            }

            if (ds.Tables["tbCensorSurvey_Elec"].Rows[0]["DianShi"].ToString() != "")
                iValue = int.Parse(ds.Tables["tbCensorSurvey_Elec"].Rows[0]["DianShi"].ToString());
            else
                iValue = -1;
            // Three positions for the television group.
            for (int i = 1; i <= 3; i++)
            {
                strTempParamName = "%DianShi" + i.ToString() + "%";
                if (i == iValue)
                    strTempParamValue = "√";
                else
                    strTempParamValue = "□";

                printDoc.ReplaceTable.Add(strTempParamName, strTempParamValue);
            }

            if (ds.Tables["tbCensorSurvey_Elec"].Rows[0]["AnQuanFangFan"].ToString() != "")
                iValue = int.Parse(ds.Tables["tbCensorSurvey_Elec"].Rows[0]["AnQuanFangFan"].ToString());
            else
                iValue = -1;
            // The widest group has eight positions. It can still record only one choice, never
            // several at once.
            for (int i = 1; i <= 8; i++)
            {
                strTempParamName = "%AnQuanFangFan" + i.ToString() + "%";
                if (i == iValue)
                    strTempParamValue = "√";
                else
                    strTempParamValue = "□";

                printDoc.ReplaceTable.Add(strTempParamName, strTempParamValue);
            }

            if (ds.Tables["tbCensorSurvey_Elec"].Rows[0]["JZFangLeiFL"].ToString() != "")
                iValue = int.Parse(ds.Tables["tbCensorSurvey_Elec"].Rows[0]["JZFangLeiFL"].ToString());
            else
                iValue = -1;
            // Three positions, same rule.
            for (int i = 1; i <= 3; i++)
            {
                strTempParamName = "%JZFangLeiFL" + i.ToString() + "%";
                if (i == iValue)
                    strTempParamValue = "√";
                else
                    strTempParamValue = "□";

                printDoc.ReplaceTable.Add(strTempParamName, strTempParamValue);
            }

            if (ds.Tables["tbCensorSurvey_Elec"].Rows[0]["RDXXFangLeiCS"].ToString() != "")
                iValue = int.Parse(ds.Tables["tbCensorSurvey_Elec"].Rows[0]["RDXXFangLeiCS"].ToString());
            else
                iValue = -1;
            // Four positions, same rule.
            for (int i = 1; i <= 4; i++)
            {
                strTempParamName = "%RDXXFangLeiCS" + i.ToString() + "%";
                if (i == iValue)
                    strTempParamValue = "√";
                else
                    strTempParamValue = "□";

                printDoc.ReplaceTable.Add(strTempParamName, strTempParamValue);
            }

            if (ds.Tables["tbCensorSurvey_Elec"].Rows[0]["DDianWeiLianJie"].ToString() != "")
                iValue = int.Parse(ds.Tables["tbCensorSurvey_Elec"].Rows[0]["DDianWeiLianJie"].ToString());
            else
                iValue = -1;
            // Two positions, same rule.
            for (int i = 1; i <= 2; i++)
            {
                strTempParamName = "%DDianWeiLianJie" + i.ToString() + "%";
                if (i == iValue)
                    strTempParamValue = "√";
                else
                    strTempParamValue = "□";

                printDoc.ReplaceTable.Add(strTempParamName, strTempParamValue);
            }

            if (ds.Tables["tbCensorSurvey_Elec"].Rows[0]["JieDi"].ToString() != "")
                iValue = int.Parse(ds.Tables["tbCensorSurvey_Elec"].Rows[0]["JieDi"].ToString());
            else
                iValue = -1;
            // Last group, with four positions. After it, every checkbox key this section uses has
            // been added.
            for (int i = 1; i <= 4; i++)
            {
                strTempParamName = "%JieDi" + i.ToString() + "%";
                if (i == iValue)
                    strTempParamValue = "√";
                else
                    strTempParamValue = "□";

                printDoc.ReplaceTable.Add(strTempParamName, strTempParamValue);
            }

            // Returns this section object's FileString, which Print_CensorSurvey appends inside
            // the base document's body.
            return printDoc.FileString;
        }
    }
}

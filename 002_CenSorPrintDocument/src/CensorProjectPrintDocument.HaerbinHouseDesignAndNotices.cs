/*
 * Fills Word-style templates for four Harbin documents from one DataSet: a house-design
 * administrative review application form, a technical review notice, a one-time review notice and
 * an acceptance notice. Each method loads the named template into NewTemplatePrint, adds
 * placeholder-to-value pairs to its ReplaceTable, and then calls PrintDoc with a file name made
 * from the project name, the document title and today's date. Project data is always read from row
 * 0 of tbCensorPrjInfo. The application form also registers two loop blocks and changes the
 * caller's DataSet in place. The three notice methods check that row first, show a MessageBox and
 * return without printing when a check fails.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace CenSorPrintDocument
{
    public partial class CensorProjectPrintDocument
    {
        #region 哈尔滨市


        /// <summary>
        /// 打印市政基础设施
        /// </summary>
        /// <param name="ds">返回的数据集</param>
        /// <param name="strPrjName">项目名称</param>
        /// <param name="strTemplateName">加载的模版</param>
        public void Print_HouseDesign_haerbin(DataSet ds, string strPrjName, string strTemplateName)
        {
            // Rewrites the caller's rows in place. For example, the third row with DOCNAME "X",
            // DocCount 2 and WENNO "W" becomes "3、X" and "<u>&nbsp;2&nbsp;</u>份&nbsp;&nbsp;W". A
            // second run on the same DataSet would number the names again.
            for (int i = 0; i < ds.Tables["tbCensorPrjDocInfoDetail"].Rows.Count; i++)
            {
                ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["DOCNAME"] = (i + 1).ToString() + "、" + ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["DOCNAME"].ToString();
                ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["WENNO"] = "<u>&nbsp;" + ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["DocCount"].ToString() + "&nbsp;</u>份" + "&nbsp;&nbsp;" + ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["WENNO"].ToString();
            }

            //面积换算
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLAREA"] != System.DBNull.Value)
            {
                // Overwrites the stored value, so 1.5 becomes 15000, and a second call multiplies
                // it again. double.Parse follows the current culture. A DBNull value is left
                // untouched.
                ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLAREA"] = double.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLAREA"].ToString()) * 10000;
            }

            #region 修改表字段名
            // The renames are lasting changes to the caller's tbCensorSubPrjInfo and must come
            // before subPrjInfoColName is used, because that list names only the SUBPRJ_ forms. On
            // a second call with the same DataSet no column named FLOORCOUNT exists, the Columns
            // indexer returns null, and the assignment throws NullReferenceException.
            ds.Tables["tbCensorSubPrjInfo"].Columns["FLOORCOUNT"].ColumnName = "SUBPRJ_FLOORCOUNT";
            ds.Tables["tbCensorSubPrjInfo"].Columns["BOTTOMFLOORCOUNT"].ColumnName = "SUBPRJ_BOTTOMFLOORCOUNT";
            ds.Tables["tbCensorSubPrjInfo"].Columns["BUILDHEIGHT"].ColumnName = "SUBPRJ_BUILDHEIGHT";
            ds.Tables["tbCensorSubPrjInfo"].Columns["AREA"].ColumnName = "SUBPRJ_AREA";
            ds.Tables["tbCensorSubPrjInfo"].Columns["BASETYPENAME"].ColumnName = "SUBPRJ_BASETYPENAME";
            ds.Tables["tbCensorSubPrjInfo"].Columns["INVEST"].ColumnName = "SUBPRJ_INVEST";
            ds.Tables["tbCensorSubPrjInfo"].Columns["PRJLEVELNAME"].ColumnName = "SUBPRJ_PRJLEVELNAME";
            ds.Tables["tbCensorSubPrjInfo"].Columns["STRUCTURETYPENAME"].ColumnName = "SUBPRJ_STRUCTURETYPENAME";
            #endregion


            // Reused three times to hold the raw project value, as a string, that the current
            // group of check boxes is compared against.
            string trueOrfalse = "";        //判断标记
            // Holds the placeholder key built from each dictionary row in the two loops below.
            string Dictitem = "";           //字典替换项
            NewTemplatePrint p = new NewTemplatePrint(strTemplateName);

            #region 初始化模版中的关键字信息
            // Row 0 must exist; with an empty tbCensorPrjInfo the ALLAREA check above has already
            // thrown. Unlike the notice methods, these values are added as raw column objects, not
            // strings, so a DBNull cell goes into the table as DBNull.
            p.ReplaceTable.Add("%NUMBER%", ds.Tables["tbCensorPrjInfo"].Rows[0]["NUMBER"]);                                 //项目编号
            p.ReplaceTable.Add("%PRJNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJNAME"]);                               //项目名称
            p.ReplaceTable.Add("%PRJCODE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJCODE"]);                               //审查编号
            p.ReplaceTable.Add("%ADDRESS%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ADDRESS"]);                               //建设地址

            p.ReplaceTable.Add("%BUILDCORPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BUILDCORPNAME"]);                   //建设单位
            p.ReplaceTable.Add("%COPRCMAN%", ds.Tables["tbCensorPrjInfo"].Rows[0]["COPRCMAN"]);                             //法定代表人
            p.ReplaceTable.Add("%OFFICEPHONE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["OFFICEPHONE"]);                       //联系方式

            

            p.ReplaceTable.Add("%ECONCORPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ECONCORPNAME"]);                     //勘察单位
            p.ReplaceTable.Add("%ECONCORPTITLELEVEL%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ECONCORPTITLELEVEL"]);         //勘察单位级别
            p.ReplaceTable.Add("%ECONCORPCERTCODE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ECONCORPCERTCODE"]);             //勘察单位证书编号

            p.ReplaceTable.Add("%DESIGNCORPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DESIGNCORPNAME"]);                 //设计单位
            p.ReplaceTable.Add("%DESIGNCORPTITLELEVEL%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DESIGNCORPTITLELEVEL"]);     //设计单位级别
            p.ReplaceTable.Add("%DESIGNCORPCERTCODE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DESIGNCORPCERTCODE"]);         //设计单位证书编号

            p.ReplaceTable.Add("%DEPARTNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPARTNAME"]);                         //审查部门及科室
            p.ReplaceTable.Add("%CHECKRESULTNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CHECKRESULTNAME"]);               //审查结论
            p.ReplaceTable.Add("%CENSORCERTCODE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CENSORCERTCODE"]);                 //审查书编号

            // By this point ALLAREA has already been multiplied by 10000, or it is still DBNull.
            p.ReplaceTable.Add("%ALLAREA%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLAREA"]);                               //建筑总面积
            p.ReplaceTable.Add("%BUILDHEIGHT%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BUILDHEIGHT"]);                       //建筑高度


            // These are the project-level columns of tbCensorPrjInfo, so the renaming above, which
            // only touched tbCensorSubPrjInfo, leaves them unchanged.
            p.ReplaceTable.Add("%FLOORCOUNT%", ds.Tables["tbCensorPrjInfo"].Rows[0]["FLOORCOUNT"]);                         //最高地上层数
            p.ReplaceTable.Add("%BOTTOMFLOORCOUNT%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BOTTOMFLOORCOUNT"]);             //最高地下层数

            p.ReplaceTable.Add("%ALLINVEST%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLINVEST"]);                           //工程预算总投资
            p.ReplaceTable.Add("%PRJLEVELNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJLEVELNAME"]);                     //工程类别
            

            // Exactly one of the pair gets "√" only for the strings "1" and "0". Any other value,
            // including DBNull (whose ToString is empty), leaves both boxes as "□".
            trueOrfalse = ds.Tables["tbCensorPrjInfo"].Rows[0]["ISSUPERHIGHBUILDING"].ToString();                           //否是超限建筑      
            if (trueOrfalse == "1")
            {
                p.ReplaceTable.Add("%ISSUPERHIGHBUILDING1%", "√");
                p.ReplaceTable.Add("%ISSUPERHIGHBUILDING0%", "□");
            }
            else if (trueOrfalse == "0")
            {
                p.ReplaceTable.Add("%ISSUPERHIGHBUILDING1%", "□");
                p.ReplaceTable.Add("%ISSUPERHIGHBUILDING0%", "√");
            }
            else
            {
                p.ReplaceTable.Add("%ISSUPERHIGHBUILDING1%", "□");
                p.ReplaceTable.Add("%ISSUPERHIGHBUILDING0%", "□");
            }

            // One placeholder is emitted per dictionary row, so the template's check boxes must
            // match the dictionary codes.
            trueOrfalse = ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJPROPERTYNUM"].ToString();                                //工程性质         
            foreach (DataRow dr in ds.Tables["tbPrjPropertyDic"].Rows)
            {
                // The key uses the code parsed as an integer, so a code of "03" gives
                // %PRJPROPERTYNUM3%. The comparison on the next line uses the raw strings, though,
                // so "03" is checked only when the project value is also "03". An empty or
                // non-numeric code makes int.Parse throw FormatException.
                Dictitem = "%PRJPROPERTYNUM" + int.Parse(dr["PRJPROPERTYNUM"].ToString()).ToString() + "%";
                if (dr["PRJPROPERTYNUM"].ToString() == trueOrfalse)
                    p.ReplaceTable.Add(Dictitem, "√");
                else
                    p.ReplaceTable.Add(Dictitem, "□");
            }

            // Same scheme as the property boxes, built from tbPrjFunctionDic and the project's
            // PRJFUNCTIONNUM.
            trueOrfalse = ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJFUNCTIONNUM"].ToString();                                //工程用途        
            foreach (DataRow dr in ds.Tables["tbPrjFunctionDic"].Rows)
            {
                // The code is normalised with int.Parse only in the key; the match below compares
                // raw strings.
                Dictitem = "%PRJFUNCTIONNUM" + int.Parse(dr["PRJFUNCTIONNUM"].ToString()).ToString() + "%";
                if (dr["PRJFUNCTIONNUM"].ToString() == trueOrfalse)
                    p.ReplaceTable.Add(Dictitem, "√");
                else
                    p.ReplaceTable.Add(Dictitem, "□");
            }
            #endregion

            #region 添加循环体的关键字信息

            // The order and names here are the columns handed to the sub-project loop. Each name
            // must exist in tbCensorSubPrjInfo after the renames above, so a rename removed there
            // must also be removed here.
            string[] subPrjInfoColName = new string[] { "SUBPRJNAME","SUBPRJ_FLOORCOUNT","SUBPRJ_BOTTOMFLOORCOUNT",
                                                        "SUBPRJ_BUILDHEIGHT","SUBPRJ_AREA","SUBPRJ_BASETYPENAME",
                                                        "SUBPRJ_STRUCTURETYPENAME","SUBPRJ_INVEST","MEMO","SUBPRJ_PRJLEVELNAME"};          //单体信息列集合
            // Both columns already hold the numbered and underlined text built by the first loop
            // of this method.
            string[] prjdocColName = new string[] { "DOCNAME", "WENNO" };                                                                           //文档名称列集合

            // Registers the sub-project table and its column list for the block between the two
            // SubPrjInfo markers in the template.
            p.AddLoopInfo("%BeginLoop_SubPrjInfo%", "%EndLoop_SubPrjInfo%", ds.Tables["tbCensorSubPrjInfo"], subPrjInfoColName,
                        5, false);                                                                                              //复制单体信息
            // Registers the document list between the PrjDoc markers. Its rows carry the HTML
            // fragments (&nbsp;, <u>) written at the top of the method.
            p.AddLoopInfo("%BeginLoop_PrjDoc%", "%EndLoop_PrjDoc%", ds.Tables["tbCensorPrjDocInfoDetail"], prjdocColName, 
                        12, false);             
            #endregion

            // For more than 6 sub-projects the value is 5 + count - 1, so 8 rows give 12.
            // Otherwise it is a flat 10. The two branches meet, because 6 rows would also give 10,
            // so the value never drops as rows are added.
            if (ds.Tables["tbCensorSubPrjInfo"].Rows.Count > 6)             //用于去除分页符-转行
                p.ReplaceTable.Add("%subprjinfocount%", 5 + ds.Tables["tbCensorSubPrjInfo"].Rows.Count - 1);
            else
                p.ReplaceTable.Add("%subprjinfocount%", 10);

            // For more than 5 documents the value is 2 + count - 1, so 7 rows give 8. Otherwise it
            // is 6, which is also what 5 rows would give by the formula.
            if (ds.Tables["tbCensorPrjDocInfoDetail"].Rows.Count > 5)       //用于去除分页符-转行
                p.ReplaceTable.Add("%tbCensorPrjDocInfoDetailCount%", 2 + ds.Tables["tbCensorPrjDocInfoDetail"].Rows.Count - 1);
            else
                p.ReplaceTable.Add("%tbCensorPrjDocInfoDetailCount%", 6);
            // The date part is eight digits, year, month and day, so printing twice on the same
            // day produces the same file name.
            p.PrintDoc(strPrjName + "_行政性审查申请表_房屋建筑设计（" + System.DateTime.Now.ToString("yyyyMMdd") + "）.doc");
        }



        /// <summary>
        /// 技术性审查通知书--哈尔滨
        /// </summary>
        /// <param name="ds">返回的数据集</param>
        /// <param name="strPrjName">项目名称</param>
        /// <param name="strTemplateName">加载的模版</param>
        public void Print_TechnologyCensor_Notify_haerbin(DataSet ds, string strPrjName, string strTemplateName)
        {
            // Checked first so that the Rows[0] reads below cannot run on an empty table.
            if (ds.Tables["tbCensorPrjInfo"].Rows.Count <= 0)               //判断数据集信息是否存在
            {
                MessageBox.Show("当前项目基本信息意外丢失！", "提示");
                return;
            }

            // Only the exact string "101" lets printing continue. A DBNull result becomes an empty
            // string and is treated as not passed.
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["ProgramCenSorResultNum"].ToString() != "101")        //判断是否通过
            {
                MessageBox.Show("当前项目基本行政性审查为“未通过”，不能打印技术性审查通知书！", "提示");
                return;
            }

            // DBNull also gives an empty string here, so a missing code and a blank code both stop
            // the print.
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjCode"].ToString() == "")           //判断是否为空
            {
                MessageBox.Show("当前项目基本还未生成审查编号，请先进行项目委托！", "提示");
                return;
            }

            NewTemplatePrint p = new NewTemplatePrint(strTemplateName);                     //加载模版

            #region 初始化模版中的关键字信息
            // ToString is called on each value, so DBNull cells become empty text instead of
            // DBNull.
            p.ReplaceTable.Add("%BuildName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildCorpName"].ToString());            //建设单位
            p.ReplaceTable.Add("%PrjCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjCode"].ToString());                    //项目编号
            p.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());                    //项目名称
            p.ReplaceTable.Add("%CenSorShipName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CenSorShipName"].ToString());      //施工图审查机构
            // The year is four digits. MM and dd are always two digits, so the 5th of a month
            // prints as "05".
            p.ReplaceTable.Add("%yyyy%", System.DateTime.Now.Year.ToString());                                              //年
            p.ReplaceTable.Add("%MM%", System.DateTime.Now.ToString("MM"));                                                 //月
            p.ReplaceTable.Add("%dd%", System.DateTime.Now.ToString("dd"));                                                 //日
            #endregion

            // The same date stamp as the file names of the other methods.
            p.PrintDoc(strPrjName + "_技术性审查通知书（" + System.DateTime.Now.ToString("yyyyMMdd") + "）.doc");
        }


        /// <summary>
        /// 一次性审查告知书--哈尔滨
        /// </summary>
        /// <param name="ds">返回的数据集</param>
        /// <param name="strPrjName">项目名称</param>
        /// <param name="strTemplateName">加载的模版</param>
        public void Print_ExecutiveCenSor_Notify_haerbin(DataSet ds, string strPrjName, string strTemplateName)
        {
            // The same row guard as the technical notice, placed before any Rows[0] access.
            if (ds.Tables["tbCensorPrjInfo"].Rows.Count <= 0)               //判断数据集信息是否存在
            {
                MessageBox.Show("当前项目基本信息意外丢失！", "提示");
                return;
            }
            // This is the exact inverse of the technical notice check. Any value other than "101",
            // including empty or DBNull, lets the one-time notice print, so for a given project at
            // most one of the two notices can be printed.
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["ProgramCenSorResultNum"].ToString() == "101")         //判断是否通过
            {
                MessageBox.Show("当前项目行政性审查为“通过”，不能打印一次性审查告知书！", "提示");
                return;
            }

            // No check on PrjCode here, since this notice never uses the review code.
            NewTemplatePrint p = new NewTemplatePrint(strTemplateName);                         //加载模版

            #region 初始化模版中的关键字信息
            // Only the build unit, project name and today's date are filled in; the template needs
            // no other keys.
            p.ReplaceTable.Add("%BuildCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildCorpName"].ToString());           //建设单位
            p.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());                        //项目名称
            p.ReplaceTable.Add("%yyyy%", System.DateTime.Now.Year.ToString());                                                  //年
            p.ReplaceTable.Add("%MM%", System.DateTime.Now.ToString("MM"));                                                     //月
            p.ReplaceTable.Add("%dd%", System.DateTime.Now.ToString("dd"));                                                     //日
            #endregion

            // File name stamped with today's date in the same eight-digit form.
            p.PrintDoc(strPrjName + "_一次性审查告知书（" + System.DateTime.Now.ToString("yyyyMMdd") + "）.doc");
        }
        /// <summary>
        /// 建设受理告知书--哈尔滨
        /// </summary>
        /// <param name="ds">返回的数据集</param>
        /// <param name="strPrjName">项目名称</param>
        /// <param name="strTemplateName">加载的模版</param>
        public void Template_AcceptanceNotify_haerbin(DataSet ds, string strPrjName, string strTemplateName)
        {
            // Only the row count is checked; the acceptance notice prints whatever the review
            // result is.
            if (ds.Tables["tbCensorPrjInfo"].Rows.Count <= 0)           //判断数据集信息是否存在
            {
                MessageBox.Show("当前项目基本信息意外丢失！", "提示");
                return;
            }

            NewTemplatePrint p = new NewTemplatePrint(strTemplateName);         //加载模版

            #region 初始化模版中的关键字信息
            p.ReplaceTable.Add("%BuildCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildCorpName"].ToString());              //建设单位
            p.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());                           //项目名称
            // A direct cast: if ReceiveCrePrjDate is DBNull or not a DateTime, it throws
            // InvalidCastException after the template has already been loaded.
            DateTime ReceivePrjDate = (DateTime)ds.Tables["tbCensorPrjInfo"].Rows[0]["ReceiveCrePrjDate"];                         //加入文件接收日期
            // %year%, %MM% and %dd% come from the receive date, while the %year2% group below is
            // today's date, so the two may differ.
            p.ReplaceTable.Add("%year%", ReceivePrjDate.Year.ToString());                                           
            p.ReplaceTable.Add("%MM%", ReceivePrjDate.ToString("MM"));
            p.ReplaceTable.Add("%dd%", ReceivePrjDate.ToString("dd"));
            p.ReplaceTable.Add("%year2%", System.DateTime.Now.Year.ToString());                                                      //年
            p.ReplaceTable.Add("%MM2%", System.DateTime.Now.ToString("MM"));                                                         //月
            p.ReplaceTable.Add("%dd2%", System.DateTime.Now.ToString("dd"));                                                         //日
            #region  判断各类材料是否存在
                // Each of the fifteen blocks looks up one fixed document name and fills three keys
                // with the same index K: %nK% for the check box, %wennoK% for the document number
                // and %K% for the copy count. Here K is 1. Only the first match is used if the
                // name appears more than once.
                DataRow[] dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("DocName='项目立项批复文件'");
                // DataTable.Select returns an empty array, not null, when nothing matches, so the
                // Length test is the one that decides.
                if (dr != null && dr.Length > 0)
                {
                    p.ReplaceTable.Add("%n1%", "√");
                    p.ReplaceTable.Add("%wenno1%", dr[0]["WENNO"].ToString());
                    p.ReplaceTable.Add("%1%", dr[0]["DocCount"].ToString());
                }
                else
                {
                    // A missing document still gets all three keys, with empty strings for number
                    // and count, so no placeholder of this slot is left unfilled.
                    p.ReplaceTable.Add("%n1%", "□");
                    p.ReplaceTable.Add("%wenno1%", "");
                    p.ReplaceTable.Add("%1%", "");
                }
                
                // Slot 2; the name must match DocName exactly, character for character.
                dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("DocName='勘察设计招投标文件'");
                if (dr != null && dr.Length > 0)
                {
                    p.ReplaceTable.Add("%n2%", "√");
                    p.ReplaceTable.Add("%wenno2%", dr[0]["WENNO"].ToString());
                    p.ReplaceTable.Add("%2%", dr[0]["DocCount"].ToString());
                }
                else
                {
                    p.ReplaceTable.Add("%n2%", "□");
                    p.ReplaceTable.Add("%wenno2%", "");
                    p.ReplaceTable.Add("%2%", "");
                }

                // Slot 3.
                dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("DocName='初步设计批复文件'");
                if (dr != null && dr.Length > 0)
                {
                    p.ReplaceTable.Add("%n3%", "√");
                    p.ReplaceTable.Add("%wenno3%", dr[0]["WENNO"].ToString());
                    p.ReplaceTable.Add("%3%", dr[0]["DocCount"].ToString());
                }
                else
                {
                    p.ReplaceTable.Add("%n3%", "□");
                    p.ReplaceTable.Add("%wenno3%", "");
                    p.ReplaceTable.Add("%3%", "");
                }

                // Slot 4.
                dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("DocName='建设工程规划许可证'");
                if (dr != null && dr.Length > 0)
                {
                    p.ReplaceTable.Add("%n4%", "√");
                    p.ReplaceTable.Add("%wenno4%", dr[0]["WENNO"].ToString());
                    p.ReplaceTable.Add("%4%", dr[0]["DocCount"].ToString());
                }
                else
                {
                    p.ReplaceTable.Add("%n4%", "□");
                    p.ReplaceTable.Add("%wenno4%", "");
                    p.ReplaceTable.Add("%4%", "");
                }

                // Slot 5.
                dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("DocName='建设工程消防设计审核意见书'");
                if (dr != null && dr.Length > 0)
                {
                    p.ReplaceTable.Add("%n5%", "√");
                    p.ReplaceTable.Add("%wenno5%", dr[0]["WENNO"].ToString());
                    p.ReplaceTable.Add("%5%", dr[0]["DocCount"].ToString());
                }
                else
                {
                    p.ReplaceTable.Add("%n5%", "□");
                    p.ReplaceTable.Add("%wenno5%", "");
                    p.ReplaceTable.Add("%5%", "");
                }

                // Slot 6.
                dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("DocName='结合民用建筑修建防空地下室审批表'");
                if (dr != null && dr.Length > 0)
                {
                    p.ReplaceTable.Add("%n6%", "√");
                    p.ReplaceTable.Add("%wenno6%", dr[0]["WENNO"].ToString());
                    p.ReplaceTable.Add("%6%", dr[0]["DocCount"].ToString());
                }
                else
                {
                    p.ReplaceTable.Add("%n6%", "□");
                    p.ReplaceTable.Add("%wenno6%", "");
                    p.ReplaceTable.Add("%6%", "");
                }

                // Slot 7. The parentheses are inside the quoted literal, so they belong to the
                // name, and the stored DocName must use the same kind of bracket to match.
                dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("DocName='场地地震安全性评价批复文件(含评审意见)'");
                if (dr != null && dr.Length > 0)
                {
                    p.ReplaceTable.Add("%n7%", "√");
                    p.ReplaceTable.Add("%wenno7%", dr[0]["WENNO"].ToString());
                    p.ReplaceTable.Add("%7%", dr[0]["DocCount"].ToString());
                }
                else
                {
                    p.ReplaceTable.Add("%n7%", "□");
                    p.ReplaceTable.Add("%wenno7%", "");
                    p.ReplaceTable.Add("%7%", "");
                }

                // Slot 8.
                dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("DocName='环境保护部门审批意见'");
                if (dr != null && dr.Length > 0)
                {
                    p.ReplaceTable.Add("%n8%", "√");
                    p.ReplaceTable.Add("%wenno8%", dr[0]["WENNO"].ToString());
                    p.ReplaceTable.Add("%8%", dr[0]["DocCount"].ToString());
                }
                else
                {
                    p.ReplaceTable.Add("%n8%", "□");
                    p.ReplaceTable.Add("%wenno8%", "");
                    p.ReplaceTable.Add("%8%", "");
                }

                // Slot 9.
                dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("DocName='建设项目设计卫生审查认可书'");
                if (dr != null && dr.Length > 0)
                {
                    p.ReplaceTable.Add("%n9%", "√");
                    p.ReplaceTable.Add("%wenno9%", dr[0]["WENNO"].ToString());
                    p.ReplaceTable.Add("%9%", dr[0]["DocCount"].ToString());
                }
                else
                {
                    p.ReplaceTable.Add("%n9%", "□");
                    p.ReplaceTable.Add("%wenno9%", "");
                    p.ReplaceTable.Add("%9%", "");
                }

                // Slot 10; the keys now have two-digit indexes such as %n10% and %10%.
                dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("DocName='超限高层抗震设防专项审查意见'");
                if (dr != null && dr.Length > 0)
                {
                    p.ReplaceTable.Add("%n10%", "√");
                    p.ReplaceTable.Add("%wenno10%", dr[0]["WENNO"].ToString());
                    p.ReplaceTable.Add("%10%", dr[0]["DocCount"].ToString());
                }
                else
                {
                    p.ReplaceTable.Add("%n10%", "□");
                    p.ReplaceTable.Add("%wenno10%", "");
                    p.ReplaceTable.Add("%10%", "");
                }

                // Slot 11; the bracketed part is again part of the exact name.
                dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("DocName='工程勘察成果资料(地质勘察报告)'");
                if (dr != null && dr.Length > 0)
                {
                    p.ReplaceTable.Add("%n11%", "√");
                    p.ReplaceTable.Add("%wenno11%", dr[0]["WENNO"].ToString());
                    p.ReplaceTable.Add("%11%", dr[0]["DocCount"].ToString());
                }
                else
                {
                    p.ReplaceTable.Add("%n11%", "□");
                    p.ReplaceTable.Add("%wenno11%", "");
                    p.ReplaceTable.Add("%11%", "");
                }

                // Slot 12.
                dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("DocName='施工图设计文件(含各专业计算书)'");
                if (dr != null && dr.Length > 0)
                {
                    p.ReplaceTable.Add("%n12%", "√");
                    p.ReplaceTable.Add("%wenno12%", dr[0]["WENNO"].ToString());
                    p.ReplaceTable.Add("%12%", dr[0]["DocCount"].ToString());
                }
                else
                {
                    p.ReplaceTable.Add("%n12%", "□");
                    p.ReplaceTable.Add("%wenno12%", "");
                    p.ReplaceTable.Add("%12%", "");
                }

                // Slot 13.
                dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("DocName='勘察设计合同(已备案)'");
                if (dr != null && dr.Length > 0)
                {
                    p.ReplaceTable.Add("%n13%", "√");
                    p.ReplaceTable.Add("%wenno13%", dr[0]["WENNO"].ToString());
                    p.ReplaceTable.Add("%13%", dr[0]["DocCount"].ToString());
                }
                else
                {
                    p.ReplaceTable.Add("%n13%", "□");
                    p.ReplaceTable.Add("%wenno13%", "");
                    p.ReplaceTable.Add("%13%", "");
                }

                // Slot 14.
                dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("DocName='外埠勘察设计企业入哈备案登记表'");
                if (dr != null && dr.Length > 0)
                {
                    p.ReplaceTable.Add("%n14%", "√");
                    p.ReplaceTable.Add("%wenno14%", dr[0]["WENNO"].ToString());
                    p.ReplaceTable.Add("%14%", dr[0]["DocCount"].ToString());
                }
                else
                {
                    p.ReplaceTable.Add("%n14%", "□");
                    p.ReplaceTable.Add("%wenno14%", "");
                    p.ReplaceTable.Add("%14%", "");
                }

                // Slot 15, the last one. Any document whose name matches none of these fifteen
                // literals does not appear on this notice.
                dr = ds.Tables["tbCensorPrjDocInfoDetail"].Select("DocName='其他资料'");
                if (dr != null && dr.Length > 0)
                {
                    p.ReplaceTable.Add("%n15%", "√");
                    p.ReplaceTable.Add("%wenno15%", dr[0]["WENNO"].ToString());
                    p.ReplaceTable.Add("%15%", dr[0]["DocCount"].ToString());
                }
                else
                {
                    p.ReplaceTable.Add("%n15%", "□");
                    p.ReplaceTable.Add("%wenno15%", "");
                    p.ReplaceTable.Add("%15%", "");
                }
            #endregion
            #endregion 

            // The title in the file name is the administrative permit acceptance notice, and the
            // date stamp is today's date, not the receive date used in the body.
            p.PrintDoc(strPrjName + "_建设行政许可受理通知书（" + System.DateTime.Now.ToString("yyyyMMdd") + "）.doc");
        }
        #endregion
    }
}

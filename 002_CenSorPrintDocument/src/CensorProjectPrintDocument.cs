/*
 * Fills a document template with one project's review-submission data held in a DataSet, in two
 * variants that differ in placeholders, in the CensorTypeNum used to filter document types and in
 * loop sizes. Each print method first numbers the rows of three child tables. It then copies
 * single values from row 0 of tbCensorPrjInfo into the template's ReplaceTable and turns code
 * columns into √/□ checkbox placeholders. It also totals document counts for each dictionary type,
 * then registers row loops and hidden areas and calls PrintDoc last. The class keeps no state;
 * each call changes the DataSet it is given by adding RowNo columns and, in Print_Design, renaming
 * a column.
 */
using System;
using System.Data;

namespace CenSorPrintDocument
{
    public partial class CensorProjectPrintDocument
    {
        /// <summary>
        /// Sets no fields; each print method builds its own NewTemplatePrint, so calls share
        /// nothing through the instance.
        /// </summary>
        public CensorProjectPrintDocument()
        { }

        #region 报审工程勘察
        /// <summary>   
        /// 工程勘察
        /// </summary> 
        /// <returns>其中CensorTypeNum='001'表示的是工程勘察所调用的材料类型</returns>
        public string PreparePrint_Econ()
        {
            // Returns the dictionary table name that Print_Econ later reads as
            // ds.Tables["tbPrjDocTypeDic"], so this string and that lookup have to stay equal.
            return "tbPrjDocTypeDic";
        }


        /// <summary>
        /// 工程勘察项目打印
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="strPrjName"></param>
        public void Print_Econ(DataSet ds, string strPrjName, string strTemplateName)
        {
            ////给参建单位、责任人添加第一列，用于打印时保存—行号
            ds.Tables["tbCensorSubPrjInfo"].Columns.Add("RowNo", typeof(System.Int32));
            // DataColumnCollection.Add throws DuplicateNameException when RowNo already exists, so
            // a given DataSet can go through a print method only once. A missing table makes the
            // indexer return null and the Add call fail.
            ds.Tables["tbPrjDesignEconUserInfo"].Columns.Add("RowNo", typeof(System.Int32));
            ds.Tables["tbCensorPrjDocInfoDetail"].Columns.Add("RowNo", typeof(System.Int32));

            //循环写入行号
            int  i = 0;
            // Numbers are 1-based in row order, so three rows get 1, 2 and 3; i is declared
            // outside so the next two loops can reuse it.
            for (; i < ds.Tables["tbCensorSubPrjInfo"].Rows.Count; i++)
            {
                ds.Tables["tbCensorSubPrjInfo"].Rows[i]["RowNo"] = i + 1;
            }

            for (i = 0; i < ds.Tables["tbPrjDesignEconUserInfo"].Rows.Count; i++)
            {
                ds.Tables["tbPrjDesignEconUserInfo"].Rows[i]["RowNo"] = i + 1;
            }

            for (i = 0; i < ds.Tables["tbCensorPrjDocInfoDetail"].Rows.Count; i++)
            {
                ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["RowNo"] = i + 1;
            }


            // sCheck carries the placeholder key and sCheck1 its value; both are scratch strings
            // reused by every checkbox block below.
            string sCheck = "", sCheck1 = "";

            //生成模板对象
            NewTemplatePrint np = new NewTemplatePrint(strTemplateName);          


            //循环中需要显示的字段集合
            string[] strSubPrjFields = 
                { "SUBPRJNAME", "FLOORCOUNT", "BOTTOMFLOORCOUNT","BUILDHEIGHT", "AREA", "BASETYPENAME", "STRUCTURETYPENAME", "INVEST" };
            string[] strUserFields = 
                { "USERNAME", "IDCARD", "SPECIALITYNAME","REGENGINEERTYPENAME", "REGSEALNUM"};
            // Of the three field lists in this method, only strDocFields names RowNo, even though
            // all three tables received the column.
            string[] strDocFields = 
                { "RowNo","DOCNAME", "PrjDocTypeName", "DOCCOUNT","REMARK"};


            // Shared counter for all checkbox loops; its range in each loop decides which numbered
            // placeholders get a key at all.
            int iBox = 0;

            #region 变量赋值特殊处理
            //工程名称
            np.ReplaceTable.Add("%PRJNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJNAME"].ToString());
            //合同编号            
            np.ReplaceTable.Add("%BARGAINNUM%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BARGAINNUM"].ToString());
            //工程地点
            np.ReplaceTable.Add("%ADDRESS%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ADDRESS"].ToString());
            //建设单位
            np.ReplaceTable.Add("%BUILDCORPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BUILDCORPNAME"].ToString());

            //建设单位负责人
            np.ReplaceTable.Add("%COPRCMAN%", ds.Tables["tbCensorPrjInfo"].Rows[0]["COPRCMAN"].ToString());
            //联系电话
            np.ReplaceTable.Add("%OFFICEPHONE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["OFFICEPHONE"].ToString());

            //工程勘察单位
            np.ReplaceTable.Add("%EconCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpName"].ToString());
            //工程勘察单位证书等级
            np.ReplaceTable.Add("%EconCorpTitleLevel%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpTitleLevel"].ToString());
            //工程勘察单位证书编号
            np.ReplaceTable.Add("%EconCorpCertCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpCertCode"].ToString());

            //地上层数
            np.ReplaceTable.Add("%FLOORCOUNT%", ds.Tables["tbCensorPrjInfo"].Rows[0]["FLOORCOUNT"].ToString());
            //地下层数
            np.ReplaceTable.Add("%BOTTOMFLOORCOUNT%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BOTTOMFLOORCOUNT"].ToString());
      
            //工程总投资
            np.ReplaceTable.Add("%ALLINVEST%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLINVEST"].ToString());

            //工程项目规模
            np.ReplaceTable.Add("%CITYPRJSIZE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CITYPRJSIZE"].ToString());


            //CS备案编号            
            np.ReplaceTable.Add("%PRJCODE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJCODE"].ToString());

            //建设地点地质概况
            np.ReplaceTable.Add("%BaseTypeName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BaseTypeName"].ToString());

            //勘察类型
            np.ReplaceTable.Add("%STRUCTURETYPENAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["STRUCTURETYPENAME"].ToString());
          
            //工程设防等级
            np.ReplaceTable.Add("%PRJDEFENCELEVELNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJDEFENCELEVELNAME"].ToString());
  
            //工程等级
            np.ReplaceTable.Add("%PRJLEVELNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJLEVELNAME"].ToString());     
  
         
            //合同类型
            int iCheck1;
            // An empty code becomes -1, which no box number matches, so every box shows □. A
            // non-numeric, non-empty value makes Int32.Parse throw FormatException.
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJECONTYPENUM"].ToString() != "")
                iCheck1 = Int32.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJECONTYPENUM"].ToString());
            else iCheck1 = -1;

            // For PRJECONTYPENUM "2", %PRJECONTYPENUM_2% gets √ and _1 and _3 get □; a value such
            // as 5 leaves all three □.
            for (iBox = 1; iBox <= 3; iBox++)
            {
                    sCheck1 = "";
                    sCheck = "%PRJECONTYPENUM_" + iBox.ToString() + "%";
                    if (iBox == iCheck1) sCheck1 = "√";
                    else sCheck1 = "□";
                    np.ReplaceTable.Add(sCheck, sCheck1);           
            }


            //工程类型
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJTYPENUM"].ToString() != "")
                iCheck1 = Int32.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJTYPENUM"].ToString());
            else iCheck1 = -1;

            // Only boxes 2 and 3 are produced here, so a PRJTYPENUM of 1 checks nothing and no
            // %PRJTYPENUM_1% key is added.
            for (iBox = 2; iBox <= 3; iBox++)
            {
                sCheck1 = "";
                sCheck = "%PRJTYPENUM_" + iBox.ToString() + "%";
                if (iBox == iCheck1) sCheck1 = "√";
                else sCheck1 = "□";
                np.ReplaceTable.Add(sCheck, sCheck1);
            }


            //工程性质
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJPROPERTYNUM"].ToString() != "")
                iCheck1 = Int32.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJPROPERTYNUM"].ToString());
            else iCheck1 = -1;

            for (iBox = 1; iBox <= 3; iBox++)
            {
                sCheck1 = "";
                sCheck = "%PRJPROPERTYNUM_" + iBox.ToString() + "%";
                if (iBox == iCheck1) sCheck1 = "√";
                else sCheck1 = "□";
                np.ReplaceTable.Add(sCheck, sCheck1);                              
            }

            //工程用途
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJFUNCTIONNUM"].ToString() != "")
                iCheck1 = Int32.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJFUNCTIONNUM"].ToString());
            else iCheck1 = -1;

            // Boxes 1 to 4 here and 9 to 18 in the next loop both test the same iCheck1, so at
            // most one box in the two groups is checked; a value from 5 to 8 checks none.
            for (iBox = 1; iBox <= 4; iBox++)
            {                  
                sCheck1 = "";
                sCheck = "%PRJFUNCTIONNUM_" + iBox.ToString() + "%";
                if (iBox == iCheck1) sCheck1 = "√";
                else sCheck1 = "□";
                np.ReplaceTable.Add(sCheck, sCheck1);                   
            }

            for (iBox = 9; iBox <= 18; iBox++)
            {
                sCheck1 = "";
                sCheck = "%PRJFUNCTIONNUM_" + iBox.ToString() + "%";
                if (iBox == iCheck1) sCheck1 = "√";
                else sCheck1 = "□";
                np.ReplaceTable.Add(sCheck, sCheck1);
            }
     

            //是否超高层建筑
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["ISSUPERHIGHBUILDING"].ToString() == "") iCheck1 = 0;
            else iCheck1 = Int32.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["ISSUPERHIGHBUILDING"].ToString());

            // Unlike the -1 sentinel above, an empty value becomes 0 here, so
            // %ISSUPERHIGHBUILDING_0% gets √ and _1 gets □.
            for (iBox = 0; iBox <= 1; iBox++)
            {                  
                sCheck1 = "";
                sCheck = "%ISSUPERHIGHBUILDING_" + iBox.ToString() + "%";
                if (iBox == iCheck1) sCheck1 = "√";
                else sCheck1 = "□";
                np.ReplaceTable.Add(sCheck, sCheck1);                     
            }

            //是否受限制工程
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["ISLIMITED"].ToString() == "") iCheck1 = 0;
            else iCheck1 = Int32.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["ISLIMITED"].ToString());

            // Same rule as above: empty counts as 0 and checks the _0 box.
            for (iBox = 0; iBox <= 1; iBox++)
            {                                
                sCheck1 = "";
                sCheck = "%ISLIMITED_" + iBox.ToString() + "%";
                if (iBox == iCheck1) sCheck1 = "√";
                else sCheck1 = "□";
                np.ReplaceTable.Add(sCheck, sCheck1);               
            }

            // ProvinceNum is appended to the filter without quotes, so it is compared as a number
            // and, when not empty, must hold numeric text for Select to parse the expression.
            string strProvinceNum = ds.Tables["tbCensorPrjInfo"].Rows[0]["ProvinceNum"].ToString();

            // DRow2 holds the first-level dictionary types selected below; DRow1 is refilled for
            // each type with its matching detail rows.
            DataRow[] tbCensorPrjDocInfoDRow1 = null;
            DataRow[] tbCensorPrjDocInfoDRow2 = null;
            // When the dictionary has no ProvinceNum column or the project no province, every type
            // with CensorTypeNum '001' is used, whatever the province.
            if (ds.Tables["tbPrjDocTypeDic"].Columns.Contains("ProvinceNum") && strProvinceNum != "")
                tbCensorPrjDocInfoDRow2 = ds.Tables["tbPrjDocTypeDic"].Select("CensorTypeNum='001' and ProvinceNum=" + strProvinceNum);//一级资料类型
            else//使用传统的机制
                tbCensorPrjDocInfoDRow2 = ds.Tables["tbPrjDocTypeDic"].Select("CensorTypeNum='001'");//一级资料类型
            // When no dictionary type matches, the loop adds no document-type keys and only the
            // fallback entries after it reach the template.
            if (tbCensorPrjDocInfoDRow2 != null && tbCensorPrjDocInfoDRow2.Length > 0)
            {

                foreach (DataRow dr2 in tbCensorPrjDocInfoDRow2)//一级资料类型
                {
                    sCheck1 = "";
                    iCheck1 = 0;
                    // iCheck1 was just reset to 0 so each type's total starts fresh; PrjDocTypeNum
                    // is appended unquoted and so compared as a number.
                    tbCensorPrjDocInfoDRow1 = ds.Tables["tbCensorPrjDocInfoDetail"].Select("PrjDocTypeNum=" + dr2["PrjDocTypeNum"].ToString());

                    if (tbCensorPrjDocInfoDRow1 != null && tbCensorPrjDocInfoDRow1.Length > 0)
                    {                        
                        foreach (DataRow dr1 in tbCensorPrjDocInfoDRow1)
                        {                            
                            // The cast needs DOCCOUNT to hold a boxed Int32; DBNull or another
                            // numeric type throws InvalidCastException. Two detail rows of type
                            // 101 with counts 2 and 3 give a total of 5.
                            iCheck1 = iCheck1 + (System.Int32)dr1["DOCCOUNT"];
                        }                     
                    }

                    // With that total of 5, %PRJDOCTYPENUM_101% becomes √ and %SumDocCount_101%
                    // becomes "5".
                    sCheck = "%PRJDOCTYPENUM_" + dr2["PrjDocTypeNum"].ToString() + "%";
                    // A total of zero gives □ and "&nbsp;" rather than "0". That includes a listed
                    // type that has no detail rows.
                    if (iCheck1 > 0) np.ReplaceTable.Add(sCheck, "√");
                    else np.ReplaceTable.Add(sCheck, "□");


                    sCheck = "%SumDocCount_" + dr2["PrjDocTypeNum"].ToString() + "%";
                    if (iCheck1 > 0) np.ReplaceTable.Add(sCheck, iCheck1.ToString());
                    else np.ReplaceTable.Add(sCheck, "&nbsp;");
                }
            }

            //避免由于缺少PRJDOCTYPENUM和 SumDocCount变量导致赋值错误问题
            if (!np.ReplaceTable.Contains("%PRJDOCTYPENUM_101%")) np.ReplaceTable.Add("%PRJDOCTYPENUM_101%", "");
            // The Contains check keeps values already set by the loop above, so only missing
            // numbers get a blank. If the dictionary listed 101 to 103, the keys for 104, 105 and
            // 199 are added here as empty strings.
            if (!np.ReplaceTable.Contains("%PRJDOCTYPENUM_102%")) np.ReplaceTable.Add("%PRJDOCTYPENUM_102%", "");
            if (!np.ReplaceTable.Contains("%PRJDOCTYPENUM_103%")) np.ReplaceTable.Add("%PRJDOCTYPENUM_103%", "");
            if (!np.ReplaceTable.Contains("%PRJDOCTYPENUM_104%")) np.ReplaceTable.Add("%PRJDOCTYPENUM_104%", "");
            if (!np.ReplaceTable.Contains("%PRJDOCTYPENUM_105%")) np.ReplaceTable.Add("%PRJDOCTYPENUM_105%", "");
            if (!np.ReplaceTable.Contains("%PRJDOCTYPENUM_199%")) np.ReplaceTable.Add("%PRJDOCTYPENUM_199%", "");
            

            // The same fallback for totals. Here the blank is an empty string, while a listed type
            // with no documents gets "&nbsp;".
            if (!np.ReplaceTable.Contains("%SumDocCount_101%")) np.ReplaceTable.Add("%SumDocCount_101%", "");
            if (!np.ReplaceTable.Contains("%SumDocCount_102%")) np.ReplaceTable.Add("%SumDocCount_102%", "");
            if (!np.ReplaceTable.Contains("%SumDocCount_103%")) np.ReplaceTable.Add("%SumDocCount_103%", "");
            if (!np.ReplaceTable.Contains("%SumDocCount_104%")) np.ReplaceTable.Add("%SumDocCount_104%", "");
            if (!np.ReplaceTable.Contains("%SumDocCount_105%")) np.ReplaceTable.Add("%SumDocCount_105%", "");
            if (!np.ReplaceTable.Contains("%SumDocCount_199%")) np.ReplaceTable.Add("%SumDocCount_199%", "");
            #endregion

            #region 向模板中添加需要打印的子项目数据
            // The row count of 4 passed here is the same threshold tested on the next line for the
            // second table.
            np.AddLoopInfo("%BeginLoop_SubPrjInfo1%", "%EndLoop_SubPrjInfo1%", ds.Tables["tbCensorSubPrjInfo"], strSubPrjFields, 4, true);
            // With 6 sub-projects, 6 > 4, so the second table's markers are replaced with empty
            // strings and its loop is registered; with 4 or fewer, the whole area between the
            // markers is registered as not visible instead.
            if (ds.Tables["tbCensorSubPrjInfo"].Rows.Count > 4)
            {
                //由于模块内容存在2页，需要去除空白的表格
                np.ReplaceTable.Add("%BeginVisibleTable1%", "");
                np.ReplaceTable.Add("%EndVisibleTable1%", "");

                np.AddLoopInfo("%BeginLoop_SubPrjInfo2%", "%EndLoop_SubPrjInfo2%", ds.Tables["tbCensorSubPrjInfo"], strSubPrjFields, 16, false);

            }
            else
            {
                np.AddNotVisibleAreaInfo("%BeginVisibleTable1%", "%EndVisibleTable1%");
            }
            
            //责任人
            np.AddLoopInfo("%BeginLoop_PrjDesignEconUserInfo1%", "%EndLoop_PrjDesignEconUserInfo1%", ds.Tables["tbPrjDesignEconUserInfo"], strUserFields, 4, true);                   
            // Same split for responsible persons, using the same threshold of 4 as the loop above
            // it.
            if (ds.Tables["tbPrjDesignEconUserInfo"].Rows.Count > 4)
            {
                //由于模块内容存在2页，需要去除空白的表格
                np.ReplaceTable.Add("%BeginVisibleTable2%", "");
                np.ReplaceTable.Add("%EndVisibleTable2%", "");

                np.AddLoopInfo("%BeginLoop_PrjDesignEconUserInfo2%", "%EndLoop_PrjDesignEconUserInfo2%", ds.Tables["tbPrjDesignEconUserInfo"], strUserFields, 16, false);

            }
            else
            {
                np.AddNotVisibleAreaInfo("%BeginVisibleTable2%", "%EndVisibleTable2%");
            }


            //报审清单
            np.AddLoopInfo("%BeginLoop_PrjDoc%", "%EndLoop_PrjDoc%", ds.Tables["tbCensorPrjDocInfoDetail"], strDocFields, 16, false); 

            #endregion

            // Runs after every ReplaceTable entry and loop has been registered. The file name is
            // the project name, a fixed label and today's local date as eight yyyyMMdd digits.
            np.PrintDoc(strPrjName + "_项目报审表_工程勘察（" + DateTime.Now.ToString("yyyyMMdd") + "）.doc");
        }
        #endregion


        #region 报审室外工程设计
        /// <summary>
        /// Returns the same dictionary table name that Print_Design reads; Print_Design filters it
        /// with CensorTypeNum '002'.
        /// </summary>
        public string PreparePrint_Design()
        {
            return "tbPrjDocTypeDic";
        }

        /// <summary>
        /// Follows the same steps as Print_Econ but with a threshold of 3 for the first tables and
        /// design placeholders. %CENSORDEPARTCertCode% is filled from the CensorCertCode column,
        /// %CENSORDEPARTName% from DepartName and %CHECKRESULTNUM% from the CHECKRESULTNAME text.
        /// </summary>
        public void Print_Design(DataSet ds, string strPrjName, string strTemplateName)
        {
            ////给参建单位、责任人添加第一列，用于打印时保存—行号
            ds.Tables["tbCensorSubPrjInfo"].Columns.Add("RowNo", typeof(System.Int32));
            // The same single-use rule holds as in Print_Econ; the PRJLEVELNAME rename below also
            // fails on a second pass, since the column then no longer carries that name.
            ds.Tables["tbPrjDesignEconUserInfo"].Columns.Add("RowNo", typeof(System.Int32));
            ds.Tables["tbCensorPrjDocInfoDetail"].Columns.Add("RowNo", typeof(System.Int32));

            //循环写入行号
            int i = 0;
            for (; i < ds.Tables["tbCensorSubPrjInfo"].Rows.Count; i++)
            {
                ds.Tables["tbCensorSubPrjInfo"].Rows[i]["RowNo"] = i + 1;
            }

            for (i = 0; i < ds.Tables["tbPrjDesignEconUserInfo"].Rows.Count; i++)
            {
                ds.Tables["tbPrjDesignEconUserInfo"].Rows[i]["RowNo"] = i + 1;
            }

            for (i = 0; i < ds.Tables["tbCensorPrjDocInfoDetail"].Rows.Count; i++)
            {
                ds.Tables["tbCensorPrjDocInfoDetail"].Rows[i]["RowNo"] = i + 1;
            }

            //修改工程等级
            ds.Tables["tbCensorSubPrjInfo"].Columns["PRJLEVELNAME"].ColumnName = "SUBPRJ_PRJLEVELNAME";

            #region 生成模板对象
            // strSubPrjFields below lists SUBPRJ_PRJLEVELNAME, so the column rename just above
            // has to stay ahead of the loop registration. The rename needs tbCensorSubPrjInfo to
            // contain a PRJLEVELNAME column.
            NewTemplatePrint np;
            np = new NewTemplatePrint(strTemplateName);


            //循环中需要显示的字段集合
            string[] strSubPrjFields = 
                {"RowNo","SUBPRJNAME", "FLOORCOUNT", "BOTTOMFLOORCOUNT","BUILDHEIGHT", "AREA", "SUBPRJ_PRJLEVELNAME",
                    "PJRSIZE", "FIREPROOFLEVELNAME", "STRUCTURETYPENAME", "INVEST" };
            // Here all three field lists start with RowNo, so every loop receives the numbers
            // written above.
            string[] strUserFields = 
                { "RowNo","USERNAME", "IDCARD", "SPECIALITYNAME","REGENGINEERTYPENAME", "REGSEALNUM"};
            string[] strDocFields = 
                { "RowNo","DOCNAME", "PrjDocTypeName", "DOCCOUNT","REMARK"};
            #endregion

            #region 变量赋值特殊处理
            // Same scratch key/value pair and shared code variable as in Print_Econ; the box loops
            // below reuse i instead of a separate counter.
            string sCheck = "", sCheck1 = "";
            int iCheck1;

            //工程名称
            np.ReplaceTable.Add("%PRJNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJNAME"].ToString());
            //合同编号
            
            np.ReplaceTable.Add("%BARGAINNUM%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BARGAINNUM"].ToString());
            //工程地点
            np.ReplaceTable.Add("%ADDRESS%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ADDRESS"].ToString());
            //建设单位
            np.ReplaceTable.Add("%BUILDCORPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BUILDCORPNAME"].ToString());

            //建设单位负责人
            np.ReplaceTable.Add("%COPRCMAN%", ds.Tables["tbCensorPrjInfo"].Rows[0]["COPRCMAN"].ToString());
            //联系电话
            np.ReplaceTable.Add("%OFFICEPHONE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["OFFICEPHONE"].ToString());

            //工程勘察单位
            np.ReplaceTable.Add("%EconCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpName"].ToString());
            //工程勘察单位证书等级
            np.ReplaceTable.Add("%EconCorpTitleLevel%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpTitleLevel"].ToString());
            //工程勘察单位证书编号
            np.ReplaceTable.Add("%EconCorpCertCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpCertCode"].ToString());



            //室外工程设计单位
            np.ReplaceTable.Add("%DesignCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpName"].ToString());
            // The design corporation's level and certificate code come from the project row, like
            // the survey corporation's values above.
            np.ReplaceTable.Add("%DesignCorpTitleLevel%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpTitleLevel"].ToString());
            np.ReplaceTable.Add("%DesignCorpCertCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpCertCode"].ToString());
                   


            //工程总投资
            np.ReplaceTable.Add("%ALLINVEST%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLINVEST"].ToString());
            //工程项目规模
            np.ReplaceTable.Add("%CITYPRJSIZE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CITYPRJSIZE"].ToString());
            //CS备案编号
            np.ReplaceTable.Add("%PRJCODE%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJCODE"].ToString());


            //施工图机构CS编号
            np.ReplaceTable.Add("%CENSORDEPARTCertCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorCertCode"].ToString());
            //施工图机构名称                        
            np.ReplaceTable.Add("%CENSORDEPARTName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DepartName"].ToString());
            
            //施工图审查结果
            np.ReplaceTable.Add("%CHECKRESULTNUM%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CHECKRESULTNAME"].ToString());


            //工程等级
            np.ReplaceTable.Add("%PRJLEVELName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJLEVELName"].ToString());
                                  


            //工程性质
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJPROPERTYNUM"].ToString() != "")
                iCheck1 = Int32.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJPROPERTYNUM"].ToString());
            else iCheck1 = -1;

            // For PRJPROPERTYNUM "3", only %PRJPROPERTYNUM_3% gets √; empty gives -1 and leaves
            // all three □.
            for (i = 1; i <= 3; i++)
            {                
                    sCheck = "%PRJPROPERTYNUM_" + i.ToString() + "%";
                    if (i == iCheck1)
                    {
                        sCheck1 = "√";
                    }
                    else
                    {
                        sCheck1 = "□";
                    }
                    np.ReplaceTable.Add(sCheck, sCheck1);               
            }

            //工程类型
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJTRADETYPENUM"].ToString() != "")
                iCheck1 = Int32.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJTRADETYPENUM"].ToString());
            else iCheck1 = -1;

            // Twelve boxes are produced; a PRJTRADETYPENUM of 12 checks %PRJTRADETYPENUM_12%,
            // while 0 or 13 checks none.
            for (i = 1; i <= 12; i++)
            {                          
                    sCheck = "%PRJTRADETYPENUM_" + i.ToString() + "%";
                    if (i == iCheck1)
                    {
                        sCheck1 = "√";
                    }
                    else
                    {
                        sCheck1 = "□";
                    }
                    np.ReplaceTable.Add(sCheck, sCheck1);                
            }

            //是否受限制工程
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["ISLIMITED"].ToString() == "")
            {
                // Empty counts as 0, so the _0 box is checked rather than none.
                iCheck1 = 0;
            }
            else
            {
                iCheck1 = Int32.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["ISLIMITED"].ToString());
            }


            // Produces %ISLIMITED_0% and %ISLIMITED_1%, one of them √ when the value is 0 or 1.
            for (i = 0; i <= 1; i++)
            {               
                    sCheck1 = "";
                    sCheck = "%ISLIMITED_" + i.ToString() + "%";
                    if (i == iCheck1)
                    {
                        sCheck1 = "√";
                    }
                    else
                    {
                        sCheck1 = "□";
                    }
                    np.ReplaceTable.Add(sCheck, sCheck1);                
            }


            // As in Print_Econ, ProvinceNum goes into the filter unquoted and, when not empty, must
            // be numeric text.
            string strProvinceNum = ds.Tables["tbCensorPrjInfo"].Rows[0]["ProvinceNum"].ToString();
            DataRow[] tbCensorPrjDocInfoDRow1 = null;
            DataRow[] tbCensorPrjDocInfoDRow2 = null;

            // Without a ProvinceNum column or a province, all types with CensorTypeNum '002' are used.
            if (ds.Tables["tbPrjDocTypeDic"].Columns.Contains("ProvinceNum") && strProvinceNum != "")
                tbCensorPrjDocInfoDRow2 = ds.Tables["tbPrjDocTypeDic"].Select("CensorTypeNum='002' and ProvinceNum=" + strProvinceNum);//一级资料类型
            else//使用传统的机制
                tbCensorPrjDocInfoDRow2 = ds.Tables["tbPrjDocTypeDic"].Select("CensorTypeNum='002'");//一级资料类型


            // When no type matches '002' (and the province, if used), only the fallback keys below
            // supply these placeholders.
            if (tbCensorPrjDocInfoDRow2 != null && tbCensorPrjDocInfoDRow2.Length > 0)
            {

                foreach (DataRow dr2 in tbCensorPrjDocInfoDRow2)//一级资料类型
                {
                    sCheck1 = "";
                    iCheck1 = 0;
                    // iCheck1 is reset just above so each type's total starts at 0; the type
                    // number is compared unquoted, as a number.
                    tbCensorPrjDocInfoDRow1 = ds.Tables["tbCensorPrjDocInfoDetail"].Select("PrjDocTypeNum=" + dr2["PrjDocTypeNum"].ToString());
                    if (tbCensorPrjDocInfoDRow1 != null && tbCensorPrjDocInfoDRow1.Length > 0)
                    {

                        foreach (DataRow dr1 in tbCensorPrjDocInfoDRow1)
                        {
                            // DOCCOUNT must be a boxed Int32 here as well, or the cast throws.
                            iCheck1 = iCheck1 + (System.Int32)dr1["DOCCOUNT"];
                        }
                    }
                    // A positive total gives √ and the number as text; zero gives □ and "&nbsp;",
                    // as in Print_Econ.
                    sCheck = "%PRJDOCTYPENUM_" + dr2["PrjDocTypeNum"].ToString() + "%";
                    if (iCheck1 > 0) np.ReplaceTable.Add(sCheck, "√");
                    else np.ReplaceTable.Add(sCheck, "□");


                    sCheck = "%SumDocCount_" + dr2["PrjDocTypeNum"].ToString() + "%";
                    if (iCheck1 > 0) np.ReplaceTable.Add(sCheck, iCheck1.ToString());
                    else np.ReplaceTable.Add(sCheck, "&nbsp;");



                }
            }

            //避免由于缺少PRJDOCTYPENUM和 SumDocCount变量导致赋值错误问题
            if (!np.ReplaceTable.Contains("%PRJDOCTYPENUM_301%")) np.ReplaceTable.Add("%PRJDOCTYPENUM_301%", "");
            // Fallback keys cover 301 to 307 and 399; the Contains check keeps any value the loop
            // already set.
            if (!np.ReplaceTable.Contains("%PRJDOCTYPENUM_302%")) np.ReplaceTable.Add("%PRJDOCTYPENUM_302%", "");
            if (!np.ReplaceTable.Contains("%PRJDOCTYPENUM_303%")) np.ReplaceTable.Add("%PRJDOCTYPENUM_303%", "");
            if (!np.ReplaceTable.Contains("%PRJDOCTYPENUM_304%")) np.ReplaceTable.Add("%PRJDOCTYPENUM_304%", "");
            if (!np.ReplaceTable.Contains("%PRJDOCTYPENUM_305%")) np.ReplaceTable.Add("%PRJDOCTYPENUM_305%", "");
            if (!np.ReplaceTable.Contains("%PRJDOCTYPENUM_306%")) np.ReplaceTable.Add("%PRJDOCTYPENUM_306%", "");
            if (!np.ReplaceTable.Contains("%PRJDOCTYPENUM_307%")) np.ReplaceTable.Add("%PRJDOCTYPENUM_307%", "");
            if (!np.ReplaceTable.Contains("%PRJDOCTYPENUM_399%")) np.ReplaceTable.Add("%PRJDOCTYPENUM_399%", "");


            // Totals fallback: blank here, "&nbsp;" for a listed type with no documents.
            if (!np.ReplaceTable.Contains("%SumDocCount_301%")) np.ReplaceTable.Add("%SumDocCount_301%", "");
            if (!np.ReplaceTable.Contains("%SumDocCount_302%")) np.ReplaceTable.Add("%SumDocCount_302%", "");
            if (!np.ReplaceTable.Contains("%SumDocCount_303%")) np.ReplaceTable.Add("%SumDocCount_303%", "");
            if (!np.ReplaceTable.Contains("%SumDocCount_304%")) np.ReplaceTable.Add("%SumDocCount_304%", "");
            if (!np.ReplaceTable.Contains("%SumDocCount_305%")) np.ReplaceTable.Add("%SumDocCount_305%", "");
            if (!np.ReplaceTable.Contains("%SumDocCount_306%")) np.ReplaceTable.Add("%SumDocCount_306%", "");
            if (!np.ReplaceTable.Contains("%SumDocCount_307%")) np.ReplaceTable.Add("%SumDocCount_307%", "");
            if (!np.ReplaceTable.Contains("%SumDocCount_399%")) np.ReplaceTable.Add("%SumDocCount_399%", "");


            #endregion

            #region 向模板中添加需要打印的子项目数据
            // The first-table threshold here is 3, and the next line tests the same number.
            np.AddLoopInfo("%BeginLoop_SubPrjInfo1%", "%EndLoop_SubPrjInfo1%", ds.Tables["tbCensorSubPrjInfo"], strSubPrjFields, 3, true);
            // With 5 sub-projects, 5 > 3, so the second table's markers are blanked and its loop
            // is registered; with 3 or fewer, that area is marked not visible.
            if (ds.Tables["tbCensorSubPrjInfo"].Rows.Count > 3)
            {
                //由于模块内容存在2页，需要去除空白的表格
                np.ReplaceTable.Add("%BeginVisibleTable1%", "");
                np.ReplaceTable.Add("%EndVisibleTable1%", "");

                np.AddLoopInfo("%BeginLoop_SubPrjInfo2%", "%EndLoop_SubPrjInfo2%", ds.Tables["tbCensorSubPrjInfo"], strSubPrjFields, 16, false);

            }
            else
            {
                np.AddNotVisibleAreaInfo("%BeginVisibleTable1%", "%EndVisibleTable1%");
            }

            //责任人
            np.AddLoopInfo("%BeginLoop_PrjDesignEconUserInfo1%", "%EndLoop_PrjDesignEconUserInfo1%", ds.Tables["tbPrjDesignEconUserInfo"], strUserFields, 3, true);
            // Responsible persons use the same threshold of 3 and the same split as the
            // sub-projects above.
            if (ds.Tables["tbPrjDesignEconUserInfo"].Rows.Count > 3)
            {
                //由于模块内容存在2页，需要去除空白的表格
                np.ReplaceTable.Add("%BeginVisibleTable2%", "");
                np.ReplaceTable.Add("%EndVisibleTable2%", "");

                np.AddLoopInfo("%BeginLoop_PrjDesignEconUserInfo2%", "%EndLoop_PrjDesignEconUserInfo2%", ds.Tables["tbPrjDesignEconUserInfo"], strUserFields, 16, false);

            }
            else
            {
                np.AddNotVisibleAreaInfo("%BeginVisibleTable2%", "%EndVisibleTable2%");
            }


            //报审清单
            np.AddLoopInfo("%BeginLoop_PrjDoc%", "%EndLoop_PrjDoc%", ds.Tables["tbCensorPrjDocInfoDetail"], strDocFields, 16, false);
            #endregion

            // Runs last, after all registrations; the name uses a different fixed label from
            // Print_Econ and today's local date as eight yyyyMMdd digits.
            np.PrintDoc(strPrjName + "_项目报审表_市政工程设计（" + DateTime.Now.ToString("yyyyMMdd") + "）.doc");
        }
        #endregion


        #region 报审建筑工程设计
        /// <summary>
        /// 建筑工程
        /// </summary>
        /// <returns>其中CensorTypeNum='002、003'表示的是建筑工程设计所调用的材料类型</returns>
        public string PreparePrint_HouseDesign()
        {
            // Returns the same table name as the two methods above.
            return "tbPrjDocTypeDic";
        }
        #endregion
    }
}

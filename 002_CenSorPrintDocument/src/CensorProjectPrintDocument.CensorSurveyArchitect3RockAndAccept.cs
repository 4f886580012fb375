/*
 * Fills %name% placeholders in named templates with values from the first row of the
 * tbCensorPrjInfo, tbCensorSurvey_Architect and tbCensorSurvey_Rock tables of a DataSet. Each
 * method creates a NewTemplatePrint for the template name and adds placeholder-to-text pairs to
 * its ReplaceTable. The two survey methods fill the table and then return the template's
 * FileString. Print_Accept and Print_NoAccept fill the table and then call PrintDoc with a dated
 * file name. Coded choices become a row of √ or □ marks, with one placeholder for each possible
 * code.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace CenSorPrintDocument
{
    /**
     * 用来处理"受理通知单"的打印
     * **/
    public partial class CensorProjectPrintDocument
    {
       #region 档案审图

        /// <summary>
        /// 用于构串建筑图替换内容
        /// </summary>
        /// <param name="ds">数据集</param>
        /// <param name="strTemplateName">模版名称</param>
        /// <returns></returns>
        private string  ReplaceCensorSurvey_Architect3(DataSet ds,string strTemplateName)
        {
            // Every field below is read from Rows[0], so both tbCensorPrjInfo and
            // tbCensorSurvey_Architect need at least one row, or the indexer throws before
            // anything is returned.
            NewTemplatePrint templatePrint =new NewTemplatePrint(strTemplateName);
            string 变量名 ="" ;
            string 选项 ="" ;
            // 编号 is shared by all three checkbox groups below, and each group first resets it from
            // its own column.
            int  编号 =0;

            //工程名称
            templatePrint.ReplaceTable.Add("%BuildProjectName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildProjectName"].ToString());
            //项目名称
            templatePrint.ReplaceTable.Add("%PrjName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
            //工程规模
            templatePrint.ReplaceTable.Add("%OpSize%",  ds.Tables["tbCensorPrjInfo"].Rows[0]["AllArea"].ToString() +"万平米、地上：" + 
                ds.Tables["tbCensorPrjInfo"].Rows[0]["FloorCount"].ToString()+"、地下：" + 
                ds.Tables["tbCensorPrjInfo"].Rows[0]["BottomFloorCount"].ToString()+"、" +
                ds.Tables["tbCensorPrjInfo"].Rows[0]["StructureTypeName"].ToString()) ;
            //总面积
            templatePrint.ReplaceTable.Add("%AllArea%",ds.Tables["tbCensorPrjInfo"].Rows[0]["AllArea"].ToString());
            //地上层数
            templatePrint.ReplaceTable.Add("%FloorCount%",ds.Tables["tbCensorPrjInfo"].Rows[0]["FloorCount"].ToString());
            //地下层数
            templatePrint.ReplaceTable.Add("%BottomFloorCount%",ds.Tables["tbCensorPrjInfo"].Rows[0]["BottomFloorCount"].ToString());
            //建筑高度
            templatePrint.ReplaceTable.Add("%BuildHeight%",ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildHeight"].ToString());
            //地上面积
            templatePrint.ReplaceTable.Add("%DSAllArea%",ds.Tables["tbCensorSurvey_Architect"].Rows[0]["DSAllArea"].ToString());
            //地下面积
            templatePrint.ReplaceTable.Add("%DXAllArea%",ds.Tables["tbCensorSurvey_Architect"].Rows[0]["DXAllArea"].ToString());
            //最大跨度
            templatePrint.ReplaceTable.Add("%MaxSpan%",ds.Tables["tbCensorSurvey_Architect"].Rows[0]["MaxSpan"].ToString());
            //总跨度
            templatePrint.ReplaceTable.Add("%TotalSpan%",ds.Tables["tbCensorSurvey_Architect"].Rows[0]["TotalSpan"].ToString());
            //设计使用年限
            templatePrint.ReplaceTable.Add("%UseYear%",ds.Tables["tbCensorSurvey_Architect"].Rows[0]["UseYear"].ToString());
            //预计防火类别
            templatePrint.ReplaceTable.Add("%PreFireType%",ds.Tables["tbCensorSurvey_Architect"].Rows[0]["PreFireType"].ToString());
            //耐火等级
            templatePrint.ReplaceTable.Add("%RefractoryLevel%",ds.Tables["tbCensorSurvey_Architect"].Rows[0]["RefractoryLevel"].ToString());
            //外墙防水等级
            templatePrint.ReplaceTable.Add("%WMWaterproofLevel%",ds.Tables["tbCensorSurvey_Architect"].Rows[0]["WMWaterproofLevel"].ToString());
            //地下防水等级
            templatePrint.ReplaceTable.Add("%DXWaterproofLevel%",ds.Tables["tbCensorSurvey_Architect"].Rows[0]["DXWaterproofLevel"].ToString());
            //人防工程面积
            templatePrint.ReplaceTable.Add("%RFGCArea%",ds.Tables["tbCensorSurvey_Architect"].Rows[0]["RFGCArea"].ToString());
            // These two are copied from the architect row unchanged, like the fields above.
            templatePrint.ReplaceTable.Add("%GYJZFFDJ%",ds.Tables["tbCensorSurvey_Architect"].Rows[0]["GYJZFFDJ"].ToString());
            templatePrint.ReplaceTable.Add("%HZWXXLB%",ds.Tables["tbCensorSurvey_Architect"].Rows[0]["HZWXXLB"].ToString());

            //其他内容
            templatePrint.ReplaceTable.Add("%ElseContent%",ds.Tables["tbCensorSurvey_Architect"].Rows[0]["ElseContent"].ToString());

            //送审类型
            templatePrint.ReplaceTable.Add("%CENSORSHIPNAME%",ds.Tables["tbCensorPrjInfo"].Rows[0]["CENSORSHIPNAME"].ToString());

            //项目性质
            if(ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjPropertyNum"].ToString()!="")
                编号=int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjPropertyNum"].ToString());
            else
                编号=-1;
            // Project property codes 1 to 4 each get one placeholder. A stored 3 gives
            // %PrjPropertyNum3% = √ and □ for 1, 2 and 4. An empty column sets 编号 to -1, so no
            // index matches and all four are □. A non-numeric value makes int.Parse throw.
            for(int index = 1;index <=4;index ++)
            {
                变量名 ="%PrjPropertyNum" + index.ToString() + "%";
                if(index == 编号 )
                    选项 ="√";
                else
                    选项 ="□";
                templatePrint.ReplaceTable.Add(变量名,选项);
            }

            //建筑类型
            if(ds.Tables["tbCensorSurvey_Architect"].Rows[0]["BuildTypeNum"].ToString()!="")
                编号=int.Parse(ds.Tables["tbCensorSurvey_Architect"].Rows[0]["BuildTypeNum"].ToString());
            else
                编号=-1;
            // Building type codes run from 11 to 14, so the stored value must be in that range. A
            // stored 12 marks %BuildTypeNum12%, while a stored 2 leaves all four boxes □.
            for(int index = 11;index <=14;index ++)
            {
                变量名 ="%BuildTypeNum" + index.ToString() + "%";
                if(index == 编号 )
                    选项 ="√";
                else
                    选项 ="□";
                templatePrint.ReplaceTable.Add(变量名,选项);
            }

            //塔吊技术标准
            if(ds.Tables["tbCensorSurvey_Architect"].Rows[0]["CraneTonnageNum"].ToString()!="")
                编号=int.Parse(ds.Tables["tbCensorSurvey_Architect"].Rows[0]["CraneTonnageNum"].ToString());
            else
                编号=-1;
            // Crane codes 1 to 3 follow the same pattern, and any other number, or -1 from an
            // empty column, leaves all three boxes □.
            for(int index = 1;index <=3;index ++)
            {
                变量名 ="%CraneTonnageNum" + index.ToString() + "%";
                if(index == 编号 )
                    选项 ="√";
                else
                    选项 ="□";
                templatePrint.ReplaceTable.Add(变量名,选项);
            }

            // The filled template's FileString is handed back to the caller, and nothing is
            // printed in this method.
            return templatePrint.FileString;
        }

        /// <summary>
        /// 用于构串巖土图替换内容
        /// </summary>
        /// <param name="ds">数据集</param>
        /// <param name="strTemplateName">模版名称</param>
        /// <returns></returns>
        private string  ReplaceCensorSurvey_Rock(DataSet ds,string strTemplateName)
        {
            // Only the single %PrjContent% placeholder is filled, from the first row of
            // tbCensorSurvey_Rock, which must therefore have at least one row.
            NewTemplatePrint templatePrint =new NewTemplatePrint(strTemplateName);
            //项目内容
            templatePrint.ReplaceTable.Add("%PrjContent%",ds.Tables["tbCensorSurvey_Rock"].Rows[0]["PrjContent"].ToString());
            return templatePrint.FileString;
        }
        #endregion

        //打印受理通知书
        public void Print_Accept(DataSet ds, string strPrjName, string strTemplateName)            //受理
        {
            // When the project table is empty, this shows a message box and returns without
            // printing, so the Rows[0] reads below always find a row.
            if (ds.Tables["tbCensorPrjInfo"].Rows.Count <= 0)
            {
                MessageBox.Show("项目基本信息意外丢失！", "提示");
                return;
            }
            //构造数据网格并获取参数
            string unit = "";
            string reviewtypename = "";
            string issueTime="";
            NewTemplatePrint printform = new NewTemplatePrint(strTemplateName);
            if (ds.Tables["tbCensorPrjInfo"].Rows.Count > 0)
            {
                unit = ds.Tables["tbCensorPrjInfo"].Rows[0]["ManageDepartName"].ToString();
                reviewtypename = ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorTypeName"].ToString();
                // A null AcceptDate leaves issueTime empty, so %AcceptDate% is replaced with
                // nothing. Otherwise the value is converted to a string, parsed again, and shown
                // as a short date in the current culture.
                if(ds.Tables["tbCensorPrjInfo"].Rows[0]["AcceptDate"] !=System.DBNull.Value )
                {
                    issueTime = System.DateTime.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["AcceptDate"].ToString()).ToShortDateString();
                };
            }
            //替换
            printform.ReplaceTable.Add("%CensorTypeName%", reviewtypename);
            printform.ReplaceTable.Add("%ManageDepartName%", unit);
            // The project name comes from the caller's argument, not from the DataSet.
            printform.ReplaceTable.Add("%PrjName%",strPrjName);
            // The printed file name uses today's date in yyyy-MM-dd form, not AcceptDate. A notice
            // accepted earlier but printed today is therefore named with today's date.
            printform.ReplaceTable.Add("%AcceptDate%", issueTime);

            //调用打印并传入待打印文档的名称
            printform.PrintDoc(strPrjName + "_受理通知单（" + (System.DateTime.Now.ToString("yyyy-MM-dd") + "）.doc"));
        }
        /// <summary>
        /// Follows the same steps as Print_Accept, adding the %AcceptOpinion% text from the project
        /// row. It prints under the same 受理通知单 file name pattern.
        /// </summary>
        public void Print_NoAccept(DataSet ds,string strPrjName,string strTemplateName)            //补图
        {
            // The empty-table check has to come first, because the reads below index Rows[0]
            // directly.
            if (ds.Tables["tbCensorPrjInfo"].Rows.Count <= 0)
            {
                MessageBox.Show("项目基本信息意外丢失！", "提示");
                return;
            }
            //构造数据网格并获取参数
            string unit = "";
            string reviewtypename = "";
            string issueTime="";
            string replaceOpinions="";
            NewTemplatePrint printform = new NewTemplatePrint(strTemplateName);
            if (ds.Tables["tbCensorPrjInfo"].Rows.Count > 0)
            {
                unit = ds.Tables["tbCensorPrjInfo"].Rows[0]["ManageDepartName"].ToString();
                reviewtypename = ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorTypeName"].ToString();
                // A DBNull opinion turns into an empty string through ToString, so the placeholder
                // is cleared rather than skipped.
                replaceOpinions = ds.Tables["tbCensorPrjInfo"].Rows[0]["AcceptOpinion"].ToString();
                // Null handling matches Print_Accept: without an AcceptDate, the %AcceptDate%
                // placeholder is replaced with an empty string.
                if(ds.Tables["tbCensorPrjInfo"].Rows[0]["AcceptDate"] !=System.DBNull.Value )
                {
                    issueTime = System.DateTime.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["AcceptDate"].ToString()).ToShortDateString();
                };
            }
            //替换
            printform.ReplaceTable.Add("%CensorTypeName%", reviewtypename);
            printform.ReplaceTable.Add("%ManageDepartName%", unit);
            printform.ReplaceTable.Add("%PrjName%",strPrjName);
            printform.ReplaceTable.Add("%AcceptOpinion%",replaceOpinions);
            printform.ReplaceTable.Add("%AcceptDate%", issueTime);

            //调用打印并传入待打印文档的名称
            printform.PrintDoc(strPrjName + "_受理通知单（" + (System.DateTime.Now.ToString("yyyy-MM-dd") + "）.doc"));
        }

    }
}

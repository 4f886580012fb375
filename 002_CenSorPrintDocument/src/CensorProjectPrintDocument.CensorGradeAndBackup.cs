/*
 * Fills document templates for a project's technical review: one method produces the qualification
 * certificate and the other the filing record, and both read from the same DataSet tables. Each
 * method first checks that the project table and the review table hold rows. If a check fails, it
 * disposes the dataset and shows a message instead of printing. Otherwise it builds a
 * NewTemplatePrint from the template path, adds placeholder-to-text pairs to its ReplaceTable, and
 * for the filing record also registers repeating person lists through AddLoopInfo. PrintDoc is
 * called only after every entry is in place, with a file name built from the project name and
 * today's date.
 */
using System;
using System.Data;
using System.Windows.Forms;
namespace CenSorPrintDocument
{
    public partial class CensorProjectPrintDocument
    {

        /// <summary>
        /// 打印项目技术性审查合格书
        /// </summary>
        /// <param name="ds">项目审查信息数据集</param>
        /// <param name="strPrjName">项目名称</param>
        /// <param name="strTemplateName">模板路径</param>
        public void Print_CensorGrade(DataSet ds, string strPrjName, string strTemplateName)
        {
            // Later code reads only row 0 of tbCensorPrjInfo, so an empty table is turned away
            // here, before any Rows[0] access.
            if (!(ds.Tables["tbCensorPrjInfo"].Rows.Count > 0))
            {
                // On every rejection path the dataset is disposed before the message box appears;
                // the printing path below does not dispose it.
                ds.Dispose();
                MessageBox.Show("项目基本信息意外丢失！", "提示");
            }
            else if (ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorTypeNum"].ToString() == "001")
            {
                // Reached when the project's CensorTypeNum is "001". The certificate refuses that
                // type, while Print_CensorBackup accepts it and only moves the level to another
                // placeholder.
                ds.Dispose();
                MessageBox.Show("工程勘察类型不能打印审查合格书，请选择其它审查类型！", "提示");
            }
            else if (!(ds.Tables["tbCensorInfo"].Rows.Count > 0))
            {
                // Row 0 of tbCensorInfo later supplies CensorEDate, so an empty review table stops
                // printing here.
                ds.Dispose();
                MessageBox.Show("尚未生成审查报告，无法打印审查合格书！", "提示");
            }
            else
            {
                NewTemplatePrint newTemplate;
                string strTemp;
                string strTemp2;
                DateTime dtTemp;
                //创建新文档
                newTemplate = new NewTemplatePrint(strTemplateName);
                strTemp = string.Empty;
                strTemp2 = "";
                dtTemp = DateTime.MinValue;
                // Every project field comes from row 0 of tbCensorPrjInfo. DBNull.ToString()
                // returns an empty string, so a missing field prints blank instead of throwing.
                newTemplate.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJNAME"].ToString()); //项目名称
                newTemplate.ReplaceTable.Add("%Address%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ADDRESS"].ToString()); //项目地址
                newTemplate.ReplaceTable.Add("%PrjPropertyName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjPropertyName"].ToString()); //项目性质类别
                newTemplate.ReplaceTable.Add("%PrjLevel%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjLevelName"].ToString()); //项目级别
                newTemplate.ReplaceTable.Add("%CityPrjSize%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CityPrjSize"].ToString()); //城市级别
                newTemplate.ReplaceTable.Add("%BuildCorpname%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildCorpname"].ToString()); //建设单位名称
                newTemplate.ReplaceTable.Add("%EconCorpname%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpname"].ToString());//勘察单位名称
                newTemplate.ReplaceTable.Add("%DesignCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpName"].ToString());//设计单位名称
                newTemplate.ReplaceTable.Add("%DepartName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DepartName"].ToString()); //备案部门名称
                newTemplate.ReplaceTable.Add("%PrjCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["Prjcode"].ToString());//内部编码
                newTemplate.ReplaceTable.Add("%ManageDepartName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ManageDepartName"].ToString()); //业务管理部门名称
                // With no supervision review date, each of the three date placeholders gets two
                // spaces. Otherwise the value is cast to DateTime and split into a four-digit year
                // and a two-digit month and day, so month 9 prints as "09".
                if (ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPCENSORDATE"] == DBNull.Value)
                {
                    strTemp2 = "  ";
                    newTemplate.ReplaceTable.Add("%BYYYY%", strTemp2);
                    newTemplate.ReplaceTable.Add("%BMM%", strTemp2);
                    newTemplate.ReplaceTable.Add("%BDD%", strTemp2);
                }
                else
                {
                    //工程监督部门审查日期
                    dtTemp = (DateTime)ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPCENSORDATE"];
                    newTemplate.ReplaceTable.Add("%BYYYY%", dtTemp.ToString("yyyy"));
                    newTemplate.ReplaceTable.Add("%BMM%", dtTemp.ToString("MM"));
                    newTemplate.ReplaceTable.Add("%BDD%", dtTemp.ToString("dd"));
                }
                //专业意见
                for (int i2 = 1; i2 <= 6; i2++)
                {
                    strTemp = "%specname_" + i2.ToString() + "%";
                    // There are always exactly six specialty slots. With 4 rows, slots 1–4 take
                    // SpecName from rows 0–3 and slots 5 and 6 get two spaces. Rows past the sixth
                    // are not printed.
                    if (ds.Tables["tbspeccensorinfo"].Rows.Count >= i2)
                        //专业名称
                        newTemplate.ReplaceTable.Add("%specname_" + i2.ToString() + "%", ds.Tables["tbspeccensorinfo"].Rows[i2 - 1]["SpecName"].ToString());
                    else //专业名称
                        newTemplate.ReplaceTable.Add("%specname_" + i2.ToString() + "%", "  ");
                }
                // The review end date from tbCensorInfo row 0 goes through the same blank-or-split
                // handling as the supervision date above, filling the C-prefixed placeholders.
                if (ds.Tables["tbCensorInfo"].Rows[0]["CensorEDate"] == DBNull.Value)
                {
                    newTemplate.ReplaceTable.Add("%CYYYY%", "  ");
                    newTemplate.ReplaceTable.Add("%CMM%", "  ");
                    newTemplate.ReplaceTable.Add("%CDD%", "  ");
                }
                else
                {
                    dtTemp = (DateTime)ds.Tables["tbCensorInfo"].Rows[0]["CensorEDate"];
                    newTemplate.ReplaceTable.Add("%CYYYY%", dtTemp.ToString("yyyy"));
                    newTemplate.ReplaceTable.Add("%CMM%", dtTemp.ToString("MM"));
                    newTemplate.ReplaceTable.Add("%CDD%", dtTemp.ToString("dd"));
                }

                // A project named "P" printed on any day produces "P_技术性审查_审查合格书（" followed by
                // that day's yyyyMMdd digits and "）.doc".
                newTemplate.PrintDoc(strPrjName + "_技术性审查_审查合格书（" + (DateTime.Now.ToString("yyyyMMdd")) + "）.doc");
            }
        }
        /// <summary>
        /// 打印项目技术性审查备案书
        /// </summary>
        /// <param name="ds">项目审查信息数据集</param>
        /// <param name="strPrjName">项目名称</param>
        /// <param name="strTemplateName">模板路径</param>
        public void Print_CensorBackup(DataSet ds, string strPrjName, string strTemplateName)
        {
            // This single variable carries each checkbox or blank value below, and it is set again
            // before every Add that uses it.
            string strIsValue = "";
            // Both tbCensorPrjInfo and tbCensorInfo must hold rows, because later code reads row 0
            // of each without further checks.
            if (!(ds.Tables["tbCensorPrjInfo"].Rows.Count > 0))
            {
                // As in Print_CensorGrade, the dataset is disposed only on the rejection paths.
                ds.Dispose();
                MessageBox.Show("项目基本信息意外丢失！", "提示");
            }
            else if (!(ds.Tables["tbCensorInfo"].Rows.Count > 0))
            {
                ds.Dispose();
                MessageBox.Show("尚未生成审查报告，无法打印审查合格书！", "提示");
            }
            else
            {
                NewTemplatePrint newTemplate;
                string strTemp;
                int iChecked;
                DateTime dtTemp;
                int i2;
                //创建新文档
                newTemplate = new NewTemplatePrint(strTemplateName);
                strTemp = string.Empty;
                iChecked = 0;
                dtTemp = DateTime.MinValue;
                // All scalar fields below come from row 0 of tbCensorPrjInfo, and a DBNull field
                // becomes an empty string.
                newTemplate.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString()); //项目名称
                newTemplate.ReplaceTable.Add("%Address%", ds.Tables["tbCensorPrjInfo"].Rows[0]["Address"].ToString());//项目地址
                newTemplate.ReplaceTable.Add("%BuildCorpname%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildCorpname"].ToString());//建设单位
                newTemplate.ReplaceTable.Add("%AllArea%", ds.Tables["tbCensorPrjInfo"].Rows[0]["AllArea"].ToString()); //总面积(平方米)
                newTemplate.ReplaceTable.Add("%AllInvest%", ds.Tables["tbCensorPrjInfo"].Rows[0]["AllInvest"].ToString());//总投资（万元）
                newTemplate.ReplaceTable.Add("%BuildHeight%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildHeight"].ToString());//建筑高度（米）
                newTemplate.ReplaceTable.Add("%FLOORCOUNT%", ds.Tables["tbCensorPrjInfo"].Rows[0]["FLOORCOUNT"].ToString()); //地上层数
                newTemplate.ReplaceTable.Add("%BOTTOMFLOORCOUNT%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BOTTOMFLOORCOUNT"].ToString());//地下层数
                newTemplate.ReplaceTable.Add("%BaseTypeName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["baseTypeName"].ToString()); //基础形式
                newTemplate.ReplaceTable.Add("%STRUCTURETYPENAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["STRUCTURETYPENAME"].ToString()); //结构形式
                newTemplate.ReplaceTable.Add("%EconCorpTitleLevel%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpTitleLevel"].ToString());//勘察单位级别
                newTemplate.ReplaceTable.Add("%DesignCorpTitleLevel%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpTitleLevel"].ToString()); //设计单位级别
                newTemplate.ReplaceTable.Add("%PrjPropertyName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjPropertyName"].ToString());//建设性质
                newTemplate.ReplaceTable.Add("%PrjFunctionName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjFunctionName"].ToString());//功能类别
                // %BuildCorpname% and %BuildCorpName% are two separate keys filled from the same
                // column, so a template using either spelling receives the value.
                newTemplate.ReplaceTable.Add("%BuildCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildCorpName"].ToString());//建设单位名称
                newTemplate.ReplaceTable.Add("%EconCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpName"].ToString()); //勘察单位名称
                newTemplate.ReplaceTable.Add("%EconCorpCertCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpCertCode"].ToString()); //勘察单位单位资质等级编号
                newTemplate.ReplaceTable.Add("%DesignCorpName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpName"].ToString());//设计单位名称
                newTemplate.ReplaceTable.Add("%DesignCorpCertCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpCertCode"].ToString()); //设计单位单位资质等级编号
                newTemplate.ReplaceTable.Add("%CenSorShipName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CenSorShipName"].ToString());//审查机构名称
                // %LegalMan% is filled from the MISMANAGEMAN column, not from a column of the same
                // name.
                newTemplate.ReplaceTable.Add("%LegalMan%", ds.Tables["tbCensorPrjInfo"].Rows[0]["MISMANAGEMAN"].ToString());//法定代表人
                newTemplate.ReplaceTable.Add("%CENSORSHIPORGTYPEName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CENSORSHIPORGTYPEName"].ToString()); //审查机构类别
                newTemplate.ReplaceTable.Add("%CENSORSHIPTITLELEVELName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CENSORSHIPTITLELEVELName"].ToString()); //审查机构级别
                newTemplate.ReplaceTable.Add("%CensorCertNum%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorCertNum"].ToString());//审查资质编号
                newTemplate.ReplaceTable.Add("%CensorRange%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorRange"].ToString());//审查专业范围
                // Both level placeholders are always added. For CensorTypeNum "001", PRJLEVELNAME
                // goes into %PrjEconLevelName% and %PRJLEVELNAME% gets an empty string; for every
                // other type the two are swapped.
                if (ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorTypeNum"].ToString() == "001")
                {
                    newTemplate.ReplaceTable.Add("%PrjEconLevelName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJLEVELNAME"].ToString());//审查类项目级别
                    newTemplate.ReplaceTable.Add("%PRJLEVELNAME%", "");
                }
                else
                {
                    newTemplate.ReplaceTable.Add("%PrjEconLevelName%", "");
                    newTemplate.ReplaceTable.Add("%PRJLEVELNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJLEVELNAME"].ToString());//审查类项目级别
                }
                newTemplate.ReplaceTable.Add("%Prjcode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["Prjcode"].ToString());//内部编码
                newTemplate.ReplaceTable.Add("%PrjFullCode%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjFullCode"].ToString());//项目全局编码
                // Unlike the two keys above, %PRJLEVELNAMEL% receives the level for every review
                // type.
                newTemplate.ReplaceTable.Add("%PRJLEVELNAMEL%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJLEVELNAME"].ToString());//项目级别LIST             
                newTemplate.ReplaceTable.Add("%CityPrjSize%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CityPrjSize"].ToString()); //城市级别
                newTemplate.ReplaceTable.Add("%ManageDepartName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["ManageDepartName"].ToString());//业务管理部门名称
                newTemplate.ReplaceTable.Add("%DEPCENSORTRANSACTMAN%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPCENSORTRANSACTMAN"].ToString()); //备案部门经办
                newTemplate.ReplaceTable.Add("%DEPCENSORCHECKMAN%", ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPCENSORCHECKMAN"].ToString());// 备案部门审核
                // An empty result, which includes DBNull, leaves both boxes unchecked with " □", a
                // box preceded by a space.
                if (ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPCENSORRESULT"].ToString() == "")
                {
                    strTemp = "%DEPCENSORRESULT_0%";
                    strIsValue = " □";
                    newTemplate.ReplaceTable.Add(strTemp, strIsValue);
                    strTemp = "%DEPCENSORRESULT_1%";
                    newTemplate.ReplaceTable.Add(strTemp, strIsValue);
                }
                else
                {
                    // The stored result selects which box is ticked: "1" gives %DEPCENSORRESULT_1%
                    // "√" and %DEPCENSORRESULT_0% "□". A value such as "2" ticks neither box, and
                    // non-numeric text makes int.Parse throw FormatException.
                    iChecked = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPCENSORRESULT"].ToString());
                    for (i2 = 0; i2 <= 1; i2++)
                    {
                        strTemp = "%DEPCENSORRESULT_" + i2.ToString() + "%";
                        if (i2 == iChecked)
                            strIsValue = "√";
                        else
                            strIsValue = "□";
                        newTemplate.ReplaceTable.Add(strTemp, strIsValue);
                    }
                }
                // The supervision date is split into year, month and day in the same way as in
                // Print_CensorGrade, or replaced by two spaces each when null.
                if (ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPCENSORDATE"] == DBNull.Value)
                {
                    strIsValue = "  ";
                    newTemplate.ReplaceTable.Add("%BYYYY%", strIsValue);
                    newTemplate.ReplaceTable.Add("%BMM%", strIsValue);
                    newTemplate.ReplaceTable.Add("%BDD%", strIsValue);
                }
                else
                {
                    //工程监督部门审查日期
                    dtTemp = (DateTime)ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPCENSORDATE"];
                    newTemplate.ReplaceTable.Add("%BYYYY%", dtTemp.ToString("yyyy"));
                    newTemplate.ReplaceTable.Add("%BMM%", dtTemp.ToString("MM"));
                    newTemplate.ReplaceTable.Add("%BDD%", dtTemp.ToString("dd"));
                }
                // The row-count test runs first, so Rows[0] is never read from an empty
                // tbCensorInfo1. Only a first-row CensorResultNum of "001" ticks
                // %OneCENSORRESULT_1%; an empty table or any other value ticks
                // %OneCENSORRESULT_0%.
                if (ds.Tables["tbCensorInfo1"].Rows.Count > 0 && ds.Tables["tbCensorInfo1"].Rows[0]["CensorResultNum"].ToString() == "001")
                {
                    strTemp = "%OneCENSORRESULT_1%";
                    strIsValue = "√";
                    newTemplate.ReplaceTable.Add(strTemp, strIsValue);
                    strIsValue = "□";
                    strTemp = "%OneCENSORRESULT_0%";
                    newTemplate.ReplaceTable.Add(strTemp, strIsValue);
                }
                else
                {
                    strTemp = "%OneCENSORRESULT_0%";
                    strIsValue = "√";
                    newTemplate.ReplaceTable.Add(strTemp, strIsValue);
                    strIsValue = "□";
                    strTemp = "%OneCENSORRESULT_1%";
                    newTemplate.ReplaceTable.Add(strTemp, strIsValue);
                }
                //勘察单位对比人员名录
                string[] strKloopFields = { "KUserName", "KIDCard", "KSpecialityName", "KREGENGINEERTYPENAME", "KRegSealNum" };
                // Registers a repeating section between the %KLoopB% and %KLoopE% markers, fed
                // from tbPrjDesignEconUserInfo1 with the K-prefixed columns in the listed order.
                newTemplate.AddLoopInfo("%KLoopB%", "%KLoopE%", ds.Tables["tbPrjDesignEconUserInfo1"], strKloopFields, 7, false);
                //设计单位人员名录
                string[] strSloopFields = { "UserName", "IDCard", "SpecialityName", "REGENGINEERTYPENAME", "RegSealNum" };
                // The design list uses its own markers and its own table, with column names that
                // lack the K prefix. The order of the field array matches the order of the
                // surveyor list.
                newTemplate.AddLoopInfo("%SHLoopB%", "%SHLoopE%", ds.Tables["tbPrjDesignEconUserInfo2"], strSloopFields, 17, false);
                //专业意见
                for (i2 = 1; i2 <= 6; i2++)
                {
                    // strTemp is set to the specname key here before the branch, and the else
                    // branch relies on that value for its first blank entry.
                    strTemp = "%specname_" + i2.ToString() + "%";
                    // The row count is read from "tbspeccensorinfo" but the rows from
                    // "tbSpeccensorinfo". DataTableCollection matches names case-insensitively
                    // when no other table differs only by case, so both names reach the same table
                    // in that case.
                    if (ds.Tables["tbspeccensorinfo"].Rows.Count >= i2)
                    {
                        // Each filled slot takes three values from the same row: specialty name,
                        // SUserName and ExamUserName. With 2 rows, slots 3–6 get a single space
                        // for all three keys.
                        newTemplate.ReplaceTable.Add(strTemp, ds.Tables["tbSpeccensorinfo"].Rows[i2 - 1]["specname"].ToString());
                        strTemp = "%SUserName_" + i2.ToString() + "%";
                        newTemplate.ReplaceTable.Add(strTemp, ds.Tables["tbSpeccensorinfo"].Rows[i2 - 1]["SUserName"].ToString());
                        strTemp = "%ExamUserName_" + i2.ToString() + "%";
                        newTemplate.ReplaceTable.Add(strTemp, ds.Tables["tbSpeccensorinfo"].Rows[i2 - 1]["ExamUserName"].ToString());
                    }
                    else
                    {
                        newTemplate.ReplaceTable.Add(strTemp, " ");
                        strTemp = "%SUserName_" + i2.ToString() + "%";
                        newTemplate.ReplaceTable.Add(strTemp, " ");
                        strTemp = "%ExamUserName_" + i2.ToString() + "%";
                        newTemplate.ReplaceTable.Add(strTemp, " ");
                    }
                }
                // The review end date from tbCensorInfo row 0 fills the C-prefixed placeholders,
                // or gets two spaces each when null.
                if (ds.Tables["tbCensorInfo"].Rows[0]["CensorEDate"] == DBNull.Value)
                {
                    newTemplate.ReplaceTable.Add("%CYYYY%", "  ");
                    newTemplate.ReplaceTable.Add("%CMM%", "  ");
                    newTemplate.ReplaceTable.Add("%CDD%", "  ");
                }
                else
                {
                    dtTemp = (DateTime)ds.Tables["tbCensorInfo"].Rows[0]["CensorEDate"];
                    newTemplate.ReplaceTable.Add("%CYYYY%", dtTemp.ToString("yyyy"));
                    newTemplate.ReplaceTable.Add("%CMM%", dtTemp.ToString("MM"));
                    newTemplate.ReplaceTable.Add("%CDD%", dtTemp.ToString("dd"));
                }
                // The output name follows the certificate's pattern, with 审查备案书 in place of 审查合格书
                // and today's date in yyyyMMdd form.
                newTemplate.PrintDoc(strPrjName + "_技术性审查_审查备案书（" + (DateTime.Now.ToString("yyyyMMdd")) + "）.doc");
            }
        }



    }
}

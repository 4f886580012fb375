/*
 * Builds the text of two structural survey print templates from the first row of the
 * tbCensorPrjInfo and tbCensorSurvey_Struct tables in a DataSet. Each method creates a
 * NewTemplatePrint from the template name and adds placeholder-to-text pairs to its ReplaceTable.
 * Only after every pair has been added does it read and return FileString. Plain fields are copied
 * as their ToString text. Coded fields are expanded into groups of numbered placeholders, one
 * marked √ and the rest □. Both methods follow this pattern, but they differ in which fields,
 * codes and checkbox ranges they emit.
 */
using System.Data;
using System.Windows.Forms;


namespace CenSorPrintDocument
{
    public partial class CensorProjectPrintDocument
    {
        /// <summary>
        /// Fills the first structural survey template. Both tables must exist in ds and hold at
        /// least one row. A missing table makes Tables[...] return null and fail on Rows, and an
        /// empty table makes Rows[0] throw IndexOutOfRangeException. Only row 0 is read, and any
        /// extra rows are ignored.
        /// </summary>
        private string ReplaceCensorSurvey_Struct1(DataSet ds, string strTemplateName)
        {
            // A new template object is created for each call, so nothing in ReplaceTable is shared
            // between calls or between the two methods.
            NewTemplatePrint nT = new NewTemplatePrint(strTemplateName);
            string reString = "";
            string strChkbox = "";
            int iCheckResult = 0;

            // Text placeholders take the column's ToString value unchanged. A DBNull cell becomes
            // an empty string, so a blank cell prints as nothing rather than failing.
            nT.ReplaceTable.Add("%BuildProjectName%",
                                ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildProjectName"].ToString());
            nT.ReplaceTable.Add("%PrjName%",
                                ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
            nT.ReplaceTable.Add("%FloorCount%",
                                ds.Tables["tbCensorPrjInfo"].Rows[0]["FloorCount"].ToString());
            nT.ReplaceTable.Add("%BottomFloorCount%",
                                ds.Tables["tbCensorPrjInfo"].Rows[0]["BottomFloorCount"].ToString());
            nT.ReplaceTable.Add("%BuildHeight%",
                                ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildHeight"].ToString());
            nT.ReplaceTable.Add("%SheJiShiYongNX%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["SheJiShiYongNX"].ToString());
            nT.ReplaceTable.Add("%JieGouAnQuanDJ%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouAnQuanDJ"].ToString());
            nT.ReplaceTable.Add("%RenFangSJBiaoZhun%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["RenFangSJBiaoZhun"].ToString());
            nT.ReplaceTable.Add("%ZuiDaKuaDu%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZuiDaKuaDu"].ToString());
            nT.ReplaceTable.Add("%ZYZhuWangChiCun%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZYZhuWangChiCun"].ToString());
            nT.ReplaceTable.Add("%ZYKaiJianChiCun%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZYKaiJianChiCun"].ToString());
            nT.ReplaceTable.Add("%ZhuYaoCengGao%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZhuYaoCengGao"].ToString());
            nT.ReplaceTable.Add("%JiChuChiLiCeng%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JiChuChiLiCeng"].ToString());
            nT.ReplaceTable.Add("%ZDuanChiLiCeng%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZDuanChiLiCeng"].ToString());
            nT.ReplaceTable.Add("%DiJiChuLiFangShi%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["DiJiChuLiFangShi"].ToString());
            nT.ReplaceTable.Add("%DiJiSheJiDengJi%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["DiJiSheJiDengJi"].ToString());
            nT.ReplaceTable.Add("%JZKZSheFangLB%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JZKZSheFangLB"].ToString());
            nT.ReplaceTable.Add("%SheFangLieDu%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["SheFangLieDu"].ToString());
            nT.ReplaceTable.Add("%ChangDiLeiBie%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ChangDiLeiBie"].ToString());
            nT.ReplaceTable.Add("%JieGouKangZhenDJ1%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouKangZhenDJ1"].ToString());
            nT.ReplaceTable.Add("%JieGouKangZhenDJ2%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouKangZhenDJ2"].ToString());
            nT.ReplaceTable.Add("%JieGouKangZhenDJ3%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouKangZhenDJ3"].ToString());
            nT.ReplaceTable.Add("%JieGouKangZhenDJ4%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouKangZhenDJ4"].ToString());
            nT.ReplaceTable.Add("%JieGouFenXiCX%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouFenXiCX"].ToString());
            nT.ReplaceTable.Add("%ZYJieGouCaiLiao%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZYJieGouCaiLiao"].ToString());
            nT.ReplaceTable.Add("%ElseContent%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ElseContent"].ToString());
            // CENSORSHIPNAME is read from the project table, not the survey table, even though it
            // follows the survey fields.
            nT.ReplaceTable.Add("%CENSORSHIPNAME%",
                                ds.Tables["tbCensorPrjInfo"].Rows[0]["CENSORSHIPNAME"].ToString());

            // Every coded field uses the same rule. An empty cell maps to -1, which matches no
            // loop index, so every box in the group prints □. A non-empty value must parse as an
            // integer; otherwise int.Parse throws FormatException and no template text is
            // returned.
            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZhuTiJieGouXS"].ToString() != "")
                iCheckResult = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZhuTiJieGouXS"].ToString());
            else
                iCheckResult = -1;
            // Emits %ZhuTiJieGouXS1% to %ZhuTiJieGouXS4%. For a stored value of 3, key 3 gets √
            // and keys 1, 2 and 4 get □. A value outside 1 to 4 leaves all four boxes as □.
            for (int i = 1; i <= 4; i++)
            {
                reString = "%ZhuTiJieGouXS" + i.ToString() + "%";
                if (i == iCheckResult) strChkbox = "√";
                else strChkbox = "□";
                nT.ReplaceTable.Add(reString, strChkbox);
            }

            // iCheckResult is shared by every group, so it is reassigned right before each loop
            // that reads it.
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["StructureTypeNum"].ToString() != "")
                iCheckResult = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["StructureTypeNum"].ToString());
            else
                iCheckResult = -1;
            // Structure type codes 1 through 62 each get their own placeholder, 62 keys in all.
            // For a stored code of 17, only %StructureTypeNum17% is √.
            for (int i = 1; i <= 62; i++)
            {
                reString = "%StructureTypeNum" + i.ToString() + "%";
                if (i == iCheckResult) strChkbox = "√";
                else strChkbox = "□";
                nT.ReplaceTable.Add(reString, strChkbox);
            }

            // The base type is matched by exact string comparison, not by a number. Any difference
            // in spelling or surrounding spaces leaves all six boxes as □.
            string strCompare = ds.Tables["tbCensorPrjInfo"].Rows[0]["BaseTypeName"].ToString();
            string[] BaseTypeArray = {"独立基础", "条形基础", "桩基", "筏基", "桩筏联合基础", "其他"};
            // Placeholder numbers are array positions plus one, so the first entry maps to
            // %BaseTypeName1% and the sixth to %BaseTypeName6%. Reordering BaseTypeArray changes
            // which template box gets checked for the same stored name.
            for (int i = 0; i < BaseTypeArray.Length; i++)
            {
                reString = "%BaseTypeName" + (i + 1).ToString() + "%";
                if (BaseTypeArray[i] == strCompare) strChkbox = "√";
                else strChkbox = "□";
                nT.ReplaceTable.Add(reString, strChkbox);
            }

            // ChangDiDiDuanHF uses four boxes numbered 1 to 4, with the same rule that an empty
            // cell checks none.
            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ChangDiDiDuanHF"].ToString() != "")
                iCheckResult = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ChangDiDiDuanHF"].ToString());
            else
                iCheckResult = -1;
            for (int i = 1; i <= 4; i++)
            {
                reString = "%ChangDiDiDuanHF" + i.ToString() + "%";
                if (i == iCheckResult) strChkbox = "√";
                else strChkbox = "□";
                nT.ReplaceTable.Add(reString, strChkbox);
            }

            // The two groups below are numbered from 0, not 1. Their keys end in 0 and 1, and a
            // stored 0 checks the first box.
            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["IsKZXNMuBiaoSheJi"].ToString() != "")
                iCheckResult = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["IsKZXNMuBiaoSheJi"].ToString());
            else
                iCheckResult = -1;
            // A stored value of 2 or more, or a negative one, matches neither index and leaves
            // both boxes as □.
            for (int i = 0; i <= 1; i++)
            {
                reString = "%IsKZXNMuBiaoSheJi" + i.ToString() + "%";
                if (i == iCheckResult) strChkbox = "√";
                else strChkbox = "□";
                nT.ReplaceTable.Add(reString, strChkbox);
            }

            // Same 0-based two-box layout as the previous group, read from its own column.
            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["IsKZSFZhuanXShenCha"].ToString() != "")
                iCheckResult = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["IsKZSFZhuanXShenCha"].ToString());
            else
                iCheckResult = -1;
            for (int i = 0; i <= 1; i++)
            {
                reString = "%IsKZSFZhuanXShenCha" + i.ToString() + "%";
                if (i == iCheckResult) strChkbox = "√";
                else strChkbox = "□";
                nT.ReplaceTable.Add(reString, strChkbox);
            }

            // The string is read from the template object only after all placeholder pairs above
            // are in its ReplaceTable. Nothing is written back to ds.
            return nT.FileString;
        }

        /// <summary>
        /// Fills the second structural survey template, with the same row-0 and table requirements
        /// as ReplaceCensorSurvey_Struct1. It adds AllArea, ZongKuaShu and DiaoCheDunWei and drops
        /// RenFangSJBiaoZhun, ZYZhuWangChiCun and ZhuYaoCengGao. Its checkbox groups also differ,
        /// so the two methods are not interchangeable for a given template.
        /// </summary>
        private string ReplaceCensorSurvey_Struct2(DataSet ds, string strTemplateName)
        {
            NewTemplatePrint nT = new NewTemplatePrint(strTemplateName);
            string reString = "";
            string strChkbox = "";
            int iCheckResult = 0;

            nT.ReplaceTable.Add("%BuildProjectName%",
                                ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildProjectName"].ToString());
            nT.ReplaceTable.Add("%PrjName%",
                                ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
            // AllArea comes from the project table and is emitted only by this method.
            nT.ReplaceTable.Add("%AllArea%",
                                ds.Tables["tbCensorPrjInfo"].Rows[0]["AllArea"].ToString());
            nT.ReplaceTable.Add("%FloorCount%",
                                ds.Tables["tbCensorPrjInfo"].Rows[0]["FloorCount"].ToString());
            nT.ReplaceTable.Add("%BottomFloorCount%",
                                ds.Tables["tbCensorPrjInfo"].Rows[0]["BottomFloorCount"].ToString());
            nT.ReplaceTable.Add("%BuildHeight%",
                                ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildHeight"].ToString());
            nT.ReplaceTable.Add("%SheJiShiYongNX%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["SheJiShiYongNX"].ToString());
            nT.ReplaceTable.Add("%JieGouAnQuanDJ%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouAnQuanDJ"].ToString());
            nT.ReplaceTable.Add("%ZongKuaShu%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZongKuaShu"].ToString());
            nT.ReplaceTable.Add("%ZuiDaKuaDu%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZuiDaKuaDu"].ToString());
            nT.ReplaceTable.Add("%DiaoCheDunWei%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["DiaoCheDunWei"].ToString());
            nT.ReplaceTable.Add("%ZYKaiJianChiCun%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZYKaiJianChiCun"].ToString());
            nT.ReplaceTable.Add("%JiChuChiLiCeng%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JiChuChiLiCeng"].ToString());
            nT.ReplaceTable.Add("%ZDuanChiLiCeng%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZDuanChiLiCeng"].ToString());
            nT.ReplaceTable.Add("%DiJiChuLiFangShi%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["DiJiChuLiFangShi"].ToString());
            nT.ReplaceTable.Add("%DiJiSheJiDengJi%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["DiJiSheJiDengJi"].ToString());
            nT.ReplaceTable.Add("%JZKZSheFangLB%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JZKZSheFangLB"].ToString());
            nT.ReplaceTable.Add("%SheFangLieDu%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["SheFangLieDu"].ToString());
            nT.ReplaceTable.Add("%ChangDiLeiBie%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ChangDiLeiBie"].ToString());
            nT.ReplaceTable.Add("%JieGouKangZhenDJ1%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouKangZhenDJ1"].ToString());
            nT.ReplaceTable.Add("%JieGouKangZhenDJ2%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouKangZhenDJ2"].ToString());
            nT.ReplaceTable.Add("%JieGouKangZhenDJ3%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouKangZhenDJ3"].ToString());
            nT.ReplaceTable.Add("%JieGouKangZhenDJ4%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouKangZhenDJ4"].ToString());
            nT.ReplaceTable.Add("%JieGouFenXiCX%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouFenXiCX"].ToString());
            nT.ReplaceTable.Add("%ZYJieGouCaiLiao%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZYJieGouCaiLiao"].ToString());
            nT.ReplaceTable.Add("%ElseContent%",
                                ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ElseContent"].ToString());
            nT.ReplaceTable.Add("%CENSORSHIPNAME%",
                                ds.Tables["tbCensorPrjInfo"].Rows[0]["CENSORSHIPNAME"].ToString());

            // An empty ZhuTiJieGouXS again maps to -1, so no box in the group is checked.
            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZhuTiJieGouXS"].ToString() != "")
                iCheckResult = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZhuTiJieGouXS"].ToString());
            else
                iCheckResult = -1;
            // The placeholders here are 1, 2, 3 and 5. Index 4 is skipped, so no %ZhuTiJieGouXS4%
            // key is added and a stored 4 leaves every box as □. A stored 5 checks
            // %ZhuTiJieGouXS5%, which the first method never produces.
            for (int i = 1; i <= 5; i++)
            {
                if (i == 4)
                {
                    continue;
                }

                reString = "%ZhuTiJieGouXS" + i.ToString() + "%";
                if (i == iCheckResult) strChkbox = "√";
                else strChkbox = "□";
                nT.ReplaceTable.Add(reString, strChkbox);
            }


            // Same 1 to 62 expansion as in the first method. The parsed value stays in
            // iCheckResult for the 900 check that follows.
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["StructureTypeNum"].ToString() != "")
                iCheckResult = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["StructureTypeNum"].ToString());
            else
                iCheckResult = -1;
            for (int i = 1; i <= 62; i++)
            {
                reString = "%StructureTypeNum" + i.ToString() + "%";
                if (i == iCheckResult) strChkbox = "√";
                else strChkbox = "□";
                nT.ReplaceTable.Add(reString, strChkbox);
            }

            // Code 900 gets a separate box outside the 1 to 62 range. This check must stay
            // directly after the structure type loop, because the next group overwrites
            // iCheckResult. If it were moved later, 900 would be compared against another field's
            // value.
            reString = "%StructureTypeNum900%";
            if (900 == iCheckResult) strChkbox = "√";
            else strChkbox = "□";
            nT.ReplaceTable.Add(reString, strChkbox);


            // WuMianBanLX has three boxes numbered 1 to 3. A stored 0 or 4 prints all three as □.
            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["WuMianBanLX"].ToString() != "")
                iCheckResult = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["WuMianBanLX"].ToString());
            else
                iCheckResult = -1;
            for (int i = 1; i <= 3; i++)
            {
                reString = "%WuMianBanLX" + i.ToString() + "%";
                if (i == iCheckResult) strChkbox = "√";
                else strChkbox = "□";
                nT.ReplaceTable.Add(reString, strChkbox);
            }

            // ZhuJianZhiCheng and WuGaiZhiCheng are two-box groups numbered from 0, like the IsKZ
            // groups at the end.
            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZhuJianZhiCheng"].ToString() != "")
                iCheckResult = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZhuJianZhiCheng"].ToString());
            else
                iCheckResult = -1;
            for (int i = 0; i <= 1; i++)
            {
                reString = "%ZhuJianZhiCheng" + i.ToString() + "%";
                if (i == iCheckResult) strChkbox = "√";
                else strChkbox = "□";
                nT.ReplaceTable.Add(reString, strChkbox);
            }

            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["WuGaiZhiCheng"].ToString() != "")
                iCheckResult = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["WuGaiZhiCheng"].ToString());
            else
                iCheckResult = -1;
            for (int i = 0; i <= 1; i++)
            {
                reString = "%WuGaiZhiCheng" + i.ToString() + "%";
                if (i == iCheckResult) strChkbox = "√";
                else strChkbox = "□";
                nT.ReplaceTable.Add(reString, strChkbox);
            }

            // The base type comparison works as in the first method: exact string equality on the
            // stored name.
            string strCompare = ds.Tables["tbCensorPrjInfo"].Rows[0]["BaseTypeName"].ToString();
            // Only four base types are listed here. So %BaseTypeName4% stands for the last entry
            // in this template, while in the first method the same key stands for the fourth of
            // six entries. A stored name that appears only in the first method's list checks
            // nothing here.
            string[] BaseTypeArray = {
                                         "独立基础",
                                         "条形基础",
                                         "桩基",
                                         "其他"
                                     };
            for (int i = 0; i < BaseTypeArray.Length; i++)
            {
                reString = "%BaseTypeName" + (i + 1).ToString() + "%";
                if (BaseTypeArray[i] == strCompare) strChkbox = "√";
                else strChkbox = "□";
                nT.ReplaceTable.Add(reString, strChkbox);
            }

            // The remaining groups repeat the first method's layout: ChangDiDiDuanHF with boxes 1
            // to 4, then two 0-based two-box groups.
            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ChangDiDiDuanHF"].ToString() != "")
                iCheckResult = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ChangDiDiDuanHF"].ToString());
            else
                iCheckResult = -1;
            for (int i = 1; i <= 4; i++)
            {
                reString = "%ChangDiDiDuanHF" + i.ToString() + "%";
                if (i == iCheckResult) strChkbox = "√";
                else strChkbox = "□";
                nT.ReplaceTable.Add(reString, strChkbox);
            }

            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["IsKZXNMuBiaoSheJi"].ToString() != "")
                iCheckResult = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["IsKZXNMuBiaoSheJi"].ToString());
            else
                iCheckResult = -1;
            for (int i = 0; i <= 1; i++)
            {
                reString = "%IsKZXNMuBiaoSheJi" + i.ToString() + "%";
                if (i == iCheckResult) strChkbox = "√";
                else strChkbox = "□";
                nT.ReplaceTable.Add(reString, strChkbox);
            }

            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["IsKZSFZhuanXShenCha"].ToString() != "")
                iCheckResult = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["IsKZSFZhuanXShenCha"].ToString());
            else
                iCheckResult = -1;
            for (int i = 0; i <= 1; i++)
            {
                reString = "%IsKZSFZhuanXShenCha" + i.ToString() + "%";
                if (i == iCheckResult) strChkbox = "√";
                else strChkbox = "□";
                nT.ReplaceTable.Add(reString, strChkbox);
            }

            // As in the first method, the result is read only after every placeholder pair has
            // been added.
            return nT.FileString;
        }
    }
}

/*
 * Fills three print templates for an out-of-county survey record (water supply and drainage, HVAC
 * ventilation, and HVAC boiler and heating stations) by mapping %Name% placeholders to values from
 * a DataSet. Each method builds a NewTemplatePrint from the template name and copies text fields
 * from the first row of tbCensorPrjInfo and of tbCensorSurvey_Water or tbCensorSurvey_Hvac. It
 * then turns coded option columns into rows of checkbox marks. A group column holds one integer
 * code: the matching numbered placeholder gets √ and every other number in the group's range gets
 * □. The methods use only locals and share no state, and each returns print.FileString only after
 * its last ReplaceTable entry is added.
 */
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace CenSorPrintDocument
{
    public partial class CensorProjectPrintDocument
    {
        #region 出县考察件
     
        /// <summary>
        /// 给水排水专业
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="strTemplateName"></param>
        /// <returns></returns>
        private string ReplaceCensorSurvey_Water2(DataSet ds, string strTemplateName)
        {
            // Only Rows[0] of each table is read, so the DataSet must hold at least one row in
            // both tbCensorPrjInfo and tbCensorSurvey_Water. With an empty table, the Rows[0]
            // indexer throws IndexOutOfRangeException before any template text is returned. Any
            // extra rows are ignored.
            NewTemplatePrint print = new NewTemplatePrint(strTemplateName);
            // These two locals are scratch values, rebuilt for every single checkbox entry. Only
            // iChecked has to be reset between groups.
            string strCheckBoxKey = "";
            string strCheckBoxValue = "";
            // iChecked is set again before every group, so no earlier group's value carries over
            // into the next one.
            int iChecked = 0;

            // ToString on a DBNull cell yields an empty string, so a null column fills its
            // placeholder with nothing instead of throwing.
            print.ReplaceTable.Add("%BuildProjectName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildProjectName"].ToString());
            print.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
            

            // Survey quantities are copied as plain text, with no number formatting or unit
            // conversion. Each placeholder is the column name wrapped in percent signs, so
            // renaming either side breaks the match.
            print.ReplaceTable.Add("%GSCJQJianSheGM%", ds.Tables["tbCensorSurvey_Water"].Rows[0]["GSCJQJianSheGM"].ToString());
            print.ReplaceTable.Add("%GSCYQJianSheGM%", ds.Tables["tbCensorSurvey_Water"].Rows[0]["GSCYQJianSheGM"].ToString());
            print.ReplaceTable.Add("%WSCJQJianSheGM%", ds.Tables["tbCensorSurvey_Water"].Rows[0]["WSCJQJianSheGM"].ToString());
            print.ReplaceTable.Add("%WSCYQJianSheGM%", ds.Tables["tbCensorSurvey_Water"].Rows[0]["WSCYQJianSheGM"].ToString());
            print.ReplaceTable.Add("%SPSGWJianSheGM%", ds.Tables["tbCensorSurvey_Water"].Rows[0]["SPSGWJianSheGM"].ToString());
            print.ReplaceTable.Add("%SPSGWGuanJing%", ds.Tables["tbCensorSurvey_Water"].Rows[0]["SPSGWGuanJing"].ToString());
            print.ReplaceTable.Add("%PSGWJianSheGM%", ds.Tables["tbCensorSurvey_Water"].Rows[0]["PSGWJianSheGM"].ToString());
            print.ReplaceTable.Add("%PSGWGuanJing%", ds.Tables["tbCensorSurvey_Water"].Rows[0]["PSGWGuanJing"].ToString());
            print.ReplaceTable.Add("%LJCLRChuLiLiang%", ds.Tables["tbCensorSurvey_Water"].Rows[0]["LJCLRChuLiLiang"].ToString());
            print.ReplaceTable.Add("%ElseContent%", ds.Tables["tbCensorSurvey_Water"].Rows[0]["ElseContent"].ToString());
          
            // The censorship name is read from tbCensorPrjInfo again, not from the survey table,
            // even though it sits after the survey fields.
            print.ReplaceTable.Add("%CENSORSHIPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CENSORSHIPNAME"].ToString());


            // An empty cell becomes -1, which lies below every loop range that follows, so the
            // group prints only □. A non-numeric string makes int.Parse throw FormatException, and
            // the whole method fails. Project kind codes run 11 to 15, not 1 to 5: a stored 12
            // sets %ProjectKindNum12% to √ and 11, 13, 14 and 15 to □, while a stored 2 ticks
            // nothing.
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["ProjectKindNum"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["ProjectKindNum"].ToString()); else iChecked = -1;
            // Each pass adds exactly one key, so this group contributes five entries whatever code
            // is stored.
            for (int i = 11; i <= 15; i++)
            {
                strCheckBoxKey = "%ProjectKindNum" + i.ToString() + "%";
                // Only an exact match with the stored code gets √, so at most one box per group is
                // ticked. A code outside the range leaves every box □.
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Water source has two options. A stored 2 gives %GSCShuiYuan1% = □ and %GSCShuiYuan2%
            // = √.
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["GSCShuiYuan"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["GSCShuiYuan"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 2; i++)
            {
                strCheckBoxKey = "%GSCShuiYuan" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Five intake options use codes 1 to 5. A stored 6 or 0 falls outside the loop and
            // marks nothing.
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["GSCJinShuiFS"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["GSCJinShuiFS"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 5; i++)
            {
                strCheckBoxKey = "%GSCJinShuiFS" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Seven treatment options use codes 1 to 7. This is the widest group in this method.
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["WSCChuLiFS"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["WSCChuLiFS"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 7; i++)
            {
                strCheckBoxKey = "%WSCChuLiFS" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Pipe network type has two options, read from its own column and reset here, so the
            // previous group's code cannot tick anything in it.
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["SPSGWLeiXing"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["SPSGWLeiXing"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 2; i++)
            {
                strCheckBoxKey = "%SPSGWLeiXing" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Auxiliary facilities use codes 1 and 2, in the same pattern as the group above.
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["SPSGWFuShuSS"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["SPSGWFuShuSS"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 2; i++)
            {
                strCheckBoxKey = "%SPSGWFuShuSS" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Laying method uses codes 1 to 3. The key prefix differs from PSGWFuSheFS below only
            // by the leading S, so the two groups never share a key.
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["SPSGWFuSheFS"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["SPSGWFuSheFS"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 3; i++)
            {
                strCheckBoxKey = "%SPSGWFuSheFS" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Like ProjectKindNum, this drainage type group is numbered from 11. Only stored
            // values 11, 12 or 13 tick a box.
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["PSGWLeiXing"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["PSGWLeiXing"].ToString()); else iChecked = -1;
            for (int i = 11; i <= 13; i++)
            {
                strCheckBoxKey = "%PSGWLeiXing" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Discharge method uses codes 1 to 4.
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["PSGWPaiShuiFS"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["PSGWPaiShuiFS"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 4; i++)
            {
                strCheckBoxKey = "%PSGWPaiShuiFS" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Second laying-method group, codes 1 to 3, read from its own column.
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["PSGWFuSheFS"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["PSGWFuSheFS"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 3; i++)
            {
                strCheckBoxKey = "%PSGWFuSheFS" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // The keys here are %LJCLLeiXing1% to %LJCLLeiXing3%. The closing percent sign keeps
            // them apart from the next group's %LJCLLeiXing21% and the following keys, so both
            // groups can be added without clashing.
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["LJCLLeiXing"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["LJCLLeiXing"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 3; i++)
            {
                strCheckBoxKey = "%LJCLLeiXing" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Second type group for the same facility, read from a separate column with codes 1 to
            // 6. Its keys come out as %LJCLLeiXing21% to %LJCLLeiXing26%.
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["LJCLLeiXing2"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["LJCLLeiXing2"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 6; i++)
            {
                strCheckBoxKey = "%LJCLLeiXing2" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Codes 1 to 6 are parsed, but the loop adds entries only for 1, 5 and 6. A stored 3
            // therefore ticks nothing, and all three added boxes read □.
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["XiaoFangXT"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["XiaoFangXT"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 6; i++)
            {
                //2015.8.17 33号第18条 跳过2.3.4的检查,默认为 小房消防栓配置标准
                if (i == 2 || i == 3 || i == 4)
                    continue;

                strCheckBoxKey = "%XiaoFangXT" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // The column name already ends in 2, so the keys are %XiaoFangJBZC21% to
            // %XiaoFangJBZC26%.
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["XiaoFangJBZC2"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["XiaoFangJBZC2"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 6; i++)
            {
                strCheckBoxKey = "%XiaoFangJBZC2" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Last group in this method, codes 1 to 3.
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["JZMieHuoQiPZ"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["JZMieHuoQiPZ"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 3; i++)
            {
                strCheckBoxKey = "%JZMieHuoQiPZ" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }
            // The result is whatever print.FileString yields once every placeholder above has been
            // registered. This method adds no other text.
            return print.FileString;
        }

        /// <summary>
        /// 暖通 风
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="strTemplateName"></param>
        /// <returns></returns>
        private string ReplaceCensorSurvey_Hvac1(DataSet ds, string strTemplateName)
        {
            // The ventilation template reads the first row of tbCensorPrjInfo and
            // tbCensorSurvey_Hvac. Either table being empty makes Rows[0] throw. A non-numeric
            // code in any group column makes int.Parse throw FormatException.
            NewTemplatePrint print = new NewTemplatePrint(strTemplateName);
            string strCheckBoxKey = "";
            string strCheckBoxValue = "";
            // This starting 0 is overwritten before the first group uses it.
            int iChecked = 0;

            print.ReplaceTable.Add("%BuildProjectName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildProjectName"].ToString());
            print.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
            // Floor counts are added here and in the boiler template, but not in the water
            // template.
            print.ReplaceTable.Add("%FloorCount%", ds.Tables["tbCensorPrjInfo"].Rows[0]["FloorCount"].ToString());
            print.ReplaceTable.Add("%BottomFloorCount%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BottomFloorCount"].ToString());

            // HVAC text fields are copied as plain strings. A DBNull cell becomes an empty
            // placeholder.
            print.ReplaceTable.Add("%GongChengCeShu%", ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["GongChengCeShu"].ToString());
            print.ReplaceTable.Add("%ReFuHeGongJian%", ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["ReFuHeGongJian"].ToString());
            print.ReplaceTable.Add("%ReFuHeZhuZhai%", ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["ReFuHeZhuZhai"].ToString());
            print.ReplaceTable.Add("%LengFuHeZhiBiao%", ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["LengFuHeZhiBiao"].ToString());
            print.ReplaceTable.Add("%ReFuHeZhiBiao%", ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["ReFuHeZhiBiao"].ToString());
            print.ReplaceTable.Add("%ElseContent%", ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["ElseContent"].ToString());
            print.ReplaceTable.Add("%CENSORSHIPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CENSORSHIPNAME"].ToString());

            // The first four groups each use codes 1 to 4. A stored 3 in SheJiNeiRong gives √ only
            // at %SheJiNeiRong3%.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["SheJiNeiRong"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["SheJiNeiRong"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 4; i++)
            {
                strCheckBoxKey = "%SheJiNeiRong" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Heat source has its own column and is reset here, so the earlier group's code does
            // not carry into it.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["NTReYuan"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["NTReYuan"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 4; i++)
            {
                strCheckBoxKey = "%NTReYuan" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Refrigerant uses codes 1 to 4.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["ReMei"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["ReMei"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 4; i++)
            {
                strCheckBoxKey = "%ReMei" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Heating system uses codes 1 to 4, matching the three groups before it.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["CaiNuanXiTong"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["CaiNuanXiTong"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 4; i++)
            {
                strCheckBoxKey = "%CaiNuanXiTong" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Heating form narrows to codes 1 to 3. A stored 4 here ticks nothing.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["CaiNuanXingShi"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["CaiNuanXingShi"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 3; i++)
            {
                strCheckBoxKey = "%CaiNuanXingShi" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Ventilation uses codes 1 to 3.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["TongFeng"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["TongFeng"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 3; i++)
            {
                strCheckBoxKey = "%TongFeng" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // This group is numbered from 11. Only a stored 11 or 12 ticks a box, and a stored 1
            // or 2 leaves both □.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["RenFangTongFeng"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["RenFangTongFeng"].ToString()); else iChecked = -1;
            for (int i = 11; i <= 12; i++)
            {
                strCheckBoxKey = "%RenFangTongFeng" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Garage ventilation also starts at 11 and runs to 13.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["QiCheKuTongFeng"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["QiCheKuTongFeng"].ToString()); else iChecked = -1;
            for (int i = 11; i <= 13; i++)
            {
                strCheckBoxKey = "%QiCheKuTongFeng" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Smoke control runs from 13 to 14. Codes 11 and 12 tick nothing, even though the two
            // groups above use them.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["FangPaiYan"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["FangPaiYan"].ToString()); else iChecked = -1;
            for (int i = 13; i <= 14; i++)
            {
                strCheckBoxKey = "%FangPaiYan" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // The column name ends in 1, so the keys come out as %KongTiaoSheJi11% to
            // %KongTiaoSheJi13%. They do not collide with the next group's %KongTiaoSheJi21% and
            // following keys.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["KongTiaoSheJi1"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["KongTiaoSheJi1"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 3; i++)
            {
                strCheckBoxKey = "%KongTiaoSheJi1" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Second air-conditioning group, codes 1 to 4, read from its own column.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["KongTiaoSheJi2"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["KongTiaoSheJi2"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 4; i++)
            {
                strCheckBoxKey = "%KongTiaoSheJi2" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Here the test is reversed: an empty cell becomes 0 instead of -1. There is a single
            // box rather than a numbered range, and it is ticked only when the code is exactly 1,
            // so a stored 2 still prints □.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["IsXinFengXiTong"].ToString() == "") iChecked = 0; else iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["IsXinFengXiTong"].ToString());
            strCheckBoxKey = "%IsXinFengXiTong%";
            if (iChecked == 1) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
            print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);

            // Renewable energy uses codes 1 to 3. This is the last group in the ventilation
            // template.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["XinNengYuan"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["XinNengYuan"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 3; i++)
            {
                strCheckBoxKey = "%XinNengYuan" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // The template text is returned after the single new-air box and the renewable energy
            // group have been added.
            return print.FileString;
        }

        /// <summary>
        /// 暖通 锅炉冷热站
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="strTemplateName"></param>
        /// <returns></returns>
        private string ReplaceCensorSurvey_Hvac2(DataSet ds, string strTemplateName)
        {
            // The boiler and heating-station template reads the same tbCensorSurvey_Hvac table as
            // the ventilation template, but different columns. It has the same empty-row and
            // non-numeric-code failure cases.
            NewTemplatePrint print = new NewTemplatePrint(strTemplateName);
            string strCheckBoxKey = "";
            string strCheckBoxValue = "";
            int iChecked = 0;

            print.ReplaceTable.Add("%BuildProjectName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildProjectName"].ToString());
            print.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
            print.ReplaceTable.Add("%FloorCount%", ds.Tables["tbCensorPrjInfo"].Rows[0]["FloorCount"].ToString());
            print.ReplaceTable.Add("%BottomFloorCount%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BottomFloorCount"].ToString());

            // Boiler scale, heat network pipe size and length, and station counts are copied as
            // plain text, without parsing.
            print.ReplaceTable.Add("%GLFGuiMo%", ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["GLFGuiMo"].ToString());
            print.ReplaceTable.Add("%ReLiWangGuanJin%", ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["ReLiWangGuanJin"].ToString());
            print.ReplaceTable.Add("%ReLiWangChangDu%", ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["ReLiWangChangDu"].ToString());
            print.ReplaceTable.Add("%RLZZongShuLiang%", ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["RLZZongShuLiang"].ToString());
            print.ReplaceTable.Add("%RLZXinJianShuLiang%", ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["RLZXinJianShuLiang"].ToString());
            print.ReplaceTable.Add("%RLZLiYongYYJZ%", ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["RLZLiYongYYJZ"].ToString());
            print.ReplaceTable.Add("%ElseContent%", ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["ElseContent"].ToString());
            // The censorship name comes from the project table, as in the other two templates.
            print.ReplaceTable.Add("%CENSORSHIPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CENSORSHIPNAME"].ToString());
            
            // Boiler nature has two options, codes 1 and 2. An empty cell gives -1, and neither
            // box is ticked.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["GLFXingZhi"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["GLFXingZhi"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 2; i++)
            {
                strCheckBoxKey = "%GLFXingZhi" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Fuel type uses codes 1 to 3.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["GLFRanLiao"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["GLFRanLiao"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 3; i++)
            {
                strCheckBoxKey = "%GLFRanLiao" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Heating medium uses codes 1 to 3. A stored 0 lies outside the range and leaves all
            // three □.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["GLFJieZhi"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["GLFJieZhi"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 3; i++)
            {
                strCheckBoxKey = "%GLFJieZhi" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }

            // Heat network laying method has two options, codes 1 and 2.
            if (ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["RLWFuSheFS"].ToString() != "") iChecked = int.Parse(ds.Tables["tbCensorSurvey_Hvac"].Rows[0]["RLWFuSheFS"].ToString()); else iChecked = -1;
            for (int i = 1; i <= 2; i++)
            {
                strCheckBoxKey = "%RLWFuSheFS" + i.ToString() + "%";
                if (i == iChecked) strCheckBoxValue = "√"; else strCheckBoxValue = "□";
                print.ReplaceTable.Add(strCheckBoxKey, strCheckBoxValue);
            }
           
            // Only four checkbox groups feed this template, so it returns once the laying-method
            // keys are added.
            return print.FileString;
        }

        #endregion
    }
}

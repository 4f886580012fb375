/*
 * Fills construction-review print templates with a project's data from a DataSet. Each of the
 * three methods opens a NewTemplatePrint for the given template name, adds placeholder-to-text
 * pairs to its ReplaceTable, and returns its FileString only after every pair has been added.
 * Plain fields are copied as strings from the first row of tbCensorPrjInfo and of either
 * tbCensorSurvey_Struct or tbCensorSurvey_Architect. Coded fields become a run of numbered
 * checkbox placeholders: the box whose number equals the stored code gets "√" and every other box
 * gets "□". The methods share no state; each builds and drops its own template object.
 */
using System.Windows.Forms;
using System.Data;

namespace CenSorPrintDocument
{
    public partial class CensorProjectPrintDocument
    {
        /// <summary>
        /// 审查意见
        /// </summary>
        private string ReplaceCensorSurvey_Struct3(DataSet ds, string strTemplateName)
        {
            // A new template object is made per call, so placeholders added here never mix with
            // those of another form.
            NewTemplatePrint MyNewTemplatePrint = new NewTemplatePrint(strTemplateName);

            // tName, Content and iIndex are scratch variables reused by every checkbox block
            // below; each block sets them again before use, so no value carries over from one
            // block to the next.
            string tName = "";
            string Content = "";
            int iIndex = 0;

            // Every lookup reads Rows[0] only: other rows are ignored, an empty table throws
            // IndexOutOfRangeException, and a missing table name gives null from Tables[...] and
            // so a NullReferenceException. A DBNull cell turns into "" through ToString, so the
            // placeholder is replaced by empty text.
            MyNewTemplatePrint.ReplaceTable.Add("%BuildProjectName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildProjectName"].ToString());                     //建设工程名称
            MyNewTemplatePrint.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());                                       //工程名称
            MyNewTemplatePrint.ReplaceTable.Add("%AllArea%", ds.Tables["tbCensorPrjInfo"].Rows[0]["AllArea"].ToString());                                       //建筑面积
            MyNewTemplatePrint.ReplaceTable.Add("%FloorCount%", ds.Tables["tbCensorPrjInfo"].Rows[0]["FloorCount"].ToString());                                 //地上层数
            MyNewTemplatePrint.ReplaceTable.Add("%BottomFloorCount%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BottomFloorCount"].ToString());                     //地下层数
            MyNewTemplatePrint.ReplaceTable.Add("%BuildHeight%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildHeight"].ToString());                               //建筑高度
            // From here on, the plain fields come from the structural survey table instead of the
            // project table, so both tables must have a first row.
            MyNewTemplatePrint.ReplaceTable.Add("%GZWPianMianChiCun%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["GZWPianMianChiCun"].ToString());             //柱梁板构件偏面尺寸
            MyNewTemplatePrint.ReplaceTable.Add("%SheJiShiYongNX%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["SheJiShiYongNX"].ToString());                   //设计使用年限
            MyNewTemplatePrint.ReplaceTable.Add("%JieGouAnQuanDJ%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouAnQuanDJ"].ToString());                   //结构安全等级
            MyNewTemplatePrint.ReplaceTable.Add("%ZongKuaShu%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZongKuaShu"].ToString());                           //总跨数
            MyNewTemplatePrint.ReplaceTable.Add("%ZuiDaKuaDu%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZuiDaKuaDu"].ToString());                           //最大跨度
            MyNewTemplatePrint.ReplaceTable.Add("%DiaoCheDunWei%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["DiaoCheDunWei"].ToString());                     //吊车吨位
            MyNewTemplatePrint.ReplaceTable.Add("%ZYKaiJianChiCun%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZYKaiJianChiCun"].ToString());                 //柱梁开间尺寸
            MyNewTemplatePrint.ReplaceTable.Add("%GuanDaoZongChang%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["GuanDaoZongChang"].ToString());               //管道总长
            MyNewTemplatePrint.ReplaceTable.Add("%GuanDaoDengJi%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["GuanDaoDengJi"].ToString());                     //管道等级
            MyNewTemplatePrint.ReplaceTable.Add("%GuanCJieKouXS%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["GuanCJieKouXS"].ToString());                     //管道接口形式
            MyNewTemplatePrint.ReplaceTable.Add("%LaJiBaXingShi%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["LaJiBaXingShi"].ToString());                     //垃圾坝型式
            MyNewTemplatePrint.ReplaceTable.Add("%JiChuChiLiCeng%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JiChuChiLiCeng"].ToString());                   //基础持力层
            MyNewTemplatePrint.ReplaceTable.Add("%ZDuanChiLiCeng%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZDuanChiLiCeng"].ToString());                   //桩端持力层
            MyNewTemplatePrint.ReplaceTable.Add("%DiJiChuLiFangShi%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["DiJiChuLiFangShi"].ToString());               //地基处理方式
            MyNewTemplatePrint.ReplaceTable.Add("%DiJiSheJiDengJi%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["DiJiSheJiDengJi"].ToString());                 //地基设计等级
            MyNewTemplatePrint.ReplaceTable.Add("%JZKZSheFangLB%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JZKZSheFangLB"].ToString());                     //建筑抗震设防类别
            MyNewTemplatePrint.ReplaceTable.Add("%SheFangLieDu%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["SheFangLieDu"].ToString());                       //设防烈度
            MyNewTemplatePrint.ReplaceTable.Add("%ChangDiLeiBie%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ChangDiLeiBie"].ToString());                     //场地类别
            MyNewTemplatePrint.ReplaceTable.Add("%JieGouKangZhenDJ1%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouKangZhenDJ1"].ToString());             //结构抗震等级‘结构构件’
            MyNewTemplatePrint.ReplaceTable.Add("%JieGouKangZhenDJ2%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouKangZhenDJ2"].ToString());             //结构抗震等级‘框架抗震等级’
            MyNewTemplatePrint.ReplaceTable.Add("%JieGouKangZhenDJ3%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouKangZhenDJ3"].ToString());             //结构抗震等级‘地下室’
            MyNewTemplatePrint.ReplaceTable.Add("%JieGouKangZhenDJ4%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouKangZhenDJ4"].ToString());             //结构抗震等级
            MyNewTemplatePrint.ReplaceTable.Add("%JieGouFenXiCX%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["JieGouFenXiCX"].ToString());                     //结构分析程序
            MyNewTemplatePrint.ReplaceTable.Add("%ZYJieGouCaiLiao%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ZYJieGouCaiLiao"].ToString());                 //主要结构材料
            MyNewTemplatePrint.ReplaceTable.Add("%ElseContent%", ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ElseContent"].ToString());                         //其他内容
            // The review body name comes from the project table again, even though it sits among
            // the structural fields.
            MyNewTemplatePrint.ReplaceTable.Add("%CENSORSHIPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CENSORSHIPNAME"].ToString());                         //审查机构名称

            // An empty (or DBNull) code becomes -1, which no loop index below ever reaches, so
            // every box is left "□". A non-numeric code makes int.Parse throw FormatException, and
            // one beyond the int range throws OverflowException.
            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ProjectKindNum"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ProjectKindNum"].ToString());
            else iIndex = -1;
            //项目类型
            for (int i = 31; i <= 35; i++)
            {
                // The project-kind boxes are numbered 31 to 35, so the template must use
                // placeholders such as %ProjectKindNum31%; a code of 33 gives "√" for
                // %ProjectKindNum33% and "□" for 31, 32, 34 and 35.
                tName = "%ProjectKindNum" + i.ToString() + "%";
                // A code outside 31..35, for example 3, matches no box and all five show "□"
                // without any error.
                if (i == iIndex) Content = "√";
                else Content = "□";
                MyNewTemplatePrint.ReplaceTable.Add(tName, Content);
            }
            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["BuildingType"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["BuildingType"].ToString());
            else iIndex = -1;
            //建筑物类型
            for (int i = 1; i <= 2; i++)
            {
                tName = "%BuildingType" + i.ToString() + "%";
                if (i == iIndex) Content = "√";
                else Content = "□";
                MyNewTemplatePrint.ReplaceTable.Add(tName, Content);
            }
            // Structure type is read from tbCensorPrjInfo, not from the structural survey, and is
            // spread over 62 boxes, %StructureTypeNum1% to %StructureTypeNum62%.
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["StructureTypeNum"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["StructureTypeNum"].ToString());
            else iIndex = -1;
            //结构类型
            for (int i = 1; i <= 62; i++)
            {
                tName = "%StructureTypeNum" + i.ToString() + "%";
                if (i == iIndex) Content = "√";
                else Content = "□";
                MyNewTemplatePrint.ReplaceTable.Add(tName, Content);
            }
            // Foundation type is stored as text rather than as a number, so it is matched by name
            // against the list below.
            string tBaseType = ds.Tables["tbCensorPrjInfo"].Rows[0]["BaseTypeName"].ToString();
            //基础类型
            string[] nameList ={ "独立基础", "条形基础", "桩基", "筏基", 
                                 "桩筏联合基础", "钢筋混凝土地板", "沉井", "其他" };
            // Box numbers are the list position plus one: "桩基" is at index 2 and so checks
            // %BaseTypeName3%.
            for (int i = 0; i < nameList.Length; i++)
            {
                tName = "%BaseTypeName" + (i + 1).ToString() + "%";
                // The comparison is an exact, case- and space-sensitive string match; a stored
                // name with extra spaces or any text not in the list leaves all eight boxes "□".
                if (nameList[i] == tBaseType) Content = "√";
                else Content = "□";
                MyNewTemplatePrint.ReplaceTable.Add(tName, Content);
            }
            // The pipe-foundation code has only two boxes, 1 and 2; any other number checks
            // neither.
            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["GuanJiXingShi"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["GuanJiXingShi"].ToString());
            else iIndex = -1;
            //管基形式
            for (int i = 1; i <= 2; i++)
            {
                tName = "%GuanJiXingShi" + i.ToString() + "%";
                if (i == iIndex) Content = "√";
                else Content = "□";
                MyNewTemplatePrint.ReplaceTable.Add(tName, Content);
            }
            // The site/section code has four boxes, 1 to 4.
            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ChangDiDiDuanHF"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["ChangDiDiDuanHF"].ToString());
            else iIndex = -1;
            //场地、地段
            for (int i = 1; i <= 4; i++)
            {
                tName = "%ChangDiDiDuanHF" + i.ToString() + "%";
                if (i == iIndex) Content = "√";
                else Content = "□";
                MyNewTemplatePrint.ReplaceTable.Add(tName, Content);
            }
            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["IsKZXNMuBiaoSheJi"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["IsKZXNMuBiaoSheJi"].ToString());
            else iIndex = -1;
            //是否按抗震性能目标进行设计
            for (int i = 0; i <= 1; i++)
            {
                // These two yes/no questions are numbered from 0, so a stored "0" checks
                // %IsKZXNMuBiaoSheJi0% and "1" checks %IsKZXNMuBiaoSheJi1%; an empty value checks
                // neither.
                tName = "%IsKZXNMuBiaoSheJi" + i.ToString() + "%";
                if (i == iIndex) Content = "√";
                else Content = "□";
                MyNewTemplatePrint.ReplaceTable.Add(tName, Content);
            }
            if (ds.Tables["tbCensorSurvey_Struct"].Rows[0]["IsKZSFZhuanXShenCha"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Struct"].Rows[0]["IsKZSFZhuanXShenCha"].ToString());
            else iIndex = -1;
            //是否已组织专项审查
            for (int i = 0; i <= 1; i++)
            {
                // Same 0/1 layout as the previous question: one of the two boxes is checked only
                // when the value is 0 or 1.
                tName = "%IsKZSFZhuanXShenCha" + i.ToString() + "%";
                if (i == iIndex) Content = "√";
                else Content = "□";
                MyNewTemplatePrint.ReplaceTable.Add(tName, Content);
            }

            // FileString is read only after the replacement table is complete, so any pair added
            // after this point would not reach the result.
            return MyNewTemplatePrint.FileString;
        }

        /// <summary>
        /// 审图表一
        /// </summary>
        private string ReplaceCensorSurvey_Architect1(DataSet ds, string strTemplateName)
        {
            // Fills form one of the architectural survey from tbCensorPrjInfo and
            // tbCensorSurvey_Architect, in the same way as the structural method.
            NewTemplatePrint MyNewTemplatePrint = new NewTemplatePrint(strTemplateName);

            string tName = "";
            string Content = "";
            int iIndex = 0;

            MyNewTemplatePrint.ReplaceTable.Add("%BuildProjectName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildProjectName"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
            // %OpSize% joins four project fields into one line. For example, AllArea "1.2",
            // FloorCount "18", BottomFloorCount "2" and StructureTypeName "框架" give
            // "1.2万平米、地上：18、地下：2、框架". Empty fields still leave their labels and separators in
            // place.
            MyNewTemplatePrint.ReplaceTable.Add("%OpSize%", ds.Tables["tbCensorPrjInfo"].Rows[0]["AllArea"].ToString() + "万平米、地上："
                + ds.Tables["tbCensorPrjInfo"].Rows[0]["FloorCount"].ToString() + "、地下："
                + ds.Tables["tbCensorPrjInfo"].Rows[0]["BottomFloorCount"].ToString() + "、"
                + ds.Tables["tbCensorPrjInfo"].Rows[0]["StructureTypeName"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%AllArea%", ds.Tables["tbCensorPrjInfo"].Rows[0]["AllArea"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%FloorCount%", ds.Tables["tbCensorPrjInfo"].Rows[0]["FloorCount"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%BottomFloorCount%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BottomFloorCount"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%BuildHeight%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildHeight"].ToString());
            // The remaining plain fields are the floor areas and floor counts for each use, plus
            // the fire, waterproofing and service-life values of the architectural survey row.
            MyNewTemplatePrint.ReplaceTable.Add("%DSAllArea%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["DSAllArea"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%DXAllArea%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["DXAllArea"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%GMTZ%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["GMTZ"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%CommeArea%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["CommeArea"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%HouseArea%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["HouseArea"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%CommeFloorCount%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["CommeFloorCount"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%HouseFloorCount%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["HouseFloorCount"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%BanGongArea%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["BanGongArea"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%BanGongFloorCount%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["BanGongFloorCount"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%ShangYeArea%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["ShangYeArea"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%ShangYeFloorCount%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["ShangYeFloorCount"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%ZhuZhaiArea%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["ZhuZhaiArea"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%ZhuZhaiFloorCount%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["ZhuZhaiFloorCount"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%CanYinArea%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["CanYinArea"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%CanYinFloorCount%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["CanYinFloorCount"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%UseYear%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["UseYear"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%PreFireType%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["PreFireType"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%RefractoryLevel%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["RefractoryLevel"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%WMWaterproofLevel%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["WMWaterproofLevel"].ToString());             
            MyNewTemplatePrint.ReplaceTable.Add("%DXWaterproofLevel%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["DXWaterproofLevel"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%RFGCArea%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["RFGCArea"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%ElseContent%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["ElseContent"].ToString());
            // This is the last plain field; everything after it is a checkbox group.
            MyNewTemplatePrint.ReplaceTable.Add("%CENSORSHIPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CENSORSHIPNAME"].ToString());                          //审查机构名称

            // Project property is read from tbCensorPrjInfo and has four boxes, 1 to 4.
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjPropertyNum"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjPropertyNum"].ToString());
            else iIndex = -1;
            //工程性质
            for (int i = 1; i <= 4; i++)
            {
                tName = "%PrjPropertyNum" + i.ToString() + "%";
                if (i == iIndex) Content = "√";
                else Content = "□";
                MyNewTemplatePrint.ReplaceTable.Add(tName, Content);
            }
            // In this form the building-type code uses boxes 101 to 118; a stored code of 102
            // checks %BuildTypeNum102%, while a code from 1 to 4 matches nothing here.
            if (ds.Tables["tbCensorSurvey_Architect"].Rows[0]["BuildTypeNum"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Architect"].Rows[0]["BuildTypeNum"].ToString());
            else iIndex = -1;
            //建筑类型
            for (int i = 101; i <= 118; i++)
            {
                tName = "%BuildTypeNum" + i.ToString() + "%";
                if (i == iIndex) Content = "√";
                else Content = "□";
                MyNewTemplatePrint.ReplaceTable.Add(tName, Content);
            }
            //底层等于1：A商住 (商业+住宅)
            if (ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsCommeBuiding"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsCommeBuiding"].ToString());
            else iIndex = -1;            
            // Each use-flag below is a single box, not a numbered group: it shows "√" only when
            // the stored value is exactly 1, and 0, 2, empty or DBNull all give "□". A non-numeric
            // value still throws in int.Parse before this test.
            tName = "%IsCommeBuiding%";
            if (iIndex == 1) Content = "√";
            else Content = "□";
            MyNewTemplatePrint.ReplaceTable.Add(tName, Content);
            
            //底层等于1：B综合楼 (商务+住宅)
            if (ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsSyntheticBuiding"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsSyntheticBuiding"].ToString());
            else iIndex = -1;
            // Same single-box rule as above, for the flag in IsSyntheticBuiding.
            tName = "%IsSyntheticBuiding%";
            if (iIndex == 1) Content = "√";
            else Content = "□";
            MyNewTemplatePrint.ReplaceTable.Add(tName, Content);

            //底层等于1：C办公楼
            if (ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsBanGongBuiding"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsBanGongBuiding"].ToString());
            else iIndex = -1;
            // Same single-box rule, for the flag in IsBanGongBuiding.
            tName = "%IsBanGongBuiding%";
            if (iIndex == 1) Content = "√";
            else Content = "□";
            MyNewTemplatePrint.ReplaceTable.Add(tName, Content);

            //底层等于1：D商场
            if (ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsShangYeBuiding"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsShangYeBuiding"].ToString());
            else iIndex = -1;
            // Same single-box rule, for the flag in IsShangYeBuiding.
            tName = "%IsShangYeBuiding%";
            if (iIndex == 1) Content = "√";
            else Content = "□";
            MyNewTemplatePrint.ReplaceTable.Add(tName, Content);

            //底层等于1：E住宅
            if (ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsZhuZhaiBuiding"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsZhuZhaiBuiding"].ToString());
            else iIndex = -1;
            // Same single-box rule, for the flag in IsZhuZhaiBuiding.
            tName = "%IsZhuZhaiBuiding%";
            if (iIndex == 1) Content = "√";
            else Content = "□";
            MyNewTemplatePrint.ReplaceTable.Add(tName, Content);

            //底层等于1：H餐饮娱乐
            if (ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsCanYinBuiding"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsCanYinBuiding"].ToString());
            else iIndex = -1;
            // Same single-box rule, for the flag in IsCanYinBuiding.
            tName = "%IsCanYinBuiding%";
            if (iIndex == 1) Content = "√";
            else Content = "□";
            MyNewTemplatePrint.ReplaceTable.Add(tName, Content);

            //底层等于1：G其他
            if (ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsQitaBuiding"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsQitaBuiding"].ToString());
            else iIndex = -1;
            // Same single-box rule, for the flag in IsQitaBuiding, the last of the seven flags.
            tName = "%IsQitaBuiding%";
            if (iIndex == 1) Content = "√";
            else Content = "□";
            MyNewTemplatePrint.ReplaceTable.Add(tName, Content);


            // As in the structural form, the text is taken only after all placeholders are
            // registered.
            return MyNewTemplatePrint.FileString;
        }

        /// <summary>
        /// 审图表二
        /// </summary>
        private string ReplaceCensorSurvey_Architect2(DataSet ds, string strTemplateName)
        {
            // Fills form two of the architectural survey. It reads the same two tables as form one
            // but uses a different set of fields.
            NewTemplatePrint MyNewTemplatePrint = new NewTemplatePrint(strTemplateName);

            string tName = "";
            string Content = "";
            int iIndex = 0;

            MyNewTemplatePrint.ReplaceTable.Add("%BuildProjectName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildProjectName"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
            // Built exactly as in form one, so a change to the %OpSize% layout has to be made in
            // both places to keep the forms consistent.
            MyNewTemplatePrint.ReplaceTable.Add("%OpSize%", ds.Tables["tbCensorPrjInfo"].Rows[0]["AllArea"].ToString() + "万平米、地上："
                + ds.Tables["tbCensorPrjInfo"].Rows[0]["FloorCount"].ToString() + "、地下："
                + ds.Tables["tbCensorPrjInfo"].Rows[0]["BottomFloorCount"].ToString() + "、"
                + ds.Tables["tbCensorPrjInfo"].Rows[0]["StructureTypeName"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%AllArea%", ds.Tables["tbCensorPrjInfo"].Rows[0]["AllArea"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%FloorCount%", ds.Tables["tbCensorPrjInfo"].Rows[0]["FloorCount"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%BottomFloorCount%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BottomFloorCount"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%BuildHeight%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildHeight"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%DSAllArea%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["DSAllArea"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%DXAllArea%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["DXAllArea"].ToString());
            // This form adds CommercialArea and SunStandard and leaves out the per-use areas and
            // floor counts of form one.
            MyNewTemplatePrint.ReplaceTable.Add("%CommercialArea%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["CommercialArea"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%SunStandard%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["SunStandard"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%UseYear%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["UseYear"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%PreFireType%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["PreFireType"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%RefractoryLevel%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["RefractoryLevel"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%WMWaterproofLevel%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["WMWaterproofLevel"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%DXWaterproofLevel%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["DXWaterproofLevel"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%RFGCArea%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["RFGCArea"].ToString());
            MyNewTemplatePrint.ReplaceTable.Add("%ElseContent%", ds.Tables["tbCensorSurvey_Architect"].Rows[0]["ElseContent"].ToString());

            MyNewTemplatePrint.ReplaceTable.Add("%CENSORSHIPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CENSORSHIPNAME"].ToString());                          //审查机构名称

            // Project property again has four boxes numbered 1 to 4, read from tbCensorPrjInfo.
            if (ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjPropertyNum"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjPropertyNum"].ToString());
            else iIndex = -1;
            //工程性质(新建,扩建,改建,迁建)
            for (int i = 1; i <= 4; i++)
            {
                tName = "%PrjPropertyNum" + i.ToString() + "%";
                if (i == iIndex) Content = "√";
                else Content = "□";
                MyNewTemplatePrint.ReplaceTable.Add(tName, Content);
            }
            // The housing-ownership code has four boxes, 1 to 4; any other value leaves all of
            // them "□".
            if (ds.Tables["tbCensorSurvey_Architect"].Rows[0]["HousePropertyNum"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Architect"].Rows[0]["HousePropertyNum"].ToString());
            else iIndex = -1;
            //建筑产权形式(商品住宅,经济适用,廉租住宅,共有产权)
            for (int i = 1; i <= 4; i++)
            {
                tName = "%HousePropertyNum" + i.ToString() + "%";
                if (i == iIndex) Content = "√";
                else Content = "□";
                MyNewTemplatePrint.ReplaceTable.Add(tName, Content);
            }
            if (ds.Tables["tbCensorSurvey_Architect"].Rows[0]["BuildTypeNum"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Architect"].Rows[0]["BuildTypeNum"].ToString());
            else iIndex = -1;
            //建筑类型
            for (int i = 1; i <= 4; i++)
            {
                // The same BuildTypeNum column is given only boxes 1 to 4 here, unlike the
                // 101..118 range of form one, so a code stored for form one checks no box in this
                // form.
                tName = "%BuildTypeNum" + i.ToString() + "%";
                if (i == iIndex) Content = "√";
                else Content = "□";
                MyNewTemplatePrint.ReplaceTable.Add(tName, Content);
            }

            //底层二层为商业等于1
            if (ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsFloor1Commercial"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsFloor1Commercial"].ToString());
            else iIndex = -1;            
            // A single box that shows "√" only for a stored value of exactly 1; other numbers and
            // empty values give "□".
            tName = "%IsFloor1Commercial%";
            if (iIndex == 1) Content = "√";
            else Content = "□";
            MyNewTemplatePrint.ReplaceTable.Add(tName, Content);

            //二层附房为商业等于1
            if (ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsFloor2Commercial"].ToString() != "")
                iIndex = int.Parse(ds.Tables["tbCensorSurvey_Architect"].Rows[0]["IsFloor2Commercial"].ToString());
            else iIndex = -1;
            // Same exactly-1 rule for the second-floor flag.
            tName = "%IsFloor2Commercial%";
            if (iIndex == 1) Content = "√";
            else Content = "□";
            MyNewTemplatePrint.ReplaceTable.Add(tName, Content);

            // Returns the template text only after all entries, including both floor flags, are in
            // the table.
            return MyNewTemplatePrint.FileString;
        }

    }
}

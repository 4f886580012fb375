/*
 * Fills a water-supply site-survey print template and returns the resulting text. Project name,
 * project title, reviewer name and a free-text remark are copied from tbCensorPrjInfo and
 * tbCensorSurvey_Water. Every other field is a coded choice rendered as a row of checkbox
 * placeholders. Each group reads one column from the first survey row, parses it as an integer,
 * and adds one "%Column" + code + "%" key per allowed code. The matching key is set to "√" and the
 * rest to "□". All pairs are added to the NewTemplatePrint's ReplaceTable before FileString is
 * read.
 */
using System.Data;

namespace CenSorPrintDocument
{
    public partial class CensorProjectPrintDocument
    {
        /// <summary>
        /// 供水现场勘察记录
        /// </summary>
        private string ReplaceCensorSurvey_Water1(DataSet ds, string strTemplateName)
        {
            // np is built from the template name and collects every placeholder pair added below;
            // the finished text is taken from it only at the end.
            NewTemplatePrint np = new NewTemplatePrint(strTemplateName);

            // These scratch variables are reused by every checkbox group; i is reassigned at the
            // start of each group, so a code from one group never ticks a box in the next.
            string strModID = "";
            string strsymbol = "";
            int i = 0;

            // Only four placeholders here take literal text. Both tables must exist and hold at
            // least one row, because Rows[0] throws on an empty table. A DBNull cell becomes an
            // empty string through ToString.
            np.ReplaceTable.Add("%BuildProjectName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildProjectName"].ToString());
            np.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
            np.ReplaceTable.Add("%ElseContent%", ds.Tables["tbCensorSurvey_Water"].Rows[0]["ElseContent"].ToString());

            np.ReplaceTable.Add("%CENSORSHIPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CENSORSHIPNAME"].ToString());

            // An empty cell maps to -1, which matches no option, so the whole group prints as □.
            // Text that is not an integer makes int.Parse throw and stops the document.
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["ProjectKindNum"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["ProjectKindNum"].ToString());
            else
                i = -1;
            // This form's project kinds use the codes 1 to 5. For example, a stored "4" yields
            // %ProjectKindNum4% → √ and the other four keys → □.
            for (int j = 1; j <= 5; j++)
            {
                strModID = "%ProjectKindNum" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["GeiShuiNR"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["GeiShuiNR"].ToString());
            else
                i = -1;
            // Four options. A code outside 1–4, such as 0, leaves all four boxes unticked, with no
            // error.
            for (int j = 1; j <= 4; j++)
            {
                strModID = "%GeiShuiNR" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["GongShuiFS"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["GongShuiFS"].ToString());
            else
                i = -1;
            for (int j = 1; j <= 4; j++)
            {
                strModID = "%GongShuiFS" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["FenQuFS"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["FenQuFS"].ToString());
            else
                i = -1;
            for (int j = 1; j <= 4; j++)
            {
                strModID = "%FenQuFS" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["GongShuiXS"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["GongShuiXS"].ToString());
            else
                i = -1;
            // The groups from here to PaiShuiXiTong each have two options with the codes 1 and 2.
            for (int j = 1; j <= 2; j++)
            {
                strModID = "%GongShuiXS" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["GuanDaoZYS"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["GuanDaoZYS"].ToString());
            else
                i = -1;
            for (int j = 1; j <= 2; j++)
            {
                strModID = "%GuanDaoZYS" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["ReYuan"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["ReYuan"].ToString());
            else
                i = -1;
            for (int j = 1; j <= 2; j++)
            {
                strModID = "%ReYuan" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["ReShuiXHFS"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["ReShuiXHFS"].ToString());
            else
                i = -1;
            for (int j = 1; j <= 2; j++)
            {
                strModID = "%ReShuiXHFS" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["PaiShuiXiTong"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["PaiShuiXiTong"].ToString());
            else
                i = -1;
            for (int j = 1; j <= 2; j++)
            {
                strModID = "%PaiShuiXiTong" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["PaiShuiChuLi"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["PaiShuiChuLi"].ToString());
            else
                i = -1;

            // Four treatment options. Only one box can be ticked, because the column holds a
            // single code.
            for (int j = 1; j <= 4; j++)
            {
                strModID = "%PaiShuiChuLi" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["GuanDaoSZ"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["GuanDaoSZ"].ToString());
            else
                i = -1;

            // Three options with the codes 1 to 3.
            for (int j = 1; j <= 3; j++)
            {
                strModID = "%GuanDaoSZ" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["XiaoFangXT"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["XiaoFangXT"].ToString());
            else
                i = -1;

            // Six options with the codes 1 to 6, the widest group on this form.
            for (int j = 1; j <= 6; j++)
            {
                strModID = "%XiaoFangXT" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["XiaoFangJBZC1"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["XiaoFangJBZC1"].ToString());
            else
                i = -1;

            // The code is appended directly after the column name, so this group's keys are
            // %XiaoFangJBZC11% and %XiaoFangJBZC12%. These stay distinct from the next two groups'
            // keys.
            for (int j = 1; j <= 2; j++)
            {
                strModID = "%XiaoFangJBZC1" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["XiaoFangJBZC2"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["XiaoFangJBZC2"].ToString());
            else
                i = -1;
            // Keys run from %XiaoFangJBZC21% to %XiaoFangJBZC24% for the codes 1 to 4.
            for (int j = 1; j <= 4; j++)
            {
                strModID = "%XiaoFangJBZC2" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["XiaoFangJBZC3"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["XiaoFangJBZC3"].ToString());
            else
                i = -1;
            // This group's codes are 5 to 8, so a stored "6" ticks %XiaoFangJBZC36%. A stored
            // value from 1 to 4 matches no j here and leaves all four boxes empty.
            for (int j = 5; j <= 8; j++)
            {
                strModID = "%XiaoFangJBZC3" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["XiaoHuoShuanXT"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["XiaoHuoShuanXT"].ToString());
            else
                i = -1;
            // Two options, 1 and 2.
            for (int j = 1; j <= 2; j++)
            {
                strModID = "%XiaoHuoShuanXT" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }
            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["ZDPSMHXT1"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["ZDPSMHXT1"].ToString());
            else
                i = -1;
            // Keys are built the same way, giving %ZDPSMHXT11% to %ZDPSMHXT13% for the codes 1 to
            // 3.
            for (int j = 1; j <= 3; j++)
            {
                strModID = "%ZDPSMHXT1" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["ZDPSMHXT2"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["ZDPSMHXT2"].ToString());
            else
                i = -1;
            // The second group of the same kind, with keys %ZDPSMHXT21% to %ZDPSMHXT23%, read from
            // its own column.
            for (int j = 1; j <= 3; j++)
            {
                strModID = "%ZDPSMHXT2" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["SPWMieHuoXT"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["SPWMieHuoXT"].ToString());
            else
                i = -1;
            // Two options, 1 and 2.
            for (int j = 1; j <= 2; j++)
            {
                strModID = "%SPWMieHuoXT" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["QitiMieHuoXT"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["QitiMieHuoXT"].ToString());
            else
                i = -1;
            // Four options with the codes 1 to 4.
            for (int j = 1; j <= 4; j++)
            {
                strModID = "%QitiMieHuoXT" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["JZMieHuoQiPZ"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["JZMieHuoQiPZ"].ToString());
            else
                i = -1;

            // Three options with the codes 1 to 3.
            for (int j = 1; j <= 3; j++)
            {
                strModID = "%JZMieHuoQiPZ" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Water"].Rows[0]["RenFang"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Water"].Rows[0]["RenFang"].ToString());
            else
                i = -1;

            // The last checkbox group, with three options; its keys must be in ReplaceTable before
            // the text is taken.
            for (int j = 1; j <= 3; j++)
            {
                strModID = "%RenFang" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            // The text is read only after every placeholder from every group has been added to
            // ReplaceTable.
            return np.FileString;
        }
    }
}

/*
 * Fills a bridge and culvert site-survey print template from a DataSet and returns the resulting
 * text. Plain fields are copied as text from the first row of tbCensorPrjInfo and the first row of
 * tbCensorSurvey_Bridge. Each coded option field becomes a row of checkbox placeholders in which
 * only the stored code gets "√" and every other option gets "□". Every pair goes into the
 * NewTemplatePrint's ReplaceTable before FileString is read.
 */
using System.Data;

namespace CenSorPrintDocument
{
    public partial class CensorProjectPrintDocument
    {
        /// <summary>
        /// 桥涵现场勘察记录
        /// </summary>
        private string ReplaceCensorSurvey_Bridge(DataSet ds, string strTemplateName)
        {
            // np is built from the template name and gathers placeholder-to-text pairs in
            // ReplaceTable; nothing is read back from it until FileString at the end.
            NewTemplatePrint np = new NewTemplatePrint(strTemplateName);

            // These three locals are scratch space shared by every checkbox block below; each
            // block sets i afresh before its loop, so no code carries over from one group to the
            // next.
            string strModID = "";
            string strsymbol = "";
            int i = 0;

            // Each value comes from Rows[0], so both tables must exist in ds and hold at least one
            // row, or the indexer throws and no document is produced. A DBNull cell turns into an
            // empty string through ToString, which blanks its placeholder.
            np.ReplaceTable.Add("%BuildProjectName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildProjectName"].ToString());
            np.ReplaceTable.Add("%PrjName%", ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
            // The survey fields from here to ElseContent are copied verbatim as text, with no
            // formatting or unit handling.
            np.ReplaceTable.Add("%QiQiDian%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["QiQiDian"].ToString());
            np.ReplaceTable.Add("%DaoLuXingZhi%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["DaoLuXingZhi"].ToString());
            np.ReplaceTable.Add("%DaoLuDengJi%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["DaoLuDengJi"].ToString());
            np.ReplaceTable.Add("%DaoLuChangDu%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["DaoLuChangDu"].ToString());
            np.ReplaceTable.Add("%HongXianKuanDu%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["HongXianKuanDu"].ToString());
            np.ReplaceTable.Add("%XingCheSuDu%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["XingCheSuDu"].ToString());
            np.ReplaceTable.Add("%DuanMianHuaFen%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["DuanMianHuaFen"].ToString());
            np.ReplaceTable.Add("%QiaoLKuaYueLX%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["QiaoLKuaYueLX"].ToString());
            np.ReplaceTable.Add("%QiaoLDaoLuDengJi%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["QiaoLDaoLuDengJi"].ToString());
            np.ReplaceTable.Add("%QiaoLKuaJing%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["QiaoLKuaJing"].ToString());
            np.ReplaceTable.Add("%QiaoLChangDu%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["QiaoLChangDu"].ToString());
            np.ReplaceTable.Add("%QiaoLKuanDu%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["QiaoLKuanDu"].ToString());
            np.ReplaceTable.Add("%QiaoLHeZaiDengJi%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["QiaoLHeZaiDengJi"].ToString());
            np.ReplaceTable.Add("%QiaoLZhiZuoLX%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["QiaoLZhiZuoLX"].ToString());
            np.ReplaceTable.Add("%QiaoLJieGou%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["QiaoLJieGou"].ToString());
            np.ReplaceTable.Add("%QiaoLDuanMHuaFen%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["QiaoLDuanMHuaFen"].ToString());
            np.ReplaceTable.Add("%QiaoLFangHBiaoZhun%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["QiaoLFangHBiaoZhun"].ToString());
            np.ReplaceTable.Add("%QiaoLTongHYaoQiu%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["QiaoLTongHYaoQiu"].ToString());
            np.ReplaceTable.Add("%DiJiChuLiFangShi%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["DiJiChuLiFangShi"].ToString());
            np.ReplaceTable.Add("%QiaoLJiChuXingShi%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["QiaoLJiChuXingShi"].ToString());
            np.ReplaceTable.Add("%KangZhenSheFangLB%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["KangZhenSheFangLB"].ToString());
            np.ReplaceTable.Add("%SheFangLieDu%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["SheFangLieDu"].ToString());
            np.ReplaceTable.Add("%ChangDiLeiBie%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["ChangDiLeiBie"].ToString());
            np.ReplaceTable.Add("%JieGouKangZhenDJ%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["JieGouKangZhenDJ"].ToString());
            np.ReplaceTable.Add("%JieGouFenXiCX%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["JieGouFenXiCX"].ToString());
            np.ReplaceTable.Add("%ZYJieGouCaiLiao%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["ZYJieGouCaiLiao"].ToString());
            np.ReplaceTable.Add("%ElseContent%", ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["ElseContent"].ToString());

            np.ReplaceTable.Add("%CENSORSHIPNAME%", ds.Tables["tbCensorPrjInfo"].Rows[0]["CENSORSHIPNAME"].ToString());

            // An empty value maps to -1, which matches no option, so every box in the group prints
            // unticked. A non-empty value that is not an integer makes int.Parse throw and aborts
            // the whole document.
            if (ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["ProjectKindNum"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["ProjectKindNum"].ToString());
            else
                i = -1;
            // This group's codes are 21 and 22 rather than starting at 1. For example, a stored
            // "22" gives %ProjectKindNum21% → □ and %ProjectKindNum22% → √, while any other code
            // leaves both boxes empty.
            for (int j = 21; j <= 22; j++)
            {
                strModID = "%ProjectKindNum" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            // Yes/no flags use the codes 0 and 1, so the stored value is compared against j = 0
            // and j = 1.
            if (ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["IsQiaoHanSheZhi"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["IsQiaoHanSheZhi"].ToString());
            else
                i = -1;
            for (int j = 0; j <= 1; j++)
            {
                strModID = "%IsQiaoHanSheZhi" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["LuMianXingShi"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["LuMianXingShi"].ToString());
            else
                i = -1;
            // Two options with the codes 1 and 2. A stored 0 falls outside the range and ticks
            // neither box.
            for (int j = 1; j <= 2; j++)
            {
                strModID = "%LuMianXingShi" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["ChangDiDiDuanHF"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["ChangDiDiDuanHF"].ToString());
            else
                i = -1;
            // Four options. For example, a stored "3" ticks only %ChangDiDiDuanHF3% and leaves
            // codes 1, 2 and 4 as □.
            for (int j = 1; j <= 4; j++)
            {
                strModID = "%ChangDiDiDuanHF" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["IsKZXNMuBiaoSheJi"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["IsKZXNMuBiaoSheJi"].ToString());
            else
                i = -1;
            // Another 0/1 flag, handled in the same way as IsQiaoHanSheZhi.
            for (int j = 0; j <= 1; j++)
            {
                strModID = "%IsKZXNMuBiaoSheJi" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
            }

            if (ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["IsKZSFZhuanXShenCha"].ToString() != "")
                i = int.Parse(ds.Tables["tbCensorSurvey_Bridge"].Rows[0]["IsKZSFZhuanXShenCha"].ToString());
            else
                i = -1;

            // Last 0/1 flag. Its two placeholders are added like the others before the text is
            // taken.
            for (int j = 0; j <= 1; j++)
            {
                strModID = "%IsKZSFZhuanXShenCha" + j.ToString() + "%";
                if (j == i) strsymbol = "√";
                else strsymbol = "□";
                np.ReplaceTable.Add(strModID, strsymbol);
}

// The text is read only after every placeholder pair, checkboxes included, has been added to
// ReplaceTable.
return np.FileString;
        }
    }
}

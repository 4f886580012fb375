/*
 * Saves and deletes rows of the local TBPRJDOCDIC table, empties a fixed set of local tables,
 * validates text typed into WinForms controls, and exchanges corporation and project data with a
 * remote ASMX web service. Each database method calls InitConnection first, uses the shared conn
 * field, and closes conn in its finally block, so the connection is closed again after every call.
 * The static validators show a message box on failure, move focus back to the control and return
 * false; the format checks accept blank input. The upload and download methods call GetServerUrl
 * when m_serverIP is empty and build a client through GetManageService. They send and receive
 * DataSets as compressed byte arrays through CompressionDataSet and DecompressDataSet.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Net;

namespace ELLALIX.OperationLogic
{
    /// <summary>
    /// MainLogic 的摘要说明。
    /// </summary>
    public partial class MainLogic
    {
        /// <summary>
        /// 保存申报材料数据
        /// </summary>
        /// <param name="dr">要保存的数据内容</param>
        /// <param name="strErrMsg">调用过程中如果有错误，返回错误信息</param>
        /// <returns>是否操作成功</returns>
        public bool SavePrjDocInfo(DataRow dr, out string strErrMsg)
        {
            strErrMsg = "";
            bool bRetVal = InitConnection(out strErrMsg);
            if (!bRetVal) return false;

            strErrMsg = "";
            OleDbTransaction trans = null;
            OleDbCommand DBcmd = null;
            object objData = null;

            // Uniqueness lookup: the same DocName may not appear twice under one PrjDocTypeNum and
            // PRJDOCSUBTYPENAME. Its three ? placeholders are bound by position, in the order the
            // values are added below.
            string strSelect = "select DocNum from TBPRJDOCDIC where PrjDocTypeNum=? and PRJDOCSUBTYPENAME=? and DocName=? ";
            string strSQL = "";
            string strFields = "";
            string strValues = "";
            // A DBNull DocNum means a new record, so an INSERT is built. Any other value,
            // including an empty string, leads to an UPDATE keyed on DocNum.
            if (dr["DocNum"] == DBNull.Value)
            {
                strSQL = "insert into TBPRJDOCDIC({0}) values({1})";
                foreach (DataColumn dc in dr.Table.Columns)
                {
                    // CENSORTYPENAME, PRJDOCTYPENAME and CENSORTYPENUM are columns of the row's
                    // table that are not written to TBPRJDOCDIC. The same three are skipped again
                    // when the values are bound, so the field list and the value list stay
                    // aligned.
                    if (dc.ColumnName.ToUpper() == "CENSORTYPENAME" || dc.ColumnName.ToUpper() == "PRJDOCTYPENAME" || dc.ColumnName.ToUpper() == "CENSORTYPENUM") continue;
                    strFields += "," + dc.ColumnName.ToUpper();
                    strValues += ",@" + dc.ColumnName.ToUpper();
                }
                // Example: columns DocNum, DocName, PrjDocTypeNum and CensorTypeName give
                // ",DOCNUM,DOCNAME,PRJDOCTYPENUM", and dropping the first character yields "insert
                // into TBPRJDOCDIC(DOCNUM,DOCNAME,PRJDOCTYPENUM)
                // values(@DOCNUM,@DOCNAME,@PRJDOCTYPENUM)". At least one column must survive the
                // filter, because Substring(1) on an empty string throws, and this runs outside
                // the try.
                strFields = strFields.Substring(1);
                strValues = strValues.Substring(1);

                strSQL = string.Format(strSQL, strFields, strValues);

            }
            else
            {
                strSQL = "UPDATE TBPRJDOCDIC SET {0} WHERE DocNum=@DocNum";
                foreach (DataColumn dc in dr.Table.Columns)
                {
                    if (dc.ColumnName.ToUpper() == "DOCNUM" || dc.ColumnName.ToUpper() == "CENSORTYPENAME" || dc.ColumnName.ToUpper() == "PRJDOCTYPENAME" || dc.ColumnName.ToUpper() == "CENSORTYPENUM") continue;
                    // DOCNUM is left out of the SET list, so the key itself is never rewritten; it
                    // appears only in the WHERE clause.
                    strFields += string.Format(",{0}=@{0}", dc.ColumnName.ToUpper());
                }
                strFields = strFields.Substring(1);
                strSQL = string.Format(strSQL, strFields);
            }
            try
            {
                DBcmd = new OleDbCommand(strSelect, conn);
                DBcmd.Parameters.AddWithValue("@PrjDocTypeNum", dr["PrjDocTypeNum"]);
                DBcmd.Parameters.AddWithValue("@PRJDOCSUBTYPENAME", dr["PRJDOCSUBTYPENAME"].ToString());
                DBcmd.Parameters.AddWithValue("@DocName", dr["DocName"]);
                objData = DBcmd.ExecuteScalar();
                DBcmd.Parameters.Clear();
                // A match whose DocNum differs from this row's is another record with the same
                // name. For an insert the row's DocNum is DBNull, whose ToString is empty, so any
                // match counts as a duplicate. A match equal to the row's own DocNum is the record
                // being updated and is allowed.
                if (objData != null && objData != DBNull.Value && objData.ToString() != dr["DocNum"].ToString())
                {
                    strErrMsg = string.Format("报审材料：{0} 已经存在！", dr["DocName"]);
                    return false;
                }

                // The transaction starts only after the duplicate check, so the early return above
                // leaves nothing to roll back. Key generation and the write then share this
                // transaction.
                trans = conn.BeginTransaction();
                DBcmd.Transaction = trans;

                // On the insert path DocNum is DBNull, whose string form is empty, so a key is
                // always fetched here. The stored procedure's scalar result is written back into
                // dr, so the caller sees the new DocNum.
                if (dr["DocNum"].ToString() == "")
                {
                    DBcmd.CommandText = "EXEC GetPrimaryMaxValue 'TBPRJDOCDIC','DocNum'";
                    objData = DBcmd.ExecuteScalar();
                    dr["DocNum"] = objData;
                }

                DBcmd.CommandText = strSQL;
                // Values are added in the same column order, with the same skips, that were used
                // to build strSQL, because OleDb binds command parameters by position.
                foreach (DataColumn dc in dr.Table.Columns)
                {
                    if (dc.ColumnName.ToUpper() == "CENSORTYPENAME" || dc.ColumnName.ToUpper() == "PRJDOCTYPENAME" || dc.ColumnName.ToUpper() == "CENSORTYPENUM") continue;
                    // The update's SET list has no DOCNUM; its value is bound last, for the WHERE.
                    if (dc.ColumnName.ToUpper() == "DOCNUM" && strSQL.StartsWith("UPDATE")) continue;

                    DBcmd.Parameters.AddWithValue("@" + dc.ColumnName.ToUpper(), dr[dc.ColumnName]);
                }
                if (strSQL.StartsWith("UPDATE")) DBcmd.Parameters.AddWithValue("@DocNum", dr["DocNum"]);
                DBcmd.ExecuteNonQuery();
                // Commit happens only after the single write succeeds; any exception before it
                // goes to the catch, which rolls back.
                trans.Commit();
                return true;
            }
            catch (Exception Err)
            {
                if (trans != null) trans.Rollback();
                strErrMsg = Err.Message;
                return false;
            }
            finally
            {
                // This runs on every exit, including the duplicate-name return, so the connection
                // prepared by InitConnection is closed here each time.
                conn.Close();

                if (trans != null) trans.Dispose();
                if (DBcmd != null) DBcmd.Dispose();
                DBcmd = null;
                trans = null;
            }
        }//SavePrjDocInfo

        /// <summary>
        /// 删除申报材料数据
        /// </summary>
        /// <param name="strID">要删除的记录编号</param>
        /// <param name="strErrMsg">调用过程中如果有错误，返回错误信息</param>
        /// <returns>是否操作成功</returns>
        public bool DeletePrjDoc(string strID, out string strErrMsg)
        {
            strErrMsg = "";
            bool bRetVal = InitConnection(out strErrMsg);
            if (!bRetVal) return false;

            OleDbCommand DBcmd = null;
            // This is a single statement with no transaction. An ID that matches no row deletes
            // nothing, and the method still returns true.
            string strSQL = "delete from TBPRJDOCDIC where docnum=?";
            try
            {
                DBcmd = new OleDbCommand(strSQL, conn);
                DBcmd.Parameters.AddWithValue("@docnum", strID);
                DBcmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception Err)
            {
                strErrMsg = Err.Message;
                return false;
            }
            finally
            {
                conn.Close();

                if (DBcmd != null) DBcmd.Dispose();
                DBcmd = null;
            }
        }//end DeletePrjDoc

        /// <summary>
        /// 清空本机数据库
        /// </summary>
        /// <param name="strErrMsg">调用过程中如果有错误，返回错误信息</param>
        /// <returns>是否操作成功</returns>
        public bool ClearCurrentDB(out string strErrMsg)
        {
            strErrMsg = "";

            bool bRetVal = InitConnection(out strErrMsg);
            if (!bRetVal) return false;

            OleDbTransaction trans = null;
            OleDbCommand DBcmd = null;

            // Fifteen unconditional DELETE statements, one per local table, run in list order.
            List<string> list = new List<string>();
            list.Add("delete from tbBuildCorpBasicInfo");
            list.Add("delete from TBCENSORDEPARTINFO");
            list.Add("delete from tbCensorPrjDocInfoDetail");
            list.Add("delete from tbCensorPrjInfo");
            list.Add("delete from tbCensorSubPrjInfo");
            list.Add("delete from tbCorpBasicInfo");
            list.Add("delete from TBMESSAGE");
            list.Add("delete from tbPrjDesignEconUserInfo");
            list.Add("delete from tbPrjDocDic");
            list.Add("delete from tbPrjDocSubTypeDic");
            list.Add("delete from tbPrjDocTypeDic");
            list.Add("delete from tbRegionPubDoc");
            list.Add("delete from tbNoRegSigPic");
            list.Add("delete from tbFirstCensor");
            list.Add("delete from tbDesignCorpHead");

            try
            {
                // All the deletes share one transaction, and Commit is reached only after every
                // statement has run. A failing statement stops the loop, and the statements after
                // it are not executed.
                trans = conn.BeginTransaction();
                DBcmd = new OleDbCommand();
                DBcmd.Connection = conn;
                DBcmd.Transaction = trans;
                foreach (string strSQL in list)
                {
                    DBcmd.CommandText = strSQL;
                    DBcmd.ExecuteNonQuery();
                }
                trans.Commit();
                return true;
            }
            catch (Exception Err)
            {
                if (trans != null) trans.Dispose();
                strErrMsg = Err.Message;
                return false;
            }
            finally
            {
                conn.Close();

                if (trans != null) trans.Dispose();
                if (DBcmd != null) DBcmd.Dispose();
                DBcmd = null;
                trans = null;
            }
        }//end ClearCurrentDB

        /// <summary>
        /// 录入数据长度判断
        /// </summary>
        /// <param name="textbox">要判断的控件</param>
        /// <param name="strTitle">提示标题</param>
        /// <returns>是否合法</returns>
        public static bool TestTextBoxControlInputLength(TextBox textbox, string strTitle)
        {
            // 32767 is the WinForms TextBox default MaxLength, so a box whose limit was never set
            // is not checked.
            if (textbox.MaxLength == 32767) return true;

            // The limit is compared with the byte count of the trimmed text in Encoding.Default,
            // not with the character count. Where that encoding stores a Chinese character in two
            // bytes, MaxLength 10 allows five such characters (10 bytes) but not six (12 bytes).
            if (Encoding.Default.GetBytes(textbox.Text.Trim()).Length > textbox.MaxLength)
            {
                MessageBox.Show(textbox.FindForm(), strTitle + "输入过长！只能输入： " + textbox.MaxLength + " 个字符，其中一个汉字相当于2个字符。", textbox.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Select puts focus back on the failing control so the user can correct it at
                // once.
                textbox.Select();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 录入数据长度判断
        /// </summary>
        /// <param name="richtextbox">要判断的控件</param>
        /// <param name="strTitle">提示标题</param>
        /// <returns>是否合法</returns>
        public static bool TestRichTextBoxControlInputLength(RichTextBox richtextbox, string strTitle)
        {
            // Int32.MaxValue is the RichTextBox default MaxLength, so an unset limit skips the
            // check. Otherwise the byte-count rule is the same as for TextBox.
            if (richtextbox.MaxLength == Int32.MaxValue) return true;

            if (Encoding.Default.GetBytes(richtextbox.Text.Trim()).Length > richtextbox.MaxLength)
            {
                MessageBox.Show(richtextbox.FindForm(), strTitle + "输入过长！只能输入： " + richtextbox.MaxLength + " 个字符，其中一个汉字相当于2个字符。", richtextbox.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                richtextbox.Select();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 录入数据长度判断
        /// </summary>
        /// <param name="combobox">要判断的控件</param>
        /// <param name="strTitle">提示标题</param>
        /// <returns>是否合法</returns>
        public static bool TestComboBoxControlInputLength(ComboBox combobox, string strTitle)
        {
            // Only the DropDown style lets the user type free text, so other styles are accepted
            // as they are. A ComboBox MaxLength of 0 means no limit.
            if (combobox.DropDownStyle != ComboBoxStyle.DropDown) return true;
            if (combobox.MaxLength == 0) return true;

            if (Encoding.Default.GetBytes(combobox.Text.Trim()).Length > combobox.MaxLength)
            {
                MessageBox.Show(combobox.FindForm(), strTitle + "输入过长！只能输入： " + combobox.MaxLength + " 个字符，其中一个汉字相当于2个字符。", combobox.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                combobox.Select();
                return false;
            }
            return true;
        }

        #region 输入判断

        /// <summary>
        /// 输入检查：全角数字
        /// </summary>
        /// <param name="textbox">要检查的控件</param>
        /// <param name="strTitle">弹出提示的主题</param>
        /// <returns>是否合法</returns>
        public static bool TestTextBoxControlSBCCaseStr(TextBox textbox, string strTitle)
        {
            // Blank or whitespace-only input passes without checking.
            if (textbox.Text.Trim() == "") return true;

            // Each string in SBCCaseStrList is searched for in the untrimmed text, and the first
            // hit fails the check.
            foreach (string str in SBCCaseStrList)
            {
                if (textbox.Text.IndexOf(str) >= 0)
                {
                    MessageBox.Show(textbox.FindForm(), strTitle + "含有全角数字！", textbox.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    textbox.Select();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 输入检查：Email字符串
        /// </summary>
        /// <param name="textbox">要检查的控件</param>
        /// <param name="strTitle">弹出提示的主题</param>
        /// <returns>是否合法</returns>
        public static bool TestTextBoxControlEMailStr(TextBox textbox, string strTitle)
        {
            if (textbox.Text.Trim() == "") return true;
            // The pattern needs word characters before @, and after it at least one dot followed
            // by word characters. "a.b@c-d.com" passes; "a@b" fails because it has no dot segment.
            if (!Regex.Match(textbox.Text.Trim(), "^\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*$").Success)
            {
                MessageBox.Show(textbox.FindForm(), strTitle + "不是一个有效的电子邮箱地址！", textbox.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                textbox.Select();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 输入检查：电话字符串
        /// </summary>
        /// <param name="textbox">要检查的控件</param>
        /// <param name="strTitle">弹出提示的主题</param>
        /// <returns>是否合法</returns>
        public static bool TestTextBoxControlPhoneStr(TextBox textbox, string strTitle)
        {
            if (textbox.Text.Trim() == "") return true;
            // The SBCCaseStrList check runs before any rewriting, so the normalisation below only
            // runs on text that passed it.
            if (!TestTextBoxControlSBCCaseStr(textbox, strTitle)) return false;

            // The control's text is rewritten in place, even if validation later fails. Chinese
            // commas and enumeration marks become separators, an opening bracket is dropped and a
            // closing one becomes a dash, so "(010)12345678" becomes "010-12345678".
            textbox.Text = textbox.Text.Replace("，", ",");
            textbox.Text = textbox.Text.Replace("、", ",");
            textbox.Text = textbox.Text.Replace("(", "");
            textbox.Text = textbox.Text.Replace(")", "-");
            textbox.Text = textbox.Text.Replace("[", "");
            textbox.Text = textbox.Text.Replace("]", "-");

            // Several numbers may be listed, separated by commas. Empty pieces, as from ",," or a
            // trailing comma, are skipped.
            String[] strArry = textbox.Text.Trim().Split(new Char[] { ',' });
            foreach (String s in strArry)
            {
                if (s.Trim() == "") continue;
                // First branch: an optional 2-4 digit area code, a 3-8 digit number, an optional
                // second 3-8 digit group and an optional 1-7 digit extension, each optionally
                // joined by -, _ or a full-width hyphen or dash. Second branch: an 11-digit mobile
                // number with an optional leading 0. "010-12345678" matches the first and
                // "013912345678" the second. Pieces are matched without trimming, so spaces inside
                // a piece do not match.
                if (!Regex.Match(s, "^(\\d{2,4}[-_－—]?)?\\d{3,8}([-_－—]?\\d{3,8})?([-_－—]?\\d{1,7})?$|^0?1[3589]\\d{9}$").Success)
                {
                    MessageBox.Show(textbox.FindForm(), strTitle + "不是一个有效的电话号码字符串！", textbox.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    textbox.Select();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 输入检查：手机号码字符串
        /// </summary>
        /// <param name="textbox">要检查的控件</param>
        /// <param name="strTitle">弹出提示的主题</param>
        /// <returns>是否合法</returns>
        public static bool TestTextBoxControlHandPhoneStr(TextBox textbox, string strTitle)
        {
            if (textbox.Text.Trim() == "") return true;
            //标准格式为：11位数字
            //第一位为1，第二位为3、5、8或9，其余为数字  
            if (!Regex.Match(textbox.Text.Trim(), "^1[3589]\\d{9}$").Success)
            {
                MessageBox.Show(textbox.FindForm(), strTitle + "不是一个有效的手机号码字符串！", textbox.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                textbox.Select();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 输入检查：身份证号码字符串
        /// </summary>
        /// <param name="textbox">要检查的控件</param>
        /// <param name="strTitle">弹出提示的主题</param>
        /// <returns>是否合法</returns>
        public static bool TestTextBoxControlIDCardStr(TextBox textbox, string strTitle)
        {
            if (textbox.Text.Trim() == "") return true;
            //标准格式为：15或18位数字
            string strTemp = textbox.Text.Trim();
            // Only one trailing x or X is removed before the digit test, while the length test
            // below uses the full text, so 17 digits followed by X count as 18 characters. An x
            // anywhere else fails the digit test.
            if (textbox.Text.Trim().ToLower().EndsWith("x")) strTemp = textbox.Text.Trim().Substring(0, textbox.Text.Trim().Length - 1);
            // .NET's \d matches any Unicode decimal digit, not only 0-9, so this test alone does
            // not limit input to ASCII digits. The SBCCaseStrList check runs last, after format
            // and length have passed.
            if (!Regex.Match(strTemp, "^\\d+$").Success)
            {
                MessageBox.Show(textbox.FindForm(), strTitle + "不是一个有效的身份证号！", textbox.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                textbox.Select();
                return false;
            }

            if (textbox.Text.Trim().Length != 15 && textbox.Text.Trim().Length != 18)
            {
                MessageBox.Show(textbox.FindForm(), strTitle + "不是一个有效的身份证号！", textbox.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                textbox.Select();
                return false;
            }

            return TestTextBoxControlSBCCaseStr(textbox, strTitle);
        }

        /// <summary>
        /// 输入检查：组织机构代码字符串
        /// </summary>
        /// <param name="textbox">要检查的控件</param>
        /// <param name="strTitle">弹出提示的主题</param>
        /// <returns>是否合法</returns>
        public static bool TestDMZ(TextBox textbox, string strTitle)
        {
            if (textbox.Text.Trim() == "") return true;
            //标准格式为：8位代码-1位校验码
            string strDMZ = textbox.Text.Trim();
            // Exactly 10 characters are required: 8 digits, a dash at index 8 and one check
            // character at index 9. "12345678-9" and "12345678-X" pass; "123456789-" fails on the
            // dash.
            if (strDMZ.Length != 10)
            {
                MessageBox.Show(textbox.FindForm(), strTitle + "不是一个有效的组织机构代码！\n     格式应如：12345678-9", textbox.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                textbox.Select();
                return false;
            }

            string strFront = strDMZ.Substring(0, 8);
            string strKey = strDMZ.Substring(strDMZ.Length - 1, 1);
            if (!Regex.Match(strFront, "^\\d+$").Success)
            {
                MessageBox.Show(textbox.FindForm(), strTitle + "不是一个有效的组织机构代码！\n     格式应如：12345678-9", textbox.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                textbox.Select();
                return false;
            }

            if (strDMZ.Substring(8, 1) != "-")
            {
                MessageBox.Show(textbox.FindForm(), strTitle + "不是一个有效的组织机构代码！\n     格式应如：12345678-9", textbox.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                textbox.Select();
                return false;
            }

            // The check character may be x in either case or a single digit. The unanchored \d+ is
            // enough because strKey is one character long.
            if (strKey.ToLower() != "x")
            {
                if (!Regex.Match(strKey, "\\d+").Success)
                {
                    MessageBox.Show(textbox.FindForm(), strTitle + "不是一个有效的组织机构代码！\n     格式应如：12345678-x", textbox.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    textbox.Select();
                    return false;
                }
            }

            return true;
        }

        #endregion 输入判断

        /// <summary>
        /// 获取审查管理系统OA模块WebServices连接对象
        /// </summary>
        /// <param name="tempEllalixService">返回创建好的服务连接对象</param>
        private void GetManageService(out ELLALIX.QMIService.ELLALIXService tempEllalixService)
        {
            // A new client is built on every call, and each caller here disposes it when done.
            tempEllalixService = new ELLALIX.QMIService.ELLALIXService();
            // Callers that find m_serverIP empty fill it through GetServerUrl before getting here.
            // The file name is appended with no separator added.
            tempEllalixService.Url = m_serverIP + "ELLALIXService.asmx";
            tempEllalixService.Timeout = m_nTimeOut;
            // With an empty m_ProxyServer the client keeps its default proxy setting. Otherwise
            // the given proxy is used, with local addresses bypassed.
            if (m_ProxyServer != "") tempEllalixService.Proxy = new WebProxy(m_ProxyServer, true);

            // Every request carries the serial number, its password and the login time from
            // m_UserInfo in a header. The values sent are the ones read when the client is built.
            tempEllalixService.AuthenticationHeaderValue = new ELLALIX.QMIService.AuthenticationHeader();
            tempEllalixService.AuthenticationHeaderValue.UserName = m_UserInfo.SerialNumber;
            tempEllalixService.AuthenticationHeaderValue.Password = m_UserInfo.SerialNumberPwd;
            tempEllalixService.AuthenticationHeaderValue.LoginTime = m_UserInfo.LoginTime;
        }//end GetManageService

        /// <summary>
        /// 上传新建设工程勘察设计企业主体信息
        /// </summary>
        /// <param name="strProvinceNum">省份编码</param>
        /// <param name="strErrMsg">调用过程中如果有错误，返回错误信息</param>
        /// <returns>是否操作成功</returns>
        public bool UploadBuildCorpBasicInfo(string strProvinceNum, out string strErrMsg)
        {
            strErrMsg = "";
            // An empty serial number means the software is unregistered, so the upload is refused
            // before any database or network work.
            if (m_UserInfo.SerialNumber == "")
            {
                strErrMsg = "您还未进行软件注册！不能进行单位基本信息的上报操作！";
                return false;
            }

            DataSet ds = null;
            OleDbDataAdapter da = null;
            bool bOK = InitConnection(out strErrMsg);
            if (!bOK) return false;

            try
            {//读取本地数据库中的单位基本信息
                da = new OleDbDataAdapter("select * from tbBuildCorpBasicInfo", conn);
                ds = new DataSet();
                da.Fill(ds, "tbBuildCorpBasicInfo");
            }
            catch (Exception Err)
            {
                strErrMsg = Err.Message;
                return false;
            }
            finally
            {
                // The connection is closed right after reading, before the network call, so it is
                // not held open during the upload.
                conn.Close();
                if (da != null) da.Dispose();
                da = null;
            }

            // ds cannot be null here, because any fill failure already returned from the catch.
            if (ds.Tables["tbBuildCorpBasicInfo"].Rows.Count <= 0)
            {
                strErrMsg = "单位基本信息为空！不能进行上报。";
                return false;
            }

            if (m_serverIP == "")
            {
                bOK = GetServerUrl(out strErrMsg);
                if (!bOK) return false;
            }
            ELLALIX.QMIService.ELLALIXService ellalixService = null;
            GetManageService(out ellalixService);
            // The whole table travels as one compressed byte array. Any message from compression
            // is overwritten by the upload call's own out parameter.
            byte[] bData = CompressionDataSet(ds, out strErrMsg);
            try
            {
                bOK = ellalixService.UploadBuildCorpBasicInfo(bData, strProvinceNum, out strErrMsg);
                //服务器接收后，本地的单位信息和当前用户也记为已上报
                if (bOK)
                {
                    // Only the first row is marked with state 002 and written back locally. The
                    // user's in-memory state follows only when that local write also succeeds, and
                    // a failed local write makes the method return false even though the server
                    // accepted the data.
                    ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["RecStateNum"] = "002";
                    bOK = UpdateBuildCorpBasicInfo(ds, out strErrMsg);
                    if (bOK) m_UserInfo.RecStateNum = "002";
                }
            }
            catch (Exception Err)
            {
                // Any exception from the web call, not only a network error, is reported as a
                // connection failure with the exception text appended.
                strErrMsg = "无法连接到远程服务器！" + Err.Message;
                return false;
            }
            finally
            {
                // This runs on both success and failure, releasing the client and the loaded
                // DataSet before returning.
                ellalixService.Dispose();
                ellalixService = null;
                ds.Dispose();
                ds = null;
            }

            return bOK;
        }//end UploadBuildCorpBasicInfo

        /// <summary>
        /// 下载新建设工程勘察设计企业主体信息
        /// </summary>
        /// <param name="strSerialNumber">软件注册序列号</param>
        /// <param name="strProvinceNum">省份编码</param>
        /// <param name="strErrMsg">调用过程中如果有错误，返回错误信息</param>
        /// <returns>是否操作成功</returns>
        public bool DownloadBuildCorpBasicInfo(string strSerialNumber, string strProvinceNum, out string strErrMsg)
        {
            strErrMsg = "";
            // Only emptiness is checked here; the validity of the serial number is decided by the
            // server.
            if (strSerialNumber == "")
            {
                strErrMsg = "请填写软件注册序列号！";
                return false;
            }

            bool bOK = true;
            if (m_serverIP == "")
            {
                bOK = GetServerUrl(out strErrMsg);
                if (!bOK) return false;
            }
            ELLALIX.QMIService.ELLALIXService ellalixService = null;
            DataSet ds = null;
            GetManageService(out ellalixService);
            try
            {
                // 序列号不正确时服务器返回null，strErrMsg为服务器给出的原因
                byte[] bData = ellalixService.DownloadBuildCorpBasicInfoDataSet(strSerialNumber, strProvinceNum, out strErrMsg);
                if (bData != null)
                    ds = DecompressDataSet(bData, out strErrMsg);
            }
            catch (Exception Err)
            {
                strErrMsg = "无法连接到远程服务器！" + Err.Message;
                return false;
            }
            finally
            {
                ellalixService.Dispose();
                ellalixService = null;
            }

            // ds stays null when the server returned no data or decompression produced none.
            // strErrMsg then holds whichever message was set last.
            if (ds == null) return false;
            //保存单位信息，本软件即为已注册；UpdateBuildCorpBasicInfo不刷新当前用户的上报状态
            bOK = UpdateBuildCorpBasicInfo(ds, out strErrMsg);
            // The first downloaded row's RecStateNum becomes the user's state, and only after the
            // local save has succeeded.
            if (bOK) m_UserInfo.RecStateNum = ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["RecStateNum"].ToString();
            ds.Dispose();
            return bOK;
        }//end DownloadBuildCorpBasicInfo

        /// <summary>
        /// 上报工程项目报审信息
        /// </summary>
        /// <param name="strID">工程项目编号</param>
        /// <param name="nManageDepartLevel">管理部门级别：１－厅，２－省市，３－地市</param>
        /// <param name="OutDS">返回业务服务器处理的结果</param>
        /// <param name="IsUpload">返回是否已经上报成功</param>
        /// <param name="strErrMsg">调用过程中如果有错误，返回错误信息</param>
        /// <returns>是否操作成功</returns>
        public bool UploadCensorProjectInfo(string strID, int nManageDepartLevel, out DataSet OutDS, out bool IsUpload, out string strErrMsg)
        {
            // The outputs are set first, so every early return leaves them defined: no result set
            // and not uploaded.
            IsUpload = false;
            OutDS = null;
            strErrMsg = "";

            if (m_UserInfo.SerialNumber == "")
            {
                strErrMsg = "您还未进行软件注册！不能进行项目的上报操作！";
                return false;
            }

            DataSet ds = null;
            OleDbDataAdapter da = null;
            // Five of the six queries filter by PrjNum with a single ? placeholder, so one bound
            // parameter serves them while the command text is swapped. The corporation query takes
            // no parameter.
            string strSqlTemp = "select * from tbCensorPrjInfo          where PrjNum=?";
            string strSqlTemp1 = "select * from tbCensorSubPrjInfo       where PrjNum=?";
            string strSqlTemp2 = "select * from tbPrjDesignEconUserInfo  where PrjNum=?";
            string strSqlTemp3 = "select * from tbCensorPrjDocInfoDetail where PrjNum=?";
            string strSqlTemp4 = "select * from tbBuildCorpBasicInfo";
            string strSqlTemp5 = "select * from tbDesignCorpHead  where PrjNum=?";
            bool bRetVal = InitConnection(out strErrMsg);
            if (!bRetVal) return false;

            try
            {//读取本地数据库中的该项目数据
                da = new OleDbDataAdapter(strSqlTemp, conn);
                da.SelectCommand.Parameters.AddWithValue("@PrjNum", strID);
                ds = new DataSet();

                da.Fill(ds, "tbCensorPrjInfo");
                // On a project's first upload SingleKey is empty. A new GUID is assigned and
                // CensorStateNum is set to 001 in the DataSet, but only SingleKey is written to
                // the local table, without a transaction and before the remaining reads.
                if (ds.Tables["tbCensorPrjInfo"].Rows.Count > 0 && ds.Tables["tbCensorPrjInfo"].Rows[0]["SingleKey"].ToString() == "")
                {
                    ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorStateNum"] = "001";
                    ds.Tables["tbCensorPrjInfo"].Rows[0]["SingleKey"] = System.Guid.NewGuid().ToString();
                    da.SelectCommand.CommandText = "update tbCensorPrjInfo set SingleKey=? where PrjNum=?";
                    // The adapter's select command is reused for the write. SingleKey is inserted
                    // at index 0 because OleDb binds by position and the UPDATE's first ? is
                    // SingleKey. It is then removed, so PrjNum is again the only parameter for the
                    // following fills.
                    da.SelectCommand.Parameters.Insert(0, new OleDbParameter("@SingleKey", ds.Tables["tbCensorPrjInfo"].Rows[0]["SingleKey"]));
                    da.SelectCommand.ExecuteNonQuery();
                    da.SelectCommand.Parameters.RemoveAt(0);
                }

                da.SelectCommand.CommandText = strSqlTemp1;
                da.Fill(ds, "tbCensorSubPrjInfo");

                da.SelectCommand.CommandText = strSqlTemp2;
                da.Fill(ds, "tbPrjDesignEconUserInfo");

                da.SelectCommand.CommandText = strSqlTemp3;
                da.Fill(ds, "tbCensorPrjDocInfoDetail");

                da.SelectCommand.CommandText = strSqlTemp4;
                // The corporation query has no placeholder, so the PrjNum parameter is cleared
                // here and added back for tbDesignCorpHead.
                da.SelectCommand.Parameters.Clear();
                da.Fill(ds, "tbBuildCorpBasicInfo");

                da.SelectCommand.CommandText = strSqlTemp5;
                da.SelectCommand.Parameters.AddWithValue("@PrjNum", strID);
                da.Fill(ds, "tbDesignCorpHead");
            }
            catch (Exception Err)
            {
                strErrMsg = Err.Message;
                return false;
            }
            finally
            {
                conn.Close();
                if (da != null) da.Dispose();
                da = null;
            }

            // This is checked after the connection is closed. A PrjNum that matches no project
            // ends here, with nothing sent.
            if (ds.Tables["tbCensorPrjInfo"].Rows.Count <= 0)
            {
                strErrMsg = "上报项目基本信息为空！不能进行上报。";
                return false;
            }

            ELLALIX.QMIService.ELLALIXService ellalixService = null;
            bool bOK = true;

            // The project's province and city, together with nManageDepartLevel, are what the
            // server receives to decide how the review is routed.
            string strShipCensorProvinceNum = ds.Tables["tbCensorPrjInfo"].Rows[0]["ProvinceNum"].ToString();
            string strShipCensorCityNum = ds.Tables["tbCensorPrjInfo"].Rows[0]["CityNum"].ToString();
            string strReturnFullCorpCode = "";
            string strReturnDepartName = "";
            bool bReturnIsSelectShip = false;
            DataSet dsReturn = null;
            byte[] bData = null;

            if (m_serverIP == "")
            {
                bOK = GetServerUrl(out strErrMsg);
                if (!bOK) return false;
            }
            GetManageService(out ellalixService);
            try
            {
                // Through bReturnIsSelectShip the server reports whether the user must pick a
                // review body. If not, it returns the responsible department's code and name; if
                // so, bData holds a compressed list of candidates.
                bOK = ellalixService.CheckProjectCensorWorkFlowType(
                    strShipCensorProvinceNum,
                    strShipCensorCityNum,
                    nManageDepartLevel,
                    out bReturnIsSelectShip,
                    out strReturnFullCorpCode,
                    out strReturnDepartName,
                    out bData,
                    out strErrMsg);
                // The client is disposed on every early return in this method, because the finally
                // that normally releases it belongs to the later upload call.
                if (!bOK) { ellalixService.Dispose(); return false; }
            }
            catch (Exception Err)
            {
                ellalixService.Dispose();
                ellalixService = null;

                // The "1." prefix marks a failure in the routing call, as opposed to "2." for the
                // upload. The message also carries the province, city and level that were sent,
                // plus any server message.
                strErrMsg = "1.无法连接到远程服务器！" + Err.Message + "," + strShipCensorProvinceNum + "," + strShipCensorCityNum + "," + nManageDepartLevel + ":" + strErrMsg;
                return false;
            }

            // The two routing modes are exclusive: one pair of fields gets values and the other
            // pair is blanked, so the uploaded row never carries both a department and a chosen
            // review body.
            if (!bReturnIsSelectShip)
            {
                ds.Tables["tbCensorPrjInfo"].Rows[0]["FullCorpCode"] = strReturnFullCorpCode;
                ds.Tables["tbCensorPrjInfo"].Rows[0]["ManageDepartName"] = strReturnDepartName;

                ds.Tables["tbCensorPrjInfo"].Rows[0]["ReportDepFullCorpCode"] = "";
                ds.Tables["tbCensorPrjInfo"].Rows[0]["CenSorShipName"] = "";
            }
            else
            {
                if (bData == null)
                {
                    ellalixService.Dispose();
                    strErrMsg = "从远程服务器读取审查机构信息失败！";
                    return false;
                }

                dsReturn = DecompressDataSet(bData, out strErrMsg);
                // A failed decompression and a missing tbCenSorShipBasicInfo table are handled the
                // same way.
                if (dsReturn == null || dsReturn.Tables["tbCenSorShipBasicInfo"] == null)
                {
                    ellalixService.Dispose();
                    strErrMsg = "从远程服务器读取审查机构信息失败！";
                    return false;
                }

                ELLALIX.BasicInfo.SelectCenSorShipBasicInfoForm frmSelect = new ELLALIX.BasicInfo.SelectCenSorShipBasicInfoForm(dsReturn.Tables["tbCenSorShipBasicInfo"]);
                try
                {
                    // The user picks from the server's list in a modal dialog. Any result other
                    // than OK cancels the upload, and the finally still disposes the form and the
                    // list.
                    if (frmSelect.ShowDialog() != DialogResult.OK)
                    {
                        ellalixService.Dispose();
                        strErrMsg = "您取消了本次上报操作！";
                        return false;
                    }

                    ds.Tables["tbCensorPrjInfo"].Rows[0]["FullCorpCode"] = "";
                    ds.Tables["tbCensorPrjInfo"].Rows[0]["ManageDepartName"] = "";

                    ds.Tables["tbCensorPrjInfo"].Rows[0]["ReportDepFullCorpCode"] = frmSelect.CorpID;
                    ds.Tables["tbCensorPrjInfo"].Rows[0]["CenSorShipName"] = frmSelect.CorpName;
                }
                finally
                {
                    frmSelect.Dispose();
                    dsReturn.Dispose();
                }
            }

            // The DataSet now carries the routing fields set above, and the same client is reused
            // for the upload.
            bData = CompressionDataSet(ds, out strErrMsg);
            try
            {
                bOK = ellalixService.UploadCensorProjectInfo(bData, out OutDS, out strErrMsg);
            }
            catch (Exception Err)
            {
                // A result set is released here, so the caller never receives one together with
                // this failure return.
                if (OutDS != null) OutDS.Dispose();
                OutDS = null;

                strErrMsg = "2.无法连接到远程服务器！" + Err.Message;
                return false;
            }
            finally
            {
                ellalixService.Dispose();
                ellalixService = null;

                ds.Dispose();
                ds = null;
                bData = null;
            }

            // A server-side refusal returns false with IsUpload still false and the server's
            // message in strErrMsg.
            if (!bOK) return false;
            // IsUpload is set before the local save, so a caller can tell "server accepted, local
            // status not saved" (false with IsUpload true) apart from a failed upload.
            IsUpload = true;

            //数据上报成功后，更新数据库本地上报信息
            bOK = SaveProjectUploadStatus(OutDS, strID, out strErrMsg);
            if (!bOK)
            {
                // OutDS is not disposed here; it is returned to the caller whether or not the
                // local save succeeded.
                strErrMsg = "项目上报成功！但在保存项目本地上报状态时报错：" + strErrMsg;
                return false;
            }

            return true;
        }//end UploadCensorProjectInfo
    }
}

/*
 * Fills a text template with data and saves or returns the result. The template is read from the
 * Templates folder under the application's startup path and decoded as gb2312. Callers register
 * hidden areas, loop blocks and key values on a NewTemplatePrint first. FileString or PrintDoc
 * then applies them in a fixed order: hidden areas are cut out, loop blocks are expanded row by
 * row from a DataTable, and plain keys are replaced. The result is either returned as a string or
 * written to a file the user picks and then opened.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Data;

namespace CenSorPrintDocument
{
    /// <summary>
    /// 新的模板打印类
    /// </summary>
    public class NewTemplatePrint
    {
        /// <summary>
        /// Bare file name, combined with the Templates folder each time the template is read.
        /// </summary>
        private string m_TemplateName;                      //模板名
        /// <summary>
        /// Keys are searched as literal text anywhere in the template, and each value's ToString()
        /// replaces them, so no stored value may be null.
        /// </summary>
        private Hashtable tempReplaceTable;                 //存储需要替换的键值对
        /// <summary>
        /// Loop blocks are expanded in the order they were added.
        /// </summary>
        private List<NewLoopPageInfo> tempNewLoopPageInfoList;  //存储模板中需要处理的循环信息
        /// <summary>
        /// Hidden areas are removed before any loop or key work, in the order they were added.
        /// </summary>
        private List<NotVisibleArea> tempNotVisibleAreaList;//存储模板中需要的不可视区域信息
        /// <summary>
        /// 取得键值替换表
        /// </summary>
        public Hashtable ReplaceTable
        {
            // Returns the same Hashtable instance, so callers add their key/value pairs through
            // this property before reading FileString or calling PrintDoc.
            get { return tempReplaceTable; }
        }
        /// <summary>
        /// Runs the same pipeline as PrintDoc(string) but returns the text instead of saving it.
        /// The result can be passed to the two-argument PrintDoc.
        /// </summary>
        public string FileString
        {
            get
            {
                FileStream fs = null;
                byte[] ByteS = null;
                string strContentFile = "";
                string strTemplateFile = "";
                try
                {
                    //模板文件
                    strTemplateFile = Application.StartupPath + @"\Templates\" + m_TemplateName;     
                    // A missing template shows a message and yields "" instead of throwing.
                    if (!File.Exists(strTemplateFile))
                    {
                        MessageBox.Show("模版文件：" + m_TemplateName + " 不存在！请采用在线更新的方式进行下载。", "提示");
                        return "";
                    }
                    fs = new FileStream(strTemplateFile, FileMode.Open, FileAccess.Read);
                    // The buffer is sized to the whole file so one Read fills it.
                    ByteS = new byte[fs.Length];
                    fs.Read(ByteS, 0, ByteS.Length);
                    // Closing and nulling here keeps the finally block from closing the stream a
                    // second time.
                    fs.Close(); fs.Dispose(); fs = null;

                    strContentFile = Encoding.GetEncoding("gb2312").GetString(ByteS);
                    // Hidden areas go first, so any loop tags or keys inside them vanish with them
                    // and are never expanded.
                    foreach (NotVisibleArea tempNotVisibleArea in tempNotVisibleAreaList)
                    {
                        strContentFile = tempNotVisibleArea.ReplaceText(strContentFile);
                    }

                    // Loops run before key replacement, so their %column% placeholders are filled
                    // from rows first. The key pass below then also scans the expanded row text.
                    foreach (NewLoopPageInfo tempNewLoopPageInfo in tempNewLoopPageInfoList)
                    {
                        strContentFile = tempNewLoopPageInfo.ReplaceText(strContentFile);
                    }

                    // Hashtable enumeration order is not defined, so keys that overlap each other
                    // may be replaced in any order.
                    foreach (string strKey in tempReplaceTable.Keys)
                    {
                        strContentFile = strContentFile.Replace(strKey, tempReplaceTable[strKey].ToString());
                    }
                    return strContentFile;
                }
                catch (Exception)
                {
                    // The error goes on to the caller: an empty string would read as an empty section.
                    throw;
                }
                finally
                {
                    // Only reached with an open stream when an exception happens between opening
                    // and the explicit close.
                    if (fs != null)
                    {
                        fs.Close();
                        fs.Dispose();
                    }
                    ByteS = null;
                    fs = null;
                }
            }
        }
        /// <summary>
        /// 构造函数 设置模板文件名
        /// </summary>
        /// <param name="strTemplateName">模板文件名</param>
        public NewTemplatePrint(string strTemplateName)
        {
            // All three collections start empty. With nothing added, the template is only decoded
            // and returned or saved unchanged.
            m_TemplateName = strTemplateName;
            tempReplaceTable = new Hashtable();
            tempNewLoopPageInfoList = new List<NewLoopPageInfo>();
            tempNotVisibleAreaList = new List<NotVisibleArea>();
        }
        /// <summary>
        /// 增加循环表格信息
        /// </summary>
        /// <param name="strBeginLoopTag">循环开始标记</param>
        /// <param name="strEndLoopTag">循环结束标记</param>
        /// <param name="dt">待打印数据</param>
        /// <param name="strLoopFieldList">待打印列名</param>
        /// <param name="IsLimited">是不是限长</param>
        /// <param name="nMaxRowCount">限长行数</param>
        public void AddLoopInfo(string strBeginLoopTag, string strEndLoopTag, DataTable dt, string[] strLoopFieldList, int nMaxRowCount,bool IsLimited)
        {
            // nMaxRowCount comes before IsLimited here, matching the NewLoopPageInfo constructor
            // order. The DataTable is held by reference and read only when the text is built.
            NewLoopPageInfo tempLoopPageInfo = new NewLoopPageInfo(strBeginLoopTag, strEndLoopTag, strLoopFieldList, nMaxRowCount, dt, IsLimited );
            tempNewLoopPageInfoList.Add(tempLoopPageInfo);
        }

        /// <summary>
        /// 增加不可见区域信息
        /// </summary>
        /// <param name="strBeginLoopTag">循环开始标记</param>
        /// <param name="strEndLoopTag">循环结束标记</param>
        public void AddNotVisibleAreaInfo(string strBeginLoopTag, string strEndLoopTag)
        {
            // Each call removes only the first begin/end pair, so a section that repeats needs one
            // call per copy.
            NotVisibleArea tempNotVisibleArea = new NotVisibleArea(  strBeginLoopTag,  strEndLoopTag);
            tempNotVisibleAreaList.Add(tempNotVisibleArea);
        }
        /// <summary>
        /// 打印模版文档
        /// </summary>
        /// <param name="strOutFileName">打印输出文件名称</param>
        public void PrintDoc(string strOutFileName)
        {
            // Builds the document like FileString, asks where to save it, writes it as gb2312 and
            // opens the saved file with its associated program.
            SaveFileDialog saveFile = null;
            FileStream fs = null;
            byte[] ByteS = null;
            string strContentFile = "";
            string strTemplateFile = "";
            try
            {
                //取得模板文件
                strTemplateFile = Application.StartupPath + @"\Templates\" + m_TemplateName;
                //判断文件是否存在
                if (!File.Exists(strTemplateFile))
                {
                    MessageBox.Show("模版文件：" + m_TemplateName + " 不存在！请采用在线更新的方式进行下载。", "提示");
                    // A missing template ends the method after the message, and no dialog is
                    // shown.
                    return;
                }
                fs = new FileStream(strTemplateFile, FileMode.Open, FileAccess.Read);
                ByteS = new byte[fs.Length];
                fs.Read(ByteS, 0, ByteS.Length);
                // Nulled so the finally block does not close the reader again.
                fs.Close(); fs.Dispose(); fs = null;

                //取得文件内容
                strContentFile = Encoding.GetEncoding("gb2312").GetString(ByteS);
                //替换不想见部分
                foreach (NotVisibleArea tempNotVisibleArea in tempNotVisibleAreaList)
                {
                    strContentFile = tempNotVisibleArea.ReplaceText(strContentFile);
                }
      
                //先处理循环字段
                foreach (NewLoopPageInfo tempNewLoopPageInfo in tempNewLoopPageInfoList)
                {
                    strContentFile = tempNewLoopPageInfo.ReplaceText(strContentFile);
                }


                //循环替换数据
                foreach (string strKey in tempReplaceTable.Keys)
                {                  
                    strContentFile = strContentFile.Replace(strKey, tempReplaceTable[strKey].ToString());
                }

                //询问并保存用户输出文件
                saveFile = new SaveFileDialog();
                // The passed name is only the dialog's suggestion; the user's choice decides the
                // real path.
                saveFile.FileName = strOutFileName;
                // Cancelling the dialog discards the built text without saving or opening
                // anything.
                if (saveFile.ShowDialog() == DialogResult.OK)
                {
                    //转换后的字符串数组
                    fs = new FileStream(saveFile.FileName, FileMode.Create, FileAccess.Write);
                    // The saved bytes use gb2312, the code page the template was read with.
                    ByteS = Encoding.GetEncoding("gb2312").GetBytes(strContentFile);
                    fs.Write(ByteS, 0, ByteS.Length);
                    fs.Close();
                    fs.Dispose();
                    // Nulled before Process.Start so a failure while opening does not close the
                    // stream twice.
                    fs = null;
                    //打开用户指定文件
                    Process.Start(saveFile.FileName);
                }
            }
            catch (Exception err)
            {
                // Unlike FileString, errors here are shown to the user and swallowed, so the
                // caller cannot tell that nothing was saved.
                MessageBox.Show("打印文档处理错误！" + err.Message, "提示");
                return;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
                // The dialog is disposed whether or not the user saved.
                if (saveFile != null) saveFile.Dispose();
            }
        }

        /// <summary>
        /// Saves text the caller already built, typically from FileString, so no template or
        /// replacement work happens here.
        /// </summary>
        public void PrintDoc(string strOutFileName,string strFileString)
        {     
            SaveFileDialog saveFile = null;
            FileStream fs = null;
            byte[] ByteS = null;     
            try
            {
                saveFile = new SaveFileDialog();
                saveFile.FileName = strOutFileName;
                if (saveFile.ShowDialog() == DialogResult.OK)
                {
                    //转换后的字符串数组
                    fs = new FileStream(saveFile.FileName, FileMode.Create, FileAccess.Write);
                    // Encoded as gb2312, the same code page the other overload writes.
                    ByteS = Encoding.GetEncoding("gb2312").GetBytes(strFileString);
                    fs.Write(ByteS, 0, ByteS.Length);
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                    //打开用户指定文件
                    Process.Start(saveFile.FileName);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("打印文档处理错误！" + err.Message, "提示");
                return;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
                if (saveFile != null) saveFile.Dispose();
            }
        }
    }

    /// <summary>
    /// 新的循环替换字段类
    /// </summary>
    public class NewLoopPageInfo
    {
        /// <summary>
        /// When true, rows beyond nMaxRowCount are dropped.
        /// </summary>
        private bool _IsLimited;    //新增是否定长属性
        private string _strBeginTag; //标记开始循环标记
        private string _strEndTag;   //新增标记结束循环标记
        /// <summary>
        /// Zero or below means no row limit and no blank padding.
        /// </summary>
        private int nMaxRowCount;    //计划一块分张循环的纪录数
        /// <summary>
        /// Column names, each matched in the block as %name% and looked up in dt by that name.
        /// </summary>
        private string[] tempColumnList;   //新增打印字段数组
        private DataTable dt;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="strBeginTag">标记开始循环标记</param>
        /// <param name="strEndTag">,新增标记结束循环标记</param>
        /// <param name="strColList">新增打印字段数组</param>
        /// <param name="nRowCount">新增一天申请的循环行数</param>
        /// <param name="tempdt">新增待打印信息</param>
        /// <param name="IsLimited">新增是否限长打印</param>
        public NewLoopPageInfo(string strBeginTag, string strEndTag, string[] strColList, int nRowCount, DataTable tempdt,bool IsLimited)
        {
            // Rows are read when ReplaceText runs, not at construction.
            dt = tempdt; //新增待打印信息备注 
            tempColumnList = strColList;
            _strBeginTag = strBeginTag;
            _strEndTag = strEndTag;
            nMaxRowCount = nRowCount;
            _IsLimited = IsLimited;
        }
        /// <summary>
        /// 报表替换图层
        /// </summary>
        /// <param name="strTemplateFileContent">T要替换的模板</param>
        /// <returns>替换后的字符</returns>
        public string ReplaceText(string strTemplateFileContent)
        {
            int nBeginPos = strTemplateFileContent.IndexOf(_strBeginTag); //循环开始标记
            int nEndPos = strTemplateFileContent.IndexOf(_strEndTag);     //循环结束标记
            // Only the first occurrence of each tag counts. An end tag missing or not after the
            // begin tag leaves the text untouched.
            if (nBeginPos < 0 || nEndPos < 0 || nEndPos <= nBeginPos) return strTemplateFileContent;
            //取得模版替换范围内的内容
            string tempContent = strTemplateFileContent.Substring(nBeginPos + _strBeginTag.Length, nEndPos - nBeginPos - _strBeginTag.Length);
            string strResultText = "";
            string strAddText = "";
            #region
            for (int i = 0; i < dt.Rows.Count; i++)//循环读取记录
            {
                // With IsLimited off, every row prints even past nMaxRowCount. For example, a
                // limit of 5 with 8 rows gives 8 blocks, while IsLimited on gives 5.
                if (_IsLimited && 
                    nMaxRowCount >0 &&i == nMaxRowCount)   //限长的扩频报表
                {
                    break;
                }
                
                // Each row starts from a fresh copy of the block, so one row's values never leak
                // into the next.
                strAddText = tempContent;
                
                foreach (string 字段 in tempColumnList)
                {//循环处理相关字段         
                    // DBNull and empty values both give "" here, so they print as &nbsp; and keep
                    // empty HTML cells in shape. A column name missing from the table throws,
                    // which PrintDoc reports in a message box.
                    if (dt.Rows[i][字段].ToString() != "")
                        strAddText = strAddText.Replace(string.Format("%{0}%", 字段), dt.Rows[i][字段].ToString());//当为非空时 替换
                    else 
                        strAddText = strAddText.Replace(string.Format("%{0}%", 字段), "&nbsp;");//当为空时替换为&nbsp;
                }
                strResultText += strAddText;
            }
            #endregion
            // Blank padding depends only on the row limit, not on IsLimited. For example, a limit
            // of 10 with 3 rows adds 7 blank copies of the block.
            if (nMaxRowCount > 0)
            {
                // Padding happens only when there are fewer rows than the limit, so 8 rows against
                // a limit of 5 add nothing.
                if (nMaxRowCount > dt.Rows.Count)
                {
                    for (int i = 0; i < nMaxRowCount - dt.Rows.Count; i++)//循环读取记录
                    {
                        strAddText = tempContent;

                        foreach (string 字段 in tempColumnList)
                        {//循环处理相关字段         
                            // Only listed columns become &nbsp;; any other %...% text in the block
                            // stays as written.
                            strAddText = strAddText.Replace(string.Format("%{0}%", 字段), "&nbsp;");
                        }
                        strResultText += strAddText;
                    }
                }
            }
            // The text has not changed since the first search, so these are the same positions
            // found above.
            nBeginPos = strTemplateFileContent.IndexOf(_strBeginTag);//循环开始标记
            nEndPos = strTemplateFileContent.IndexOf(_strEndTag);//循环结束标记
            //删除循环部分字符串
            strTemplateFileContent = strTemplateFileContent.Remove(nBeginPos, nEndPos + _strEndTag.Length - nBeginPos);
            //循环替换的字符串插入替换部分
            strTemplateFileContent = strTemplateFileContent.Insert(nBeginPos, strResultText);
            return strTemplateFileContent;
        }
    }

    /// <summary>
    /// 新增不需要显示的版块信息
    /// </summary>
    public class NotVisibleArea
    {
        /// <summary>
        /// Both tags are removed along with everything between them.
        /// </summary>
        private string _strBeginTag; //开始标记
        private string _strEndTag;   //结束标记
        /// <summary>
        /// 构造函数给开始结束标记赋值
        /// </summary>
        /// <param name="strBeginTag">标记开始循环</param>
        /// <param name="strEndTag">标记结束循环</param>
        public NotVisibleArea(string strBeginTag, string strEndTag)
        {
            _strBeginTag = strBeginTag;
            _strEndTag = strEndTag;

        }
        /// <summary>
        /// 执行按照开始结束标记进行模版替换
        /// </summary>
        /// <param name="strTemplateFileContent">要替换模版</param>
        /// <returns>替换后的结果</returns>
        public string ReplaceText(string strTemplateFileContent)
        {
            int nBeginPos = strTemplateFileContent.IndexOf(_strBeginTag); //查找开始标记位置
            int nEndPos = strTemplateFileContent.IndexOf(_strEndTag); //查找结束标记位置
            // Returns the text unchanged when either tag is missing or the end tag does not come
            // after the begin tag.
            if (nBeginPos < 0 || nEndPos < 0 || nEndPos <= nBeginPos) return strTemplateFileContent;//如果位置关系不正确 返回原内容
            // Count runs from the begin tag through the end of the end tag. For example, begin at
            // 5, end at 20 and an end tag of length 6 remove 21 characters.
            strTemplateFileContent = strTemplateFileContent.Remove(nBeginPos, nEndPos + _strEndTag.Length - nBeginPos);//删除指定范围内的内容
            return strTemplateFileContent;
        }
    }
}

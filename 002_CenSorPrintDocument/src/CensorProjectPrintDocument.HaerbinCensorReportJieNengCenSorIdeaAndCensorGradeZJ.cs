/*
 * Fills templates written with HTML markup, saved under .doc names, with project review data from
 * a DataSet, producing a technical review report, an energy-saving review opinion and a
 * review-pass certificate. The report and the certificate each load placeholder keys and values
 * into a NewTemplatePrint's ReplaceTable and then pass a file name to its PrintDoc. The opinion
 * does its own templating. It reads the template as gb2312 text and fills the header fields. It
 * then cuts out the %PageB%…%PageE% page block and the %LoopB%…%LoopE% row block inside it, and
 * builds one page per distinct CensorName/SpecName/UserName combination. Finally it writes the
 * result through a save dialog. All three methods read their project fields from row 0 of
 * tbCensorPrjInfo.
 */
using System;
using System.Data;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace CenSorPrintDocument
{
	public partial class CensorProjectPrintDocument
	{
		/// <summary>
		/// 打印审查报告(哈尔滨)
		/// </summary>
		public void Print_CensorReport_haerbin(DataSet ds,string strPrjName,string strTemplateName)
		{
			string sSpecName = "";
			string sSpecValue = "";
			NewTemplatePrint printDoc;
			string sFileName;
			DateTime dt;
			DataRow[] dr;
			int k;

			// Each guard disposes the DataSet before returning, so a caller must not use ds after
			// this method stops on a failed check.
			if(ds.Tables["tbCensorPrjInfo"].Rows.Count == 0)
			{
				ds.Dispose();
				MessageBox.Show("项目基本信息意外丢失！","提示");
				return;
			}
			if(ds.Tables["tbCensorInfo"].Rows.Count == 0)
			{
				ds.Dispose();
				MessageBox.Show("技术性审查还未结束！","提示");
				return;
			}
			// Only the CensorStateNum values "006" and "008" let printing go on; any other value,
			// an empty one included, stops here with a message.
			if(ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorStateNum"].ToString() != "006" && ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorStateNum"].ToString() != "008")
			{
				ds.Dispose();
				MessageBox.Show("尚未生成审查报告，无法打印审查报告书！","提示");
				return;
			}
			if(ds.Tables["tbCensorInfo"].Rows.Count <= 0)
			{
				ds.Dispose();
				MessageBox.Show("尚未生成审查报告，无法打印审查报告书！","提示");
				return;
			}
			//初始化文档操作类
			printDoc = new NewTemplatePrint(strTemplateName);
			sFileName = string.Empty;
			dt = DateTime.MinValue;
			//填充数据		基本信息
			if(ds.Tables["tbCensorPrjInfo"].Rows[0]["ReceiveCrePrjDate"] == System.DBNull.Value)//接收备案资料日期
			{
				// When the date is missing, runs of four and two &nbsp; stand in for yyyy and
				// MM/dd, matching their digit counts.
				printDoc.ReplaceTable.Add("%year1%","&nbsp;&nbsp;&nbsp;&nbsp;");
				printDoc.ReplaceTable.Add("%MM1%","&nbsp;&nbsp;");
				printDoc.ReplaceTable.Add("%dd1%","&nbsp;&nbsp;");
			}
			else
			{
				// The cast requires the column to hold a DateTime; a non-null value of another
				// type throws InvalidCastException.
				dt = (DateTime)ds.Tables["tbCensorPrjInfo"].Rows[0]["ReceiveCrePrjDate"];
				printDoc.ReplaceTable.Add("%year1%",dt.ToString("yyyy"));
				printDoc.ReplaceTable.Add("%MM1%",dt.ToString("MM"));
				printDoc.ReplaceTable.Add("%dd1%",dt.ToString("dd"));
			}
			if(ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorEDate"] == System.DBNull.Value)//送施工审查日期
			{
				printDoc.ReplaceTable.Add("%year2%","&nbsp;&nbsp;&nbsp;&nbsp;");
				printDoc.ReplaceTable.Add("%MM2%","&nbsp;&nbsp;");
				printDoc.ReplaceTable.Add("%dd2%","&nbsp;&nbsp;");
			}
			else
			{
				dt = (DateTime)ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorEDate"];
				printDoc.ReplaceTable.Add("%year2%",dt.ToString("yyyy"));
				printDoc.ReplaceTable.Add("%MM2%",dt.ToString("MM"));
				printDoc.ReplaceTable.Add("%dd2%",dt.ToString("dd"));
			}
			// Column values are copied as text, and a DBNull value prints as an empty string
			// because DBNull.ToString() returns "".
			printDoc.ReplaceTable.Add("%Number%",ds.Tables["tbCensorPrjInfo"].Rows[0]["Number"].ToString());
			printDoc.ReplaceTable.Add("%PrjName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJNAME"].ToString());
			printDoc.ReplaceTable.Add("%PrjCode%",ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjCode"].ToString());
			printDoc.ReplaceTable.Add("%Address%",ds.Tables["tbCensorPrjInfo"].Rows[0]["ADDRESS"].ToString());
			printDoc.ReplaceTable.Add("%BUILDCORPNAME%",ds.Tables["tbCensorPrjInfo"].Rows[0]["BUILDCORPNAME"].ToString());
			printDoc.ReplaceTable.Add("%COPRCMAN%",ds.Tables["tbCensorPrjInfo"].Rows[0]["COPRCMAN"].ToString());
			printDoc.ReplaceTable.Add("%OFFICEPHONE%",ds.Tables["tbCensorPrjInfo"].Rows[0]["OFFICEPHONE"].ToString());
			printDoc.ReplaceTable.Add("%EconCorpName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpName"].ToString());
			printDoc.ReplaceTable.Add("%EconCorpTitleLevel%",ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpTitleLevel"].ToString());
			printDoc.ReplaceTable.Add("%EconCorpCertCode%",ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpCertCode"].ToString());
			printDoc.ReplaceTable.Add("%DesignCorpName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpName"].ToString());
			printDoc.ReplaceTable.Add("%DesignCorpTitleLevel%",ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpTitleLevel"].ToString());
			printDoc.ReplaceTable.Add("%DesignCorpCertCode%",ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpCertCode"].ToString());
			printDoc.ReplaceTable.Add("%PrjTypeName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjTypeName"].ToString());
			printDoc.ReplaceTable.Add("%PrjPropertyName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjPropertyName"].ToString());
			printDoc.ReplaceTable.Add("%BUILDHEIGHT%",ds.Tables["tbCensorPrjInfo"].Rows[0]["BUILDHEIGHT"].ToString());
			// The unit is appended to the raw text, so an empty investment or area prints as the
			// unit alone.
			printDoc.ReplaceTable.Add("%ALLINVEST%",ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLINVEST"].ToString() + "万元");
			printDoc.ReplaceTable.Add("%ALLAREA%",ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLAREA"].ToString() + "万平米");
			printDoc.ReplaceTable.Add("%F1%",ds.Tables["tbCensorPrjInfo"].Rows[0]["FLOORCOUNT"].ToString());
			printDoc.ReplaceTable.Add("%F2%",ds.Tables["tbCensorPrjInfo"].Rows[0]["BOTTOMFLOORCOUNT"].ToString());
			printDoc.ReplaceTable.Add("%BaseTypeName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["BaseTypeName"].ToString());
			printDoc.ReplaceTable.Add("%StructureTypeName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["StructureTypeName"].ToString());
			printDoc.ReplaceTable.Add("%PRJDEFENCELEVELNAME%",ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJDEFENCELEVELNAME"].ToString());
			printDoc.ReplaceTable.Add("%PrjLevelName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjLevelName"].ToString());
			printDoc.ReplaceTable.Add("%CenSorShipName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["CenSorShipName"].ToString());
			// An empty ISSUPERHIGHBUILDING leaves both boxes as □, "1" ticks %is1%, and any other
			// value ticks %is2%.
			if(ds.Tables["tbCensorPrjInfo"].Rows[0]["ISSUPERHIGHBUILDING"].ToString() == "")//高层建筑
			{
				printDoc.ReplaceTable.Add("%is1%","□");
				printDoc.ReplaceTable.Add("%is2%","□");
			}
			else if(ds.Tables["tbCensorPrjInfo"].Rows[0]["ISSUPERHIGHBUILDING"].ToString() == "1")
			{
				printDoc.ReplaceTable.Add("%is1%","√");
				printDoc.ReplaceTable.Add("%is2%","□");
			}
			else
			{
				printDoc.ReplaceTable.Add("%is1%","□");
				printDoc.ReplaceTable.Add("%is2%","√");
			}
			//第一签审意见和日期
			if(ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPCENSORRESULT"].ToString() == "")
			{
				// Same three-way rule as the high-rise boxes: an empty DEPCENSORRESULT ticks
				// neither box, "1" ticks %result1%, and any other value ticks %result2%.
				printDoc.ReplaceTable.Add("%result1%","□");
				printDoc.ReplaceTable.Add("%result2%","□");
			}
			else if(ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPCENSORRESULT"].ToString() == "1")
			{
				printDoc.ReplaceTable.Add("%result1%","√");
				printDoc.ReplaceTable.Add("%result2%","□");
			}
			else
			{
				printDoc.ReplaceTable.Add("%result1%","□");
				printDoc.ReplaceTable.Add("%result2%","√");
			}
			if(ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPCENSORDATE"] == System.DBNull.Value)
			{
				printDoc.ReplaceTable.Add("%year3%","&nbsp;&nbsp;&nbsp;&nbsp;");
				printDoc.ReplaceTable.Add("%MM3%","&nbsp;&nbsp;");
				printDoc.ReplaceTable.Add("%dd3%","&nbsp;&nbsp;");
			}
			else
			{
				dt = (DateTime)ds.Tables["tbCensorPrjInfo"].Rows[0]["DEPCENSORDATE"];
				printDoc.ReplaceTable.Add("%year3%",dt.ToString("yyyy"));
				printDoc.ReplaceTable.Add("%MM3%",dt.ToString("MM"));
				printDoc.ReplaceTable.Add("%dd3%",dt.ToString("dd"));
			}

			// There are exactly six specialty slots. Rows beyond six are ignored, and unused slots
			// get &nbsp;. The reviewer name comes from the first tbspeccensorinfo2 row with the
			// same SpecName.
			for(k=1;k<=6;k++)
			{
				sSpecName = "%spacname" + k.ToString() + "%";
				// Row k-1 of tbspeccensorinfo feeds slot k; with 4 rows, slots 1 to 4 get names
				// and slots 5 and 6 take the else branch.
				if(ds.Tables["tbspeccensorinfo"].Rows.Count >= k)
				{
					// Doubling each apostrophe escapes the name inside the DataTable.Select string
					// literal, so a name containing ' still matches instead of breaking the filter
					// expression.
					dr = ds.Tables["tbspeccensorinfo2"].Select(string.Format("SpecName='{0}'",ds.Tables["tbspeccensorinfo"].Rows[k-1]["SpecName"].ToString().Replace("'","''")));
					sSpecValue = ds.Tables["tbspeccensorinfo"].Rows[k-1]["SpecName"].ToString();
					printDoc.ReplaceTable.Add(sSpecName,sSpecValue);
					// With no matching reviewer row, the specialty name is still shown and only
					// the reviewer field is left blank.
					if(dr == null || dr.Length == 0)
						printDoc.ReplaceTable.Add("%UserName" + k.ToString() + "%","&nbsp;");
					else
						printDoc.ReplaceTable.Add("%UserName" + k.ToString() + "%",dr[0]["ExamUserName"].ToString());
				}
				else
				{
					printDoc.ReplaceTable.Add(sSpecName,"&nbsp;");
					printDoc.ReplaceTable.Add("%UserName" + k.ToString() + "%","&nbsp;");
				}
			}
			//填充审查结论
			if(ds.Tables["tbCensorInfo"].Rows[0]["CensorResultNum"].ToString() == "001")
			{
				// Only row 0 of tbCensorInfo decides the conclusion: "001" ticks %Result1%, any
				// other non-empty code ticks %Result2%, and an empty code ticks neither.
				printDoc.ReplaceTable.Add("%Result1%","√");
				printDoc.ReplaceTable.Add("%Result2%","□");
			}
			else if(ds.Tables["tbCensorInfo"].Rows[0]["CensorResultNum"].ToString() != "")
			{
				printDoc.ReplaceTable.Add("%Result1%","□");
				printDoc.ReplaceTable.Add("%Result2%","√");
			}
			else
			{
				printDoc.ReplaceTable.Add("%Result1%","□");
				printDoc.ReplaceTable.Add("%Result2%","□");
			}
			// The name embeds the current date as yyyyMMdd, not a review date; PrintDoc receives
			// only this name and works from the ReplaceTable already filled on printDoc.
			sFileName = strPrjName + "_技术性审查_审查报告书（" + DateTime.Now.ToString("yyyyMMdd") + "）.doc";
			printDoc.PrintDoc(sFileName);
		}
		/// <summary>
		/// 打印节能审查意见书(哈尔滨)
		/// </summary>
		public void Print_JieNeng_CenSorIdea_haerbin(DataSet ds,string strPrjName,string strTemplateName)
		{
			// This method does not require tbCensorInfo rows; with none, zero pages are built, and
			// this early return leaves ds undisposed.
			if(ds.Tables["tbCensorPrjInfo"].Rows.Count == 0)
			{
				MessageBox.Show("项目基本信息意外丢失！","提示");
				return;
			}

			Hashtable htTemp = null;
			string sTemp;
			DataRow[] drFind = null;
			// These tbCensorInfo columns are filled into each list row; every column named here
			// must exist in the table, or dr[strPro] throws.
			string[] htArray = new String[]{"PlotNo","RuleBreakDesc","RegionRuleDetail","RuleBreakTypeName","CensorResultName"};

			int iPrintCount = 0,iPadRowCount;
			int iPageItemCount;
			string sPageContent = "";
			string sPageItemContent = "";
			string sTempPageContent = "";
			string sOnePageContent = "";
			string sPageTemplateContent = "";
			string sPageItemTemplateContent = "";
			string sPageBegin = "%PageB%",sPageEnd = "%PageE%";
			string sLoopBegin = "%LoopB%",sLoopEnd = "%LoopE%";
			int nBeginPos,nEndPos;
			FileStream fs = null;
			try
			{
				// The template is read from the Templates folder under the startup path in one
				// Read call sized to the file length, then decoded as gb2312; any failure shows
				// the message and ends the method.
				fs = new FileStream(Application.StartupPath + @"\Templates\" + strTemplateName,FileMode.Open,FileAccess.Read);
				byte[] b = new byte[fs.Length];
				fs.Read(b,0,b.Length);
				fs.Close();
				fs.Dispose();
				fs = null;
				sPageTemplateContent = Encoding.GetEncoding("gb2312").GetString(b);
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,"提示");
				return;
			}
			finally
			{
				if(fs != null)
				{
					fs.Close();
					fs.Dispose();
				}
				fs = null;
			}

			//大表基本信息替换域初始化
			htTemp = new Hashtable();

			sTemp = ds.Tables["tbCensorPrjInfo"].Rows[0]["JieNeng"].ToString();
			// Insert at index 1 needs a JieNeng value of at least one character, since an empty
			// value throws ArgumentOutOfRangeException; "AB" becomes "A B".
			htTemp.Add("%JieNeng%",sTemp.Insert(1," "));//强制换行
			htTemp.Add("%PrjName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString());
			htTemp.Add("%PrjCode%",ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjCode"].ToString());
			htTemp.Add("%Address%",ds.Tables["tbCensorPrjInfo"].Rows[0]["Address"].ToString());
			htTemp.Add("%BUILDCORPNAME%",ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildCorpname"].ToString());
			htTemp.Add("%EconCorpName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpname"].ToString());
			htTemp.Add("%DesignCorpName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpName"].ToString());
			htTemp.Add("%COPRCMAN%",ds.Tables["tbCensorPrjInfo"].Rows[0]["COPRCMAN"].ToString());
			htTemp.Add("%OFFICEPHONE%",ds.Tables["tbCensorPrjInfo"].Rows[0]["OFFICEPHONE"].ToString());
			htTemp.Add("%EconCorpTitleLevel%",ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpTitleLevel"].ToString());
			htTemp.Add("%EconCorpCertCode%",ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpCertCode"].ToString());
			htTemp.Add("%DesignCorpTitleLevel%",ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpTitleLevel"].ToString());
			htTemp.Add("%DesignCorpCertCode%",ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpCertCode"].ToString());
			htTemp.Add("%CenSorShipName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["CenSorShipName"].ToString());
			//填充
			foreach(string strRep in htTemp.Keys)
				sPageTemplateContent = sPageTemplateContent.Replace(strRep,htTemp[strRep].ToString());


			//清空
			drFind = null;
			//列表信息
			htArray = new String[]{"PlotNo","RuleBreakDesc","RegionRuleDetail","RuleBreakTypeName","CensorResultName"};
			iPageItemCount = 0;//当前这页有几行记录
			sPageContent = "";
			sPageItemContent = "";
			sTempPageContent = "";
			sLoopBegin = "%LoopB%";
			sLoopEnd = "%LoopE%";

			//获取分页内容
			nBeginPos = sPageTemplateContent.IndexOf(sPageBegin);
			nEndPos = sPageTemplateContent.IndexOf(sPageEnd);
			// Both page markers must be present, with the end after the begin; otherwise the
			// template is reported as damaged and nothing is written.
			if(!(nBeginPos >= 0 && nEndPos >= 0 && nEndPos > nBeginPos))
			{
				MessageBox.Show("模板文件：" + strTemplateName + " 意外损坏！","提示");
				return;
			}
			// The begin and end markers are both seven characters, so subtracting the end marker's
			// length gives the span strictly between them. For "%PageB%abc%PageE%", nBeginPos is 0
			// and nEndPos is 10, so Substring(7, 3) yields "abc".
			sOnePageContent = sPageTemplateContent.Substring(nBeginPos + sPageBegin.Length,nEndPos - nBeginPos - sPageEnd.Length);
			//获取列表项
			nBeginPos = sOnePageContent.IndexOf(sLoopBegin);
			nEndPos = sOnePageContent.IndexOf(sLoopEnd);
			if(!(nBeginPos >= 0 && nEndPos >= 0 && nEndPos > nBeginPos))
			{
				MessageBox.Show("模板文件：" + strTemplateName + " 意外损坏！","提示");
				return;
			}
			// The row template is the text strictly between %LoopB% and %LoopE%, by the same
			// arithmetic as the page block, since both loop markers are also seven characters.
			sPageItemTemplateContent = sOnePageContent.Substring(nBeginPos + sLoopBegin.Length,nEndPos - nBeginPos - sLoopEnd.Length);

			//初始化审查表格
			DataTable dtNew = new DataTable();
			// dtNew keeps each distinct CensorName/SpecName/UserName combination once, in the
			// order first met in tbCensorInfo, and each kept row becomes one printed page.
			dtNew.Columns.Add("CensorName",typeof(string));
			dtNew.Columns.Add("SpecName",typeof(string));
			dtNew.Columns.Add("UserName",typeof(string));

			foreach(DataRow dr in ds.Tables["tbCensorInfo"].Rows)
			{
				// Select looks for a copy of this combination already added; only an unseen
				// combination is appended, so repeated tbCensorInfo rows give one page.
				DataRow[] dr1= dtNew.Select(string.Format("CensorName='{0}' and SpecName='{1}' and UserName='{2}'",dr["CensorName"].ToString().Replace("'","''"),dr["SpecName"].ToString().Replace("'","''"),dr["UserName"].ToString().Replace("'","''")));
				if(dr1 != null && dr1.Length > 0 )
				{
	
				}
				else
				{
					dtNew.Rows.Add(new object[]{dr["CensorName"],dr["SpecName"],dr["UserName"]});
				}			
			}

			//开始循环分页处理
			foreach(DataRow drArray in dtNew.Rows)
			{
				// htTemp is reused from the header step; clearing it drops those keys, which were
				// already applied, leaving only this page's own placeholders.
				htTemp.Clear();//清空列表头
				//填充列表头
				htTemp.Add("%CensorName%",drArray["CensorName"].ToString());
				htTemp.Add("%SpecName%",drArray["SpecName"].ToString());
				htTemp.Add("%UserName%",drArray["UserName"].ToString());
				
				// drFind gathers every tbCensorInfo row with this page's combination; these become
				// the page's list rows, and the first of them supplies the page date.
				drFind = ds.Tables["tbCensorInfo"].Select(string.Format("CensorName='{0}' and SpecName='{1}' and UserName='{2}'",drArray["CensorName"].ToString().Replace("'","''"),drArray["SpecName"].ToString().Replace("'","''"),drArray["UserName"].ToString().Replace("'","''")));

				// A DBNull CensorDate on the first matching row prints as four &nbsp; instead of a
				// yyyy-MM-dd date.
				if(drFind != null && drFind.Length > 0 && drFind[0]["CensorDate"] != System.DBNull.Value)
					htTemp.Add("%CensorDate%",((DateTime)drFind[0]["CensorDate"]).ToString("yyyy-MM-dd"));
				else
					htTemp.Add("%CensorDate%","&nbsp;&nbsp;&nbsp;&nbsp;");

				// iPrintCount numbers the pages from 1, and after the loop it equals the page
				// total used for %PageCount%.
				iPrintCount++;//列表页数
				htTemp.Add("%PageIndex%",iPrintCount.ToString());
				sPageItemContent = "";
				sTempPageContent = "";
				if(drFind != null && drFind.Length > 0)
				{
					//本页最多有10行
					iPageItemCount = 0;
					foreach(DataRow dr in drFind)
					{
						// The running index numbers the rows 1, 2, 3 and so on into each row's
						// %CensorID%.
						iPageItemCount++;//当前的记录索引
						sTempPageContent = sPageItemTemplateContent;
						sTempPageContent = sTempPageContent.Replace("%CensorID%",iPageItemCount.ToString());//此处要替换记录数
						// Empty field values become &nbsp; rather than nothing. Every row template
						// placeholder is replaced on each row.
						foreach(string strPro in htArray)
						{
							if(dr[strPro].ToString() != "")
								sTempPageContent = sTempPageContent.Replace("%" + strPro + "%",dr[strPro].ToString());
							else
								sTempPageContent = sTempPageContent.Replace("%" + strPro + "%","&nbsp;");
						}
						sPageItemContent += sTempPageContent;
					}
				}
				//不到10行补全
				if(drFind == null || drFind.Length < 10)
				{
					// Pages are padded to ten rows but never split: 3 matches give rows 1 to 3
					// filled and blank rows 4 to 10, while 12 matches print all 12 rows with no
					// padding.
					iPadRowCount = 10;
					if(drFind != null)
						iPadRowCount -= drFind.Length;
					// The counter restarts from the number of real rows, so blank rows continue
					// the numbering rather than starting again at 1.
					if(drFind != null)
						iPageItemCount = drFind.Length;
					else
						iPageItemCount = 0;
					for(int i=0;i<iPadRowCount;i++)
					{
						iPageItemCount++;
						sTempPageContent = sPageItemTemplateContent;
						sTempPageContent = sTempPageContent.Replace("%CensorID%",iPageItemCount.ToString());//此处要替换记录数
						foreach(string strPro in htArray)
						{
							sTempPageContent = sTempPageContent.Replace("%" + strPro + "%","&nbsp;");
						}
						sPageItemContent += sTempPageContent;
					}
				}
				//开始对页面基本信息进行替换
				sTempPageContent = sOnePageContent;
				// Header keys are replaced in a fresh copy of the page block; the loop markers are
				// not keys, so they survive for the splice that follows.
				foreach(string strRep in htTemp.Keys)
					sTempPageContent = sTempPageContent.Replace(strRep,htTemp[strRep].ToString());
				//将列表项置入页面
				sLoopBegin = "%LoopB%";
				sLoopEnd = "%LoopE%";
				nBeginPos = sTempPageContent.IndexOf(sLoopBegin);
				nEndPos = sTempPageContent.IndexOf(sLoopEnd);
				// Remove deletes the row template together with both markers: for
				// "%LoopB%x%LoopE%" at position 0, nEndPos is 8, and 8 + 7 = 15 characters go,
				// which is the whole span.
				sTempPageContent = sTempPageContent.Remove(nBeginPos,nEndPos - nBeginPos + sLoopEnd.Length);
				// The built rows go in where the markers stood; pages after the first are then
				// joined with a page-break element so each combination starts on a new printed
				// page.
				sTempPageContent = sTempPageContent.Insert(nBeginPos,sPageItemContent);
				//加入页面队列
				if(sPageContent == "")
					sPageContent = sTempPageContent;
				else
					sPageContent = sPageContent + "<br clear=all style='page-break-before:always'>" + sTempPageContent;
			}
			//插入页数
			sPageContent = sPageContent.Replace("%PageCount%",iPrintCount.ToString());
			//将每页都置入整个文件中
			sPageBegin = "%PageB%";
			// %PageCount% has already been replaced on every page with the final iPrintCount, a
			// total known only after the loop finished.
			sPageEnd = "%PageE%";
			// The original page block, markers included, is swapped for all built pages; with no
			// combinations the block simply disappears.
			nBeginPos = sPageTemplateContent.IndexOf(sPageBegin);
			nEndPos = sPageTemplateContent.IndexOf(sPageEnd);
			sPageTemplateContent = sPageTemplateContent.Remove(nBeginPos,nEndPos - nBeginPos + sPageEnd.Length);
			sPageTemplateContent = sPageTemplateContent.Insert(nBeginPos,sPageContent);
			//修改打印文件名
			sTemp = strPrjName + string.Format("_{0}_审查意见书（",ds.Tables["tbCensorPrjInfo"].Rows[0]["JieNeng"]) + DateTime.Now.ToString("yyyyMMdd") + "）.doc";


			// The suggested file name uses the raw JieNeng value without the space inserted for
			// the header; cancelling the dialog writes nothing.
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.FileName = sTemp;
			if(dlg.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// FileMode.Create overwrites an existing file; after the gb2312 bytes are
					// written, Process.Start opens the file with the application associated with
					// its extension.
					fs = new FileStream(dlg.FileName,FileMode.Create,FileAccess.Write);
					// The output is encoded with gb2312, as the template was read.
					byte[] b = Encoding.GetEncoding("gb2312").GetBytes(sPageTemplateContent);
					fs.Write(b,0,b.Length);
					fs.Close();
					fs.Dispose();
					fs = null;
					System.Diagnostics.Process.Start(dlg.FileName);
				}
				catch(Exception e)
				{
					MessageBox.Show(e.Message,"提示");
					return;
				}
				finally
				{
					if(fs != null)
					{
						fs.Close();
						fs.Dispose();
					}
					fs = null;
				}
			}
		}
		/// <summary>
		/// 打印审查合格书(浙江)
		/// </summary>
		public void Print_CensorGrade_ZJ(DataSet ds,string strPrjName,string strTemplateName)
		{
			NewTemplatePrint printDoc;
			string sTemp;
			DateTime dt;
			string sFloors,investment,height,buildArea;

			// As in the report, each early return disposes ds before showing its message.
			if(ds.Tables["tbCensorPrjInfo"].Rows.Count == 0)
			{
				ds.Dispose();
	
				MessageBox.Show("项目基本信息意外丢失！","提示");
				return;

			}
			if(ds.Tables["tbCensorInfo"].Rows.Count == 0)
			{
				ds.Dispose();
	
				MessageBox.Show("尚未生成审查报告，无法打印审查合格书！","提示");
				return;
			}
			//初始化文档操作类
			printDoc = new NewTemplatePrint(strTemplateName);

			sTemp = string.Empty;
			dt = DateTime.MinValue;
			//整理楼层
			sFloors = "&nbsp;";
			// Above-ground and underground counts are joined with <br>. With only an underground
			// count, the result is "&nbsp;<br>地下：n".
			if(ds.Tables["tbCensorPrjInfo"].Rows[0]["FLOORCOUNT"].ToString().Trim() != "")
				sFloors = "地上：" + ds.Tables["tbCensorPrjInfo"].Rows[0]["FLOORCOUNT"].ToString();
			if(ds.Tables["tbCensorPrjInfo"].Rows[0]["BOTTOMFLOORCOUNT"].ToString().Trim() != "")
				sFloors = sFloors + "<br>地下：" + ds.Tables["tbCensorPrjInfo"].Rows[0]["BOTTOMFLOORCOUNT"].ToString();

			investment = "&nbsp;";
			// double.Parse throws if a non-null value is not numeric. Zero or negative values
			// print as &nbsp;.
			if(ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLINVEST"] != System.DBNull.Value && double.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLINVEST"].ToString()) > 0)
			{
				// An ALLINVEST of "120" yields "120万元"; a value of 0 or below keeps &nbsp;.
				investment = ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLINVEST"].ToString() + "万元";
			}
			height = "&nbsp;";
			if(ds.Tables["tbCensorPrjInfo"].Rows[0]["BUILDHEIGHT"] != System.DBNull.Value && double.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["BUILDHEIGHT"].ToString()) > 0)
			{
				// The height gets the 米 suffix under the same rule: it must be non-null and parse
				// above zero.
				height = ds.Tables["tbCensorPrjInfo"].Rows[0]["BUILDHEIGHT"].ToString() + "米";
			}
			buildArea = "&nbsp;";
			if(ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLAREA"] != System.DBNull.Value && double.Parse(ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLAREA"].ToString()) > 0)
			{
				buildArea = ds.Tables["tbCensorPrjInfo"].Rows[0]["ALLAREA"].ToString() + "万平米";
			}
			//填充数据
			printDoc.ReplaceTable.Add("%PrjCode%",ds.Tables["tbCensorPrjInfo"].Rows[0]["Prjcode"].ToString());
			printDoc.ReplaceTable.Add("%CenSorShipName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["CenSorShipName"].ToString());

			printDoc.ReplaceTable.Add("%PrjName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["PRJNAME"].ToString());
			printDoc.ReplaceTable.Add("%ADDRESS%",ds.Tables["tbCensorPrjInfo"].Rows[0]["ADDRESS"].ToString());
			// The prepared strings already carry their units or &nbsp;, unlike the report, which
			// appends units to the raw values.
			printDoc.ReplaceTable.Add("%ALLINVEST%",investment);
			printDoc.ReplaceTable.Add("%STRUCTURETYPENAME%",ds.Tables["tbCensorPrjInfo"].Rows[0]["STRUCTURETYPENAME"].ToString());
			printDoc.ReplaceTable.Add("%FLOORCOUNT%",sFloors);//楼层数
			printDoc.ReplaceTable.Add("%BUILDHEIGHT%",height);
			printDoc.ReplaceTable.Add("%ALLAREA%",buildArea);
			
			printDoc.ReplaceTable.Add("%BuildCorpName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildCorpName"].ToString());
			printDoc.ReplaceTable.Add("%COPRCMAN%",ds.Tables["tbCensorPrjInfo"].Rows[0]["COPRCMAN"].ToString());
			printDoc.ReplaceTable.Add("%EconCorpName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpName"].ToString());
			printDoc.ReplaceTable.Add("%EconCorpTitleLevel%",ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpTitleLevel"].ToString());
			printDoc.ReplaceTable.Add("%EconCorpCertCode%",ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpCertCode"].ToString());
			printDoc.ReplaceTable.Add("%DesignCorpName%",ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpName"].ToString());//设计单位（人员）
			printDoc.ReplaceTable.Add("%DesignCorpTitleLevel%",ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpTitleLevel"].ToString());//设计单位（人员）
			printDoc.ReplaceTable.Add("%DesignCorpCertCode%",ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpCertCode"].ToString());//设计单位（人员）
			// Like the report, the method ends by passing a file name stamped with today's date to
			// PrintDoc, which works from the filled ReplaceTable.
			printDoc.PrintDoc(strPrjName + "_技术性审查_审查合格书（" + DateTime.Now.ToString("yyyyMMdd") + "）.doc");
		}
	}
}

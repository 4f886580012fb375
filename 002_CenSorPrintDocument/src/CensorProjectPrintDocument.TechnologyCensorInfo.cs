/*
 * Builds printable review documents for a project from a DataSet. The first method reads an HTML
 * template and fills its tags from the project, review and per-specialty tables. It repeats one
 * page block for each specialty row, with a findings table of fixed height, then writes the result
 * under a chosen .doc name and opens it. The second method counts review findings and
 * nonconformities by type and hands each tag and count to NewTemplatePrint, which receives the
 * template name first and the output file name last. Both methods depend on fixed table and column
 * names in the DataSet and on template tags written as %Name%.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;

namespace CenSorPrintDocument
{
	public partial class CensorProjectPrintDocument
	{
		/// <summary>
		/// Reads the tables tbCensorPrjInfo, tbCensorInfo, tbSpecCensorInfo and tbCensorIdea,
		/// taking only row 0 of the first two. Failures while loading, parsing the template
		/// structure or saving are shown in a message box and end the method without throwing.
		/// </summary>
		public void Print_Technology_CensorInfo( DataSet ds , string strPrjName , string strTemplateName )
		{
			string strTempValue = "" , strHtml = "" , strKey = "" ;
			FileStream fs = null ;
			byte[] byteFile = null ;
			// Printing stops if project info is missing, if no technical review row exists, or if
			// the review row's IsCensorReport is "1". Only the final else produces a document.
			if( ds.Tables["tbCensorPrjInfo"].Rows.Count <= 0 )
			{
				MessageBox.Show( "项目基本信息意外丢失！" , "提示" );
			}
			else if( ds.Tables["tbCensorInfo"].Rows.Count <= 0 )
			{
				MessageBox.Show( "还未开始技术性审查！" , "提示" );
			}
			else if( ds.Tables["tbCensorInfo"].Rows[0]["IsCensorReport"].ToString()=="1" )
			{
				MessageBox.Show( "请先选择审查阶段再打印！" , "提示" );
			}
			else
			{
					#region 载入模板
				// The whole template is read into memory at once. fs is set to null after a normal
				// close, so the finally block closes it only when an exception left it open.
				try
				{
					fs = new FileStream( Application.StartupPath + @"\Templates\" + strTemplateName , FileMode.Open , FileAccess.Read );
					byteFile = new byte[fs.Length] ;
					fs.Read( byteFile , 0 , byteFile.Length );
					fs.Close();
					fs.Dispose();
					fs = null ;
				}
				catch( System.Exception e )
				{
					MessageBox.Show(  e.Message , "提示" );
					return ;
				}
				finally
				{
					if( fs != null )
					{
						fs.Close();
						fs.Dispose();
					}
					fs = null ;
				}

				// The template bytes are decoded as gb2312, so templates must be saved in that
				// encoding for their Chinese text and tags to match.
				strHtml = System.Text.Encoding.GetEncoding("gb2312").GetString( byteFile );
					#endregion


					#region 替换公共部分
				// objHtmlTableBM maps each tag to its replacement text. Hashtable.Add throws on a
				// repeated key, so each tag is added once per fill.
				Hashtable objHtmlTableBM = new Hashtable() ;
				string strFileName = "" ;
				string strCensorName = ds.Tables["tbCensorInfo"].Rows[0]["CensorName"].ToString();
					#endregion

				DateTime dt = DateTime.MinValue ;

				string strTagID = "" , strTagText = "" ;//循环替换标签
				strTagText = "%PrjName%";
				objHtmlTableBM.Add( strTagText, ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"].ToString() );
				strTagText = "%BuildCorpname%"; 
				objHtmlTableBM.Add( strTagText, ds.Tables["tbCensorPrjInfo"].Rows[0]["BuildCorpname"].ToString() );
				strTagText = "%EconCorpname%";
				objHtmlTableBM.Add( strTagText, ds.Tables["tbCensorPrjInfo"].Rows[0]["EconCorpname"].ToString() );
				strTagText = "%DesignCorpName%";
				objHtmlTableBM.Add( strTagText, ds.Tables["tbCensorPrjInfo"].Rows[0]["DesignCorpName"].ToString() );
				strTagText = "%Prjcode%";
				objHtmlTableBM.Add( strTagText, ds.Tables["tbCensorPrjInfo"].Rows[0]["Prjcode"].ToString() );
				strTagText = "%CenSorShipName%";
				objHtmlTableBM.Add( strTagText, ds.Tables["tbCensorPrjInfo"].Rows[0]["CenSorShipName"].ToString() );
				strTagText = "%CensorName%";
				objHtmlTableBM.Add( strTagText, ds.Tables["tbCensorInfo"].Rows[0]["CensorName"].ToString() );
				// A null review end date puts two spaces in each of the year, month and day slots,
				// which keeps the printed date line blank but spaced.
				if( ds.Tables["tbCensorInfo"].Rows[0]["CensorEDate"]==System.DBNull.Value )
				{
					objHtmlTableBM.Add( "%BYYYY%", "  ");
					objHtmlTableBM.Add( "%BMM%", "  " );
					objHtmlTableBM.Add( "%BDD%", "  " );
				}
				else
				{
					dt = ( DateTime )ds.Tables["tbCensorInfo"].Rows[0]["CensorEDate"] ;
					objHtmlTableBM.Add( "%BYYYY%", dt.ToString("yyyy")  );
					objHtmlTableBM.Add( "%BMM%", dt.ToString("MM") );
					objHtmlTableBM.Add( "%BDD%", dt.ToString("dd") );
				}

				// CensorResultNum is compared as text. "001", "002" and "003" tick BCRNum_1, _2 or
				// _3 with √ and leave the other two as □; any other value leaves all three
				// unticked.
				if( ds.Tables["tbCensorInfo"].Rows[0]["CensorResultNum"].ToString()=="001" )
				{
					strTagID = "%" + "BCRNum_1" + "%";	
					strTempValue = "√";
					objHtmlTableBM.Add( strTagID, strTempValue );
				}
				else
				{
					strTagID = "%" + "BCRNum_1" + "%";		
					strTempValue = "□";
					objHtmlTableBM.Add( strTagID, strTempValue );
				}
				if( ds.Tables["tbCensorInfo"].Rows[0]["CensorResultNum"].ToString()=="002" )
				{
					strTagID = "%" + "BCRNum_2" + "%";		
					strTempValue = "√";
					objHtmlTableBM.Add( strTagID, strTempValue );
				}
				else
				{
					strTagID = "%" + "BCRNum_2" + "%";		
					strTempValue = "□";
					objHtmlTableBM.Add( strTagID, strTempValue );
				}
				if( ds.Tables["tbCensorInfo"].Rows[0]["CensorResultNum"].ToString()=="003" )
				{
					strTagID = "%" + "BCRNum_3" + "%";
					strTempValue = "√";
					objHtmlTableBM.Add( strTagID, strTempValue );
				}
				else
				{
					strTagID = "%" + "BCRNum_3" + "%";		
					strTempValue = "□";
					objHtmlTableBM.Add( strTagID, strTempValue );
				}
					#region 替换
				// These common tags are replaced across the whole template before the page block
				// is cut out. Project and review values inside the page block are therefore
				// already filled in every copy made below.
				foreach( string s in objHtmlTableBM.Keys )
					strHtml = strHtml.Replace( s , objHtmlTableBM[s].ToString() );
					#endregion
				DataRow[] drs = null ;
					#region 替换主表部分
				// Column names of tbCensorIdea. Each is also used as the tag %Column% in the row
				// template.
				string [] TableCols = new string[]{
													  "PlotNo"				  ,
													  "RuleBreakDesc"		  ,
													  "RegionRuleDetail"	  ,
													  "RuleBreakTypeName"	  ,
													  "CensorResultName"
												  };
				// Page numbering starts at 1 and is raised before each specialty page, so the
				// first specialty page is numbered 2.
				int iPageIndex = 1 ;

				int iLoop = 0 ;
				int iCurIndex = 0 ;

				string strTmp = "" ;
				strKey = "";
				int iB = 0 ;
				int iE = 0 ;
				string strTableRow = ""  ;
				string strTableAllBM = ""  ;
				string strRowTemplate = "" ;
				string strPageAll = "" ;

				strKey = "";
				iB = 0 ;
				iE = 0 ;
				strTableRow = ""  ;
				strTableAllBM = ""  ;

						#region 替换主表部分

				// The page block lies between %BLoopPageTag% and %ELoopPageTag%. Missing or
				// reversed markers are treated as a damaged template and end the print.
				strKey = "%BLoopPageTag%";
				iB = strHtml.IndexOf( strKey ) ;
				strKey = "%ELoopPageTag%";
				iE = strHtml.IndexOf( strKey ) ;

				if( iB>=0 && iE>=0 && iE>iB )
				{
					// strKey holds the end marker at this point, but both markers are 14
					// characters long. iB plus that length still lands just after the begin
					// marker, and the extracted text excludes both markers.
					strTmp = strHtml.Substring( iB+strKey.Length , iE - iB - strKey.Length );
				}
				else
				{
					MessageBox.Show( "模板文件：" + strTemplateName + " 意外损坏！" , "提示" );
					return ;
				}
				iB = 0 ;
				iE = 0 ;
				strTableRow = ""  ;
				strTableAllBM = ""  ;

				// Within the page block, the table row template lies between %LoopB% and %LoopE%,
				// both 7 characters long. It is found the same way.
				strKey = "%LoopB%";
				iB = strTmp.IndexOf( strKey ) ;
				strKey = "%LoopE%";
				iE = strTmp.IndexOf( strKey ) ;
				if( iB>=0 && iE>=0 && iE>iB )
				{
					strRowTemplate = strTmp.Substring( iB+strKey.Length , iE - iB - strKey.Length );
				}
				else
				{
					MessageBox.Show( "模板文件：" + strTemplateName + " 意外损坏！" , "提示" );
					return ;
				}
				// Each specialty row yields one copy of the page block. The map is cleared first
				// so its keys can be added again without a duplicate-key error.
				foreach( DataRow dr in ds.Tables["tbSpecCensorInfo"].Rows )
				{
					objHtmlTableBM.Clear();
					objHtmlTableBM.Add( "%SpecName%" , dr["Specname"].ToString() );
					objHtmlTableBM.Add( "%CENSORIDEA%" , dr["CensorIdea"].ToString() );
					objHtmlTableBM.Add( "%ExamUserName%" , dr["ExamUserName2"].ToString() );
					objHtmlTableBM.Add( "%UserName%" , dr["UserName2"].ToString() );
					// The result code is parsed as an integer, so "002" gives 2 and ticks
					// CensorResultNum_2. A null gives -1, which ticks none of the three boxes.
					iLoop = dr["censorResultNum"]!=System.DBNull.Value ? int.Parse( dr["censorResultNum"].ToString() ):-1 ;
					for( int returnVal = 1 ; returnVal <= 3 ; ++returnVal )
					{
						strTagID = "%" + "CensorResultNum_" + returnVal.ToString() + "%";
						if( returnVal==iLoop )
							strTempValue = "√";
						else
							strTempValue = "□" ;
						objHtmlTableBM.Add( strTagID, strTempValue );
					}
					if( dr["CensorDate"]==System.DBNull.Value )
					{
						objHtmlTableBM.Add( "%SYYYY%", "  ");
						objHtmlTableBM.Add( "%SMM%", "  " );
						objHtmlTableBM.Add( "%SDD%", "  " );
					}
					else
					{
						dt = ( DateTime )dr["CensorDate"] ;
						objHtmlTableBM.Add( "%SYYYY%", dt.ToString("yyyy")  );
						objHtmlTableBM.Add( "%SMM%", dt.ToString("MM") );
						objHtmlTableBM.Add( "%SDD%", dt.ToString("dd") );
					}
							#region 替换标签
					// With three specialty rows, the pages are numbered 2, 3 and 4.
					iPageIndex ++ ;
					objHtmlTableBM.Add( "%PageIndex_1%" , iPageIndex.ToString() );


							#region 替换数据部分
					strTableAllBM = "" ;
					// Findings for this specialty are the tbCensorIdea rows whose
					// SpecCensorInfoNum equals the current row's value. They are numbered from 1
					// in %CensorID% in the order Select returns them.
					drs = ds.Tables["tbCensorIdea"].Select( "SpecCensorInfoNum=" + dr["SpecCensorInfoNum"].ToString()  );
					if( drs!=null && drs.Length>0 )
					{
						iCurIndex = 0 ;
						foreach( DataRow dr2 in drs )
						{
							iCurIndex ++ ;
							strTableRow = strRowTemplate;
							strTableRow = strTableRow.Replace( "%CensorID%" , iCurIndex.ToString() );
							foreach( string tableCol in TableCols )
							{
								// Empty cells get &nbsp; so the HTML table cell still renders with
								// height.
								if( dr2[tableCol].ToString() !="" )
									strTableRow = strTableRow.Replace( string.Format( "%{0}%" , tableCol ) , dr2[tableCol].ToString() );
								else
									strTableRow = strTableRow.Replace( string.Format( "%{0}%" , tableCol ) , "&nbsp;" );
							}
							strTableAllBM += strTableRow ;
						}
					}
					// The table is padded to at least 12 rows so every page shows the same grid.
					// With 5 findings, 7 blank rows numbered 6 to 12 follow; with 12 or more
					// findings, no padding is added.
					if( drs==null || drs.Length<12 )
					{
						iLoop = ( drs!=null && drs.Length<12 )  ? 12 - drs.Length  : 12 ;
						iCurIndex = ( drs!=null && drs.Length<12 )  ? drs.Length  : 0 ;
						for( int returnVal = 0 ; returnVal < iLoop ; ++returnVal )
						{
							iCurIndex ++ ;
							strTableRow = strRowTemplate;
							strTableRow = strTableRow.Replace( "%CensorID%" , iCurIndex.ToString() );
							foreach( string tableCol in TableCols )
							{
								strTableRow = strTableRow.Replace( string.Format( "%{0}%" , tableCol ) , "&nbsp;" );
							}
							strTableAllBM += strTableRow ;
						}
					}
					// Each page starts from a fresh copy of the page block, and the per-specialty
					// tags are replaced in it. The row template itself receives only %CensorID%
					// and column values, never these per-specialty tags.
					strTableRow = strTmp ;
					foreach( string s in objHtmlTableBM.Keys )
						strTableRow = strTableRow.Replace( s , objHtmlTableBM[s].ToString() );
					// The text from %LoopB% through %LoopE%, both markers included, is removed
					// from the page copy. The built rows are inserted at the same offset.
					strKey = "%LoopB%";
					iB = strTableRow.IndexOf( strKey ) ;
					strKey = "%LoopE%";
					iE = strTableRow.IndexOf( strKey ) ;
					strTableRow = strTableRow.Remove( iB , iE - iB + strKey.Length );
					strTableRow = strTableRow.Insert( iB , strTableAllBM );
					strPageAll += strTableRow ;
					#endregion
				}		
						#endregion

				// After the loop the counter is raised once more, so %PageIndex% receives the
				// specialty count plus 2. That gives 5 for three specialties and 2 for none.
				iPageIndex ++ ;
				strKey = "%BLoopPageTag%";
				iB = strHtml.IndexOf( strKey ) ;
				strKey = "%ELoopPageTag%";
				iE = strHtml.IndexOf( strKey ) ;
				// The original page block, including both markers, is replaced by all generated
				// pages in order. With no specialty rows, the block is simply removed.
				strHtml = strHtml.Remove( iB , iE - iB + strKey.Length );
				strHtml = strHtml.Insert( iB , strPageAll );
				strHtml = strHtml.Replace( "%PageIndex%" , iPageIndex.ToString() );
						#endregion

							#endregion

				// The suggested name joins the project name, the review name from tbCensorInfo and
				// today's date as yyyyMMdd.
				strFileName = strPrjName + string.Format( "_技术性审查_审查意见书【{0}】（{1}）" , strCensorName , DateTime.Now.ToString("yyyyMMdd") ) + ".doc" ;
				SaveFileDialog objFSD	= new System.Windows.Forms.SaveFileDialog();
				objFSD.FileName = strFileName ;
				// Cancelling the dialog ends the method without writing anything.
				if( objFSD.ShowDialog()==DialogResult.OK)
				{
					try
					{
						fs = new FileStream( objFSD.FileName , FileMode.Create , FileAccess.Write );
						// The HTML text is written in gb2312, as the template was read, under a
						// .doc name. Process.Start then opens it with the program associated with
						// .doc.
						byteFile = System.Text.Encoding.GetEncoding("gb2312").GetBytes( strHtml ) ; 
						fs.Write( byteFile , 0 , byteFile.Length );
						fs.Close();
						fs.Dispose();
						fs = null ;
						System.Diagnostics.Process.Start( objFSD.FileName );
					}
					catch( System.Exception e )
					{
						MessageBox.Show(  e.Message , "提示" );
						return ;
					}
					finally
					{
						if( fs != null )
						{
							fs.Close();
							fs.Dispose();
						}
						fs = null ;
					}
				}
			}
		}

		/// <summary>
		/// Unlike the first method, this one shows no messages about missing data. It reads row 0
		/// of tbCensorPrjInfo and counts rows of tbCensorIdea and tbCensorBadInfo.
		/// </summary>
		public void Print_Technology_CensorInfoGather( DataSet ds , string strPrjName , string strTemplateName )
		{
			//强制性条文分目表
			string[] strJiKeng = new string[]{
												 "796"        , 
												 "863"		  ,
												 "881"        ,
												 "1828 or RuleNum=1829 or RuleNum=1905 or RuleNum=1917"				  ,
												 "2    or RuleNum=3    or RuleNum=16   or RuleNum=49"				  ,
												 "3368 or RuleNum=3369 or RuleNum=3370 or RuleNum=3371 or RuleNum=3372" ,
												 "189  or RuleNum=190  or RuleNum=220  or RuleNum=285  or RuleNum=406"  ,
												 "658  or RuleNum=659  or RuleNum=684  or RuleNum=735  or RuleNum=758"  ,
												 "795  or RuleNum=796  or RuleNum=821  or RuleNum=839  or RuleNum=863  or ruleNum=881" ,
												 "890  or RuleNum=891  or RuleNum=908  or RuleNum=956  or RuleNum=991  or RuleNum=1010 or RuleNum=1037",
												 "1075 or RuleNum=1082 or RuleNum=1106 or RuleNum=1123 or RuleNum=1143 or RuleNum=1156 or RuleNum=1166",
												 "1174 or RuleNum=1175 or ruleNum=1205 or RuleNum=1270",
												 "1975 or RuleNum=1976 or RuleNum=2128 or RuleNum=2195",
												 "2258 or RuleNum=2259 or RuleNum=2319",
												 "2379 or RuleNum=2380 or RuleNum=2476 or RuleNum=2504",
												 "2550 or RuleNum=2551 or RuleNum=2737 or RuleNum=2806",
												 "2933 or RuleNum=2934 or RuleNum=2999 or RuleNum=3090",
												 "3112 or RuleNum=3113 or RuleNum=3160 or RuleNum=3234",
												 "3254 or RuleNum=3255 or RuleNum=3276",
												 "3303 or RuleNum=3304 or RuleNum=3336 or RuleNum=3342 or RuleNum=3350"
											 };
			//分目名称
			string[] strJiKengNames = new string[]{
													  "DiJiCensor",
													  "JiKeng",
													  "DiJiChuLi",
													  "City",
													  "JDesign",
													  "JEconomization",
													  "JFire",
													  "JEquiment",
													  "JBase",
													  "JFrame",
													  "JAseismatic",
													  "JCheckup",
													  "SHWater",
													  "ShArdent",
													  "ShFlarming",
													  "ShTraffic",
													  "ShRoad",
													  "ShBridge",
													  "ShHeath",
													  "ShAfforest"
												  };

			// Twenty-nine type codes, paired by index with strJiKengNames2. Entries 0 to 4 go with
			// company type '001', 5 to 16 with '002', and 17 to 28 with '003', so the second and
			// third groups reuse the codes 201 to 212.
			string[] strBadInfoTypeNums  = new string[]{
															  //建设单位
															  "101","102","103","104","105",
															  //施工单位
															  "201","202","203","204","205","206","207","208","209","210","211","212",
															  //监理单位
															  "201","202","203","204","205","206","207","208","209","210","211","212"
														  };
			//分目名称
			string[] strJiKengNames2 = new string[]{
													  "JNum1",
													  "JNum2",
													  "JNum3",
													  "JNum4",
													  "JNum5",
													  "KNum1",
													  "KNum2",
													  "KNum3",
													  "KNum4",
													  "KNum5",
													  "KNum6",
													  "KNum7",
													  "KNum8",
													  "KNum9",
													  "KNum10",
													  "KNum11",
													  "KNum12",
													  "ShNum1",
													  "ShNum2",
													  "ShNum3",
													  "ShNum4",
													  "ShNum5",
													  "ShNum6",
													  "ShNum7",
													  "ShNum8",
													  "ShNum9",
													  "ShNum10",
													  "ShNum11",
													  "ShNum12"
												  };
			// Tags and their values are collected in print.ReplaceTable and passed on by the final
			// PrintDoc call together with the suggested file name.
			NewTemplatePrint print = new NewTemplatePrint( strTemplateName );
			
			print.ReplaceTable.Add( "%PrjName%" , strPrjName );
			print.ReplaceTable.Add( "%CensorID%" , ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjCode"].ToString() );
			DataRow[] drs = null ;

				#region 强制性条文
			drs = null ;
			// Three totals count the tbCensorIdea rows whose ruleBreakTypeNum is '001', '002' or
			// '006'. An empty result stores 0.
			drs =  ds.Tables["tbCensorIdea"].Select( "ruleBreakTypeNum='001'" );
			if( drs!=null && drs.Length>0 )
				print.ReplaceTable.Add( "%BignessCount%" , drs.Length );
			else
				print.ReplaceTable.Add( "%BignessCount%" , 0 );

			drs = null ;
			drs =  ds.Tables["tbCensorIdea"].Select( "ruleBreakTypeNum='002'" );
			if( drs!=null && drs.Length>0 )
				print.ReplaceTable.Add( "%ForceCount%" , drs.Length );
			else
				print.ReplaceTable.Add( "%ForceCount%" , 0 );

			drs = null ;
			drs =  ds.Tables["tbCensorIdea"].Select( "ruleBreakTypeNum='006'" );
			if( drs!=null && drs.Length>0 )
				print.ReplaceTable.Add( "%Place%" , drs.Length );
			else
				print.ReplaceTable.Add( "%Place%" , 0 );

			// Every category tag is first set to 0, so categories outside the project's review
			// type still print as 0. The branches below overwrite only counts greater than zero.
			for( int i = 0 ; i < strJiKeng.Length ; ++i )
				print.ReplaceTable.Add( "%" + strJiKengNames[i] + "%" , 0 );

			// CensorTypeNum picks which slice of strJiKeng is counted: "001" uses entries 0 to 3,
			// "002" entries 4 to 11, and "003" entries 12 to 19. Any other value leaves every
			// category at 0.
			if( ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorTypeNum"].ToString()=="001" )
			{
				for( int i = 0 ; i <4 ; ++i )
				{
					drs = null ;
					// Each strJiKeng entry is the tail of an OR chain that follows "rulenum=".
					// Entry 3, for example, yields "ruleBreakTypeNum='002' and (rulenum=1828 or
					// RuleNum=1829 or RuleNum=1905 or RuleNum=1917)". The count is stored under
					// the tag with the same index in strJiKengNames.
					drs =  ds.Tables["tbCensorIdea"].Select( "ruleBreakTypeNum='002' and (rulenum=" + strJiKeng[i] +")" );
					if( drs!=null && drs.Length>0 )
						print.ReplaceTable["%" + strJiKengNames[i] + "%"] = drs.Length ;
				}
			}
			else if( ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorTypeNum"].ToString()=="002" )
			{
				for( int i = 4 ; i <12 ; ++i )
				{
					drs = null ;
					drs =  ds.Tables["tbCensorIdea"].Select( "ruleBreakTypeNum='002' and (rulenum=" + strJiKeng[i] + ")" );
					if( drs!=null && drs.Length>0 )
						print.ReplaceTable["%" + strJiKengNames[i] + "%"] = drs.Length;
				}
			}
			else if( ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorTypeNum"].ToString()=="003" )
			{
				for( int i = 12 ; i <strJiKeng.Length ; ++i )
				{
					drs = null ;
					drs =  ds.Tables["tbCensorIdea"].Select( "ruleBreakTypeNum='002' and (rulenum=" + strJiKeng[i] + ")" );
					if( drs!=null && drs.Length>0 )
						print.ReplaceTable["%" + strJiKengNames[i] + "%"] = drs.Length;
				}
			}
				#endregion

				#region 不符合项

			drs = null ;
			// BadnessCount counts the tbCensorBadInfo rows whose badinfotypenum is below '300'
			// under the filter's comparison.
			drs =  ds.Tables["tbCensorBadInfo"].Select( "badinfotypenum<'300'" );
			if( drs!=null && drs.Length>0 )
				print.ReplaceTable.Add( "%BadnessCount%" , drs.Length );
			else
				print.ReplaceTable.Add( "%BadnessCount%" , 0 );


			// Each of the 29 tags counts rows matching both the company type chosen by index range
			// and the type code at that index. For example, i = 5 counts BadCorpTypeNum '002' with
			// code 201 into %KNum1%.
			for( int i = 0 ; i < strJiKengNames2.Length ; ++i )
			{
				if( i <= 4 )
					drs = ds.Tables["tbCensorBadInfo"].Select( string.Format( "BadCorpTypeNum='001' and badinfotypenum={0}" , strBadInfoTypeNums[i] ) );
				else if( i > 4 && i <= 16 )
					drs = ds.Tables["tbCensorBadInfo"].Select( string.Format( "BadCorpTypeNum='002' and badinfotypenum={0}" , strBadInfoTypeNums[i] ) );
				else 
					drs = ds.Tables["tbCensorBadInfo"].Select( string.Format( "BadCorpTypeNum='003' and badinfotypenum={0}" , strBadInfoTypeNums[i] ) );

				if( drs!=null && drs.Length>0 )
					print.ReplaceTable.Add( "%" + strJiKengNames2[i] + "%" , drs.Length );
				else
					print.ReplaceTable.Add( "%" + strJiKengNames2[i] + "%" , 0 );
			}
				#endregion
			// The output name is the project name plus a fixed suffix and today's date as
			// yyyyMMdd, with a .doc extension.
			print.PrintDoc( strPrjName + "_技术性审查_审查汇总表（" + DateTime.Now.ToString("yyyyMMdd") + "）.doc" );
				
		}
	}
}

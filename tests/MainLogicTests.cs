/*
 * Exercises the business layer through a MainLogic instance obtained from CreateInstance and kept
 * in a static field, against a local database that most tests reset and log into as admin. Helpers
 * run SQL through GetSystemDictionaryDataTable and flatten tables into strings (columns joined by
 * |, rows by ,), so one Assert.Equal checks both values and order. Other helpers build rows from
 * name and value pairs and create a complete project as the edit screen would. Input checks that
 * show message boxes are wrapped so the box is closed and its text returned. CurrentUserInfo on
 * the shared instance carries over, so each data test starts with Reset and login.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ELLALIX.OperationLogic;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// ELLALIX 的业务层：MainLogic 在本地数据库上的操作，像程序那样通过 MainLogic.CreateInstance() 调用
    /// </summary>
    [Collection("ELLALIX")]
    public class MainLogicTests
    {
        /// <summary>
        /// Both delegates match the child-row save and delete methods of MainLogic, so ChildRows
        /// can run the same checks over four child tables by taking method groups.
        /// </summary>
        private delegate bool SaveRow(DataRow dr, out string strErrMsg);
        private delegate bool DeleteRow(string strID, string strRecStateNum, out string strErrMsg);
        /// <summary>
        /// Created once when the class loads and shared by every test; state such as
        /// CurrentUserInfo carries over between tests.
        /// </summary>
        private static readonly MainLogic Logic = MainLogic.CreateInstance();
        /// <summary>
        /// Receives error text from out parameters; xUnit builds a new class instance per test, so
        /// no message leaks from one test to another.
        /// </summary>
        private string m_Err;

        /// <summary>恢复新库并以 admin 登录（首次登录执行升级步骤）</summary>
        private static void Login()
        {
            Database.Reset();
            string strErrMsg;
            // ValidityUser also loads CurrentUserInfo, which later calls depend on; the error text
            // is the assertion message, so a failed login reports why.
            Assert.True(Logic.ValidityUser("admin", "123456", out strErrMsg), strErrMsg);
        }

        /// <summary>通过 MainLogic 执行 SQL，返回结果表</summary>
        private static DataTable Query(string strSql)
        {
            string strErrMsg;
            // Serves as a general SQL runner, inserts included; a null table means the statement
            // failed.
            DataTable dt = Logic.GetSystemDictionaryDataTable(strSql, out strErrMsg);
            Assert.True(dt != null, strErrMsg);
            return dt;
        }

        /// <summary>各行的值（strColumns 为 null 时取所有列）：列用 | 隔开，行用 , 隔开</summary>
        private static string Values(DataTable dt, string strColumns)
        {
            List<string> rows = new List<string>();
            foreach (DataRow dr in dt.Rows)
                rows.Add(strColumns == null ? string.Join("|", dr.ItemArray) : string.Join("|", Array.ConvertAll(strColumns.Split(','), c => dr[c].ToString())));
            return string.Join(",", rows);
        }

        private static string Values(string strSql)
        {
            return Values(Query(strSql), null);
        }

        /// <summary>数据集各表的表名和行数</summary>
        private static string Counts(DataSet ds)
        {
            List<string> list = new List<string>();
            foreach (DataTable dt in ds.Tables)
                list.Add(dt.TableName + ":" + dt.Rows.Count);
            return string.Join(",", list);
        }

        internal static DataRow Add(DataTable dt, params object[] nameValues)
        {
            // nameValues alternates column name and value, so ("DocName", "x", "DocCount", 3) sets
            // two columns. An odd count throws on i + 1, and an unknown column throws in the
            // indexer. The row is added to the table, so it is in the Added state.
            DataRow dr = dt.NewRow();
            for (int i = 0; i < nameValues.Length; i += 2)
                dr[(string)nameValues[i]] = nameValues[i + 1];
            dt.Rows.Add(dr);
            return dr;
        }

        /// <summary>运行输入检查并关闭它弹出的消息框：通过返回 null，不通过返回消息框的文字</summary>
        private static string Refusal(Func<bool> check)
        {
            bool bOK = false;
            // The check runs inside Dialogs.Read, which closes any box it shows; the Assert ties
            // the return value to the box: true with no text, false with text.
            string strText = Dialogs.Read(() => bOK = check(), Dialogs.MessageText);
            Assert.Equal(bOK, strText == null);
            return strText;
        }

        /// <summary>像项目编辑界面那样新建一个房屋建筑报审项目（子项、人员、两份材料其一已删除、设计单位负责人各一），返回项目编号</summary>
        private static string NewProject(string strName)
        {
            string strErrMsg;
            // Project number "-1" reads an edit dataset with empty tables to fill. The main row
            // starts with PrjNum -1 and holds the assigned number after the save, so fresh
            // projects come back as "1", "2", "3".
            DataSet ds = Logic.ReadCensorPrjInfo003("003", "-1", "", out strErrMsg);
            DataRow dr = Add(ds.Tables["tbCensorPrjInfo"], "PrjNum", -1, "PrjName", strName, "CensorTypeNum", "003", "RecStateNum", "001", "ProvinceNum", 23,
                "CityNum", 2301, "StructureTypeNum", "002", "BaseTypeName", "筏板基础", "ReceiveCrePrjDate", new DateTime(2024, 5, 6));
            Add(ds.Tables["tbCensorSubPrjInfo"], "SubPrjName", "1号楼", "BaseTypeName", "桩基础", "StructureTypeNum", "004", "PrjLevelNum", "121", "HouseMaterial", "聚苯板");
            Add(ds.Tables["tbPrjDesignEconUserInfo"], "UserName", "张工", "SexNum", "1", "ProfessionalPositionNum", "002");
            Add(ds.Tables["tbCensorPrjDocInfoDetail"], "PrjDocTypeNum", "201", "DocName", "建筑施工图", "DocCount", 3);
            // This material row is in state "101", the deleted one per the summary; it is still
            // stored, so each project has two material rows, but the print sum counts only the
            // other row's 3 copies.
            Add(ds.Tables["tbCensorPrjDocInfoDetail"], "PrjDocTypeNum", "101", "DocName", "勘察合同", "DocCount", 2, "RecStateNum", "101");
            Add(ds.Tables["tbDesignCorpHead"], "CorpName", "哈尔滨建筑设计院", "UserName", "刘总");
            // The whole dataset is passed along with the main row, so all four child tables are
            // saved with it.
            Assert.True(Logic.SaveCensorPrjInfo(dr, ds, out strErrMsg), strErrMsg);
            return dr["PrjNum"].ToString();
        }

        /// <summary>像初步设计编辑界面那样准备一条新记录（Row_GUID 为空）</summary>
        private static DataRow FirstCensor(string strPrjCode)
        {
            string strErrMsg;
            // An empty GUID reads the dictionaries and an empty tbFirstCensor; each call builds a
            // new dataset, so rows from separate calls are independent.
            DataSet ds = Logic.ReadFirstCensorInfo("", out strErrMsg);
            // Row_GUID "" marks the row as new; SaveFirstCensorInfo writes a 36-character GUID
            // into it.
            return Add(ds.Tables["tbFirstCensor"], "Row_GUID", "", "PrjCode", strPrjCode, "PrjName", "哈尔滨市第三医院", "TZLYNum", "001", "XMLBNum", "001",
                "XMXZNum", "002", "SHZTNum", 0, "YDAwardDate", new DateTime(2024, 3, 1));
        }

        [Fact]
        public void LoginChecksPasswordLoadsCorpUpgradesOnceAndPasswordChanges()
        {
            Database.Reset();
            Assert.False(Logic.ValidityUser("admin", "000000", out m_Err));
            Assert.Equal("密码错误！", m_Err);
            // The first login after reset runs the upgrade steps and loads the corp record; the
            // serial number is still empty before registration.
            Assert.True(Logic.ValidityUser("admin", "123456", out m_Err), m_Err);
            UserInfo user = Logic.CurrentUserInfo;
            Assert.Equal("哈尔滨市建设工程施工图审查中心|23|2301|", user.CorpName + "|" + user.ProvinceNum + "|" + user.CityNum + "|" + user.SerialNumber);
            Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), user.LoginTime);
            Assert.Equal("3|1|1", Logic.ServerUrlDT.Rows.Count + "|" + Logic.ProductDT.Rows.Count + "|" + Logic.ProvinceID);
            // A second login must not rerun the upgrades: the log still holds exactly four step
            // IDs, and the columns those steps add are present.
            Assert.True(Logic.ValidityUser("admin", "123456", out m_Err), m_Err);
            DataTable log = Query("select * from tbDBUpdateLog order by ID");
            Assert.Equal("SQL_0,SQL_6,SQL_7,SQL_8", Values(log, "ID"));
            Assert.IsType<DateTime>(log.Rows[0]["DoDate"]);
            Assert.True(Query("select * from tbCensorSubPrjInfo").Columns.Contains("HeatingSystemTypeNum"));
            Assert.True(Query("select * from tbCensorPrjInfo").Columns.Contains("EconCorpLegalMan"));

            // After the change, the old password is refused and the new one accepted at once.
            Assert.True(Logic.ModifyUserPassword("654321", out m_Err), m_Err);
            Assert.False(Logic.ValidityUser("admin", "123456", out m_Err));
            Assert.True(Logic.ValidityUser("admin", "654321", out m_Err), m_Err);
        }

        [Fact]
        public void CorpRecordIsReadAndSavedAndRefreshesCurrentUser()
        {
            Login();
            DataSet ds = Logic.ReadBuildCorpBasicInfoDataSet(out m_Err);
            Assert.Equal("tbProvinceDic:3,tbCityDic:6,tbBuildCorpBasicInfo:1,tbServerUrlManage:3", Counts(ds));
            // Only the first server row is compared; the registration state of its province
            // changes once the corp record is updated below.
            Assert.Equal("23|True|未上报", Values(ds.Tables["tbServerUrlManage"], "ProvinceNum,IsRegister,RecStateName").Split(',')[0]);
            DataRow dr = ds.Tables["tbBuildCorpBasicInfo"].Rows[0];
            dr["CorpName"] = "齐齐哈尔市施工图审查中心";
            // The padded serial number comes back trimmed in CurrentUserInfo, together with the
            // new name and city.
            dr["SerialNumber"] = " SN-0001 ";
            dr["CityNum"] = 2302;
            Assert.True(Logic.UpdateBuildCorpBasicInfo(ds, out m_Err), m_Err);
            Assert.Equal("齐齐哈尔市施工图审查中心|SN-0001|2302", Logic.CurrentUserInfo.CorpName + "|" + Logic.CurrentUserInfo.SerialNumber + "|" + Logic.CurrentUserInfo.CityNum);
            Assert.Equal("002", Query("select RecStateNum from tbRegisterManage where ProvinceNum=23").Rows[0][0]);

            // CorpName is blanked so the next assertion shows that
            // ReadBuildCorpBasicInfoDataSetForCenSor reloads it from the stored record.
            Logic.CurrentUserInfo.CorpName = "";
            DataTable dt = Logic.ReadBuildCorpBasicInfoDataSetForCenSor(out m_Err);
            Assert.Equal("1|齐齐哈尔市施工图审查中心", Values(dt, "ID,CorpName"));
            Assert.Equal("齐齐哈尔市施工图审查中心", Logic.CurrentUserInfo.CorpName);
        }

        [Fact]
        public void DictionaryAndPickListReadersReturnTheirTables()
        {
            Login();
            // One corp and one department are inserted so the pick-list readers below have a row
            // to join and filter.
            Query("insert into tbCorpBasicInfo(FullCorpCode,CorpName,TITLELEVEL,CityNum) values('230100001','哈尔滨建筑设计院','001',2301)");
            Query("insert into tbCensorDepartInfo(FullCorpCode,DepartName,CensorShipTitleLevelNum) values('230100009','黑龙江省审图中心','002')");
            Assert.Equal("tbCensorTypeDic:3,tbCensorStateDic:5,TBCERTTITLELEVELDIC:3", Counts(Logic.ReadCensorPrjInfoDicDataSet(out m_Err)));
            Assert.Equal("tbPrjBaseTypeDic:4,tbPrjSafeLevelDic:3", Counts(Logic.ReadCensorSubPrjInfoDicDataSet(out m_Err)));
            Assert.Equal("tbPrjBaseTypeDic:4,tbPrjSafeLevelDic:3,tbPrjFunkholeLevelDic:2,tbFireproofLevelDic:4,HeatingSystemTypeDic:2",
                Counts(Logic.ReadHouseDesignCensorSubPrjInfoDicDataSet(out m_Err)));
            Assert.Equal("tbSexDic:2,tbIDTypeDic:3,tbProfessionalPositionDic:4,tbRegEngineerTypeDic:3", Counts(Logic.ReadDesignEconUserInfoDicDataSet(out m_Err)));
            Assert.Equal("tbDataUpdateTypeDic:3,tbDataUpdateTableList:4", Counts(Logic.ReadDataUpdateDicInfo(out m_Err)));
            Assert.Equal("tbSexDic:2,tbCheckResultDic:2", Counts(Logic.GetDicDataSet(new string[] { "tbSexDic", "tbCheckResultDic" }, out m_Err)));
            Assert.Equal(3, Logic.ReadtbProvinceDicDicDataSet(out m_Err).Rows.Count);
            Assert.Equal("黑龙江省", Logic.ReadProvinceDicDicDataSet(out m_Err).Select("ProvinceNum=23")[0]["ProvinceName"]);
            Assert.Equal(7, Logic.GetRegionPubDocTypeDataTable(out m_Err).Rows.Count);
            Assert.Equal("国家标准", Query("select RegionPubDocTypeName from tbRegionPubDocTypeDic where ParentNum=3").Rows[0][0]);

            // With true, the corp table comes back with two dictionary tables; with false, only
            // the corp table, empty here because the filter names a city with no corp. Filters
            // begin with " and " because they extend the reader's own conditions.
            DataSet ds = Logic.ReadSelectCorpDicDataSet(true, " and tbCorpBasicInfo.CityNum=2301", out m_Err);
            Assert.Equal("tbCorpBasicInfo:1,tbProvinceDic:3,tbCertTitleLevelDic:3", Counts(ds));
            Assert.Equal("230100001|甲级|哈尔滨市", Values(ds.Tables[0], "FullCorpCode,TITLELEVELNAME,CityName"));
            Assert.Equal("tbCorpBasicInfo:0", Counts(Logic.ReadSelectCorpDicDataSet(false, " and tbCorpBasicInfo.CityNum=3301", out m_Err)));
            ds = Logic.ReadSelectCensorDptDicDataSet(true, " and tbCensorDepartInfo.DepartName like '%审图%'", out m_Err);
            Assert.Equal("tbCensorDepartInfo:1,tbCensorShipTitleLevelDic:3", Counts(ds));
            Assert.Equal("二类", ds.Tables[0].Rows[0]["CensorShipTitleLevelName"]);
        }

        [Fact]
        public void ProjectsGetNextKeyListByPageReadForEditOrCopySaveAndDelete()
        {
            Login();
            Assert.Equal("1", NewProject("松北区第一中学"));
            Assert.Equal("2", NewProject("道里区商业中心"));
            Assert.Equal("3", NewProject("南岗区住宅小区"));

            // Page 9 is past the end. With page size 2 and three projects there are two pages, so
            // the page is clamped to 2, which holds only project 1 because the default order is
            // PrjNum descending.
            int nPage = 9, nCount = 0, nPages = 0;
            DataSet ds = Logic.ReadCensorPrjInfoDataSet("", "", 2, ref nPage, ref nCount, ref nPages, out m_Err);
            Assert.Equal("2|3|2", nPage + "|" + nCount + "|" + nPages);
            Assert.Equal("1|松北区第一中学|房屋建筑工程设计|哈尔滨市", Values(ds.Tables["tbCensorPrjInfo"], "PrjNum,PrjName,CensorTypeName,CityName"));
            // Page 0 is clamped to 1, listing 3 and 2; the ascending order passed next gives 1 and
            // 2 on the same page.
            nPage = 0;
            ds = Logic.ReadCensorPrjInfoDataSet(" and tbCensorPrjInfo.CensorTypeNum='003'", "", 2, ref nPage, ref nCount, ref nPages, out m_Err);
            Assert.Equal("1|3|3,2", nPage + "|" + nCount + "|" + Values(ds.Tables[0], "PrjNum"));
            ds = Logic.ReadCensorPrjInfoDataSet("", "tbCensorPrjInfo.PrjNum asc", 2, ref nPage, ref nCount, ref nPages, out m_Err);
            Assert.Equal("1,2", Values(ds.Tables[0], "PrjNum"));
            Assert.Equal("3,2,1", Values(Logic.ReadSelectProjectDicDataSet(" and tbCensorPrjInfo.CityNum=2301", out m_Err).Tables[0], "PrjNum"));

            DataSet edit = Logic.ReadCensorPrjInfo003("003", "1", "", out m_Err);
            // Edit datasets for type 003 and 001 have 21 tables and type 002 has 19; tbPrjDocDic
            // lists four documents, the first marked IsSelected.
            Assert.Equal(21, edit.Tables.Count);
            Assert.Equal("1号楼|剪力墙结构|聚苯板", Values(edit.Tables["tbCensorSubPrjInfo"], "SubPrjName,StructureTypeName,HouseMaterial"));
            Assert.Equal("张工|男|高级工程师（高级）", Values(edit.Tables["tbPrjDesignEconUserInfo"], "UserName,SexName,ProfessionalPositionName"));
            Assert.Equal("建筑施工图|施工图设计文件,勘察合同|", Values(edit.Tables["tbCensorPrjDocInfoDetail"], "DocName,PrjDocTypeName"));
            Assert.Equal("刘总", Values(edit.Tables["tbDesignCorpHead"], "UserName"));
            Assert.Equal("4|True", edit.Tables["tbPrjDocDic"].Rows.Count + "|" + edit.Tables["tbPrjDocDic"].Rows[0]["IsSelected"]);
            Assert.Equal(21, Logic.ReadCensorPrjInfo001("001", "2", "", out m_Err).Tables.Count);
            Assert.Equal(19, Logic.ReadCensorPrjInfo002("002", "2", "", out m_Err).Tables.Count);
            // A third argument of "1" copies project 1 into a new one: the name is carried over,
            // the sub-projects are not.
            DataSet copy = Logic.ReadCensorPrjInfo003("003", "-1", "1", out m_Err);
            Assert.Equal("松北区第一中学|0", copy.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"] + "|" + copy.Tables["tbCensorSubPrjInfo"].Rows.Count);

            DataRow dr = edit.Tables["tbCensorPrjInfo"].Rows[0];
            dr["PrjName"] = "松北区第一中学（二期）";
            // With a null dataset only the main row is saved; the received dates read back below
            // stay the same for all three projects.
            Assert.True(Logic.SaveCensorPrjInfo(dr, null, out m_Err), m_Err);
            Assert.Equal("1|松北区第一中学（二期）|2024-05-06,2|道里区商业中心|2024-05-06,3|南岗区住宅小区|2024-05-06",
                Values("select PrjNum,PrjName,substr(ReceiveCrePrjDate,1,10) from tbCensorPrjInfo order by PrjNum"));
            // 连同子表再次保存：已保存的子表行按原编号替换，不再重复插入
            edit.Tables["tbCensorSubPrjInfo"].Rows[0]["SubPrjName"] = "1号教学楼";
            Assert.True(Logic.SaveCensorPrjInfo(dr, edit, out m_Err), m_Err);
            Assert.Equal("1|1号教学楼", Values("select SubPrjNum,SubPrjName from tbCensorSubPrjInfo where PrjNum=1"));
            // Counts of 1, 2 and 1 match what NewProject stored, so the second save replaced child
            // rows instead of adding them.
            Assert.Equal("1|2|1", Values("select (select count(*) from tbPrjDesignEconUserInfo where PrjNum=1),(select count(*) from tbCensorPrjDocInfoDetail where PrjNum=1),"
                + "(select count(*) from tbDesignCorpHead where PrjNum=1)"));

            // Deleting the project also removes its rows from all four child tables, leaving two
            // projects.
            Assert.True(Logic.DeleteCensorPrjInfo("1", out m_Err), m_Err);
            Assert.Equal("0|0|0|0|0|2", Values("select (select count(*) from tbCensorPrjInfo where PrjNum=1),(select count(*) from tbCensorSubPrjInfo where PrjNum=1),"
                + "(select count(*) from tbPrjDesignEconUserInfo where PrjNum=1),(select count(*) from tbCensorPrjDocInfoDetail where PrjNum=1),"
                + "(select count(*) from tbDesignCorpHead where PrjNum=1),(select count(*) from tbCensorPrjInfo)"));
        }

        [Fact]
        public void ProjectChildRowsGetNextKeyAreReplacedWhenModifiedAndSoftOrHardDeleted()
        {
            Login();
            NewProject("松北区第一中学");
            DataSet ds = Logic.ReadCensorPrjInfo003("003", "1", "", out m_Err);
            ChildRows(ds.Tables["tbCensorSubPrjInfo"], "SubPrjNum", "SubPrjName", Logic.SaveCensorSubPrjInfo, Logic.DeleteCensorSubPrjInfo, true);
            ChildRows(ds.Tables["tbPrjDesignEconUserInfo"], "PrjUserNum", "UserName", Logic.SaveDesignEconUserInfo, Logic.DeleteDesignEconUserInfo, true);
            ChildRows(ds.Tables["tbDesignCorpHead"], "PrjUserNum", "UserName", Logic.SaveDesignCorpHeadInfo, Logic.DeleteDesignCorpHeadInfo, true);
            // 材料的删除不看记录状态，总是直接删除（第一版代码的疏漏），只查 001 的删除
            ChildRows(ds.Tables["tbCensorPrjDocInfoDetail"], "DocNum", "DocName", Logic.SaveCensorPrjDocInfoDetailInfo, Logic.DeleteCensorPrjDocInfoDetailInfo, false);
        }

        /// <summary>表中第一行是已保存的记录：另存一份新行得到 最大编号+1，改过的行按原编号替换；状态非 001 的删除置 101（bSoft），001 的直接删除</summary>
        private void ChildRows(DataTable dt, string strKey, string strName, SaveRow save, DeleteRow delete, bool bSoft)
        {
            // Gives the name and RecStateNum of the row with the given key, or "" when no such row
            // exists; string.Format is needed because each table has its own key and name columns.
            Func<object, string> row = id => Values(string.Format("select {0},RecStateNum from {1} where {2}={3}", strName, dt.TableName, strKey, id));
            DataRow dr = dt.Rows[0];
            string strOld = dr[strName].ToString();
            // For example, if the largest stored key is 1, the copy must be saved as 2.
            int nMax = Convert.ToInt32(Query(string.Format("select max({0}) from {1}", strKey, dt.TableName)).Rows[0][0]);
            DataRow drNew = dt.NewRow();
            // The copy also carries dr's key and is in the Added state, while dr was read from the
            // database; the save must still give the copy a new key and leave its state empty.
            drNew.ItemArray = dr.ItemArray;
            dt.Rows.Add(drNew);
            Assert.True(save(drNew, out m_Err), m_Err);
            Assert.Equal(nMax + 1, drNew[strKey]);
            Assert.Equal(strOld + "|", row(drNew[strKey]));
            // Saving the changed dr must update the row under its existing key rather than insert
            // another.
            dr[strName] = "改" + strOld;
            Assert.True(save(dr, out m_Err), m_Err);
            Assert.Equal("改" + strOld + "|", row(dr[strKey]));

            if (bSoft)
            {
                // A record in state "002" is kept, with its RecStateNum set to 101.
                Assert.True(delete(dr[strKey].ToString(), "002", out m_Err), m_Err);
                Assert.Equal("改" + strOld + "|101", row(dr[strKey]));
            }
            // A record in state "001" is removed outright, so the lookup returns "".
            Assert.True(delete(drNew[strKey].ToString(), "001", out m_Err), m_Err);
            Assert.Equal("", row(drNew[strKey]));
        }

        [Fact]
        public void DocumentDictionarySavesWithNextKeyRefusesDuplicateDeletesAndListsStandardDocuments()
        {
            Login();
            DataTable dt = Query("select * from TBPRJDOCDIC where 1<>1");
            DataRow dr = Add(dt, "PrjDocTypeNum", "202", "PrjDocSubTypeName", "", "DocName", "抗震审查意见", "CensorTypeNum", "003", "ProvinceNum", 23);
            Assert.True(Logic.SavePrjDocInfo(dr, out m_Err), m_Err);
            // The save assigns the next DocNum and writes it back into the row: 11 here.
            Assert.Equal(11, dr["DocNum"]);
            DataRow drSame = Add(dt, "PrjDocTypeNum", "202", "PrjDocSubTypeName", "", "DocName", "抗震审查意见");
            // A second row with the same type, subtype and name is refused, and the message quotes
            // the name.
            Assert.False(Logic.SavePrjDocInfo(drSame, out m_Err));
            Assert.Equal("报审材料：抗震审查意见 已经存在！", m_Err);
            dr["DocName"] = "超限高层抗震审查意见";
            // Renaming the saved row updates DocNum 11 in place; the duplicate check does not
            // reject the row against itself.
            Assert.True(Logic.SavePrjDocInfo(dr, out m_Err), m_Err);
            Assert.Equal("11|202|超限高层抗震审查意见|23", Values("select DocNum,PrjDocTypeNum,DocName,ProvinceNum from TBPRJDOCDIC where DocNum>=11"));

            DataTable list = Logic.GetPrjDocDataTable(" and TBPRJDOCDIC.PrjDocTypeNum like '20%'", out m_Err);
            // nIndex numbers the listed rows from 1 in list order, independent of DocNum.
            Assert.Equal("1|4|施工图设计文件|房屋建筑工程设计,2|5|施工图设计文件|房屋建筑工程设计,3|6|岩土工程勘察报告|房屋建筑工程设计,4|7|设计合同|房屋建筑工程设计,5|11|岩土工程勘察报告|房屋建筑工程设计",
                Values(list, "nIndex,DocNum,PrjDocTypeName,CensorTypeName"));
            Assert.True(Logic.DeletePrjDoc("11", out m_Err), m_Err);
            Assert.Equal("10", Values("select count(*) from TBPRJDOCDIC"));
            Assert.Equal("tbprjdocTypeDic:12,tbCensorTypeDic:3,TBPRJDOCDIC:10", Counts(Logic.GetPrjDocDicDataTable(out m_Err)));
            Assert.Equal("tbPrjDocTypeDic:4,tbPrjDocSubTypeDic:5", Counts(Logic.ReadCensorPrjDocInfoDetailDicDataSet("003", out m_Err)));

            dt = Logic.GetStandardPrjDocData("003", "23", out m_Err);
            Assert.Equal("4|施工图设计文件|,5|施工图设计文件|,6|岩土工程勘察报告|,7|设计合同|", Values(dt, "DocNum,PrjDocTypeName,IsSelected"));
            Query("insert into tbPrjDocDic(DocNum,PrjDocTypeNum,DocName,CensorTypeNum) values(20,'201','通用图集','003')");
            // With an empty province, only the row inserted without ProvinceNum comes back, not
            // the four rows of province 23.
            Assert.Equal("20|通用图集", Values(Logic.GetStandardPrjDocData("003", "", out m_Err), "DocNum,DocName"));
        }

        [Fact]
        public void SpecialtyDictionaryAddsRenumbersAndDeletesRows()
        {
            Login();
            DataTable dt = Query("select spenum,spename from TBCENSORSPECIALTYDIC order by spenum");
            dt.Rows[0]["spename"] = "建筑专业";
            dt.Rows[1]["spenum"] = 12;
            dt.Rows[4].Delete();
            dt.Rows.Add(6, "勘察");
            // The table holds a rename, a renumber from 2 to 12, a deleted row and an added row,
            // and the save applies all of them. The renumbered row keeps its other columns, and
            // the added row gets an empty third column and 0 in the fourth.
            Assert.True(Logic.SaveCensorSpecialtyInfo(dt, out m_Err), m_Err);
            Assert.Equal("1|建筑专业|1|0,3|给排水|3|0,4|暖通|4|0,6|勘察||0,12|结构|2|0", Values("select * from TBCENSORSPECIALTYDIC order by spenum"));
        }

        [Fact]
        public void DepartmentTreeAddsWithNextNumberRefusesDuplicateOrParentRenumbersAndMoves()
        {
            Login();
            string strID = "";
            // strID is passed by ref: empty means add, and the new number comes back through it, 7
            // here under parent 1.
            Assert.True(Logic.SaveCensorShipDepartInfo(ref strID, "勘察专业室", "1", out m_Err), m_Err);
            Assert.Equal("7", strID);
            strID = "";
            // An empty parent adds a top-level department: number 8 with an empty parent and sort
            // number 3.
            Assert.True(Logic.SaveCensorShipDepartInfo(ref strID, "档案室", "", out m_Err), m_Err);
            Assert.Equal("8|档案室||3", Values("select * from tbCensorShipDepart where DepartNum=8"));
            strID = "";
            // A new name equal to a sibling's is refused; with strID "3", the existing department
            // is renamed instead.
            Assert.False(Logic.SaveCensorShipDepartInfo(ref strID, "结构专业室", "1", out m_Err));
            Assert.Equal("当前待添加的机构名称跟同级机构的名称重复！", m_Err);
            strID = "3";
            Assert.True(Logic.SaveCensorShipDepartInfo(ref strID, "结构室", "1", out m_Err), m_Err);

            // Department 4 has children and is refused. Deleting 2 closes the gap, so the siblings
            // under 1 are numbered 1, 2, 3.
            Assert.False(Logic.DeleteCensorShipDepartInfo("4", out m_Err));
            Assert.Equal("当前待删除的机构下面还存在有子机构，请先删除所有子机构后再删除当前机构！", m_Err);
            Assert.True(Logic.DeleteCensorShipDepartInfo("2", out m_Err), m_Err);
            string strSql = "select DepartNum,DepartName,SortNum from tbCensorShipDepart where PreDepartNum=1 order by DepartNum";
            Assert.Equal("3|结构室|1,4|设备专业室|2,7|勘察专业室|3", Values(strSql));
            // Moving 3 to 7's place swaps their sort numbers, 1 and 3.
            Assert.True(Logic.MoveCensorShipDepartInfo("3", "7", out m_Err), m_Err);
            Assert.Equal("3|结构室|3,4|设备专业室|2,7|勘察专业室|1", Values(strSql));
        }

        [Fact]
        public void PrintDataGivesYearlyNumberMergedTypesAndDocumentSums()
        {
            Login();
            string strPrj1 = NewProject("松北区第一中学"), strPrj2 = NewProject("道里区商业中心");
            // The second argument lists extra dictionary tables separated by semicolons; the
            // trailing semicolon adds no empty table, so six tables come back.
            DataSet ds = Logic.GetCensorProjectPrintDataSet(strPrj1, "tbSexDic;tbIDTypeDic;", out m_Err);
            Assert.Equal("tbCensorPrjInfo:1,tbCensorSubPrjInfo:1,tbPrjDesignEconUserInfo:1,tbCensorPrjDocInfoDetail:2,tbSexDic:2,tbIDTypeDic:3", Counts(ds));
            // NUMBER is six digits with leading zeros, and the base and structure type names of
            // the project and its sub-project are merged with a full-width comma.
            Assert.Equal("000001|筏板基础，桩基础|框架结构，剪力墙结构|黑龙江省|哈尔滨市|房屋建筑工程设计",
                Values(ds.Tables["tbCensorPrjInfo"], "NUMBER,BaseTypeName,StructureTypeName,ProvinceName,CityName,CensorTypeName"));
            Assert.Equal("高级工程师（高级）", ds.Tables["tbPrjDesignEconUserInfo"].Rows[0]["ProfessionalPositionName"]);
            Assert.Equal("施工图设计文件", ds.Tables["tbCensorPrjDocInfoDetail"].Select("PrjDocTypeNum='201'")[0]["PrjDocTypeName"]);
            Assert.Equal("000002", Logic.GetCensorProjectPrintDataSet(strPrj2, "", out m_Err).Tables[0].Rows[0]["NUMBER"]);
            // Each project keeps its number: reading the first project again after the second was
            // numbered still gives 000001.
            Assert.Equal("000001", Logic.GetCensorProjectPrintDataSet(strPrj1, "", out m_Err).Tables[0].Rows[0]["NUMBER"]);
            Assert.Null(Logic.GetCensorProjectPrintDataSet("99", "", out m_Err));
            Assert.Equal("项目基本信息为空！", m_Err);

            // DocCount is summed by type: only type 201 with 3 copies, since the other material
            // row is in the deleted state.
            Assert.Equal("201|3", Values(Logic.GetPrintPrjDocData(strPrj1, out m_Err), "PRJDOCTYPENum,SumDocCount"));
            Assert.Equal("101,102,103,199", Values(Logic.GetPrintPrjDocData2(strPrj1, out m_Err), "PRJDOCTYPENum"));
        }

        [Fact]
        public void FirstCensorRecordsGetGuidRefuseDuplicateCodeListByPagePrintAndDelete()
        {
            Login();
            Assert.Equal("tbTZLYDic:3,tbXMLBDic:2,tbXMXZDic:3", Counts(Logic.ReadFirstCensorDicDataSet(out m_Err)));
            DataRow dr1 = FirstCensor("CS-2024-001"), dr2 = FirstCensor("CS-2024-002");
            Assert.True(Logic.SaveFirstCensorInfo(dr1, null, out m_Err), m_Err);
            Assert.True(Logic.SaveFirstCensorInfo(dr2, null, out m_Err), m_Err);
            Assert.Equal(36, dr1["Row_GUID"].ToString().Length);
            // A new record with an existing code is refused as a duplicate add. A saved record
            // changed to an existing code is refused with a different message, and a free code
            // then saves.
            Assert.False(Logic.SaveFirstCensorInfo(FirstCensor("CS-2024-001"), null, out m_Err));
            Assert.Equal("“项目编号”重复，不能重复添加！", m_Err);
            dr2["PrjCode"] = "CS-2024-001";
            Assert.False(Logic.SaveFirstCensorInfo(dr2, null, out m_Err));
            Assert.Equal("“项目编号”重复，不能保存！", m_Err);
            dr2["PrjCode"] = "CS-2024-003";
            Assert.True(Logic.SaveFirstCensorInfo(dr2, null, out m_Err), m_Err);

            // At one record per page over two records, page 5 is clamped to 2; that page holds the
            // code ending 001, so the default order puts that record last.
            int nPage = 5, nCount = 0, nPages = 0;
            DataSet ds = Logic.ReadFirstCensorDataSet("", "", 1, ref nPage, ref nCount, ref nPages, out m_Err);
            Assert.Equal("2|2|2|CS-2024-001|政府投资|扩建|未上报", nPage + "|" + nCount + "|" + nPages + "|" + Values(ds.Tables["tbFirstCensor"], "PrjCode,TZLYName,XMXZName,SHZTName"));
            // Reading by GUID returns the three dictionaries plus the record, with its date
            // unchanged.
            ds = Logic.ReadFirstCensorInfo(dr2["Row_GUID"].ToString(), out m_Err);
            Assert.Equal("tbTZLYDic:3,tbXMLBDic:2,tbXMXZDic:3,tbFirstCensor:1", Counts(ds));
            Assert.Equal(new DateTime(2024, 3, 1), ds.Tables["tbFirstCensor"].Rows[0]["YDAwardDate"]);
            ds = Logic.GetFirstCensorPrintDataSet(dr2["Row_GUID"].ToString(), out m_Err);
            Assert.Equal("CS-2024-003|哈尔滨市第三医院|扩建", Values(ds.Tables["tbFirstCensor"], "PrjCode,PrjName,XMXZName"));
            Assert.Null(Logic.GetFirstCensorPrintDataSet("-", out m_Err));
            Assert.Equal("初步设计信息为空！", m_Err);

            // Deleting by GUID leaves only the other record.
            Assert.True(Logic.DeleteFirstCensor(dr1["Row_GUID"].ToString(), out m_Err), m_Err);
            Assert.Equal("CS-2024-003", Values("select PrjCode from tbFirstCensor"));
        }

        [Fact]
        public void MessagesListByPageWithUnreadCountAreMarkedReadAndDeleted()
        {
            Login();
            Query("insert into TBMESSAGE(MESSAGENUM,SENDDATETIME,ISSEE,MSGCONTENT,SENDTYPE,MANAGEDEPARTNAME) values(1,'2024-01-05 09:00:00',0,'年度检查通知',0,'系统消息'),"
                + "(2,'2024-02-05 09:00:00',0,'审查要点修订',1,'省住建厅'),(3,'2024-03-05 09:00:00',0,'系统升级',0,'系统消息')");
            int nPage = 1, nCount = 0, nPages = 0;
            // All three messages are unread, so MessageCount is 3; page 1 of two lists 3 and 2.
            DataSet ds = Logic.GetSendMessageInfoDataSet("", "", 2, ref nPage, ref nCount, ref nPages, out m_Err);
            Assert.Equal("1|3|2|3|3,2", nPage + "|" + nCount + "|" + nPages + "|" + Logic.CurrentUserInfo.MessageCount + "|" + Values(ds.Tables["TBMESSAGE"], "MESSAGENUM"));
            // Marking 3 as read lowers the count to 2, and 3 no longer leads the first page: the
            // two unread messages come first.
            Assert.True(Logic.UpdateMessageStatus("3", out m_Err), m_Err);
            Assert.Equal(2, Logic.CurrentUserInfo.MessageCount);
            ds = Logic.GetSendMessageInfoDataSet("", "", 2, ref nPage, ref nCount, ref nPages, out m_Err);
            Assert.Equal("2|False,1|False", Values(ds.Tables[0], "MESSAGENUM,ISSEE"));
            Assert.True(Logic.DeleteMessage("1", out m_Err), m_Err);
            // With 1 deleted, the SENDTYPE 0 filter leaves only message 3, which is read; the
            // unread count is 1, for message 2.
            ds = Logic.GetSendMessageInfoDataSet(" and TBMESSAGE.SENDTYPE=0", "", 2, ref nPage, ref nCount, ref nPages, out m_Err);
            Assert.Equal("1|3|True|1", nCount + "|" + Values(ds.Tables[0], "MESSAGENUM,ISSEE") + "|" + Logic.CurrentUserInfo.MessageCount);
        }

        [Fact]
        public void UnregisteredSignaturePicturesAreAddedListedAndReported()
        {
            Login();
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("tbnoregsigpic");
            foreach (string strName in "sigpicnum,personname,personcard,corpname,LearnSpeciality,specialityname,specialityname2,specialityname3,nowspecialitybdate,TechTitleName".Split(','))
                dt.Columns.Add(strName);
            dt.Columns.Add("SigPic", typeof(byte[]));
            dt.Rows.Add("QZ230001", "王建", "230102198001011234", "哈尔滨建筑设计院", "建筑学", "建筑", "", "", "2020-01-01", "高级工程师", new byte[] { 1, 2, 3 });
            Assert.True(Logic.DoneNoRegSigPicBuBao(0, ds, out m_Err), m_Err);
            // 1-修改：按防伪标识码替换原记录
            dt.Rows[0]["personname"] = "王建国";
            Assert.True(Logic.DoneNoRegSigPicBuBao(1, ds, out m_Err), m_Err);
            DataTable list = Logic.GetNoRegSigPicBuBaoDataSet("", out m_Err);
            // Listing adds the province 23, the owner city and a not-reported flag, and returns
            // the picture bytes unchanged.
            Assert.Equal("QZ230001|王建国|23|哈尔滨市|否", Values(list, "sigpicnum,personname,statenum,ownercity,CorpIsReported"));
            Assert.Equal(new byte[] { 1, 2, 3 }, list.Rows[0]["SigPic"]);
            // Reporting sets the flag to reported and stamps today's date.
            Assert.True(Logic.ReportNoRegSigPicBuBao(ds, out m_Err), m_Err);
            list = Logic.GetNoRegSigPicBuBaoDataSet(" and personname='王建国'", out m_Err);
            Assert.Equal("是", list.Rows[0]["CorpIsReported"]);
            Assert.Equal(DateTime.Today, ((DateTime)list.Rows[0]["reportdate"]).Date);
        }

        [Fact]
        public void RegionDocumentsListByTypeWithTheListFormFilters()
        {
            Login();
            DataTable dt = Logic.GetRegionPubDocDataTable(1, "", out m_Err);
            Assert.Equal("1|1|黑龙江省,2|2|黑龙江省", Values(dt, "nIndex,RegionPubDocNum,ProvinceName"));
            // 快速查询：标题、关键字、说明、类别中的文字，或者一个日期（当天）
            string strWord = " and (tbRegionPubDoc.RegionPubDocName like '%{0}%'  or tbRegionPubDoc.KeyWords like '%{0}%'  or tbRegionPubDoc.DocDesc like '%{0}%'  or tbRegionPubDoc.RegionPubDocTypeName like '%{0}%') ";
            Assert.Equal("4", Values(Logic.GetRegionPubDocDataTable(2, string.Format(strWord, "受理"), out m_Err), "RegionPubDocNum"));
            // A single day is matched with >= that day and < the next, with dates written between
            // # signs.
            Assert.Equal("1", Values(Logic.GetRegionPubDocDataTable(1, " and (tbRegionPubDoc.PubDate >=#2023-03-15# and tbRegionPubDoc.PubDate <#2023-03-16#) ", out m_Err), "RegionPubDocNum"));
            // 详细查询：标题、省份、关键字、类别、起止日期
            Assert.Equal("6", Values(Logic.GetRegionPubDocDataTable(3, " and tbRegionPubDoc.RegionPubDocName like '%节能%' and tbRegionPubDoc.ProvinceNum=23"
                + " and tbRegionPubDoc.KeyWords like '%JGJ26%' and tbRegionPubDoc.RegionPubDocTypeName like '%行业%'", out m_Err), "RegionPubDocNum"));
            Assert.Equal("", Values(Logic.GetRegionPubDocDataTable(3, " and tbRegionPubDoc.ProvinceNum=11", out m_Err), "RegionPubDocNum"));
            Assert.Equal("5", Values(Logic.GetRegionPubDocDataTable(3, " and (tbRegionPubDoc.PubDate>=#2020-01-01# and tbRegionPubDoc.PubDate<#2020-05-21#)", out m_Err), "RegionPubDocNum"));
            // The start bound is inclusive and the end bound exclusive: the lower bound here gives
            // 5 and 6, and the next upper bound gives 6.
            Assert.Equal("5,6", Values(Logic.GetRegionPubDocDataTable(3, " and tbRegionPubDoc.PubDate>=#2019-08-01#", out m_Err), "RegionPubDocNum"));
            Assert.Equal("6", Values(Logic.GetRegionPubDocDataTable(3, " and tbRegionPubDoc.PubDate<#2019-08-02#", out m_Err), "RegionPubDocNum"));
        }

        [Fact]
        public void ClearEmptiesLocalDataKeepsDictionariesAndCorpRecordIsInsertedAgain()
        {
            Login();
            NewProject("松北区第一中学");
            // The corp dataset is read before clearing because it is used to re-insert the record
            // afterwards.
            DataSet ds = Logic.ReadBuildCorpBasicInfoDataSet(out m_Err);
            Assert.True(Logic.ClearCurrentDB(out m_Err), m_Err);
            // Clearing empties the corp record, projects, sub-projects, document dictionaries and
            // region documents, while the province dictionary keeps its 3 rows.
            Assert.Equal("0|0|0|0|0|0|3", Values("select (select count(*) from tbBuildCorpBasicInfo),(select count(*) from tbCensorPrjInfo),(select count(*) from tbCensorSubPrjInfo),"
                + "(select count(*) from tbPrjDocDic),(select count(*) from tbPrjDocTypeDic),(select count(*) from tbRegionPubDoc),(select count(*) from tbProvinceDic)"));
            // With no corp record, reading it blanks CorpName and ProvinceNum of the current user.
            Assert.Empty(Logic.ReadBuildCorpBasicInfoDataSetForCenSor(out m_Err).Rows);
            Assert.Equal("", Logic.CurrentUserInfo.CorpName + Logic.CurrentUserInfo.ProvinceNum);

            Assert.True(Logic.UpdateBuildCorpBasicInfo(ds, out m_Err), m_Err);
            Assert.Equal("哈尔滨市建设工程施工图审查中心|23", Values("select CorpName,ProvinceNum from tbBuildCorpBasicInfo"));
        }

        [Fact]
        public void LengthChecksRefuseTooLongTextWithMessageAndPassShortOrUnlimited()
        {
            // These checks are static and need neither database nor login.
            TextBox text = new TextBox();
            RichTextBox rich = new RichTextBox();
            ComboBox combo = new ComboBox();
            Func<bool>[] checks = { () => MainLogic.TestTextBoxControlInputLength(text, "名称"), () => MainLogic.TestRichTextBoxControlInputLength(rich, "名称"),
                () => MainLogic.TestComboBoxControlInputLength(combo, "名称") };
            using (Form form = new Form())
            {
                form.Controls.AddRange(new Control[] { text, rich, combo });
                text.Text = rich.Text = combo.Text = "大庆市审图中心站";
                // Eight characters pass under each control's default MaxLength.
                foreach (Func<bool> check in checks)
                    Assert.Null(Refusal(check));
                // 按中文 Windows 的代码页（GBK）计数：一个汉字 2 个字节
                text.MaxLength = rich.MaxLength = combo.MaxLength = 14;
                // At 14, eight characters count as 16 and are refused; seven count as exactly 14
                // and pass, so the limit itself is allowed.
                foreach (Func<bool> check in checks)
                    Assert.Equal("名称输入过长！只能输入： 14 个字符，其中一个汉字相当于2个字符。", Refusal(check));
                text.Text = rich.Text = combo.Text = "大庆市审图中心";
                foreach (Func<bool> check in checks)
                    Assert.Null(Refusal(check));
            }
        }

        public static IEnumerable<object[]> TextChecks()
        {
            // 检查、不合格的值、消息、合格的值、检查后框中的文字
            yield return new object[] { new Func<TextBox, string, bool>(MainLogic.TestTextBoxControlSBCCaseStr), "４５１", "含有全角数字！", "451", "451" };
            yield return new object[] { new Func<TextBox, string, bool>(MainLogic.TestTextBoxControlEMailStr), "li@hrb", "不是一个有效的电子邮箱地址！", "li.ming@hrb.gov.cn", "li.ming@hrb.gov.cn" };
            // The phone check rewrites an accepted value: the parenthesised area code gets a dash
            // and the enumeration comma becomes ",".
            yield return new object[] { new Func<TextBox, string, bool>(MainLogic.TestTextBoxControlPhoneStr), "0451-86201234转8", "不是一个有效的电话号码字符串！", "(0451)86201234、13912345678", "0451-86201234,13912345678" };
            yield return new object[] { new Func<TextBox, string, bool>(MainLogic.TestTextBoxControlHandPhoneStr), "12912345678", "不是一个有效的手机号码字符串！", "13912345678", "13912345678" };
            yield return new object[] { new Func<TextBox, string, bool>(MainLogic.TestTextBoxControlIDCardStr), "2301021980010112", "不是一个有效的身份证号！", "23010219800101123X", "23010219800101123X" };
            yield return new object[] { new Func<TextBox, string, bool>(MainLogic.TestDMZ), "12345678_9", "不是一个有效的组织机构代码！\n     格式应如：12345678-9", "12345678-X", "12345678-X" };
        }

        [Theory, MemberData(nameof(TextChecks))]
        public void TextChecksRefuseBadValueWithMessageAndPassGoodOrEmpty(Func<TextBox, string, bool> check, string strBad, string strMsg, string strGood, string strGoodAfter)
        {
            TextBox box = new TextBox();
            using (Form form = new Form())
            {
                form.Controls.Add(box);
                box.Text = strBad;
                // Every message begins with the field name passed in, and an empty box passes
                // every check.
                Assert.Equal("电话" + strMsg, Refusal(() => check(box, "电话")));
                box.Text = strGood;
                Assert.Null(Refusal(() => check(box, "电话")));
                Assert.Equal(strGoodAfter, box.Text);
                box.Text = "";
                Assert.Null(Refusal(() => check(box, "电话")));
            }
        }
    }
}

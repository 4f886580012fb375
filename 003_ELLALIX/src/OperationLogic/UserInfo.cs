using System;

namespace ELLALIX.OperationLogic
{
    /// <summary>
    /// 当前登录用户（审查机构）信息
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// All string fields start as "" rather than null, so an unset field can be compared to ""
        /// without a null check.
        /// </summary>
        public UserInfo()
        {
        }

        // 单位名称、组织机构代码
        public string CorpName = "";
        public string CorpCode = "";
        // 注册序列号，为空表示尚未注册
        public string SerialNumber = "";
        public string SerialNumberPwd = "";
        public string RecStateNum = "";
        public string ProvinceNum = "";
        public string CityNum = "";
        public string CityName = "";
        // 登录时间：yyyy-MM-dd HH:mm:ss
        public string LoginTime = "";
        // 未读消息数
        public int MessageCount = 0;
    }
}

// 替身：主管部门服务器的数据库，换成 web 根目录 App_Data\ 下的 DataSet XML 文件（带架构），数据集按客户端的格式压缩传送
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Web;

namespace Services
{
    public static class Store
    {
        // 读改写存储文件时加锁：请求在线程池中并发处理
        public static readonly object Lock = new object();

        private static string FileName(string strName)
        {
            return Path.Combine(Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data"), strName + ".xml");
        }

        /// <summary>
        /// 读取存储文件 App_Data\strName.xml，文件不存在时返回空数据集
        /// </summary>
        public static DataSet Load(string strName)
        {
            DataSet ds = new DataSet();
            if (File.Exists(FileName(strName)))
                ds.ReadXml(FileName(strName), XmlReadMode.ReadSchema);
            return ds;
        }

        public static void Save(DataSet ds, string strName)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileName(strName)));
            ds.WriteXml(FileName(strName), XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// 压缩数据集：带架构的XML，GZip压缩（同 MainLogic.CompressionDataSet）
        /// </summary>
        public static byte[] Compress(DataSet ds)
        {
            MemoryStream ms = new MemoryStream();
            using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true))
                ds.WriteXml(zip, XmlWriteMode.WriteSchema);
            return ms.ToArray();
        }

        public static DataSet Decompress(byte[] data)
        {
            DataSet ds = new DataSet();
            using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                ds.ReadXml(zip, XmlReadMode.ReadSchema);
            return ds;
        }

        /// <summary>
        /// 复制表结构和满足条件的行
        /// </summary>
        public static DataTable Pick(DataTable dt, string strFilter)
        {
            DataTable result = dt.Clone();
            foreach (DataRow row in dt.Select(strFilter))
                result.ImportRow(row);
            return result;
        }

        /// <summary>
        /// 字符串转成整数，用于拼进筛选条件；不是整数时返回 -1
        /// </summary>
        public static int ToInt(string strValue)
        {
            int n;
            return int.TryParse(strValue, out n) ? n : -1;
        }

        /// <summary>
        /// "12,15" 这样的编号列表，只留整数
        /// </summary>
        public static string ToIntList(string strList)
        {
            string strResult = "-1";
            foreach (string s in (strList ?? "").Split(','))
            {
                if (ToInt(s.Trim()) >= 0)
                    strResult += "," + ToInt(s.Trim());
            }
            return strResult;
        }

        public static string Quote(string strValue)
        {
            return "'" + (strValue ?? "").Replace("'", "''") + "'";
        }
    }
}

using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using Microsoft.Win32;

namespace ELLALIX.OperationLogic
{
    public partial class MainLogic
    {
        private static MainLogic m_MainLogic = null;

        // 全角数字
        private static readonly string[] SBCCaseStrList = new string[] { "０", "１", "２", "３", "４", "５", "６", "７", "８", "９" };

        public delegate void SetUpdateTextCallback(string text);

        #region IE代理参数
        /// <summary>
        /// 从注册表中读取IE网络代理服务器地址
        /// </summary>
        public string ReadInternetProxyServer()
        {
            string strProxyServer = "";

            object objRegistry = null;
            string strKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";
            RegistryKey regCU = Microsoft.Win32.Registry.CurrentUser;
            // The key is opened read-only (writable: false).
            RegistryKey reg = regCU.OpenSubKey(strKey, false); // 设为false

            // A missing ProxyEnable value defaults to 1, so it counts as enabled. The value is
            // compared as text, so a DWORD 1 matches "1".
            object ProxyEnable = reg.GetValue("ProxyEnable", 1);
            if (ProxyEnable.ToString() == "1")
            {
                objRegistry = reg.GetValue("ProxyServer");

                if (objRegistry != null)
                {
                    // A single "host:port" value yields one element and is used whole. A
                    // per-protocol list such as "http=a:80;https=b:443" yields "a:80". If no entry
                    // contains "http=", the result stays "".
                    string[] ss = objRegistry.ToString().Split(new char[] { ';' });
                    if (ss == null || ss.Length <= 1)
                        strProxyServer = objRegistry.ToString();
                    else
                    {
                        for (int i = 0; i < ss.Length; ++i)
                        {
                            if (ss[i].ToLower().IndexOf("http=") >= 0)
                            {
                                strProxyServer = ss[i].Substring(5);
                                break;
                            }
                        }
                    }                    
                }
            }

            reg.Close();
            regCU.Close();

            return strProxyServer;
        }
        #endregion

        #region 数据集压缩
        /// <summary>
        /// 压缩数据集：带架构的XML，GZip压缩
        /// </summary>
        /// <param name="ds">要压缩的数据集</param>
        /// <param name="strErrMsg">返回的错误信息</param>
        /// <returns>压缩后的数据，失败返回null</returns>
        public byte[] CompressionDataSet(DataSet ds, out string strErrMsg)
        {
            strErrMsg = "";
            MemoryStream ms = null;
            GZipStream zip = null;
            try
            {
                ms = new MemoryStream();
                // leaveOpen is true, so closing the GZip stream does not close ms.
                zip = new GZipStream(ms, CompressionMode.Compress, true);
                // The schema is written so that DecompressDataSet can rebuild the tables and
                // column types with ReadSchema.
                ds.WriteXml(zip, XmlWriteMode.WriteSchema);
                // Close must run before ToArray. It writes the last deflate block and the gzip
                // trailer; without it the bytes are truncated.
                zip.Close();
                return ms.ToArray();
            }
            catch (Exception Err)
            {
                strErrMsg = "压缩数据失败！" + Err.Message;
                return null;
            }
            finally
            {
                if (zip != null) zip.Dispose();
                if (ms != null) ms.Dispose();
            }
        }

        /// <summary>
        /// 解压数据集，与CompressionDataSet对应
        /// </summary>
        /// <param name="data">压缩的数据</param>
        /// <param name="strErrMsg">返回的错误信息</param>
        /// <returns>数据集，失败返回null</returns>
        public DataSet DecompressDataSet(byte[] data, out string strErrMsg)
        {
            strErrMsg = "";
            DataSet ds = new DataSet();
            GZipStream zip = null;
            try
            {
                // The MemoryStream is not left open, so disposing zip also disposes it. Null data
                // throws inside the try and ends up as a null result with a message.
                zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress);
                ds.ReadXml(zip, XmlReadMode.ReadSchema);
                return ds;
            }
            catch (Exception Err)
            {
                // On any failure the partly filled DataSet is discarded. Callers get null and a
                // non-empty strErrMsg; on success strErrMsg is "".
                ds.Dispose();
                strErrMsg = "解压数据失败！" + Err.Message;
                return null;
            }
            finally
            {
                if (zip != null) zip.Dispose();
            }
        }
        #endregion
    }
}

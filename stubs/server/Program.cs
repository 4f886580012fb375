// 替身：代替主管部门的数据服务器和软件厂商的升级服务器，把每个请求交给进程内的 ASP.NET
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace ServerHost
{
    class Program
    {
        private static string m_strRoot = "";
        private static Host m_host = null;

        /// <summary>
        /// 用法：ServerHost.exe [端口]，web 根目录是 bin 的上一级目录
        /// </summary>
        static void Main(string[] args)
        {
            string strPort = args.Length > 0 ? args[0] : "1269";
            m_strRoot = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
            m_host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", m_strRoot);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + strPort + "/");
            listener.Prefixes.Add("http://localhost:" + strPort + "/");
            listener.Start();
            Console.WriteLine("服务器已启动：http://127.0.0.1:{0}/ ，web 根目录：{1}", strPort, m_strRoot);

            while (true)
                ThreadPool.QueueUserWorkItem(ProcessContext, listener.GetContext());
        }

        /// <summary>
        /// 把 HttpListener 的请求转成 Message 交给 ASP.NET，再把应答写回
        /// </summary>
        private static void ProcessContext(object state)
        {
            HttpListenerContext ctx = (HttpListenerContext)state;
            try
            {
                Message request = new Message();
                request.Method = ctx.Request.HttpMethod;
                request.Port = ctx.Request.LocalEndPoint.Port;
                request.Path = ctx.Request.RawUrl;
                int index = request.Path.IndexOf('?');
                if (index >= 0)
                {
                    request.Query = request.Path.Substring(index + 1);
                    request.Path = request.Path.Substring(0, index);
                }
                //容许路径中出现双斜杠：http://host:1269//DownLoad/...
                request.Path = Regex.Replace(Uri.UnescapeDataString(request.Path), "/{2,}", "/");
                request.Headers.Add(ctx.Request.Headers);

                MemoryStream ms = new MemoryStream();
                ctx.Request.InputStream.CopyTo(ms);
                request.Body = ms.ToArray();
                if (request.Body.Length > 0)
                    request.Headers["Content-Length"] = request.Body.Length.ToString();

                Message response = Process(request);

                ctx.Response.StatusCode = response.Status;
                foreach (string strName in response.Headers.AllKeys)
                {
                    if (string.Compare(strName, "Content-Length", true) != 0)
                        ctx.Response.Headers.Add(strName, response.Headers[strName]);
                }
                ctx.Response.ContentLength64 = response.Body.Length;
                ctx.Response.OutputStream.Write(response.Body, 0, response.Body.Length);
                ctx.Response.Close();
            }
            catch (Exception ex)
            {
                //应答头可能已经发出，只能断开连接
                Console.WriteLine(ex.ToString());
                ctx.Response.Abort();
            }
        }

        /// <summary>
        /// bin 或 web.config 变化后 ASP.NET 会卸载它的应用程序域，这时重建一个再处理
        /// </summary>
        private static Message Process(Message request)
        {
            Host host = m_host;
            try
            {
                return host.Process(request);
            }
            catch (AppDomainUnloadedException)
            {
                lock (typeof(Program))
                {
                    if (m_host == host)
                        m_host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", m_strRoot);
                }
                return m_host.Process(request);
            }
        }
    }

    /// <summary>
    /// 在两个应用程序域之间传递的请求或应答
    /// </summary>
    [Serializable]
    public class Message
    {
        public string Method = "";
        public string Path = "";
        public string Query = "";
        public NameValueCollection Headers = new NameValueCollection();
        public byte[] Body = null;
        public int Status = 200;
        public int Port = 80;
    }

    /// <summary>
    /// 运行在 ASP.NET 应用程序域中，处理一个请求
    /// </summary>
    public class Host : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public Message Process(Message request)
        {
            WorkerRequest wr = new WorkerRequest(request);
            HttpRuntime.ProcessRequest(wr);
            wr.m_done.WaitOne();
            return wr.m_response;
        }
    }

    /// <summary>
    /// 用 Message 中的请求喂给 ASP.NET，并把 ASP.NET 的输出收进应答
    /// </summary>
    public class WorkerRequest : SimpleWorkerRequest
    {
        private Message m_request = null;
        public Message m_response = new Message();
        private MemoryStream m_body = new MemoryStream();
        public ManualResetEvent m_done = new ManualResetEvent(false);

        public WorkerRequest(Message request)
            : base(request.Path.TrimStart('/'), request.Query, TextWriter.Null)
        {
            m_request = request;
        }

        public override string GetHttpVerbName() { return m_request.Method; }
        public override int GetLocalPort() { return m_request.Port; }
        public override string GetUriPath() { return m_request.Path; }
        public override string GetFilePath() { return m_request.Path; }
        public override string GetPathInfo() { return ""; }
        public override string GetFilePathTranslated() { return MapPath(m_request.Path); }
        public override string GetQueryString() { return m_request.Query; }
        public override string GetRawUrl() { return m_request.Query == "" ? m_request.Path : m_request.Path + "?" + m_request.Query; }

        public override string GetKnownRequestHeader(int index)
        {
            return m_request.Headers[GetKnownRequestHeaderName(index)];
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return m_request.Headers[name];
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            NameValueCollection headers = new NameValueCollection();
            foreach (string strName in m_request.Headers.AllKeys)
            {
                if (GetKnownRequestHeaderIndex(strName) < 0)
                    headers.Add(strName, m_request.Headers[strName]);
            }

            string[][] result = new string[headers.Count][];
            for (int i = 0; i < headers.Count; i++)
                result[i] = new string[] { headers.GetKey(i), headers[i] };
            return result;
        }

        public override byte[] GetPreloadedEntityBody() { return m_request.Body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            m_response.Status = statusCode;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            m_response.Headers.Add(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            m_response.Headers.Add(name, value);
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            m_body.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            byte[] bytes = File.ReadAllBytes(filename);
            m_body.Write(bytes, (int)offset, length < 0 ? bytes.Length - (int)offset : (int)length);
        }

        public override void FlushResponse(bool finalFlush)
        {
        }

        public override void EndOfRequest()
        {
            m_response.Body = m_body.ToArray();
            m_done.Set();
        }
    }
}

// 代替 Web 引用生成的代理（服务器地址查询服务 NameServer.asmx），只含程序调用的方法
namespace ELLALIX.BelralinService
{
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name = "NameServerSoap", Namespace = "http://tempuri.org/")]
    public partial class NameServer : SoapHttpClientProtocol
    {
        public NameServer()
        {
            this.Url = global::ELLALIX.Properties.Settings.Default.ELLALIX_BelralinService_NameServer;
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/getConfigUrl", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string getConfigUrl(int nAppID, string strType, string strProvinceID)
        {
            object[] results = this.Invoke("getConfigUrl", new object[] { nAppID, strType, strProvinceID });
            return ((string)(results[0]));
        }
    }
}

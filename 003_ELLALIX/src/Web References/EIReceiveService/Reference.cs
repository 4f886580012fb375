// 代替 Web 引用生成的代理（备案签章图片接收服务 KCSJServices/EIReceiveService.asmx），只含程序调用的方法
namespace ELLALIX.EIReceiveService
{
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name = "EIReceiveServiceSoap", Namespace = "http://tempuri.org/")]
    public partial class EIReceiveService : SoapHttpClientProtocol
    {
        public EIReceiveService()
        {
            this.Url = "http://localhost:1269/KCSJServices/EIReceiveService.asmx";
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/UpLoadBeiAnSigPicData", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int UpLoadBeiAnSigPicData(string SecretKey, string ValidateKey, string strXml, [XmlArrayItemAttribute(DataType = "base64Binary")] byte[][] SigPics, out string strErrMsg)
        {
            object[] results = this.Invoke("UpLoadBeiAnSigPicData", new object[] { SecretKey, ValidateKey, strXml, SigPics });
            strErrMsg = ((string)(results[1]));
            return ((int)(results[0]));
        }
    }
}

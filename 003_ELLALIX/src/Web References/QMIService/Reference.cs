// 代替 Web 引用生成的代理（主管部门数据服务 ELLALIXService.asmx），只含程序调用的方法
namespace ELLALIX.QMIService
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Threading;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name = "ELLALIXServiceSoap", Namespace = "http://tempuri.org/")]
    public partial class ELLALIXService : SoapHttpClientProtocol
    {
        private AuthenticationHeader authenticationHeaderValueField;

        private SendOrPostCallback ReceiveFirstCensorInfoOperationCompleted;

        private SendOrPostCallback ReceiveCenSorProjectInfoOperationCompleted;

        private SendOrPostCallback DownLoadReciveMessageDataSetOperationCompleted;

        public ELLALIXService()
        {
            this.Url = "http://localhost:1269/ELLALIXService.asmx";
        }

        public AuthenticationHeader AuthenticationHeaderValue
        {
            get { return this.authenticationHeaderValueField; }
            set { this.authenticationHeaderValueField = value; }
        }

        public event ReceiveFirstCensorInfoCompletedEventHandler ReceiveFirstCensorInfoCompleted;

        public event ReceiveCenSorProjectInfoCompletedEventHandler ReceiveCenSorProjectInfoCompleted;

        public event DownLoadReciveMessageDataSetCompletedEventHandler DownLoadReciveMessageDataSetCompleted;

        [SoapHeaderAttribute("AuthenticationHeaderValue")]
        [SoapDocumentMethodAttribute("http://tempuri.org/UploadFirstCensor", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool UploadFirstCensor([XmlElementAttribute(DataType = "base64Binary")] byte[] data, bool isProvince, out string strErrMsg)
        {
            object[] results = this.Invoke("UploadFirstCensor", new object[] { data, isProvince });
            strErrMsg = ((string)(results[1]));
            return ((bool)(results[0]));
        }

        [SoapHeaderAttribute("AuthenticationHeaderValue")]
        [SoapDocumentMethodAttribute("http://tempuri.org/ReceiveFirstCensorInfo", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute(DataType = "base64Binary")]
        public byte[] ReceiveFirstCensorInfo(string strPrjCodes, out string strErrMsg)
        {
            object[] results = this.Invoke("ReceiveFirstCensorInfo", new object[] { strPrjCodes });
            strErrMsg = ((string)(results[1]));
            return ((byte[])(results[0]));
        }

        public void ReceiveFirstCensorInfoAsync(string strPrjCodes, object userState)
        {
            if ((this.ReceiveFirstCensorInfoOperationCompleted == null))
            {
                this.ReceiveFirstCensorInfoOperationCompleted = new SendOrPostCallback(this.OnReceiveFirstCensorInfoOperationCompleted);
            }
            this.InvokeAsync("ReceiveFirstCensorInfo", new object[] { strPrjCodes }, this.ReceiveFirstCensorInfoOperationCompleted, userState);
        }

        private void OnReceiveFirstCensorInfoOperationCompleted(object arg)
        {
            if ((this.ReceiveFirstCensorInfoCompleted != null))
            {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.ReceiveFirstCensorInfoCompleted(this, new ReceiveFirstCensorInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapHeaderAttribute("AuthenticationHeaderValue")]
        [SoapDocumentMethodAttribute("http://tempuri.org/CheckProjectCensorWorkFlowType", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool CheckProjectCensorWorkFlowType(string strProvinceNum, string strCityNum, int nManageDepartLevel, out bool IsSelectShip, out string strFullCorpCode, out string strDepartName, [XmlElementAttribute(DataType = "base64Binary")] out byte[] data, out string strErrMsg)
        {
            object[] results = this.Invoke("CheckProjectCensorWorkFlowType", new object[] { strProvinceNum, strCityNum, nManageDepartLevel });
            IsSelectShip = ((bool)(results[1]));
            strFullCorpCode = ((string)(results[2]));
            strDepartName = ((string)(results[3]));
            data = ((byte[])(results[4]));
            strErrMsg = ((string)(results[5]));
            return ((bool)(results[0]));
        }

        [SoapHeaderAttribute("AuthenticationHeaderValue")]
        [SoapDocumentMethodAttribute("http://tempuri.org/UploadCensorProjectInfo", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool UploadCensorProjectInfo([XmlElementAttribute(DataType = "base64Binary")] byte[] data, out DataSet OutDS, out string strErrMsg)
        {
            object[] results = this.Invoke("UploadCensorProjectInfo", new object[] { data });
            OutDS = ((DataSet)(results[1]));
            strErrMsg = ((string)(results[2]));
            return ((bool)(results[0]));
        }

        [SoapHeaderAttribute("AuthenticationHeaderValue")]
        [SoapDocumentMethodAttribute("http://tempuri.org/UploadBuildCorpBasicInfo", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool UploadBuildCorpBasicInfo([XmlElementAttribute(DataType = "base64Binary")] byte[] data, string strProvinceNum, out string strErrMsg)
        {
            object[] results = this.Invoke("UploadBuildCorpBasicInfo", new object[] { data, strProvinceNum });
            strErrMsg = ((string)(results[1]));
            return ((bool)(results[0]));
        }

        [SoapHeaderAttribute("AuthenticationHeaderValue")]
        [SoapDocumentMethodAttribute("http://tempuri.org/DownloadBuildCorpBasicInfoDataSet", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute(DataType = "base64Binary")]
        public byte[] DownloadBuildCorpBasicInfoDataSet(string strSerialNumber, string strProvinceNum, out string strErrMsg)
        {
            object[] results = this.Invoke("DownloadBuildCorpBasicInfoDataSet", new object[] { strSerialNumber, strProvinceNum });
            strErrMsg = ((string)(results[1]));
            return ((byte[])(results[0]));
        }

        [SoapHeaderAttribute("AuthenticationHeaderValue")]
        [SoapDocumentMethodAttribute("http://tempuri.org/GetPrjDocDataSet", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute(DataType = "base64Binary")]
        public byte[] GetPrjDocDataSet(out string strErrMsg)
        {
            object[] results = this.Invoke("GetPrjDocDataSet", new object[0]);
            strErrMsg = ((string)(results[1]));
            return ((byte[])(results[0]));
        }

        [SoapHeaderAttribute("AuthenticationHeaderValue")]
        [SoapDocumentMethodAttribute("http://tempuri.org/GetCorpBasicInfoDataSet", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute(DataType = "base64Binary")]
        public byte[] GetCorpBasicInfoDataSet(string strProvinceNum, out string strErrMsg)
        {
            object[] results = this.Invoke("GetCorpBasicInfoDataSet", new object[] { strProvinceNum });
            strErrMsg = ((string)(results[1]));
            return ((byte[])(results[0]));
        }

        [SoapHeaderAttribute("AuthenticationHeaderValue")]
        [SoapDocumentMethodAttribute("http://tempuri.org/DownloadCenSorShipBasicInfoDataSet", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute(DataType = "base64Binary")]
        public byte[] DownloadCenSorShipBasicInfoDataSet(string strProvinceNum, out string strErrMsg)
        {
            object[] results = this.Invoke("DownloadCenSorShipBasicInfoDataSet", new object[] { strProvinceNum });
            strErrMsg = ((string)(results[1]));
            return ((byte[])(results[0]));
        }

        [SoapHeaderAttribute("AuthenticationHeaderValue")]
        [SoapDocumentMethodAttribute("http://tempuri.org/ReceiveCenSorProjectInfo", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute(DataType = "base64Binary")]
        public byte[] ReceiveCenSorProjectInfo(string strServerPrjNums, out string strErrMsg)
        {
            object[] results = this.Invoke("ReceiveCenSorProjectInfo", new object[] { strServerPrjNums });
            strErrMsg = ((string)(results[1]));
            return ((byte[])(results[0]));
        }

        public void ReceiveCenSorProjectInfoAsync(string strServerPrjNums, object userState)
        {
            if ((this.ReceiveCenSorProjectInfoOperationCompleted == null))
            {
                this.ReceiveCenSorProjectInfoOperationCompleted = new SendOrPostCallback(this.OnReceiveCenSorProjectInfoOperationCompleted);
            }
            this.InvokeAsync("ReceiveCenSorProjectInfo", new object[] { strServerPrjNums }, this.ReceiveCenSorProjectInfoOperationCompleted, userState);
        }

        private void OnReceiveCenSorProjectInfoOperationCompleted(object arg)
        {
            if ((this.ReceiveCenSorProjectInfoCompleted != null))
            {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.ReceiveCenSorProjectInfoCompleted(this, new ReceiveCenSorProjectInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapHeaderAttribute("AuthenticationHeaderValue")]
        [SoapDocumentMethodAttribute("http://tempuri.org/DownloadPolicyFliesInfoDataSet", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute(DataType = "base64Binary")]
        public byte[] DownloadPolicyFliesInfoDataSet(string strPolicyNums, out string strErrMsg)
        {
            object[] results = this.Invoke("DownloadPolicyFliesInfoDataSet", new object[] { strPolicyNums });
            strErrMsg = ((string)(results[1]));
            return ((byte[])(results[0]));
        }

        [SoapHeaderAttribute("AuthenticationHeaderValue")]
        [SoapDocumentMethodAttribute("http://tempuri.org/DownLoadReciveMessageDataSet", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute(DataType = "base64Binary")]
        public byte[] DownLoadReciveMessageDataSet(string strSerialNumber, out string strErrMsg)
        {
            object[] results = this.Invoke("DownLoadReciveMessageDataSet", new object[] { strSerialNumber });
            strErrMsg = ((string)(results[1]));
            return ((byte[])(results[0]));
        }

        public void DownLoadReciveMessageDataSetAsync(string strSerialNumber, object userState)
        {
            if ((this.DownLoadReciveMessageDataSetOperationCompleted == null))
            {
                this.DownLoadReciveMessageDataSetOperationCompleted = new SendOrPostCallback(this.OnDownLoadReciveMessageDataSetOperationCompleted);
            }
            this.InvokeAsync("DownLoadReciveMessageDataSet", new object[] { strSerialNumber }, this.DownLoadReciveMessageDataSetOperationCompleted, userState);
        }

        private void OnDownLoadReciveMessageDataSetOperationCompleted(object arg)
        {
            if ((this.DownLoadReciveMessageDataSetCompleted != null))
            {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.DownLoadReciveMessageDataSetCompleted(this, new DownLoadReciveMessageDataSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapHeaderAttribute("AuthenticationHeaderValue")]
        [SoapDocumentMethodAttribute("http://tempuri.org/UpLoadReciveMessageDataSetStatus", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool UpLoadReciveMessageDataSetStatus(string strMsgLists, out string strErrMsg)
        {
            object[] results = this.Invoke("UpLoadReciveMessageDataSetStatus", new object[] { strMsgLists });
            strErrMsg = ((string)(results[1]));
            return ((bool)(results[0]));
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    [XmlRootAttribute(Namespace = "http://tempuri.org/", IsNullable = false)]
    public partial class AuthenticationHeader : SoapHeader
    {
        public string UserName;

        public string Password;

        public string LoginTime;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void ReceiveFirstCensorInfoCompletedEventHandler(object sender, ReceiveFirstCensorInfoCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public partial class ReceiveFirstCensorInfoCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ReceiveFirstCensorInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public byte[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }

        public string strErrMsg
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void ReceiveCenSorProjectInfoCompletedEventHandler(object sender, ReceiveCenSorProjectInfoCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public partial class ReceiveCenSorProjectInfoCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal ReceiveCenSorProjectInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public byte[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }

        public string strErrMsg
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void DownLoadReciveMessageDataSetCompletedEventHandler(object sender, DownLoadReciveMessageDataSetCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public partial class DownLoadReciveMessageDataSetCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal DownLoadReciveMessageDataSetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public byte[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }

        public string strErrMsg
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
}

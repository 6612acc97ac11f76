using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using System.Windows;
#if CYDERIO
// Built into 001 too, with 001's own Base64Codec and JsonForS2Camera.
using CydeRio.Utilities.CodecUnit;
using CydeRio.Utilities.ProtocolUnit;
#else
using TELRARA900UtilityTool.Utility.CodecUnit;
#endif

namespace TELRARA900UtilityTool.Utility.ProtocolUnit
{
    /// <summary>
    /// Sends the camera CGI requests over HTTP and returns the replies as strings. Plain CGIs take
    /// query parameters; the S2 methods go through adam.cgi with a Base64 payload. Failures are
    /// reported through dialogs, ref strings or empty results rather than thrown.
    /// </summary>
    class Protocol
    {
        private const int _DEBUG_CGI_GET = 0;
        private const int _DEBUG_CGI_SET = 0;

        private const string PCC_CGI_RETVAL = "Return";
        private const string PCC_CGI_BOOTFIRM = "BootFirm";
        private const string PCC_CGI_APLFIRM = "AplFirm";
        private const string PCC_CGI_MODEL = "ModelName";
        private const string PCC_CGI_MAC = "Mac";

        private const string PSS_CGI_VERSION = "VERSION";
        private const string PSS_CGI_MODEL = "NAME";
        private const string PSS_CGI_MAC = "MAC";
        private const string PSS_CGI_GETINFO = "cgi-bin/getinfo";
        private const string PSS_CGI_GETDATA = "cgi-bin/getdata";
        private const string PSS_CGI_SETDATA = "cgi-bin/face_thumbnail";
        private const string PSS_CGI_SETSENSE = "cgi-bin/set_face";
        private const string PSS_CGI_SETDYNAMIC = "cgi-bin/image_adjust";
        private const string PSS_CGI_GETINSTALLID = "cgi-bin/adam.cgi?methodName=getApplicationList";
        private const string PSS_CGI_GETDATA_S2_1 = "cgi-bin/adam.cgi?methodName=sendDataToAdamApplication&installId=";
        private const string PSS_CGI_GETDATA_S2_2 = "&s_appDataType=257&s_appData=";
        private const string PSS_CGI_GETPARA_S2 = "{{appMethod:face_thumbnail},{reply:info}}";
        private const string PSS_CGI_THUMB_128 = "3";
        private const string PSS_CGI_THUMB_320 = "9";
        private const string PSS_CGI_AREA_ULX = "0";
        private const string PSS_CGI_AREA_ULY = "0";
        private const string PSS_CGI_AREA_BRX = "639";
        private const string PSS_CGI_AREA_BRY = "479";
        private const string PSS_CGI_AREA_SET = "enable";

        private const int CGI_RESPONSE_ERR401 = 401;
        private const int CGI_RESPONSE_ERR404 = 404;

        public const int CGI_OK = 0;
        public const int CGI_RETRYOUT = -997;
        public const int CGI_TIMEOUT = -998;
        public const int CGI_DATA_ERROR = -999;


        private const ushort PCC_READ = 0x0001;
        private const ushort PCC_WRITE = 0x0002;

        public const ushort PCC_ALL = 0x0003;

        private const ushort PSS_READ = 0x0010;
        private const ushort PSS_WRITE = 0x0020;

        public const ushort PSS_ALL = 0x0030;


        /// <summary>
        /// An empty value leaves the request's User-Agent unset.
        /// </summary>
        public string UserAgent = "";

        private static Protocol instance;

        private string _strInstallId;


        /// <summary>
        /// The single instance is created on first access. UserAgent and the install id live on it
        /// and are shared by every caller.
        /// </summary>
        public static Protocol Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Protocol();
                }

                return instance;
            }
        }

        public string strInstallId
        {
            get
            {

                return _strInstallId;
            }
            set {
                _strInstallId = value;
            }
        }




        private string MakeHostString(string ipAddr, string portNo)
        {
            String ret = ipAddr;
            // An empty port leaves the host bare; "cam" and "8080" give "cam:8080".
            if (portNo != "")
            {
                ret += ":" + portNo;
            }
            return ret;
        }


        /// <summary>
        /// kind is a byte. PSS_ALL (0x30 = 48) and PCC_ALL (0x03) both fit, so the (byte) casts at
        /// the call sites lose nothing.
        /// </summary>
        private string GetUriGetInfoCgi(byte kind)
        {

            if (kind == PSS_ALL)
            {
                // The page parameter is the local time as 14 digits (yyyyMMddHHmmss), so the URL
                // changes once per second. Reads within the same second share a URL.
                return PSS_CGI_GETINFO + "?FILE=1&page=" + DateTime.Now.ToString("yyyyMMddHHmmss");
            }
            if (kind == PCC_ALL)
            {
                return "Get?Func=Model&Kind=1";
            }

            // Any kind other than PSS_ALL or PCC_ALL gives "", which sends the request to the host
            // root.
            return "";
        }

        private HttpWebResponse SendCgi(string user, string pass, string ip, string cgi)
        {
            return SendCgi(user, pass, ip, cgi, "");
        }

        private HttpWebResponse SendCgi( string user, string pass, string ip, string cgi, bool isKeepAlive)
        {
            // This overload fixes the timeout at 200000 ms, that is 200 seconds, instead of
            // reading HTTPRSPTO.
            return SendCgi(false, user, pass, ip, cgi,
                200000,
                false, null, null, isKeepAlive);
        }

        private HttpWebResponse SendCgi(string user, string pass, string ip, string cgi, string post)
        {
            // A null or empty post string means GET; any text makes it a form POST encoded as
            // UTF-8.
            return SendCgi(false, user, pass, ip, cgi, ((post != null) && (post.Length > 0)), post, null);
        }

        private HttpWebResponse SendCgi(bool isSSL, string user, string pass, string ip,
                                        string cgi,
                                        bool isPost, string post,
                                        Dictionary<string, string> cookieDic)
        {
            byte[] postBytes = GetPostBytes(post);

            // HTTPRSPTO is a string setting parsed on every request. A non-numeric value throws
            // FormatException here, before the try in the final overload, so it does not become a
            // WebException.
            int timeOut = int.Parse(TELRARA900UtilityTool.Properties.Settings.Default.HTTPRSPTO);

            return SendCgi(isSSL, user, pass, ip, cgi, timeOut, isPost, postBytes, cookieDic);
        }

        private static byte[] GetPostBytes(string post)
        {
            byte[] postBytes = new byte[0];
            if ((post != null) && (post.Length > 0))
            {
                postBytes = System.Text.Encoding.UTF8.GetBytes(post);
            }

            return postBytes;
        }

        private HttpWebResponse SendCgi(bool isSSL, string user, string pass, string ip,
                                        string cgi,
                                        bool isPost, byte[] post,
                                        Dictionary<string, string> cookieDic)
        {
            int timeOut = int.Parse(TELRARA900UtilityTool.Properties.Settings.Default.HTTPRSPTO);

            return SendCgi(isSSL, user, pass, ip, cgi, timeOut, isPost, post, cookieDic);
        }

        private string MakeURLString(bool isSSL, string ip, string cgi) 
        {
            return ((isSSL) ? "https://" : "http://") + ip + "/" + cgi;
        }

        private HttpWebResponse SendCgi(bool isSSL, string user, string pass, string ip,
                                        string cgi, int timeout,
                                        bool isPost, byte[] post,
                                        Dictionary<string, string> cookieDic)
        {
            return SendCgi(isSSL, user, pass, ip, cgi, timeout, isPost, post, cookieDic, false);
        }

        private HttpWebResponse SendCgi(bool isSSL, string user, string pass, string ip,
                                string cgi, int timeout,
                                bool isPost, byte[] post,
                                Dictionary<string, string> cookieDic, bool isKeepAlive)
        {


            HttpWebRequest webRequest = null;
            try
            {
                String requestUrl = MakeURLString(isSSL, ip, cgi);
                webRequest = WebRequest.Create(requestUrl) as HttpWebRequest;
                webRequest.Method = "GET";
                // Both values are in milliseconds. ReadWriteTimeout also bounds writing the post
                // body and reading the response stream.
                webRequest.Timeout = timeout;
                webRequest.ReadWriteTimeout = timeout;

                if (isKeepAlive)
                {
                    // Keep-alive is requested together with HTTP/1.0; only the isKeepAlive
                    // overload turns this on.
                    webRequest.ProtocolVersion = HttpVersion.Version10;
                    webRequest.KeepAlive = true;
                }

                // The Basic header is built here and only when both user and password are
                // non-empty; with either blank, no credentials are sent. Redirects are then not
                // followed, so a 3xx comes back as a non-OK response to the caller.
                if ((user.Length != 0) && (pass.Length != 0))
                {
                    Byte[] byteUserPass = System.Text.Encoding.UTF8.GetBytes(user + ":" + pass);
                    webRequest.Headers["Authorization"] = "Basic " + System.Convert.ToBase64String(byteUserPass);
                    webRequest.AllowAutoRedirect = false;
                }

                if (UserAgent.Length > 0)
                {
                    webRequest.UserAgent = UserAgent;
                }

                if ((cookieDic != null) && (cookieDic.Count != 0))
                {
                    webRequest.CookieContainer = new CookieContainer();
                    foreach (var kvp in cookieDic)
                    {
                        try
                        {
                            // Each cookie is scoped to the full request URL. A failure is logged,
                            // rethrown, and then wrapped by the outer catch.
                            webRequest.CookieContainer.Add(new Uri(requestUrl), new System.Net.Cookie(kvp.Key, kvp.Value));
                        }
                        catch (System.Exception e)
                        {
                            System.Console.WriteLine("Cookie Add Error %s", e.ToString());
                            throw;
                        }
                    }
                }

                if (isPost)
                {
                    // This is set on the ServicePoint, which requests to the same host share, so
                    // skipping the 100-continue wait stays in effect for them too.
                    webRequest.ServicePoint.Expect100Continue = false;
                    webRequest.Method = "POST";

                    // A POST with an empty body skips these headers and sends no ContentLength or
                    // content type.
                    if (post != null && post.Length > 0)
                    {
                        webRequest.Headers["Accept-Language"] = "ja";
                        webRequest.Expect = null;
                        webRequest.CachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
                        webRequest.ContentType = "application/x-www-form-urlencoded";
                        webRequest.ContentLength = post.Length;

                        using (var requestStream = webRequest.GetRequestStream())
                        {
                            requestStream.Write(post, 0, post.Length);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Any failure while building or writing the request is rewrapped as a WebException
                // with an empty message. This lets the callers' catch (WebException) clauses also
                // catch setup errors, but ex.Message is then empty and the cause is in
                // InnerException.
                throw new WebException("", e);
            }
            // GetResponse sits outside the try, so its WebException reaches callers unwrapped. For
            // error statuses such as 401 that exception carries ex.Response, which is why the
            // callers read the status code in their catch blocks.
            return webRequest.GetResponse() as HttpWebResponse;
        }

        private static Dictionary<string, string> GetResponseBody(HttpWebResponse response, char separator)
        {
            Dictionary<string, string> getDataDic = new Dictionary<string, string>();

            String str = "";
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                // CRLF becomes LF so the split on '\n' leaves no trailing '\r' in values.
                str = sr.ReadToEnd().Replace("\r\n", "\n");
            }

            String[] strArray = str.Split('\n');
            foreach (String item in strArray)
            {
                String[] strPairArray = item.Split(separator);
                // Only lines with exactly one separator become entries. "a=b" is kept; "a=b=c" and
                // lines without the separator are dropped. Keys and values are trimmed, and the
                // first occurrence of a key wins.
                if (strPairArray.Length == 2) 
                {
                    if (!getDataDic.ContainsKey(strPairArray[0].Trim()))
                        getDataDic.Add(strPairArray[0].Trim(), strPairArray[1].Trim());
                }
            }

            return getDataDic;

        }

        public string GetResponseGetInfo(HttpWebResponse response)
        {
            String str = "";

            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                // Same line-ending normalization; the body is returned whole.
                str = sr.ReadToEnd().Replace("\r\n", "\n");
            }

            return str;

        }

        public string GetInfo(string strUser, string strPassword, string strIpAddr, string strPortno)
        {
            string emsg = string.Empty;
            return GetInfo(strUser, strPassword, strIpAddr, strPortno, ref emsg);
        }

        public string GetInfo(string strUser, string strPassword, string strIpAddr, string strPortno, ref string emsg)
        {
            string strRet = "";
            string hostStr = MakeHostString(strIpAddr, strPortno);
            string strCgi = GetUriGetInfoCgi((byte)PSS_ALL);

            try
            {
                using (HttpWebResponse response = SendCgi(strUser, strPassword, hostStr, strCgi))
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        switch (response.StatusCode)
                        {
                            // Here a 401 only sets emsg without a dialog, unlike the other read
                            // methods.
                            case HttpStatusCode.Unauthorized:
                                emsg = TELRARA900UtilityTool.Properties.Resources.dmsg4223;
                                break;
                            case HttpStatusCode.NotFound:
                                MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4206, TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                break;
                            default:
                                MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4216 + "(" + response.StatusCode + ")", TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                                break;
                        }
                        return strRet;
                    }

                    strRet = GetResponseGetInfo(response);
                }
            }
            catch (WebException ex)
            {
                // Any WebException, including one GetResponse throws for an error status, is
                // logged. A 401 sets emsg as above; otherwise emsg is left as it was. "" is returned.
                Console.WriteLine("GetInfo: " + ex.Message);
                if (ex.Response != null)
                {
                    if ((int)((HttpWebResponse)ex.Response).StatusCode == CGI_RESPONSE_ERR401)
                    {
                        emsg = TELRARA900UtilityTool.Properties.Resources.dmsg4223;
                    }
                    ex.Response.Close();
                }
            }

            return strRet;
        }


        private string GetUriGetDataCgi(byte kind)
        {

            if (kind == PSS_ALL)
            {
                return PSS_CGI_GETDATA;
            }

            return "";
        }

        private string GetUriGetAplicationListCgiForS2(byte kind)
        {
            string strRet = string.Empty;

            if (kind == PSS_ALL)
            {
                strRet = PSS_CGI_GETINSTALLID;
            }

            return strRet;
        }


        private string GetUriGetDataCgiForS2(byte kind)
        {
            string strRet = string.Empty;

            if (kind == PSS_ALL)
            {
                // The install id comes from the _strInstallId field, not a parameter. While it is
                // null or empty the query reads "installId=&s_appDataType=…". Callers append the
                // Base64 payload after "s_appData=".
                strRet = PSS_CGI_GETDATA_S2_1 + _strInstallId + PSS_CGI_GETDATA_S2_2;
            }

            return strRet;
        }

        public string GetResponseGetData(HttpWebResponse response)
        {
            String str = "";

            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                str = sr.ReadToEnd().Replace("\r\n", "\n");
            }

            return str;

        }

        public string GetInstallIdS2(string strUser, string strPassword, string strIpAddr, string strPortno, ref string strErrCode)
        {
            strErrCode = string.Empty;
            string strRet = "";
            string hostStr = MakeHostString(strIpAddr, strPortno);
            string strCgi = GetUriGetAplicationListCgiForS2((byte)PSS_ALL);

            try
            {
                using (HttpWebResponse response = SendCgi(strUser, strPassword, hostStr, strCgi))
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        switch (response.StatusCode)
                        {
                            case HttpStatusCode.Unauthorized:
                                MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4223, TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                break;
                            case HttpStatusCode.NotFound:
                                MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4206, TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                break;
                            default:
                                MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4216 + "(" + response.StatusCode + ")", TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                                break;
                        }

                        return strRet;
                    }

                    // The reply is parsed by JsonForS2Camera; the result is returned as the
                    // install id, and "" on any failure above.
                    strRet = JsonForS2Camera.Instance.jsonAnalyzeExtAplication(response, "259");
                }
            }
            catch (WebException ex)
            {
                // Only a 401 shows a dialog and sets strErrCode to "401". Other error statuses
                // return "" with no message. With no response at all, as on a timeout or refused
                // connection, the generic dialog is shown.
                if (ex.Response != null)
                {
                    int httpStatus = (int)((HttpWebResponse)ex.Response).StatusCode;

                    switch (httpStatus)
                    {
                        case CGI_RESPONSE_ERR401:
                            strErrCode = Convert.ToString(httpStatus);
                            MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4223, TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            break;
                    }
                }
                else
                {
                    MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4216, TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                return strRet;
            }

            return strRet;
        }


        public string GetFaceDataS2(string strUser, string strPassword, string strIpAddr, string strPortno,string strInstallId, ref string strErrCode)
        {
            string strRet = "";
            strErrCode = string.Empty;

            // This stores the install id on the shared instance. GetUriGetDataCgiForS2 reads that
            // field, so SetFaceDataS2 and UpdateFaceDataS2ServerIp only reach the right
            // application after this method or the strInstallId setter has run.
            _strInstallId = strInstallId;
            string hostStr = MakeHostString(strIpAddr, strPortno);
            string strCgi = GetUriGetDataCgiForS2((byte)PSS_ALL);
            

            string jsonData = PSS_CGI_GETPARA_S2;
            string base64Data = string.Empty;
            // If encoding fails, the read request goes out with s_appData left empty.
            if (Base64Codec.Instance.EncodeBase64Text(jsonData, ref base64Data))
            {
                strCgi = strCgi + base64Data;
            }

            try
            {
                using (HttpWebResponse response = SendCgi(strUser, strPassword, hostStr, strCgi))
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        switch (response.StatusCode)
                        {
                            case HttpStatusCode.Unauthorized:
                                MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4223, TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                break;
                            case HttpStatusCode.NotFound:
                                MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4206, TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                break;
                            default:
                                MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4216 + "(" + response.StatusCode + ")", TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                                break;
                        }
                        return strRet;
                    }

                    strRet = GetResponseGetData(response);
                }
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    int httpStatus = (int)((HttpWebResponse)ex.Response).StatusCode;

                    switch (httpStatus)
                    {
                        case CGI_RESPONSE_ERR401:
                            strErrCode = Convert.ToString(httpStatus);
                            MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4223, TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            break;
                    }
                }
                else
                {
                    MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4216, TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                }
            }

            return strRet;
        }


        /// <summary>
        /// X265 models run the face application under an install id as uniS2 models do, so their
        /// face data is read through the same application request.
        /// </summary>
        public string GetFaceDataX265(string strUser, string strPassword, string strIpAddr, string strPortno, string strInstallId, ref string strErrCode)
        {
            return GetFaceDataS2(strUser, strPassword, strIpAddr, strPortno, strInstallId, ref strErrCode);
        }


        public string GetFaceData(string strUser, string strPassword, string strIpAddr, string strPortno, ref string strErrCode)
        {
            string strRet = "";
            strErrCode = string.Empty;
            string hostStr = MakeHostString(strIpAddr, strPortno);
            string strCgi = GetUriGetDataCgi((byte)PSS_ALL);

            try
            {
                using (HttpWebResponse response = SendCgi(strUser, strPassword, hostStr, strCgi))
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        switch (response.StatusCode)
                        {
                            case HttpStatusCode.Unauthorized:  
                                MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4223, TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                break;
                            case HttpStatusCode.NotFound:  
                                MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4206, TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                break;
                            default:  
                                MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4216 + "(" + response.StatusCode + ")", TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                                break;
                        }
                        return strRet;
                    }

                    strRet = GetResponseGetData(response);
                }
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    int httpStatus = (int)((HttpWebResponse)ex.Response).StatusCode;

                    switch (httpStatus)
                    {
                        case CGI_RESPONSE_ERR401:
                            strErrCode = Convert.ToString(httpStatus);
                            MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4223, TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            break;
                    }
                }
                else
                {
                    MessageBox.Show(TELRARA900UtilityTool.Properties.Resources.dmsg4216, TELRARA900UtilityTool.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                }
            }

            return strRet;
        }

        
        private string GetUriSetDataCgiForS2(byte kind)
        {
            // The S2 set request uses the same sendDataToAdamApplication URL as the read; only the
            // Base64 payload differs.
            return GetUriGetDataCgiForS2(kind);
        }

        private string GetUriSetDataCgi(byte kind)
        {

            if (kind == PSS_ALL)
            {
                return PSS_CGI_SETDATA;
            }

            return "";
        }

        private string GetUriSetSenseCgi(byte kind)
        {

            if (kind == PSS_ALL)
            {
                return PSS_CGI_SETSENSE;
            }

            return "";
        }

        private string GetUriSetSuperDynamicCgi(byte kind)
        {

            if (kind == PSS_ALL)
            {
                return PSS_CGI_SETDYNAMIC;
            }

            return "";
        }

        public string SetFaceDataS2(string strUser, string strPassword, string strIpAddr, string strPortno, string strFaceDet,
                            string strFaceServIP, string strFaceServPort, string strFaceThumbService,
                            string strFaceDetSense, string strFaceAlgoId, string strFaceThumbQuality,ref string emsg )
        {

            string strRet = "";
            string hostStr = MakeHostString(strIpAddr, strPortno);
            string strCgi = GetUriSetDataCgiForS2((byte)PSS_ALL);

            string jsonData = s2FaceParameterSet( strFaceDet, strFaceServIP,strFaceServPort, strFaceThumbService,
                                                   strFaceAlgoId, strFaceThumbQuality );
            
            string base64Data = string.Empty;
            // If Base64 encoding fails, the request is still sent, with s_appData left empty.
            if (Base64Codec.Instance.EncodeBase64Text(jsonData, ref base64Data))
            {
                strCgi = strCgi + base64Data;
            }

            try
            {
                using (HttpWebResponse response = SendCgi(strUser, strPassword, hostStr, strCgi))
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        return strRet;
                    }
                    // Once the settings request returns OK, a second request sets the sense level
                    // through set_face with detect=2. Its status is read but not checked. Only an
                    // exception aborts, setting emsg to dmsg4206 and returning "".
                    hostStr = MakeHostString(strIpAddr, strPortno);
                    strCgi = GetUriSetSenseCgi((byte)PSS_ALL);
                    strCgi = strCgi + "?detect=2&level=" + strFaceDetSense;

                    try
                    {
                        using (HttpWebResponse sendCgiResponse = SendCgi(strUser, strPassword, hostStr, strCgi))
                        {
                            HttpStatusCode status = sendCgiResponse.StatusCode;
                        }
                    }
                    catch (WebException sendEx)
                    {
                        Console.WriteLine("SetFaceDataS2: " + sendEx.Message);
                        emsg = TELRARA900UtilityTool.Properties.Resources.dmsg4206;
                        return strRet;
                    }

                    // The result is read from the first response, which stays open while the
                    // second request runs. The set_face reply is never returned.
                    strRet = GetResponseGetData(response);

                }
            }
            catch (WebException ex)
            {
                Console.WriteLine("SetFaceDataS2(Web): " + ex.Message);
                emsg = TELRARA900UtilityTool.Properties.Resources.dmsg4216;
                if (ex.Response != null)
                {
                    emsg += Environment.NewLine + ex.Message;
                }
            }

            return strRet;
        }

        /// <summary>
        /// X265 models take their face settings through the same application request as uniS2,
        /// addressed by the install id last read or set.
        /// </summary>
        public string SetFaceDataX265(string strUser, string strPassword, string strIpAddr, string strPortno, string strFaceDet,
                            string strFaceServIP, string strFaceServPort, string strFaceThumbService,
                            string strFaceDetSense, string strFaceAlgoId, string strFaceThumbQuality, ref string emsg)
        {
            return SetFaceDataS2(strUser, strPassword, strIpAddr, strPortno, strFaceDet, strFaceServIP, strFaceServPort,
                                 strFaceThumbService, strFaceDetSense, strFaceAlgoId, strFaceThumbQuality, ref emsg);
        }

        private string s2FaceParameterSet(string strFaceDet, string strFaceServIP, string strFaceServPort, string strFaceThumbService,
                                                     string strFaceAlgoId, string strFaceThumbQuality)
        {
            string strRet = string.Empty;
            // Two settings pick one of four payloads. S2THUMB128_FIX adds thumbnail_size.
            // S2FACE_AREASET adds area1 with corners (0,0) and (639,479) and state "enable". The
            // sense level is never part of this payload; callers send it separately.
            if (TELRARA900UtilityTool.Properties.Settings.Default.S2THUMB128_FIX)
            {
                if (TELRARA900UtilityTool.Properties.Settings.Default.S2FACE_AREASET)
                {
                    strRet = "{{appMethod:face_thumbnail},{thumbnail_func:" + strFaceDet + "},{thumbnail_size:" + PSS_CGI_THUMB_128 + "}," +
                        "{thumbnail_addr:" + strFaceServIP + "},{thumbnail_port:" + strFaceServPort + "},{thumbnail_service:" + strFaceThumbService + "}," +
                        "{algorithm_id:" + strFaceAlgoId + "},{thumbnail_quality:" + strFaceThumbQuality + "},{area1_ulx:" + PSS_CGI_AREA_ULX + "},{area1_uly:" + PSS_CGI_AREA_ULY + "}," +
                        "{area1_brx:" + PSS_CGI_AREA_BRX + "},{area1_bry:" + PSS_CGI_AREA_BRY + "},{area1_state:" + PSS_CGI_AREA_SET + "},{reply:info}}";
                }
                else
                {
                    strRet = "{{appMethod:face_thumbnail},{thumbnail_func:" + strFaceDet + "},{thumbnail_size:" + PSS_CGI_THUMB_128 + "}," +
                        "{thumbnail_addr:" + strFaceServIP + "},{thumbnail_port:" + strFaceServPort + "},{thumbnail_service:" + strFaceThumbService + "}," +
                        "{algorithm_id:" + strFaceAlgoId + "},{thumbnail_quality:" + strFaceThumbQuality + "},{reply:info}}";
                }
            }
            else
            {
                if (TELRARA900UtilityTool.Properties.Settings.Default.S2FACE_AREASET)
                {
                    strRet = "{{appMethod:face_thumbnail},{thumbnail_func:" + strFaceDet + "},{thumbnail_addr:" + strFaceServIP + "},{thumbnail_port:" + strFaceServPort + "}," +
                        "{thumbnail_service:" + strFaceThumbService + "},{algorithm_id:" + strFaceAlgoId + "},{thumbnail_quality:" + strFaceThumbQuality + "}," +
                        "{area1_ulx:" + PSS_CGI_AREA_ULX + "},{area1_uly:" + PSS_CGI_AREA_ULY + "},{area1_brx:" + PSS_CGI_AREA_BRX + "},{area1_bry:" + PSS_CGI_AREA_BRY + "}," +
                        "{area1_state:" + PSS_CGI_AREA_SET + "},{reply:info}}";
                }
                else
                {
                    strRet = "{{appMethod:face_thumbnail},{thumbnail_func:" + strFaceDet + "},{thumbnail_addr:" + strFaceServIP + "},{thumbnail_port:" + strFaceServPort + "}," +
                        "{thumbnail_service:" + strFaceThumbService + "},{algorithm_id:" + strFaceAlgoId + "},{thumbnail_quality:" + strFaceThumbQuality + "}," +
                        "{reply:info}}";
                }

            }

            return strRet;
        }

        public string SetFaceData(string strUser, string strPassword, string strIpAddr, string strPortno, string strFaceDet,
                                    string strFaceServIP, string strFaceServPort, string strFaceThumbService,
                                    string strFaceDetSense, string strFaceAlgoId, string strFaceThumbQuality,ref string emsg)
        {

            string strRet = "";
            string hostStr = MakeHostString(strIpAddr, strPortno);
            string strCgi = GetUriSetDataCgi((byte)PSS_ALL);
            // thumbnail_func is always sent. The other parameters are added only when detection is
            // "1", and each only if non-empty, so an empty field is left out of the query rather
            // than sent blank.
            strCgi =  strCgi + "?thumbnail_func=" + strFaceDet;

            if (strFaceDet == "1")
            {
                if (strFaceServIP != "") { strCgi = strCgi + "&thumbnail_addr=" + strFaceServIP; }
                if (strFaceServPort != "") { strCgi = strCgi + "&thumbnail_port=" + strFaceServPort; }
                if (strFaceThumbService != "") { strCgi = strCgi + "&thumbnail_service=" + strFaceThumbService; }
                if (strFaceAlgoId != "") { strCgi = strCgi + "&algorithm_id=" + strFaceAlgoId; }
                if (strFaceThumbQuality != "") { strCgi = strCgi + "&thumbnail_quality=" + strFaceThumbQuality; }
            }
            
            try
            {
                using (HttpWebResponse response = SendCgi(strUser, strPassword, hostStr, strCgi))
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        return strRet;
                    }

                    // The sense level is sent only when detection is "1", so turning detection off
                    // is a single request. A non-OK or throwing sense request makes the method
                    // return "" even though the first request succeeded.
                    if (strFaceDet == "1")
                    {
                        hostStr = MakeHostString(strIpAddr, strPortno);
                        strCgi = GetUriSetSenseCgi((byte)PSS_ALL);
                        strCgi = strCgi + "?detect=2&level=" + strFaceDetSense;

                        try
                        {
                            using (HttpWebResponse sendCgiResponse = SendCgi(strUser, strPassword, hostStr, strCgi))
                            {
                                if (sendCgiResponse.StatusCode != HttpStatusCode.OK)
                                {
                                    return strRet;
                                }
                            }
                        }
                        catch (WebException sendEx)
                        {
                            Console.WriteLine("SetFaceData: " + sendEx.Message);
                            emsg = TELRARA900UtilityTool.Properties.Resources.dmsg4206;
                            return strRet;
                        }
                    }
                    strRet = GetResponseGetData(response);
                }
            }
            catch (WebException ex)
            {
                // dmsg4216 is set for every web failure; the exception text is appended only when
                // the device sent a response.
                emsg = TELRARA900UtilityTool.Properties.Resources.dmsg4216;
                if (ex.Response != null)
                {
                    Console.WriteLine("SetFaceData(Web): " + ex.Message);
                    emsg += Environment.NewLine + ex.Message;
                }
            }

            return strRet;
        }


        public void SetSuperDynamic(string strUser, string strPassword, string strIpAddr, string strPortno, string strMegaSd,ref string strErrCode)
        {
            string hostStr = MakeHostString(strIpAddr, strPortno);
            string strCgi = GetUriSetSuperDynamicCgi((byte)PSS_ALL);
            strCgi = strCgi + "?sd=" + strMegaSd;
            
            try
            {
                using (HttpWebResponse response = SendCgi(strUser, strPassword, hostStr, strCgi))
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        // strErrCode receives the enum name, for example "Accepted", not a number
                        // like the "401" of the read methods. It is never cleared first; an
                        // exception also sets it, to the status name or the failure status name.
                        strErrCode = response.StatusCode.ToString();
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    Console.Write((int)((HttpWebResponse)ex.Response).StatusCode);
                    strErrCode = ((HttpWebResponse)ex.Response).StatusCode.ToString();
                    ex.Response.Close();
                }
                else
                {
                    strErrCode = ex.Status.ToString();
                }
            }
        }

        public bool UpdateFaceDataS2ServerIp(string strUser, string strPassword, string strIpAddr, string strPortno,
                                                string strFaceServIP, string strFaceServPort, ref string emsg)
        {
            bool bRet = false;
            
            // PCC_READ is 0x0001, so this is the string "1", the same value SetFaceData treats as
            // detection on. Sending a new server address therefore also sends thumbnail_func=1.
            string strFaceDet = PCC_READ.ToString();
            string hostStr = MakeHostString(strIpAddr, strPortno);
            string strCgi = GetUriSetDataCgiForS2((byte)PSS_ALL);
            string jsonData = "{{appMethod:face_thumbnail},{thumbnail_func:" + strFaceDet + "},{thumbnail_addr:" + strFaceServIP + "}" +
                              ",{thumbnail_port:" + strFaceServPort + "},{reply:info}}" ;

            string base64Data = string.Empty;
            // As in SetFaceDataS2, a failed encoding still sends the request, with an empty
            // s_appData.
            if (Base64Codec.Instance.EncodeBase64Text(jsonData, ref base64Data))
            {
                strCgi = strCgi + base64Data;
            }

            try
            {
                using (HttpWebResponse response = SendCgi(strUser, strPassword, hostStr, strCgi))
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        emsg = TELRARA900UtilityTool.Properties.Resources.dmsg4206;
                    }
                    else
                    {
                        bRet = true;
                    }
                }
            }
            catch (WebException ex)
            {
                // When no response came back, emsg is left unchanged and false is returned.
                if (ex.Response != null)
                {
                    emsg = TELRARA900UtilityTool.Properties.Resources.dmsg4216+Environment.NewLine +  ex.Message;
                }
            }

            return bRet;
        }


        public bool UpdateFaceDataServerIp(string strUser, string strPassword, string strIpAddr, string strPortno,
                                            string strFaceServIP, string strFaceServPort,ref string emsg)
        {
            bool bRet = false;

            // As in the S2 variant, PCC_READ gives "1", so thumbnail_func=1 is always part of this
            // request.
            string strFaceDet = PCC_READ.ToString();
            string hostStr = MakeHostString(strIpAddr, strPortno);
            string strCgi = GetUriSetDataCgi((byte)PSS_ALL);
            strCgi = strCgi + "?thumbnail_func=" + strFaceDet;
            if (strFaceServIP != "") { strCgi = strCgi + "&thumbnail_addr=" + strFaceServIP; }
            if (strFaceServPort != "") { strCgi = strCgi + "&thumbnail_port=" + strFaceServPort; }

            try
            {
                using (HttpWebResponse response = SendCgi(strUser, strPassword, hostStr, strCgi))
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        emsg = TELRARA900UtilityTool.Properties.Resources.dmsg4206;
                    }
                    else
                    {
                        bRet = true;
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    emsg = TELRARA900UtilityTool.Properties.Resources.dmsg4216 + Environment.NewLine + ex.Message;
                }
            }

            return bRet;
        }

    }
}

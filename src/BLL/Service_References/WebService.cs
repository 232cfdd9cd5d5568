/*
 * Sends HTTP requests to remote services in four forms: form-encoded POST, query-string GET, SOAP
 * 1.1 POST and JSON POST. The first three share helpers that apply default credentials and a
 * 10-second timeout, encode a Hashtable of parameters, write the body, and reduce an XML reply to
 * its text content. SOAP calls need the service's target namespace, which is fetched once from the
 * URL's WSDL and kept in a static per-URL cache. PostRequest works apart from these: it sends a
 * JObject as JSON, logs the raw reply and returns it unparsed, or "" on any failure.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace BLL.Service_References
{
    /// <summary>
    /// 调用WebService的类
    /// </summary>
    public static class WebServiceCaller
    {
        //缓存XML的命名空间
        private static Hashtable _xmlNamespaces = new Hashtable();

        #region webservice

        /// <summary>
        /// 执行指定Web服务Post请求
        /// </summary>
        /// <param name="URL">服务URL</param>
        /// <param name="MethodName">服务方法名</param>
        /// <param name="Pars">参数数组</param>
        /// <returns>返回结果的XML对象</returns>
        public static string QueryPostWebService(string URL, string MethodName, Hashtable Pars)
        {
            // An HTTP error that has a response body returns that body unparsed, and a failure
            // with no response returns the exception message. Either way the caller gets a string
            // shaped like a normal result. Other exceptions, such as an XML parse error,
            // propagate.
            try
            {
                // The method name is appended as a path segment; e.g. URL "/svc" with method
                // "Echo" posts to "/svc/Echo".
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL + "/" + MethodName);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                SetWebRequest(request);
                byte[] data = EncodePars(Pars);
                WriteRequestData(request, data);
                return ReadXmlResponse(request.GetResponse());
            }
            catch (WebException e)
            {
                HttpWebResponse WebResponse = (HttpWebResponse)e.Response;
                if (WebResponse == null)
                    return e.Message;
                StringBuilder Message = new StringBuilder();

                StreamReader OResponseStream = new StreamReader(WebResponse.GetResponseStream(), Encoding.UTF8);
                Message.Append(OResponseStream.ReadToEnd());
                return Message.ToString();
            }
        }

        /// <summary>
        /// 执行指定Web服务Post请求
        /// </summary>
        /// <param name="URL">服务URL</param>
        /// <param name="MethodName">服务方法名</param>
        /// <param name="Pars">参数数组</param>
        /// <returns>返回结果的XML对象</returns>
        public static string QueryGetWebService(string URL, string MethodName, Hashtable Pars)
        {
            // There is no catch here, so network, HTTP and XML errors all reach the caller.
            // Parameters go into the query string with the same encoding used for the POST body.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL + "/" + MethodName + "?" + ParsToString(Pars));
            request.Method = "GET";
            request.ContentType = "application/x-www-form-urlencoded";
            SetWebRequest(request);
            return ReadXmlResponse(request.GetResponse());
        }

        /// <summary>
        /// 执行指定Web服务SOAP请求
        /// </summary>
        /// <param name="URL">服务URL</param>
        /// <param name="MethodName">服务方法名</param>
        /// <param name="Pars">参数数组</param>
        /// <returns>返回结果的XML对象</returns>
        public static string QuerySoapWebService(string URL, string MethodName, Hashtable Pars)
        {
            // The first call for a URL waits on a WSDL download to learn the namespace; later
            // calls reuse the cached value.
            if (_xmlNamespaces.ContainsKey(URL))
                return QuerySoapWebService(URL, MethodName, Pars, _xmlNamespaces[URL].ToString()); //从缓存读取
            return QuerySoapWebService(URL, MethodName, Pars, GetNamespace(URL)); //从服务读取并写入缓存
        }

        /// <summary>
        /// 执行指定Web服务SOAP请求
        /// </summary>
        /// <param name="URL">服务URL</param>
        /// <param name="MethodName">服务方法名</param>
        /// <param name="Pars">参数数组</param>
        /// <returns>返回结果的XML对象</returns>
        private static string QuerySoapWebService(String URL, String MethodName, Hashtable Pars, String XmlNs)
        {
            try
            {

                // Written on every call, so a namespace read from the WSDL is stored for later
                // calls to the same URL.
                _xmlNamespaces[URL] = XmlNs;  //缓存XML命名空间

                //创建HttpWebRequest对象
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL);
                request.Method = "POST";
                request.Accept = "text/xml";
                request.ContentType = "text/xml;charset=\"utf-8\"";
                // SOAPAction is the quoted namespace and method joined by a single slash.
                // Namespace "urn:a" with method "m" gives "urn:a/m", and "urn:a/" gives the same.
                request.Headers.Add("SOAPAction", "\"" + XmlNs + (XmlNs.EndsWith("/") ? "" : "/") + MethodName + "\"");
                SetWebRequest(request);

                //创建SOAP消息
                byte[] data = EncodeParsToSoap(Pars, XmlNs, MethodName);
                WriteRequestData(request, data);
                //获取返回值


                return ReadXmlResponse(request.GetResponse());
            }
            catch (WebException e)
            {
                HttpWebResponse WebResponse = (HttpWebResponse)e.Response;
                if (WebResponse == null)
                    return e.Message;
                StringBuilder Message = new StringBuilder();

                StreamReader OResponseStream = new StreamReader(WebResponse.GetResponseStream(), Encoding.UTF8);
                Message.Append(OResponseStream.ReadToEnd());
                return Message.ToString();
            }
        }

        /// <summary>
        /// 从WSDL中获取命名空间
        /// </summary>
        /// <param name="URL">服务URL</param>
        /// <returns>XML命名空间</returns>
        private static String GetNamespace(String URL)
        {
            // Downloads URL?WSDL and takes the first targetNamespace attribute in document order.
            // Any failure is rethrown to the caller, including a WSDL with no such attribute,
            // where the null node throws.
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL + "?WSDL");
                SetWebRequest(request);
                StreamReader SR = new StreamReader(request.GetResponse().GetResponseStream(), Encoding.UTF8);
                XmlDocument WSDL = new XmlDocument();

                // With the resolver off, external DTDs and entities referenced by the WSDL are not
                // fetched.
                WSDL.XmlResolver = null;
                WSDL.LoadXml(SR.ReadToEnd());
                SR.Close();
                return WSDL.SelectSingleNode("//@targetNamespace").Value;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 把Hashtable转换为 SOAP消息的XmlDocument对象
        /// </summary>
        /// <param name="Pars">参数数组</param>
        /// <param name="XmlNs">命名空间</param>
        /// <param name="MethodName">服务方法名</param>
        /// <returns></returns>
        private static byte[] EncodeParsToSoap(Hashtable Pars, String XmlNs, String MethodName)
        {
            // Builds an envelope with a utf-8 declaration and a soap:Body. Inside is a method
            // element whose default namespace is XmlNs, with one child element per parameter,
            // named by its key. Hashtable keys come back in no set order, so the order of
            // parameter elements is not fixed.
            XmlDocument SoapXml = new XmlDocument();
            SoapXml.XmlResolver = null;
            SoapXml.LoadXml("<soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"></soap:Envelope>");
            AddDelaration(SoapXml);
            XmlElement SoapBody = SoapXml.CreateElement("soap", "Body", "http://schemas.xmlsoap.org/soap/envelope/");
            XmlElement SoapMethod = SoapXml.CreateElement(MethodName);
            SoapMethod.SetAttribute("xmlns", XmlNs);

            foreach (String k in Pars.Keys)
            {
                XmlElement soapPar = SoapXml.CreateElement(k);

                // The value's serialized form becomes the child's content, so a string value
                // arrives as escaped text (see ObjectToSoapXml).
                soapPar.InnerXml = ObjectToSoapXml(Pars[k]);
                SoapMethod.AppendChild(soapPar);
            }

            SoapBody.AppendChild(SoapMethod);
            SoapXml.DocumentElement.AppendChild(SoapBody);
            return Encoding.UTF8.GetBytes(SoapXml.OuterXml);
        }

        /// <summary>
        /// 对象转SoapXml
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private static String ObjectToSoapXml(Object o)
        {
            // Serializes the value with XmlSerializer for its runtime type and keeps only the root
            // element's inner XML. For the string "<a>" the serializer writes a string element
            // holding "&lt;a&gt;", so the result is escaped text, not nested markup. A null value
            // throws on GetType.
            System.Xml.Serialization.XmlSerializer mySerializer = new System.Xml.Serialization.XmlSerializer(o.GetType());
            System.IO.MemoryStream ms = new MemoryStream();
            mySerializer.Serialize(ms, o);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(Encoding.UTF8.GetString(ms.ToArray()));
            if (doc.DocumentElement != null)
            {
                return doc.DocumentElement.InnerXml;
            }

            return o.ToString();
        }

        /// <summary>
        /// 设置凭据与超时时间
        /// </summary>
        /// <param name="request"></param>
        private static void SetWebRequest(HttpWebRequest request)
        {
            // The process's default credentials are sent, and the timeout of 10000 ms is 10
            // seconds.
            request.Credentials = CredentialCache.DefaultCredentials;
            request.Timeout = 10000;
        }

        /// <summary>
        /// 将XML数据写入HTTP请求流
        /// </summary>
        /// <param name="request">HTTP请求</param>
        /// <param name="data">XML数据</param>
        private static void WriteRequestData(HttpWebRequest request, byte[] data)
        {
            // ContentLength must be set before GetRequestStream, because setting it afterwards
            // throws.
            request.ContentLength = data.Length;
            Stream stream = request.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();
        }

        /// <summary>
        /// 把Hashtable转换为Byte[]
        /// </summary>
        /// <param name="Pars">参数数组</param>
        /// <returns>编码后的数据</returns>
        private static byte[] EncodePars(Hashtable Pars)
        {
            return Encoding.UTF8.GetBytes(ParsToString(Pars));
        }

        /// <summary>
        /// 将Hashtable转换为String
        /// </summary>
        /// <param name="Pars">参数数组</param>
        /// <returns>连接后的字符串</returns>
        private static string ParsToString(Hashtable Pars)
        {
            StringBuilder sb = new StringBuilder();
            // Keys must be strings, or the cast throws. Each key and value is URL-encoded and the
            // pairs are joined with "&", in whatever order the table yields them; e.g. a="1 2" and
            // b="x" give "a=1+2&b=x". A null value becomes an empty string through
            // Convert.ToString.
            foreach (string k in Pars.Keys.Cast<string>())
            {
                if (sb.Length > 0)
                    sb.Append("&");
                sb.Append(WebUtility.UrlEncode(k) + "=" + WebUtility.UrlEncode(Convert.ToString(Pars[k])));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 读取HTTP响应，调用方负责关闭responses
        /// </summary>
        /// <param name="response">HTTP响应</param>
        /// <returns>返回的XML字符串</returns>
        private static string ReadXmlResponse(WebResponse response)
        {
            // Reads the whole body as UTF-8 and returns the document's InnerText. InnerText joins
            // all text nodes and drops markup, so a SOAP reply collapses to its result text. A
            // body that isn't well-formed XML throws.
            StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
            string retXml = sr.ReadToEnd();
            sr.Close();
            //返回xml中提取数据
            XmlDocument Xdoc = new XmlDocument();
            Xdoc.XmlResolver = null;
            Xdoc.LoadXml(retXml);

            return Xdoc.InnerText;
        }

        /// <summary>
        /// 加XML头
        /// </summary>
        /// <param name="doc"></param>
        private static void AddDelaration(XmlDocument doc)
        {
            XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            // The declaration goes before the root element so that OuterXml writes it first.
            doc.InsertBefore(decl, doc.DocumentElement);
        }
        #endregion

        #region PostRequest
        /// <summary>
        /// http请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="interfaceName"></param>
        /// <param name="Authorization"></param>
        /// <param name="obj_req"></param>
        /// <returns></returns>
        public static string PostRequest(string url, string interfaceName, JObject obj_req, string Authorization = "")
        {
            GC.Collect();
            // A null URL or one without "http" is logged and returns "", the same value as any
            // other failure.
            if (url == null || !url.Contains("http"))
            {
                ExLog.UploadServerLog("PostRequest--url" + url + interfaceName + "不正确");
                return "";
            }
            HttpWebRequest request = null;
            HttpWebResponse webResponse = null;
            try
            {
                MemoryStream strm = new MemoryStream();
                // The JObject is sent as its ToString text, which is indented JSON.
                byte[] bytesIn = Encoding.UTF8.GetBytes(obj_req.ToString());
                // url and interfaceName are joined directly, so one of them must supply the
                // separating slash.
                request = (HttpWebRequest)WebRequest.Create(url + interfaceName);

                request.Method = "POST";
                request.ContentType = "application/json";
                request.Headers.Add("cache-control", "no-cache");
                // The Authorization header is sent even when it is empty.
                request.Headers.Add("Authorization", Authorization);
                // A null proxy sends the request directly and skips proxy lookup.
                request.Proxy = null;
                strm.Write(bytesIn, 0, bytesIn.Length);
                // The body is staged in a MemoryStream so its length is known before the request
                // stream is opened.
                request.ContentLength = strm.Length;

                Stream requestStream = request.GetRequestStream();

                strm.Position = 0;
                byte[] buffer = new Byte[(int)strm.Length];
                strm.Read(buffer, 0, buffer.Length);
                requestStream.Write(buffer, 0, buffer.Length);
                requestStream.Close();


                string result = string.Empty;
                try
                {
                    webResponse = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException webEx)
                {
                    // An HTTP error status still carries a response, whose body is read and
                    // returned like a success. With no response, e.g. on a timeout, webResponse
                    // stays null, the read below throws, and the outer catch returns "".
                    webResponse = (HttpWebResponse)webEx.Response;
                }

                using (StreamReader sr = new StreamReader(webResponse.GetResponseStream(), System.Text.Encoding.UTF8))
                {
                    result = sr.ReadToEnd();
                }
                webResponse.Close();
                // Every raw reply is logged with the interface name before it is returned.
                ExLog.UploadServerLog(interfaceName + "输出：" + result);
                return result;
            }
            catch (Exception xE)
            {
                ExLog.UploadServerLog("收到" + xE.Message);
                return "";
            }
            finally
            {
                // Runs on every path, including after the explicit Close above; Abort cancels any
                // part of the request still in progress.
                if (webResponse != null)
                {
                    webResponse.Close();
                }
                if (request != null)
                {
                    request.Abort();
                }
            }
        }
        #endregion
    }
}

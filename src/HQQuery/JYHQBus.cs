/*
 * Calls three operations of a SOAP service whose URL comes from application settings, each with a
 * single innerXml string parameter. The string is escaped during SOAP encoding, so the service
 * receives the XML as text rather than as nested elements. Each call returns the text content of
 * the reply or an error string.
 */
namespace HQQuery
{
    using BLL.Service_References;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Collections;
    using System.Net.NetworkInformation;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    public class JYHQBus
    {
        public string Url { get; internal set; }

        /// <summary>
        /// The first call fetches this URL's WSDL to learn the namespace.
        /// </summary>
        public JYHQBus()
        {
            Url = PMS.BLL.Properties.Settings.Default.PMS_BLL_HQQuery_JYHQBus;
        }

        internal void Abort()
        {
        }

        internal string PostBusInOut(string innerXml)
        {
            System.Collections.Hashtable pars = new System.Collections.Hashtable();
            pars.Add("innerXml", innerXml);
            string requrl = WebServiceCaller.QuerySoapWebService(Url, "postBusInOut", pars);
            return requrl;
        }

        internal string QueryBusOutStatus(string innerXml)
        {
            System.Collections.Hashtable pars = new System.Collections.Hashtable();
            pars.Add("innerXml", innerXml);
            string requrl = WebServiceCaller.QuerySoapWebService(Url, "queryBusOutStatus", pars);
            return requrl;
        }

        /// <summary>
        /// 获取可出车班次
        /// </summary>
        /// <param name="innerXml"></param>
        /// <returns></returns>
        internal string QueryBusList(string innerXml)
        {
            System.Collections.Hashtable pars = new System.Collections.Hashtable();
            pars.Add("innerXml", innerXml);
            string requrl = WebServiceCaller.QuerySoapWebService(Url, "queryBusList", pars);
            return requrl;
        }
    }
}

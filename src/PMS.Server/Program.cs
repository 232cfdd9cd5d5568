/*
 * Starts the parking server. It loads settings and park data into the shared MyVar state, starts
 * the guidance-screen and cloud-heartbeat timers, then serves POST /api/{Handler}/{Method} through
 * HttpListener. Start must run before anything else, because the timers read the MyVar and
 * PushBase values it fills. Each request is read by Handle and routed to Dispatch, which finds a
 * public JObject-returning method by reflection and binds the JSON body to its parameters. Timer
 * callbacks and requests run on thread-pool threads, so RefreshLED uses ledLock to skip
 * overlapping runs.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PMS.BLL.hardwareSetting;
using PMS.BLL.sysSetting;
using PMS.Common;

namespace PMS.Server
{
    /// <summary>
    /// 程序入口：读取配置，加载车场信息，提供管理接口 POST /api/{Handler}/{Method}
    /// </summary>
    public class Program
    {
        /// <summary>
        /// 车位引导屏刷新间隔（毫秒）
        /// </summary>
        public const int LEDRefreshInterval = 5000;

        /// <summary>
        /// 车位引导屏刷新定时器（SysShow 的 LEDSpaces 位为 1 时由启动创建）
        /// </summary>
        public static Timer LEDTimer;

        /// <summary>
        /// Held only by RefreshLED. TryEnter makes a tick skip rather than wait while the previous
        /// refresh is still running.
        /// </summary>
        private static readonly object ledLock = new object();

        /// <summary>
        /// 云平台心跳间隔（毫秒）；每次心跳重连云平台（Park.addr）
        /// </summary>
        public const int CloudHeartbeatInterval = 30000;

        /// <summary>
        /// 云平台心跳定时器
        /// </summary>
        public static Timer CloudTimer;

        public static void Main(string[] args)
        {
            Start();
            Console.WriteLine("PMS listening on " + MyVar.config.ApiUrl);
            // Listening runs on background tasks, so the main thread blocks forever to keep the
            // process alive.
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// 启动：配置、全局变量、接口监听（prefix 为空时取配置的 ApiUrl）
        /// </summary>
        public static HttpListener Start(string prefix = null)
        {
            // Registers code-page encodings, which .NET Core lacks by default, before any later
            // step can need a legacy encoding.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            MyVar.config = SettingsOperate.GetSettings();
            // Any LanguageType other than "2" selects Chinese.
            MyVar.languageName = MyVar.config.LanguageType == "2" ? "en" : "zh-CN";
            MyVar.DtPark = new ParkBusiness().GetList().Tables["Park"];
            PMS.BLL.otherSysInteface.PushBase.sysType = new SysShowBusiness().GetModel()?.sysType ?? "";
            // Values come from the first Park row. With no rows, ClientAPIUrl is empty.
            MyVar.ClientAPIUrl = MyVar.DtPark.Rows.Count > 0 ? MyVar.DtPark.Rows[0]["ClientAPIUrl"].ToString() : "";
            DataTable tkt = new InitTktInfo().GetList().Tables[0];
            MyVar.imageAdr = tkt.Rows.Count > 0 ? tkt.Rows[0]["imageAdr"].ToString() : "";
            string[] comm = ((new PcInfo().GetModel(MyVar.config.PcAdr, "")?.readCdDev ?? "") + ":").Split(':');
            MyVar.ServerIP = comm[0] == "" ? "127.0.0.1" : comm[0];
            MyVar.Port = comm[1];
            StartLED();
            // Disposing first lets Start be called again without leaving an earlier timer running.
            // A due time of 0 sends the first heartbeat at once.
            CloudTimer?.Dispose();
            CloudTimer = new Timer(CloudHeartbeat, null, 0, CloudHeartbeatInterval);

            HttpListener listener = new HttpListener();
            // HttpListener requires the prefix to end in '/'.
            listener.Prefixes.Add(prefix ?? MyVar.config.ApiUrl);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = await listener.GetContextAsync();
                    // Each request gets its own task, so a slow handler does not block accepting
                    // the next one.
                    _ = Task.Run(() => Handle(context));
                }
            });
            return listener;
        }

        /// <summary>
        /// LEDSpaces（启动时读入的功能开关串 sysType 第 8 位）为 1 时：显示一次欢迎屏，并定时刷新车位引导屏的空车位数（再次启动时按当时的标志重来）
        /// </summary>
        private static void StartLED()
        {
            LEDTimer?.Dispose();
            LEDTimer = null;
            string sysType = PMS.BLL.otherSysInteface.PushBase.sysType;
            // Index 8 needs at least nine characters. A shorter string, or any character other
            // than '1' there, leaves the screen off.
            if (sysType.Length <= 8 || sysType[8] != '1')
            {
                return;
            }
            YBLED.ParkName = MyVar.DtPark.Rows.Count > 0 ? MyVar.DtPark.Rows[0]["name"].ToString() : string.Empty;
            YBLED.Instance.InitLED();
            // A due time of 0 refreshes at once, then every LEDRefreshInterval milliseconds.
            LEDTimer = new Timer(RefreshLED, null, 0, LEDRefreshInterval);
        }

        /// <summary>
        /// 重新读取车位引导屏的控制卡，发送变化了的空车位数（上一次未完成时跳过）
        /// </summary>
        private static void RefreshLED(object state)
        {
            // Timer callbacks can overlap when a refresh outlasts the interval. The extra tick
            // returns instead of queuing.
            if (!Monitor.TryEnter(ledLock))
            {
                return;
            }
            try
            {
                string msg = string.Empty;
                // The control card is reread before each refresh. msg receives status text that is
                // not used here.
                YBLED.Instance.GetBX5kControl(ref msg);
                YBLED.Instance.YBLEDRefresh(ref msg);
            }
            finally
            {
                Monitor.Exit(ledLock);
            }
        }

        /// <summary>
        /// 云平台心跳：按配置的注册码、公司编号与 Park 首行的车场编号连接云平台并发送心跳（addr 为 127.0.0.1 时不连接）
        /// </summary>
        public static void CloudHeartbeat(object state)
        {
            // With no Park rows there is no park id, so no heartbeat is sent.
            if (MyVar.DtPark.Rows.Count > 0)
            {
                PMS.BLL.Payment.ProcessCommunication.ConnTCPCloud(MyVar.config.RegisterCode, MyVar.config.CompanyID, MyVar.DtPark.Rows[0]["PMSID"].ToString());
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            int status = 200;
            string text;
            try
            {
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                // For example, /api/X/Y/ trims to api/X/Y and splits into three parts. Any other
                // shape, or a method other than POST, gets 404.
                string[] parts = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                JObject result = null;
                if (context.Request.HttpMethod == "POST" && parts.Length == 3 && parts[0] == "api")
                {
                    result = Dispatch(parts[1], parts[2], body);
                }
                // Also reached when the called method returns null.
                if (result == null)
                {
                    status = 404;
                    text = "Not Found";
                }
                else
                {
                    text = result.ToString();
                }
            }
            catch (Exception ex)
            {
                // The full exception goes to the log, while the client gets only the message.
                // Errors thrown inside the called method arrive wrapped by MethodInfo.Invoke in a
                // TargetInvocationException, so the client sees that wrapper's message.
                global::Common.ExLog.ExceptionLog("接口报错：" + ex.ToString());
                status = 500;
                text = ex.Message;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = status == 200 ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            // Close sends the response and runs on every path, including errors.
            context.Response.Close();
        }

        /// <summary>
        /// 调用 BLL.ManageAPI.{handler} 的公共方法 {method}（实例方法或静态方法）；找不到时返回 null
        /// </summary>
        public static JObject Dispatch(string handler, string method, string body)
        {
            // Handlers are looked up only in BaseAPI's assembly and the BLL.ManageAPI namespace.
            // An unknown name gives null, and Handle then answers 404.
            Type type = typeof(global::BLL.ManageAPI.BaseAPI).Assembly.GetType("BLL.ManageAPI." + handler);
            // With overloads, the first public method of that name returning JObject is taken, in
            // whatever order reflection lists them.
            MethodInfo info = type?.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == method && m.ReturnType == typeof(JObject));
            if (info == null)
            {
                return null;
            }
            FieldInfo field = type.GetField("instance", BindingFlags.Public | BindingFlags.Static);
            // Static methods need no target. Otherwise a public static "instance" field is reused
            // if present; if not, a new object is built with the parameterless constructor on
            // every call.
            object target = info.IsStatic ? null : field != null ? field.GetValue(null) : Activator.CreateInstance(type);

            ParameterInfo[] pars = info.GetParameters();
            object[] args = new object[pars.Length];
            // A single string parameter gets the raw body, and a single JToken-typed one gets the
            // parsed body. A method with no parameters leaves the body unparsed.
            if (pars.Length == 1 && pars[0].ParameterType == typeof(string))
            {
                args[0] = body;
            }
            else if (pars.Length == 1 && typeof(JToken).IsAssignableFrom(pars[0].ParameterType))
            {
                args[0] = JToken.Parse(body);
            }
            else if (pars.Length > 0)
            {
                // In this case the body must be a JSON object whose property names match the
                // parameter names.
                JObject obj = JObject.Parse(body);
                for (int i = 0; i < pars.Length; i++)
                {
                    JToken token = obj[pars[i].Name];
                    // A missing property takes the declared default, then default(T) for value
                    // types, else null. For example, (string a, int b = 5, bool c) with body
                    // {"a":"x"} gets "x", 5 and false.
                    args[i] = token != null ? token.ToObject(pars[i].ParameterType)
                        : pars[i].HasDefaultValue ? pars[i].DefaultValue
                        : pars[i].ParameterType.IsValueType ? Activator.CreateInstance(pars[i].ParameterType) : null;
                }
            }
            // A null return makes Handle answer 404.
            return (JObject)info.Invoke(target, args);
        }
    }
}

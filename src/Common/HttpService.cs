/*
 * Sends synchronous HTTP requests through one shared HttpClient and returns the response body as
 * text. Each string-returning method builds its HttpContent and hands it to Send. Send adds the
 * Authorization header and any extra headers, then blocks on the async call with a per-request
 * timeout in seconds. It turns a 401 into the literal "401", and it turns any exception into an
 * empty string after logging it. Get_Stream does not go through Send: it decodes an image and lets
 * every error reach its caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Common
{
    /// <summary>
    /// HTTP请求（第三方平台推送）：出错时返回空串，401时返回"401"
    /// </summary>
    public class HttpService
    {
        /// <summary>
        /// One static client serves every request, so connections are pooled across calls. UseProxy
        /// = false means no proxy is used, whatever the machine's proxy settings are.
        /// </summary>
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });

        /// <summary>
        /// Gets its result from the response alone. A 401 gives "401", and any other status,
        /// including 4xx or 5xx, gives the raw body. Any exception inside the try gives "".
        /// timeoutSec is 10 unless a caller passes another value: Post passes its own, and the
        /// multipart method passes 30.
        /// </summary>
        private static string Send(HttpMethod method, string url, HttpContent content, string auth, int timeoutSec = 10, JObject headers = null)
        {
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(method, url) { Content = content };
                // TryAddWithoutValidation adds the value exactly as given, for example a bare
                // token or "Bearer abc". An empty or null auth adds no header at all.
                if (!string.IsNullOrEmpty(auth)) req.Headers.TryAddWithoutValidation("Authorization", auth);
                // Each top-level property of headers becomes one request header, with
                // JToken.ToString as its value. Content headers such as Content-Type are rejected
                // by the request header collection, and TryAdd then skips them without error.
                if (headers != null) foreach (JProperty p in headers.Properties()) req.Headers.TryAddWithoutValidation(p.Name, p.Value.ToString());
                // When the token fires after timeoutSec seconds, SendAsync throws a cancellation
                // exception, and the catch below turns it into "".
                using (var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeoutSec)))
                using (HttpResponseMessage res = client.SendAsync(req, cts.Token).GetAwaiter().GetResult())
                {
                    // Checked before the body is read, so for a 401 the caller gets exactly "401"
                    // and never the server's body.
                    if (res.StatusCode == HttpStatusCode.Unauthorized) return "401";
                    // Any other status returns the body unchanged. A failed request whose body is
                    // empty therefore looks the same as the catch result "".
                    return res.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                }
            }
            catch (Exception ex)
            {
                // The logged text holds the url and the exception message, so a failed call can be
                // traced to its endpoint.
                ExLog.ExceptionLog("HttpService " + url + " " + ex.Message);
                // "" covers network errors, timeouts, bad urls and failures while reading the
                // body.
                return "";
            }
        }

        /// <summary>
        /// POST 文本（contentType 如 application/json）
        /// </summary>
        public static string PostRequestTest(string str, string url, string contentType)
        {
            // A null str is sent as an empty body. contentType becomes the media type, and
            // StringContent appends the UTF-8 charset, e.g. "application/json; charset=utf-8". The
            // empty auth means no Authorization header.
            return Send(HttpMethod.Post, url, new StringContent(str ?? "", Encoding.UTF8, contentType), "");
        }

        /// <summary>
        /// POST JSON，auth 非空时作为 Authorization 头
        /// </summary>
        public static string PostRequestAddHeaders(JObject data, string url, string auth)
        {
            // data is written as compact JSON with Formatting.None. A null data throws here,
            // before Send is entered, so the exception reaches the caller instead of becoming "".
            return Send(HttpMethod.Post, url, new StringContent(data.ToString(Newtonsoft.Json.Formatting.None), Encoding.UTF8, "application/json"), auth);
        }

        /// <summary>
        /// POST 表单（application/x-www-form-urlencoded），timeout 秒
        /// </summary>
        public static string Post(Dictionary<string, object> data, string url, int timeout)
        {
            var form = new List<KeyValuePair<string, string>>();
            // Convert.ToString turns a null value into "" and formats numbers with the current
            // culture. For example {a=1, b=null} is sent as a=1&b=.
            foreach (var kv in data) form.Add(new KeyValuePair<string, string>(kv.Key, Convert.ToString(kv.Value)));
            // timeout is passed through in seconds, not milliseconds.
            return Send(HttpMethod.Post, url, new FormUrlEncodedContent(form), "", timeout);
        }

        /// <summary>
        /// GET，token 非空时作为 Authorization 头
        /// </summary>
        public static string Get(string url, string token)
        {
            // A GET has no content. A non-empty token is sent as the Authorization value exactly
            // as given.
            return Send(HttpMethod.Get, url, null, token);
        }

        /// <summary>
        /// GET，data 的各项作为请求头
        /// </summary>
        public static string GetRequestAddHeaders(JObject data, string url, string auth)
        {
            // Every property of data becomes a header, and the timeout is fixed at 10 seconds.
            return Send(HttpMethod.Get, url, null, auth, 10, data);
        }

        /// <summary>
        /// POST multipart/form-data：values 为表单项，files 为 字段名→本地文件（不存在时到 imgPath 目录下按文件名找）
        /// </summary>
        public static string PostMultipartFormData(Dictionary<string, object> values, string url, string auth, NameValueCollection files, string imgPath)
        {
            var form = new MultipartFormDataContent();
            // Each value becomes a text part named by its key, with null values sent as "".
            foreach (var kv in values) form.Add(new StringContent(Convert.ToString(kv.Value)), kv.Key);
            foreach (string key in files.AllKeys)
            {
                string path = files[key];
                // A missing path falls back to imgPath plus the bare file name. Backslashes become
                // '/' first so that the name can be split out on any platform. For example, a
                // missing "D:\img\a.jpg" is looked for as imgPath/a.jpg.
                if (!File.Exists(path)) path = Path.Combine(imgPath ?? "", Path.GetFileName(path.Replace('\\', '/')));
                // If the file still cannot be read, ReadAllBytes throws outside Send's try, so the
                // caller gets the exception rather than "".
                var file = new ByteArrayContent(File.ReadAllBytes(path));
                // Every file part is labelled image/jpeg, whatever its extension.
                file.Headers.ContentType = new MediaTypeHeaderValue("image/jpeg");
                // The file name sent is the name of the resolved path, not the name of the
                // original entry.
                form.Add(file, key, Path.GetFileName(path));
            }
            // Multipart uploads get 30 seconds instead of the default 10.
            return Send(HttpMethod.Post, url, form, auth, 30);
        }

        /// <summary>
        /// GET 图片
        /// </summary>
        public static Image Get_Stream(string url, string auth)
        {
            // Get_Stream has no try. Network errors, timeouts, non-success statuses and bytes that
            // are not an image all throw to the caller.
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            if (!string.IsNullOrEmpty(auth)) req.Headers.TryAddWithoutValidation("Authorization", auth);
            // The request is cancelled after 10 seconds.
            using (HttpResponseMessage res = client.SendAsync(req, new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(10)).Token).GetAwaiter().GetResult())
            {
                // EnsureSuccessStatusCode throws for any non-2xx status, including 401. The whole
                // body is buffered into a MemoryStream that is not disposed here, because
                // Image.FromStream needs its stream for as long as the image is used.
                return Image.FromStream(new MemoryStream(res.EnsureSuccessStatusCode().Content.ReadAsByteArrayAsync().GetAwaiter().GetResult()));
            }
        }
    }
}

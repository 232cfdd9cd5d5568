/*
 * Starts the program's server once for the whole "server" collection and hands tests an HttpClient
 * aimed at it. The port comes from binding a TcpListener to port 0 on loopback, reading the port
 * the system chose and releasing it before Program.Start uses it. PostJson requires HTTP 200,
 * leaving API-level results to the statusCode inside the JSON body.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using PMS.Server;
using Xunit;

namespace PMS.Tests
{
    /// <summary>
    /// Starts the program's own start (settings, MyVar, listener) once, on a free loopback port.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        private readonly HttpListener listener;
        public readonly HttpClient Client;

        public ServerFixture()
        {
            // Port 0 makes the system pick any free port. The probe is stopped so the port can be
            // bound again.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string prefix = "http://127.0.0.1:" + port + "/";
            listener = Program.Start(prefix);
            Client = new HttpClient { BaseAddress = new Uri(prefix) };
        }

        public HttpResponseMessage Post(string path, string body)
        {
            // .Result blocks until the response arrives, because the tests are synchronous.
            return Client.PostAsync(path, new StringContent(body, Encoding.UTF8, "application/json")).Result;
        }

        public JObject PostJson(string path, JObject body)
        {
            HttpResponseMessage response = Post(path, body.ToString());
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JObject.Parse(response.Content.ReadAsStringAsync().Result);
        }

        public void Dispose()
        {
            // The listener is stopped first, then the client is disposed.
            listener.Stop();
            Client.Dispose();
        }
    }

    /// <summary>
    /// xUnit creates one ServerFixture for all classes marked [Collection("server")] and disposes
    /// it after they finish.
    /// </summary>
    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}

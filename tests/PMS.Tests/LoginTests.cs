/*
 * Checks the login endpoint over HTTP through the shared server fixture. The seeded account gets
 * status 200 with its park and admin names. A wrong password or an unknown user gets status 201
 * with one fixed message, and a path whose handler or method segment is unknown gets a 404.
 */
using System.Net;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PMS.Tests
{
    [Collection("server")]
    public class LoginTests
    {
        private readonly ServerFixture server;

        /// <summary>
        /// xUnit passes in the fixture shared by the "server" collection, so every test here posts
        /// to the same ServerFixture instance.
        /// </summary>
        public LoginTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void SeedAdminLogsIn_WithParkAndAdminName()
        {
            // The seed account is user "001" with password "123456"; the reply carries the park
            // and admin names as top-level fields next to statusCode.
            JObject res = server.PostJson("api/Login/LoginPro", new JObject { { "username", "001" }, { "password", "123456" } });

            Assert.Equal("200", res["statusCode"].ToString());
            Assert.Equal("PMS", res["ParkName"].ToString());
            Assert.Equal("管理员", res["AdminName"].ToString());
        }

        [Theory]
        [InlineData("001", "wrong-password")]
        [InlineData("no-such-user", "123456")]
        public void WrongPasswordOrUnknownUser_IsRefused(string username, string password)
        {
            // Both refusals are expected to give the same message, so a reply never shows whether
            // the user or the password was wrong.
            JObject res = server.PostJson("api/Login/LoginPro", new JObject { { "username", username }, { "password", password } });

            Assert.Equal("201", res["statusCode"].ToString());
            Assert.Equal("用户编号或密码错误", res["statusMsg"].ToString());
        }

        [Theory]
        [InlineData("api/NoSuchHandler/LoginPro")]
        [InlineData("api/Login/NoSuchMethod")]
        public void UnknownHandlerOrMethod_Answers404(string path)
        {
            // The route is api/<handler>/<method>; a wrong segment in either place gives an HTTP
            // 404 instead of a JSON reply with a statusCode.
            Assert.Equal(HttpStatusCode.NotFound, server.Post(path, "{}").StatusCode);
        }
    }
}

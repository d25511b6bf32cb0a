/*
 * Exercises the bridge and LoopHole against real resources: the HKEY_LOCAL_MACHINE registry, the
 * storage file on disk, and a local HttpListener. Each Reply call answers one request and reports
 * what it received. The Ajax tests start the listener, queue Reply on a worker, then call Run, so
 * Reply is always started before the request it answers. The registry and storage tests delete the
 * values they write.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Peldador.Loophole.NetFramework.Network;
using Xunit;

namespace Peldador.Loophole.NetFramework.Tests
{
    public class NetFrameworkBridgeTests
    {
        private const string FEATURE_CONTROL_PATH = @"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl";

        [Fact]
        public void GetGamePathGivesTheDriveShareAddress()
        {
            // The drive letter becomes the loopback host's administrative share, so C: turns into
            // C$, and backslashes turn into slashes.
            Assert.Equal("file://127.0.0.1/C$/Games/a/index.html", LoopHole.GetGamePath(@"C:\Games\a\index.html"));
        }

        [Fact]
        public void ConfigureInternetExplorerVersionWritesTheEmulationDword()
        {
            var executableName = "loophole-test.exe";
            // Creates the FeatureControl key if it is missing, so the test needs write access to
            // HKEY_LOCAL_MACHINE.
            Registry.LocalMachine.CreateSubKey(FEATURE_CONTROL_PATH).Close();
            LoopHole.ConfigureInternetExplorerVersion(executableName, InternetExplorerVersion.IE11);
            using (var key = Registry.LocalMachine.OpenSubKey(FEATURE_CONTROL_PATH + @"\FEATURE_BROWSER_EMULATION", true))
            {
                // The DWORD reads back as a boxed int equal to the enum value 11000.
                Assert.Equal(11000, key.GetValue(executableName));
                // Deleting the value leaves no emulation entry behind for the test name.
                key.DeleteValue(executableName);
            }
        }

        [Fact]
        public void StorageKeepsValuesAcrossBridges()
        {
            var storage = new NetFrameworkBridge().Storage;
            storage.Load();
            storage.SetValue("test.name", "ada");
            storage.SetValue("test.score", "3");
            storage.Save();

            // A second bridge reads the values back after Save, which checks that they reached the
            // file.
            var reloaded = new NetFrameworkBridge().Storage;
            reloaded.Load();
            // The length is taken after Load because the file can hold keys from earlier runs,
            // such as Program's launches count, so the test checks only the difference.
            var length = reloaded.GetLength();
            Assert.Equal("ada", reloaded.GetValue("test.name"));
            Assert.True(reloaded.KeyExists("test.score"));
            reloaded.RemoveValue("test.score");
            Assert.Null(reloaded.GetValue("test.score"));
            Assert.Equal(length - 1, reloaded.GetLength());
            // Removes both test keys and saves, so later runs start without them.
            reloaded.RemoveValue("test.name");
            reloaded.Save();
        }

        [Fact]
        public async Task AjaxPostSendsFormFieldsAndAnswersJson()
        {
            var ajax = new NetFrameworkBridge().Ajax;
            string address;
            using (var listener = Listen(out address))
            {
                // Started before the requests, so the listener is already waiting in GetContext.
                var received = Reply(listener, 200, "saved");
                // An unknown method sends nothing, so the first request the listener gets is the POST.
                Assert.Equal(String.Empty, ajax.Run(address, "FETCH", "utf-8", "{}"));
                // The lowercase post still goes out as POST, and the nested score object goes as
                // its JSON text.
                var json = JObject.Parse(ajax.Run(address, "post", "utf-8", "{\"name\":\"ada lovelace\",\"score\":{\"points\":3}}"));

                Assert.Equal(200, (int)json["errorCode"]);
                Assert.Equal("saved", (string)json["text"]);
                Assert.Equal("yes", (string)json["headers"]["X-Test"]);
                // A limit of three parts keeps the body whole even if it contains spaces.
                var fields = (await received).Split(new[] { ' ' }, 3);
                Assert.Equal("POST", fields[0]);
                var form = System.Web.HttpUtility.ParseQueryString(fields[2]);
                Assert.Equal("ada lovelace", form["name"]);
                Assert.Equal(3, (int)JObject.Parse(form["score"])["points"]);
            }
        }

        [Fact]
        public async Task AjaxGetSendsParametersAsQueryString()
        {
            string address;
            using (var listener = Listen(out address))
            {
                var received = Reply(listener, 200, "[1,2]");
                // The parameters are appended to an address that already has a query, joined with
                // an ampersand and URL-encoded, so R&D becomes R%26D.
                var json = JObject.Parse(new NetFrameworkBridge().Ajax.Run(address + "scores?game=a", "GET", "utf-8", "{\"level\":\"2\",\"team\":\"R&D\"}"));

                Assert.Equal(200, (int)json["errorCode"]);
                Assert.Equal("[1,2]", (string)json["text"]);
                // The trailing space is the separator before the empty GET body.
                Assert.Equal("GET /scores?game=a&level=2&team=R%26D ", await received);
            }
        }

        [Fact]
        public void AjaxReportsHttpAndAddressErrorsInTheJson()
        {
            var ajax = new NetFrameworkBridge().Ajax;
            string address;
            using (var listener = Listen(out address))
            {
                // The task is not awaited; the test checks only the 404 answer.
                Reply(listener, 404, "no such game");
                // Null parameters still send a POST, and a 404 comes back as JSON carrying the
                // status and body, not as an exception.
                var json = JObject.Parse(ajax.Run(address, "POST", "utf-8", null));
                Assert.Equal(404, (int)json["errorCode"]);
                Assert.Equal("no such game", (string)json["text"]);

                // A JSON array as the parameters makes Run throw, not report the problem in its
                // result.
                Assert.ThrowsAny<JsonReaderException>(() => ajax.Run(address, "POST", "utf-8", "[1]"));
            }
            // After the listener is gone, an ftp address gives errorCode 0 instead of throwing.
            Assert.Equal(0, (int)JObject.Parse(ajax.Run("ftp://localhost/scores", "GET", "utf-8", null))["errorCode"]);
            // A response built from text alone leaves errorCode out of its JSON.
            Assert.Null(JObject.Parse(new NetworkResponse("text").ToJSONString())["errorCode"]);
        }

        [Fact]
        public void ShellIgnoresAddressesThatAreNotWebsites()
        {
            var shell = new NetFrameworkBridge().Shell;
            // The test passes if neither address throws; nothing else is checked.
            shell.OpenWebsite("ftp://localhost/game");
            shell.OpenWebsite(String.Empty);
        }

        private static HttpListener Listen(out string address)
        {
            // Binding to port 0 lets the system pick a free port, which is released so that
            // HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // HttpListener requires its prefixes to end with a slash.
            address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            return listener;
        }

        /// <summary>
        /// Answers one request and gives back its method, path with query, and body.
        /// </summary>
        private static Task<string> Reply(HttpListener listener, int statusCode, string body)
        {
            return Task.Run(() =>
            {
                // Blocks the worker until one request arrives.
                var context = listener.GetContext();
                var request = context.Request;
                // The body is read before the response is written, and the three fields are joined
                // with spaces so that the tests can split them.
                var received = request.HttpMethod + " " + request.Url.PathAndQuery + " " + new StreamReader(request.InputStream).ReadToEnd();
                context.Response.StatusCode = statusCode;
                // The POST test reads this header back from the JSON to check that response
                // headers reach it.
                context.Response.AddHeader("X-Test", "yes");
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                // Closing sends the response; until then the client's call keeps waiting.
                context.Response.Close();
                return received;
            });
        }
    }
}

/*
 * Tests the local service that answers QUERY and SAVE requests for web page records. Each test
 * gets a card and its own home folder, set through HOMEDRIVE and HOMEPATH, where the service
 * writes its port file. Ask sends a raw POST over TCP and returns the body of the answer after the
 * blank line. Results are checked again on the card through a new provider after Stop and Logout.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using cz.ralnoria.telvator.safe;
using Security.Tests.Pkcs11;
using Xunit;

namespace Security.Tests.Safe
{
    public class SafeServiceTests : IDisposable
    {
        readonly StandInCard card = new StandInCard();
        /// <summary>
        /// A folder name unique to this instance, deleted in Dispose.
        /// </summary>
        readonly string home = Path.Combine(Path.GetTempPath(), "oksafe-" + Guid.NewGuid().ToString("N"));

        public SafeServiceTests()
        {
            // Mono posts every BackgroundWorker's end to the thread that first used Windows Forms;
            // the service's save dialog runs on its listener thread, so the tests' thread goes first.
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = true;
            // The port file goes to %HOMEDRIVE%%HOMEPATH%, here a folder of the test's own.
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOMEDRIVE", home);
            // HOMEPATH "/." joined to HOMEDRIVE gives the test's folder itself.
            Environment.SetEnvironmentVariable("HOMEPATH", "/.");
        }

        public void Dispose()
        {
            // Setting the variables to null removes them.
            Environment.SetEnvironmentVariable("HOMEDRIVE", null);
            Environment.SetEnvironmentVariable("HOMEPATH", null);
            Directory.Delete(home, true);
            card.Dispose();
        }

        SmartCard LoggedIn()
        {
            SmartCard provider = new SmartCard(card.Slot);
            provider.Login(StandInCard.Pin);
            return provider;
        }

        /// <summary>
        /// The password is derived from the login: "short" gets "short-pw".
        /// </summary>
        static void Web(IDataProvider provider, string url, string login, bool active)
        {
            IWebPageRecord record = provider.Database.AddRecordForWebPage();
            record.Name = url;
            record.Login = login;
            record.Password = login + "-pw";
            record.Active = active;
        }

        static string Ask(int port, string body)
        {
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, port);
                // The body follows the blank line with no Content-Length header; ReadToEnd returns
                // once the server closes the connection.
                byte[] request = Encoding.UTF8.GetBytes("POST / HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n" + body);
                client.GetStream().Write(request, 0, request.Length);
                string answer = new StreamReader(client.GetStream(), Encoding.UTF8).ReadToEnd();
                // Skips the status line and headers, up to the first blank line.
                return answer.Substring(answer.IndexOf("\r\n\r\n") + 4);
            }
        }

        [Fact]
        public void AnswersQueryAndSaveForTheCardDatabase()
        {
            SmartCard provider = LoggedIn();
            provider.CreateDatabase(4000, "Web");
            Web(provider, "https://example.org/", "short", true);
            // The host is in a different case, and QUERY still matches it.
            Web(provider, "https://EXAMPLE.org/login", "long", true);
            Web(provider, "https://example.org/login/form", "inactive", false);
            provider.Save();

            WebPageHTTPServerService service = new WebPageHTTPServerService();
            service.Start();
            try
            {
                // The port file starts with the port and a newline, and only that prefix is
                // compared.
                Assert.Equal(service.Port + "\n", File.ReadAllText(Path.Combine(home, "OKsafe.port")).Substring(0, service.Port.ToString().Length + 1));
                // With no data provider added yet, the answer is 501.
                Assert.Equal("501 ERR No data provider", Ask(service.Port, "QUERY\nhttps://example.org/"));
                service.DataProviderAdded(provider);

                // For .../login/form?x=1 the inactive record at /login/form is skipped, and of the
                // two active ones the longer prefix /login wins over /, giving "long".
                Assert.Equal("200 OK\nlong\nlong-pw", Ask(service.Port, "QUERY\nhttps://example.org/login/form?x=1"));
                Assert.Equal("100 OK\nNo web page record found", Ask(service.Port, "QUERY\nhttps://other.org/"));
                Assert.Equal("500 ERR Unknown command DELETE", Ask(service.Port, "DELETE\nhttps://example.org/"));
                // SAVE for a new URL adds a record; SAVE for a stored URL changes that record, so
                // 3 records plus 1 gives 4.
                Assert.Equal("200 OK", Ask(service.Port, "SAVE\nhttps://new.org/\nnew\nnew-pw"));
                Assert.Equal("200 OK", Ask(service.Port, "SAVE\nhttps://example.org/\nchanged\nchanged-pw"));
            }
            finally
            {
                service.Stop();
            }
            // Stop removes the port file.
            Assert.False(File.Exists(Path.Combine(home, "OKsafe.port")));

            provider.Logout();
            IWebPageRecord[] onCard = LoggedIn().Database.WebPages;
            Assert.Equal("new-pw", onCard.Single(r => r.Name == "https://new.org/").Password);
            Assert.Equal("changed", onCard.Single(r => r.Name == "https://example.org/").Login);
            Assert.Equal(4, onCard.Length);
        }

        [Fact]
        public void QueryForAnotherHostBeginningWithAStoredUrlFindsNoRecord()
        {
            SmartCard provider = LoggedIn();
            provider.CreateDatabase(4000, "Web");
            // Stored without a trailing slash, so the URL is a plain prefix of the second query
            // below.
            Web(provider, "https://example.org", "site", true);
            provider.Save();

            WebPageHTTPServerService service = new WebPageHTTPServerService();
            service.Start();
            try
            {
                service.DataProviderAdded(provider);
                Assert.Equal("200 OK\nsite\nsite-pw", Ask(service.Port, "QUERY\nhttps://example.org/login"));
                // The host example.org.other.net begins with the stored text but is a different
                // host, so no record matches.
                Assert.Equal("100 OK\nNo web page record found", Ask(service.Port, "QUERY\nhttps://example.org.other.net/login"));
            }
            finally
            {
                service.Stop();
            }
        }

        [Fact]
        public void ServerAnswersOnAfterAClientResetsItsConnection()
        {
            WebPageHTTPServerService service = new WebPageHTTPServerService();
            service.Start();
            try
            {
                using (Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    // The socket is disposed right after connecting, with LingerState set before
                    // the using block ends.
                    client.Connect(IPAddress.Loopback, service.Port);
                    // closing with no linger time resets the connection
                    client.LingerState = new LingerOption(true, 0);
                }
                // The server keeps answering after the reset connection.
                Assert.Equal("501 ERR No data provider", Ask(service.Port, "QUERY\nhttps://example.org/"));
            }
            finally
            {
                service.Stop();
            }
        }
    }
}

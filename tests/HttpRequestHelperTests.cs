/*
 * Tests the four HttpRemoteRequest overloads against a local HttpListener on a port found at run
 * time. The listener records every query and answers with a padded body. Valid calls must return
 * the trimmed body and send names and values as a query string. Bad arguments must return an empty
 * string without sending anything, and a port with no listener must set the lost flag.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CommUtility;
using Xunit;

namespace Tests
{
    public class HttpRequestHelperTests
    {
        static int FreePort()
        {
            // Binding to port 0 lets the system pick a free port, and stopping the probe frees it
            // again for the listener.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        // answers every request with a padded body and records its query
        static HttpListener Serve(int port, List<string> queries)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once Close stops the listener; returning here ends the
                    // thread.
                    try { context = listener.GetContext(); } catch { return; }
                    lock (queries) queries.Add(context.Request.Url.Query);
                    // The spaces and CRLF around the text check that the helper trims the answer.
                    byte[] body = Encoding.ASCII.GetBytes("  answer \r\n");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        [Fact]
        public void AllFourFormsReadTheTrimmedAnswer()
        {
            int port = FreePort();
            List<string> queries = new List<string>();
            HttpListener listener = Serve(port, queries);
            try
            {
                string url = "http://127.0.0.1:" + port + "/page.aspx";
                string[] names = { "a", "b" };
                string[] values = { "1", "2" };
                bool lost = false;

                Assert.Equal("answer", HttpRequestHelper.HttpRemoteRequest(url, ref lost));
                Assert.Equal("answer", HttpRequestHelper.HttpRemoteRequest(url, 5, ref lost));
                Assert.Equal("answer", HttpRequestHelper.HttpRemoteRequest(url, names, values, ref lost));
                Assert.Equal("answer", HttpRequestHelper.HttpRemoteRequest(url, names, values, 5, ref lost));
                Assert.False(lost);
                // The two overloads without names send no query. The other two join names and
                // values pairwise in order, giving ?a=1&b=2.
                Assert.Equal(new[] { "", "", "?a=1&b=2", "?a=1&b=2" }, queries.ToArray());
            }
            finally
            {
                listener.Close();
            }
        }

        [Fact]
        public void BadArgumentsSendNothingAndDeadPortSetsLostConnect()
        {
            int port = FreePort();
            List<string> queries = new List<string>();
            HttpListener listener = Serve(port, queries);
            string url = "http://127.0.0.1:" + port + "/page.aspx";
            string[] names = { "a", "b" };
            bool lost = false;
            try
            {
                // Passing 0 as the int argument, null names, or names and values of different
                // lengths each returns an empty string.
                Assert.Equal("", HttpRequestHelper.HttpRemoteRequest(url, 0, ref lost));
                Assert.Equal("", HttpRequestHelper.HttpRemoteRequest(url, null, new[] { "1" }, ref lost));
                Assert.Equal("", HttpRequestHelper.HttpRemoteRequest(url, names, new[] { "1" }, ref lost));
                Assert.Equal("", HttpRequestHelper.HttpRemoteRequest(url, names, new[] { "1", "2" }, 0, ref lost));
                Assert.False(lost);
                // An empty list shows that none of these calls reached the listener.
                Assert.Empty(queries);
            }
            finally
            {
                listener.Close();
            }

            // After Close nothing listens on the port, so the request fails, returns an empty
            // string and sets lost to true.
            Assert.Equal("", HttpRequestHelper.HttpRemoteRequest(url, ref lost));
            Assert.True(lost);
        }
    }
}

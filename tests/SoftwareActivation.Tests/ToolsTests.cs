/*
 * Checks the two helpers with real input. ReadNote is run on a temporary XML file, to show that it
 * parses text and numbers and falls back to the given default for a missing node, a bad number or
 * a missing file. CheckOnline is run against a local HttpListener on a free port, three times in a
 * row, and then against a port nothing listens on.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace SoftwareActivation.Tests
{
    public class ToolsTests
    {
        [Fact]
        public void ReadNoteReadsStringsAndNumbersAndFallsBackToTheDefault()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "<config><name>Nornero</name><count>42</count><bad>4x2</bad></config>");
                XMLConfiguration xml = new XMLConfiguration(file);

                Assert.Equal("Nornero", xml.ReadNote("/config/name", "none"));
                Assert.Equal(42u, xml.ReadNote("/config/count", 7u));
                Assert.Equal("none", xml.ReadNote("/config/missing", "none"));
                // "4x2" is not a uint, so the default 7 comes back instead of an exception.
                Assert.Equal(7u, xml.ReadNote("/config/bad", 7u));
                // A config file that does not exist behaves like missing nodes and gives the
                // default.
                Assert.Equal(7u, new XMLConfiguration(file + ".missing").ReadNote("/config/count", 7u));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void CheckOnlineIsTrueForAnAnsweringUrlEachTimeAndFalseForAClosedPort()
        {
            string url = string.Format("http://localhost:{0}/", FreePort());
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                Task.Run(() =>
                {
                    // The listener answers exactly three requests, one for each check below; a
                    // fourth check would get no answer and time out.
                    for (int answered = 0; answered < 3; answered++)
                    {
                        HttpListenerResponse response = listener.GetContext().Response;
                        byte[] page = System.Text.Encoding.ASCII.GetBytes("online");
                        response.OutputStream.Write(page, 0, page.Length);
                        response.Close();
                    }
                });

                // Each check must give its connection back, or a later one waits for it and times out.
                for (int check = 0; check < 3; check++)
                {
                    Assert.True(Tools.CheckOnline(url, 2000));
                }
            }
            // The listener is disposed by now and the new free port has nothing listening, so the
            // connection is refused and the check gives false well before 5000 ms.
            Assert.False(Tools.CheckOnline(string.Format("http://localhost:{0}/", FreePort()), 5000));
        }

        static int FreePort()
        {
            // Port 0 lets the system pick an unused port; stopping the probe frees it for the
            // caller, though another process could take it in between.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}

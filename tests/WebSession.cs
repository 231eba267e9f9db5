/*
 * Provides the HTTP harness for the web tests. ServerFixture picks a free loopback port, runs
 * serve.sh with PORT set, waits until the start page answers, and stops the process when the
 * collection ends. ServerCollection makes xUnit build that fixture once and share it across every
 * class marked [Collection("server")], and xUnit runs those classes one after another. WebSession
 * acts as one browser on that server. Get and Open load a page into Html and Url, and Post
 * rebuilds the current page's form from Html, overlays the test's values and submits it, so calls
 * must follow the order a user would click through the pages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Welririx.AssetManagement.Tests
{
    /// <summary>Starts the README's server (serve.sh) on a free port for the HTTP tests, and stops it.</summary>
    public sealed class ServerFixture : IDisposable
    {
        /// <summary>
        /// The serve.sh process, which Dispose stops.
        /// </summary>
        private readonly Process m_Server;

        public ServerFixture()
        {
            // Binding to port 0 lets the OS choose a free port. The listener is stopped right away
            // so the server can bind the same number.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // Four levels up from the test output directory, where serve.sh is run.
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));
            ProcessStartInfo start = new ProcessStartInfo("bash", "serve.sh") { WorkingDirectory = root, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            start.EnvironmentVariables["PORT"] = Port.ToString();
            m_Server = Process.Start(start);
            // Empty handlers with asynchronous reads drain the redirected output and error
            // streams, so the server does not block on a full pipe.
            m_Server.OutputDataReceived += (s, e) => { };
            m_Server.ErrorDataReceived += (s, e) => { };
            m_Server.BeginOutputReadLine();
            m_Server.BeginErrorReadLine();
            // Polls the start page for up to three minutes, retrying every 500 ms after a failed
            // request or a non-success status (Read's assertion throws). Once the deadline passes
            // or the process has exited, the exception escapes and the fixture fails.
            DateTime until = DateTime.Now.AddMinutes(3);
            while (true)
            {
                try
                {
                    if (new WebSession(this).Get("Default.aspx").Contains("Inspection schedules")) break;
                }
                catch (Exception) when (DateTime.Now < until && !m_Server.HasExited)
                {
                    Thread.Sleep(500);
                }
            }
        }

        public int Port { get; private set; }

        public void Dispose()
        {
            if (!m_Server.HasExited)
            {
                // Sends SIGTERM through kill, then waits up to 20 seconds for the process to end.
                Process.Start("kill", "-TERM " + m_Server.Id).WaitForExit();
                m_Server.WaitForExit(20000);
            }
        }
    }

    /// <summary>
    /// One ServerFixture instance for the whole "server" collection, passed to each test class
    /// constructor.
    /// </summary>
    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }

    /// <summary>One browser session: follows redirects, keeps cookies, posts forms as a browser does.</summary>
    public class WebSession
    {
        private readonly HttpClient m_Client;

        public WebSession(ServerFixture server)
        {
            // Each session has its own cookie jar, so sessions never share state the server keeps
            // in cookies; redirects are followed automatically.
            m_Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true })
            {
                // Requests time out after two minutes.
                BaseAddress = new Uri("http://127.0.0.1:" + server.Port + "/"),
                Timeout = TimeSpan.FromMinutes(2)
            };
        }

        /// <summary>
        /// Html and Url hold the last response, and Post and the field lookups read the form from
        /// them.
        /// </summary>
        public string Html { get; private set; }
        public Uri Url { get; private set; }

        /// <summary>The page's text without tags.</summary>
        public string Text
        {
            // Drops scripts, turns each tag into a space and collapses whitespace. Text from
            // adjacent grid cells then reads as "120 Service Flush 03/29/2027" with single spaces.
            get { return WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Regex.Replace(Html, "<script.*?</script>", "", RegexOptions.Singleline), "<[^>]+>", " "), @"\s+", " ")); }
        }

        private string Read(HttpResponseMessage response)
        {
            // Url is the request URI of the final response, which after redirects is the page
            // actually shown. It is set before the status check so a failure can report it.
            Html = response.Content.ReadAsStringAsync().Result;
            Url = response.RequestMessage.RequestUri;
            Assert.True(response.IsSuccessStatusCode, Url + ": " + (int)response.StatusCode + " " + Text);
            return Html;
        }

        public string Get(string path)
        {
            return Read(m_Client.GetAsync(path).Result);
        }

        /// <summary>Opens an applet from the start page's form for one InitView.</summary>
        public string Open(string applet, string signature, params object[] args)
        {
            // Builds the moniker, sig and a0, a1 ... arguments. For example,
            // Open("CreateInspectionScheduleApplet", "Int32,Int32", 120, 102) requests
            // sig=Int32,Int32&a0=120&a1=102.
            string query = "moniker=Welririx.AssetManagement." + applet + "&sig=" + signature;
            for (int i = 0; i < args.Length; i++) query += "&a" + i + "=" + Uri.EscapeDataString(args[i].ToString());
            return Get("Applet.axd?" + query);
        }

        /// <summary>The full name of the field whose ID is id (decorated names end in "$id").</summary>
        public string NameOf(string id)
        {
            // Matches a name attribute that is the id itself or ends in "$" plus the id. The first
            // such field in the page wins, and a missing field fails the test.
            Match m = Regex.Match(Html, "name=\"((?:[^\"]*\\$)?" + Regex.Escape(id) + ")\"");
            Assert.True(m.Success, "No field " + id + " in " + Url);
            return m.Groups[1].Value;
        }

        /// <summary>The name a control's script posts back with (a field's name, or a grid's).</summary>
        private string PostBackTarget(string id)
        {
            // Quotes may be literal or encoded as &#39;. A control without such a script falls
            // back to its field name.
            Match m = Regex.Match(Html, "__doPostBack\\((?:'|&#39;)((?:[^'&]*\\$)?" + Regex.Escape(id) + ")(?:'|&#39;)");
            return m.Success ? m.Groups[1].Value : NameOf(id);
        }

        /// <summary>The value the form posts for a field now.</summary>
        public string Value(string id)
        {
            string value;
            // Null when the field is not posted, such as an unchecked checkbox.
            return Fields().TryGetValue(NameOf(id), out value) ? value : null;
        }

        public Dictionary<string, string> Fields()
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input([^>]*)>"))
            {
                // Attributes are read only in the name="value" form, and a repeated attribute
                // keeps its first value.
                Dictionary<string, string> a = Regex.Matches(m.Groups[1].Value, "(\\w+)=\"([^\"]*)\"").Cast<Match>()
                    .GroupBy(x => x.Groups[1].Value).ToDictionary(g => g.Key, g => WebUtility.HtmlDecode(g.First().Groups[2].Value));
                string type = a.ContainsKey("type") ? a["type"] : "text";
                if (!a.ContainsKey("name") || type == "submit" || type == "button") continue;
                // A checkbox is posted only when checked, with "on" when it has no value. Submit
                // and button inputs are left out, so only the clicked button is posted.
                if (type == "checkbox") { if (a.ContainsKey("checked")) fields[a["name"]] = a.ContainsKey("value") ? a["value"] : "on"; }
                else fields[a["name"]] = a.ContainsKey("value") ? a["value"] : "";
            }
            foreach (Match m in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // The selected option is recognised only when selected="selected" is written
                // before value. Otherwise the first option with a value is used, as a browser
                // posts the first option.
                Match selected = Regex.Match(m.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                if (!selected.Success) selected = Regex.Match(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
                fields[m.Groups[1].Value] = selected.Success ? WebUtility.HtmlDecode(selected.Groups[1].Value) : "";
            }
            // Textareas are not collected, so their content has to be passed in Post's values.
            return fields;
        }

        /// <summary>
        /// Posts the form with these values (by control ID; null unchecks or removes), clicking a
        /// button, or raising a postback on a control (target) as the page's script does; with a
        /// grid, the rows selected in it.
        /// </summary>
        public string Post(object values, string button = null, string target = null, string argument = "", string grid = null, params int[] rows)
        {
            Dictionary<string, string> fields = Fields();
            foreach (var p in values.GetType().GetProperties())
            {
                // A double underscore in a property name stands for "$", so acAsset__typecodeEB
                // targets the field named acAsset$typecodeEB or ending in $acAsset$typecodeEB.
                string name = NameOf(p.Name.Replace("__", "$"));
                object v = p.GetValue(values, null);
                if (v == null) fields.Remove(name);
                else fields[name] = v.ToString();
            }
            // The clicked button is posted by name with an arbitrary value.
            if (button != null) fields[NameOf(button)] = "x";
            fields["__EVENTTARGET"] = target == null ? "" : PostBackTarget(target);
            fields["__EVENTARGUMENT"] = argument;
            // The form action is HTML-decoded and resolved against the current Url, so a relative
            // action posts to the page's own folder.
            string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            List<KeyValuePair<string, string>> form = fields.ToList();
            if (grid != null)
            {
                // The grid's selection field ends in "$" plus the grid ID plus "$sel". Its current
                // value is replaced by one entry per selected row, which is why the form is a list
                // that allows repeated keys. With no rows, nothing is posted for it.
                string name = Regex.Match(Html, "name=\"((?:[^\"]*\\$)?" + Regex.Escape(grid) + "\\$sel)\"").Groups[1].Value;
                form.RemoveAll(f => f.Key == name);
                form.AddRange(rows.Select(r => new KeyValuePair<string, string>(name, r.ToString())));
            }
            return Read(m_Client.PostAsync(new Uri(Url, action), new FormUrlEncodedContent(form)).Result);
        }
    }
}

using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Jingpin.Tests;

/// <summary>The running site: started once through ../start.sh on its own ports, from a fresh working copy.</summary>
public class Site
{
    public static readonly Site Current = new Site();
    /// <summary>
    /// One working copy per test process, so concurrent runs do not share files.
    /// </summary>
    public readonly string Work = Path.Combine(Path.GetTempPath(), "jingpin-tests-" + Environment.ProcessId);
    public readonly Uri Root = new Uri("http://127.0.0.1:18080/");
    readonly Process process;

    Site()
    {
        string repo = AppContext.BaseDirectory;
        while (!System.IO.File.Exists(Path.Combine(repo, "start.sh"))) repo = Path.GetDirectoryName(repo);
        var start = new ProcessStartInfo("bash", "start.sh") { WorkingDirectory = repo, RedirectStandardOutput = true };
        start.Environment["PORT"] = "18080";
        start.Environment["SMTP_PORT"] = "12525";
        start.Environment["WORK"] = Work;
        process = Process.Start(start);
        // The site is stopped when the test process exits, since nothing else disposes this
        // singleton.
        AppDomain.CurrentDomain.ProcessExit += (s, e) => Stop();
        using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        for (var until = DateTime.Now.AddMinutes(5); ; Thread.Sleep(1000))
        {
            // Failures are retried every second only while under five minutes and while start.sh
            // runs. After that the exception escapes and the site cannot be created.
            try { if (http.GetAsync(Root).Result.StatusCode == HttpStatusCode.OK) break; }
            catch when (DateTime.Now < until && !process.HasExited) { }
        }
    }

    /// <summary>Stops the site as Ctrl-C does (start.sh stops its servers), then removes the working copy.</summary>
    void Stop()
    {
        // SIGINT lets start.sh stop its servers. After 20 s the whole process tree is killed.
        Process.Start("kill", ["-INT", process.Id.ToString()]).WaitForExit();
        if (!process.WaitForExit(20000)) process.Kill(true);
        Directory.Delete(Work, true);
    }

    public string File(string path) => Path.Combine(Work, "site", path);

    public string SmtpLog => System.IO.File.ReadAllText(Path.Combine(Work, "smtp.log"));

    /// <summary>Sets a key of a site's config.config ("" is the school, "course/default/" the course template).</summary>
    public void Config(string site, string key, string value)
    {
        string file = File(site + "Files/Appsettings/config.config");
        var doc = XDocument.Load(file);
        var add = doc.Root.Elements("add").FirstOrDefault(e => (string)e.Attribute("key") == key);
        // A missing key is appended, so Config also creates settings.
        if (add == null) doc.Root.Add(add = new XElement("add", new XAttribute("key", key)));
        add.SetAttributeValue("value", value);
        doc.Save(file);
    }

    /// <summary>Runs SQL on a working copy's database with the sqlite3 shell; its output.</summary>
    public string Sql(string database, string sql)
    {
        // The .timeout makes sqlite3 wait up to 5 s while the site holds the database locked.
        var run = Process.Start(new ProcessStartInfo("sqlite3", ["-cmd", ".timeout 5000", File(database), sql]) { RedirectStandardOutput = true });
        string output = run.StandardOutput.ReadToEnd();
        run.WaitForExit();
        // Trimmed output. A query with no rows gives "".
        return output.Trim();
    }

    /// <summary>Runs a shell command in the working copy's site folder.</summary>
    public void Shell(string command) => Process.Start("bash", ["-c", $"cd '{File("")}' && {command}"]).WaitForExit();

    public const string School = "Files/Database/school.config";
    public const string Course = "course/default/Files/Database/jingpin.config";
}

/// <summary>A browser: keeps cookies, follows redirects, sends the last page as referrer and posts forms back.</summary>
public class Browser
{
    readonly HttpClient http;
    public Uri Url;
    public string Html;
    public HttpStatusCode Status;
    public string ContentType;

    public Browser()
    {
        var handler = new HttpClientHandler { CookieContainer = new CookieContainer() };
        http = new HttpClient(handler) { BaseAddress = Site.Current.Root, Timeout = TimeSpan.FromMinutes(3) };
    }

    public string Get(string url) => Send(new HttpRequestMessage(HttpMethod.Get, url));

    /// <summary>Posts the page's form back: its hidden fields, the given fields ("name", "value", …) and the button.</summary>
    public string Post(string button, params string[] fields)
    {
        var form = new List<KeyValuePair<string, string>>();
        // Only the first form is read. Html must hold a "</form>", or Substring throws.
        string page = Html.Substring(0, Html.IndexOf("</form>"));
        // Matches only hidden inputs written with type before name and name before value. Values
        // are HTML-decoded because the page encodes them.
        foreach (Match m in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]*)\"[^>]*value=\"([^\"]*)\""))
            form.Add(new(m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value)));
        for (int i = 0; i < fields.Length; i += 2) form.Add(new(fields[i], fields[i + 1]));
        // The button is named with any value, which is how the pressed button is identified.
        form.Add(new(button, "x"));
        string action = WebUtility.HtmlDecode(Regex.Match(page, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
        // The form action is resolved against the current page, so relative actions work.
        return Send(new HttpRequestMessage(HttpMethod.Post, new Uri(Url, action)) { Content = new FormUrlEncodedContent(form) });
    }

    /// <summary>Posts the given fields to a URL, as a form elsewhere would.</summary>
    public string Submit(string url, params string[] fields) =>
        Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(Enumerable.Range(0, fields.Length / 2).Select(i => KeyValuePair.Create(fields[2 * i], fields[2 * i + 1]))) });

    public byte[] Bytes(string url) => http.GetByteArrayAsync(url).Result;

    string Send(HttpRequestMessage request)
    {
        if (Url != null) request.Headers.Referrer = Url;
        var response = http.SendAsync(request).Result;
        // After redirects this is the final URI, which tests check to see where a request landed.
        Url = response.RequestMessage.RequestUri;
        Status = response.StatusCode;
        ContentType = response.Content.Headers.ContentType?.MediaType;
        return Html = response.Content.ReadAsStringAsync().Result;
    }
}

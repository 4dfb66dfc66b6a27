using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace Security.Tests;

/// <summary>
/// A copy of the built site with its own settings, served by start.sh on free ports
/// </summary>
public class Site : IDisposable
{
    static readonly string Repo = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.."));
    readonly Process server;
    public readonly string Root = Directory.CreateTempSubdirectory("security-site").FullName;
    public readonly string Url;

    public Site(params string[] settings)
    {
        foreach (string dir in Directory.GetDirectories(Path.Combine(Repo, "src"), "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(dir.Replace(Path.Combine(Repo, "src"), Root));
        foreach (string file in Directory.GetFiles(Path.Combine(Repo, "src"), "*", SearchOption.AllDirectories))
            if (!file.Contains("/App_Data/UploadQueue/") && !file.EndsWith(".txt"))
                File.Copy(file, file.Replace(Path.Combine(Repo, "src"), Root));
        // The captcha code lives only in the server's session: a user reads it off the image, the tests read it here
        Directory.CreateDirectory(Path.Combine(Root, "App_Data/UploadQueue"));
        File.WriteAllText(Path.Combine(Root, "CaptchaText.aspx"), "<%@ Page Language=\"C#\" %><%= Session[\"CaptchaImageText\"] %>");
        string config = File.ReadAllText(Path.Combine(Root, "Web.config"));
        foreach (string setting in settings)
        {
            string[] pair = setting.Split('=', 2);
            config = Regex.Replace(config, "key=\"" + pair[0] + "\" value=\"[^\"]*\"", "key=\"" + pair[0] + "\" value=\"" + pair[1] + "\"");
        }
        File.WriteAllText(Path.Combine(Root, "Web.config"), config);

        int port = FreePort(), fcgiPort = FreePort();
        Url = "http://127.0.0.1:" + port + "/";
        ProcessStartInfo start = new ProcessStartInfo("bash", Path.Combine(Repo, "start.sh")) { RedirectStandardOutput = true, RedirectStandardError = true };
        start.Environment["ROOT"] = Root;
        start.Environment["PORT"] = port.ToString();
        start.Environment["FCGI_PORT"] = fcgiPort.ToString();
        server = Process.Start(start);
        server.BeginOutputReadLine();
        server.BeginErrorReadLine();
        using HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        for (Stopwatch waited = Stopwatch.StartNew(); waited.Elapsed < TimeSpan.FromMinutes(2); Thread.Sleep(500))
        {
            try
            {
                if (client.GetAsync(Url + "EndUser/frmNewUserRegistration.aspx").Result.StatusCode != HttpStatusCode.BadGateway)
                    return;
            }
            catch (AggregateException) { }
        }
        throw new TimeoutException("The site did not start at " + Url);
    }

    static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// The last OTP that the SMS gateway stand-in sent to this mobile
    /// </summary>
    public string LastOtp(string mobile)
    {
        return File.ReadAllLines(Path.Combine(Root, "App_Data/SmsGateway.txt")).Last(line => line.StartsWith(mobile + "\t")).Split(' ').Last();
    }

    /// <summary>
    /// The messages of the upload queue stand-in about this user, in the order sent
    /// </summary>
    public string[] QueuedMessages(string text)
    {
        return Directory.GetFiles(Path.Combine(Root, "App_Data/UploadQueue")).Order().Select(File.ReadAllText).Where(m => m.Contains(text)).ToArray();
    }

    public string Message(string code)
    {
        return System.Xml.Linq.XDocument.Load(Path.Combine(Root, "App_Data/Messages.xml")).Root.Elements().Single(m => (string)m.Attribute("Code") == code).Value;
    }

    public void Dispose()
    {
        // TERM lets start.sh end the servers and remove its folder
        Process.Start("kill", server.Id.ToString()).WaitForExit();
        server.WaitForExit();
        Directory.Delete(Root, true);
    }
}

/// <summary>
/// Posts the page's form as a browser does: every rendered field with its value, overridden by what the user types or clicks
/// </summary>
public class Browser
{
    readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() });
    readonly Site site;
    public HttpResponseMessage Response;
    public string Html;
    /// <summary>
    /// The page as it was before the last post
    /// </summary>
    public string PreviousHtml;
    public string Page;

    public Browser(Site site, string page = "EndUser/frmNewUserRegistration.aspx")
    {
        this.site = site;
        Get(Page = page);
    }

    public void Get(string path)
    {
        Response = client.GetAsync(site.Url + path).Result;
        Html = Response.Content.ReadAsStringAsync().Result;
    }

    public void Post(params (string Name, string Value)[] input)
    {
        PreviousHtml = Html;
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (Match field in Regex.Matches(Html, "<(input|select|textarea)\\b([^>]*)>"))
        {
            string attributes = field.Groups[2].Value, type = Attribute(attributes, "type"), name = Attribute(attributes, "name");
            string content = Html.Substring(field.Index + field.Length, Html.IndexOf("</", field.Index) - field.Index - field.Length);
            if (name == null || attributes.Contains("disabled") || type == "submit" || type == "image" || type == "checkbox" && !attributes.Contains("checked"))
                continue;
            Match selected = Regex.Match(content, "<option selected=\"selected\" value=\"([^\"]*)\"");
            if (!selected.Success)
                selected = Regex.Match(content, "<option value=\"([^\"]*)\"");
            form[name] = WebUtility.HtmlDecode(field.Groups[1].Value == "select" ? selected.Groups[1].Value
                : field.Groups[1].Value == "textarea" ? content.Trim() : Attribute(attributes, "value") ?? "");
        }
        foreach ((string name, string value) in input)
            form[name] = value;
        Response = client.PostAsync(site.Url + Page, new FormUrlEncodedContent(form)).Result;
        Html = Response.Content.ReadAsStringAsync().Result;
    }

    static string Attribute(string attributes, string name)
    {
        Match match = Regex.Match(attributes, "\\b" + name + "=\"([^\"]*)\"");
        return match.Success ? match.Groups[1].Value : null;
    }

    /// <summary>
    /// The text of the element with this id, or null when the page does not show it
    /// </summary>
    public string Text(string id)
    {
        Match match = Regex.Match(Html, "id=\"" + id + "\"[^>]*>([^<]*)<");
        return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
    }

    public string Captcha()
    {
        return client.GetStringAsync(site.Url + "CaptchaText.aspx").Result;
    }
}

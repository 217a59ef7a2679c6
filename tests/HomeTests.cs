using Xunit;

namespace Jingpin.Tests;

/// <summary>The home pages, the site gate and the site login.</summary>
public class HomeTests
{
    /// <summary>
    /// Every test shares the one running site, so any config change must be reset in a finally
    /// block or it leaks into later tests.
    /// </summary>
    readonly Site site = Site.Current;

    [Fact]
    public void SchoolHomeRendersTemplatesWithTheUnlicensedNotice()
    {
        var b = new Browser();
        string html = b.Get("/");
        Assert.Contains("蓝岭精品课程建设网站 - powered by 蓝岭精品课程系统</title>", html);
        Assert.Contains("<body><div style=", html);
        Assert.Contains("a= b=", html);
        Assert.Contains("a=1 b=2", html);
        Assert.Contains("<p class=\"test\">x</p>", html);

        html = b.Get("/?name=about");
        Assert.DoesNotContain("powered by", html);
        Assert.Contains("[ test: 参数个数错误 (2) ]", html);

        // A missing template yields only the "No:" line with its relative path. The name is
        // HTML-encoded there, so "Q&A" comes back as "Q&amp;A".
        Assert.Equal(@"No: Files\Templates\missing", b.Get("/?name=missing").Trim());
        Assert.Equal(@"No: Files\Templates\Q&amp;A", b.Get("/?name=Q%26A").Trim());
        // A name that climbs out of the templates folder must not reach the course template.
        Assert.DoesNotContain("课程首页", b.Get("/?name=../../course/default/Files/Templates/Default"));
    }

    [Fact]
    public void CourseHomeReadsItsOwnFolder()
    {
        Assert.Contains("<h1>课程首页</h1>", new Browser().Get("/course/default/"));
    }

    [Fact]
    public void PasswordGateLetsInTheRightPasswordOnly()
    {
        site.Config("", "Page.OpenSystem", "password");
        try
        {
            // Both the remembered-cookie login and the plain login must pass the gate.
            foreach (bool remember in new[] { true, false })
            {
                var b = new Browser();
                b.Get("/");
                Assert.EndsWith("/login.aspx?url=%2f", b.Url.ToString());
                Assert.Contains("用户名或密码错误", b.Post("ButtonSite", "TB_SitePassword", "wrong"));
                b.Get("/login.aspx?url=%2f");
                string html = remember ? b.Post("ButtonSite", "TB_SitePassword", "jingpin", "CB_Cookies", "on") : b.Post("ButtonSite", "TB_SitePassword", "jingpin");
                Assert.Contains("<p class=\"test\">x</p>", html);
            }
            var o = new Browser();
            // An absolute return URL must not take the browser off the site after login.
            o.Get("/login.aspx?url=http%3a%2f%2fexample.invalid%2f");
            o.Post("ButtonSite", "TB_SitePassword", "jingpin");
            Assert.Equal("127.0.0.1", o.Url.Host);
            // Cookies are off so the hand-written Cookie header is sent as is. Redirects are off
            // so the gate's 302 is seen rather than followed.
            using var raw = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false });
            var forged = new HttpRequestMessage(HttpMethod.Get, site.Root);
            forged.Headers.Add("Cookie", "Password=1");
            Assert.Equal(302, (int)raw.Send(forged).StatusCode);
        }
        finally { site.Config("", "Page.OpenSystem", "true"); }
    }

    [Fact]
    public void UserGateLogsInAndMailsTheVendorOnce()
    {
        // Lock 0 is the locked state and 1 the open one, as the two logins below show. The doubled
        // quote stores the name o'neil.
        site.Sql(Site.School, "insert into C_User (UserName, Password, Name, Lock, UserGroup, IsAdmin) values ('locked', '21232F297A57A5A743894A0E4A801FC3', 'L', 0, 0, 0), ('o''neil', '21232F297A57A5A743894A0E4A801FC3', 'O', 1, 0, 0)");
        site.Config("", "Page.OpenSystem", "user");
        try
        {
            var b = new Browser();
            b.Get("/");
            Assert.Contains("/login.aspx?url=", b.Url.ToString());
            Assert.Contains("用户名或密码错误", b.Post("ButtonUser", "TB_UserName", "admin", "TB_Password", "bad"));
            b.Get("/login.aspx?url=%2f");
            Assert.Contains("该用户已被锁定", b.Post("ButtonUser", "TB_UserName", "locked", "TB_Password", "admin"));
            // Counted after the failed logins, so only the successful admin login can add a mail.
            int mails = Mails();
            b.Get("/login.aspx?url=%2f");
            Assert.Contains("<p class=\"test\">x</p>", b.Post("ButtonUser", "TB_UserName", "admin", "TB_Password", "admin"));
            Assert.Equal(mails + 1, Mails());
            b.Get("/login.aspx?url=%2f");
            b.Post("ButtonUser", "TB_UserName", "admin", "TB_Password", "admin");
            // A second admin login must not mail again.
            Assert.Equal(mails + 1, Mails());
            b = new Browser();
            b.Get("/login.aspx?url=http%3a%2f%2fexample.invalid%2f");
            Assert.Contains("<p class=\"test\">x</p>", b.Post("ButtonUser", "TB_UserName", "o'neil", "TB_Password", "admin"));
        }
        finally { site.Config("", "Page.OpenSystem", "true"); }
    }

    [Fact]
    public void ClosedSiteShowsItsText()
    {
        site.Config("", "Page.OpenSystem", "false");
        try { Assert.Contains("网站维护中，暂停访问。", new Browser().Get("/")); }
        finally { site.Config("", "Page.OpenSystem", "true"); }
    }

    /// <summary>
    /// Counts occurrences of the address: a log with two of them splits into 3 parts, giving 2.
    /// </summary>
    int Mails() => site.SmtpLog.Split("licensing@vendor-mail.example").Length - 1;
}

using Xunit;

namespace Jingpin.Tests;

/// <summary>The update to 3.3 and the school setup.</summary>
public class UpdateTests
{
    readonly Site site = Site.Current;

    public UpdateTests() => _ = CourseTests.Users;

    /// <summary>
    /// null when the key is absent.
    /// </summary>
    string Setting(string site, string key) =>
        System.Xml.Linq.XDocument.Load(this.site.File(site + "Files/Appsettings/config.config")).Root.Elements("add")
            .FirstOrDefault(e => (string)e.Attribute("key") == key)?.Attribute("value")?.Value;

    [Fact]
    public void SchoolDataCreatesTheCopyrightOnlyWhereItIsMissing()
    {
        var b = new Browser();
        b.Get("/update.aspx?action=schooldata");
        Assert.Equal("现代教育技术中心", Setting("", "Page.SiteCopyright"));
        site.Config("", "Page.SiteCopyright", "Mine");
        b.Get("/update.aspx?action=schooldata");
        Assert.Equal("Mine", Setting("", "Page.SiteCopyright"));
    }

    [Fact]
    public void SchoolFileReplacesFoldersAndKeepsDatabaseAndSettings()
    {
        // config.config is removed from the package, so the school's settings must survive.
        // Files/old.txt checks that old folders are replaced.
        site.Shell("mkdir -p update/school/Files/Templates && cp -r admin update/school/ && cp -r Files/Templates Files/Appsettings update/school/Files/ && rm update/school/Files/Appsettings/config.config" +
            " && echo new > update/school/Files/Templates/v33.html && echo old > Files/old.txt");
        site.Config("", "Page.SiteName", "Kept School");
        new Browser().Get("/update.aspx?action=schoolfile");
        Assert.True(File.Exists(site.File("Files/Templates/v33.html")));
        Assert.False(File.Exists(site.File("Files/old.txt")));
        Assert.Equal("Kept School", Setting("", "Page.SiteName"));
        Assert.Equal("admin", site.Sql(Site.School, "select UserName from C_User where ID=1"));
        Assert.Contains("<p class=\"test\">x</p>", new Browser().Get("/"));
        // Restored because other tests expect the original site name.
        site.Config("", "Page.SiteName", "蓝岭精品课程建设网站");
    }

    [Fact]
    public void CourseFilesAreUpdatedKeepingEachCoursesDatabase()
    {
        site.Shell("mkdir -p update/course/Files && cp -r course/default/admin course/default/system update/course/ && cp -r course/default/Files/Templates course/default/Files/Appsettings update/course/Files/" +
            " && echo new > update/course/Files/Templates/v33.html" +
            " && cp -r course/default course/chem && mv course/chem/Files/Database/jingpin.config course/chem/Files/Database/chem_test.mdb");
        // The 'Far' course is external and must not be listed for update.
        site.Sql(Site.School, "insert into C_Course (Name, DirName, [DataBase], IsGuqiu, IsLannovex) values ('Chemistry', 'chem', 'chem_test', 0, 0), ('Far', 'far', 'far_x', 1, 1)");
        string list = new Browser().Get("/update.aspx?action=courseall");
        Assert.Contains("<a href='update.aspx?action=coursefileone&name=chem&database=chem_test' target='_blank'>点击更新Chemistry</a>", list);
        Assert.DoesNotContain("Far", list);

        Assert.Equal("[{\"count\":\"1\", \"name\":\"chem\"}]", new Browser().Get("/update.aspx?action=coursefileone&name=chem&database=chem_test"));
        Assert.True(File.Exists(site.File("course/chem/Files/Templates/v33.html")));
        Assert.Equal("admin", site.Sql("course/chem/Files/Database/chem_test.mdb", "select UserName from C_User where ID=1"));
        site.Shell("mkdir -p outside/Files && echo keep > outside/Files/keep.txt");
        // A directory name with "../" is refused, and the outside folder stays.
        Assert.Contains("目录名只能是英文字母", new Browser().Get("/update.aspx?action=coursefileone&name=..%2foutside&database=x"));
        Assert.True(File.Exists(site.File("outside/Files/keep.txt")));

        // Expected count and comma-terminated names of hosted courses. For example "2 A,B," gives
        // count "2" and name "A,B,".
        string hosted = site.Sql(Site.School, "select count(*) || ' ' || group_concat(Name, ',') || ',' from C_Course where IsLannovex=0");
        string json = new Browser().Get("/update.aspx?action=coursefile");
        Assert.Equal($"[{{\"count\":\"{hosted.Split(' ')[0]}\", \"name\":\"{hosted[(hosted.IndexOf(' ') + 1)..]}\"}}]", json);
        Assert.True(File.Exists(site.File("course/default/Files/Templates/v33.html")));
        Assert.Equal("精品课程", Setting("course/default/", "Page.SiteName"));
        Assert.Equal("admin", site.Sql(Site.Course, "select UserName from C_User where ID=1"));
        Assert.Contains("<h1>课程首页</h1>", new Browser().Get("/course/default/"));
    }

    [Fact]
    public void SetSchoolStoresTheKeyNameAndCleansTheTemplates()
    {
        // Creates the files setschool is expected to move or remove: the logo, the player,
        // uploaded images, a course Update.aspx and the Manage folder.
        site.Shell("echo png > logo.png && echo swf > flvplayer.swf && mkdir -p upload/image Files/Templates/Manage" +
            " && echo a > upload/image/a.jpg && echo u > course/default/Update.aspx");
        site.Config("course/default/", "Page.GuestCount", "5");
        var b = new Browser();
        b.Get("/setschool.aspx");
        b.Post("ButtonUpdate", "TB_Name", "蓝岭", "TB_RegisterKey", "MADE-UP-KEY");
        Assert.Equal("MADE-UP-KEY", Setting("", "Page.RegisterKey"));
        Assert.Equal("MADE-UP-KEY", Setting("course/default/", "Page.RegisterKey"));
        Assert.Contains("powered by", b.Get("/"));
        Assert.Equal("蓝岭精品课程建设网站", Setting("", "Page.SiteName"));
        Assert.Equal("蓝岭", Setting("course/default/", "Page.SiteCopyright"));
        // Setup resets the course's guest count to 0 and clears its banner.
        Assert.Equal(("0", ""), (Setting("course/default/", "Page.GuestCount"), Setting("course/default/", "Page.TemplateBanner")));
        Assert.True(File.Exists(site.File("Files/Templates/logo.png")) && File.Exists(site.File("course/default/Files/Templates/logo.png")));
        Assert.True(File.Exists(site.File("course/default/upload/flash/flvplayer.swf")));
        Assert.False(File.Exists(site.File("upload/image/a.jpg")));
        // Uploaded images are removed but the folder is kept.
        Assert.True(Directory.Exists(site.File("upload/image")));
        Assert.False(File.Exists(site.File("course/default/Update.aspx")));
        Assert.False(Directory.Exists(site.File("Files/Templates/Manage")));
    }
}

using Xunit;

namespace Jingpin.Tests;

/// <summary>Expert rating of courses under /plugins/rater/.</summary>
public class RaterTests
{
    readonly Site site = Site.Current;
    const string Rater = "/plugins/rater/";
    /// <summary>
    /// Seeding runs once per test process. The fixed IDs 301/302 and 401-405 would collide if the
    /// seed ran twice on the same database.
    /// </summary>
    static readonly bool seeded = Seed();

    static bool Seed()
    {
        Site.Current.Sql(Site.School,
            "insert into C_Course (ID, Name, DirName, IsGuqiu, SiteWWW) values (301, 'Hosted Course', 'hosted', 0, ''), (302, 'Outside Course', '', 1, 'http://example.org/c');" +
            "insert into C_RaterUser (Name, UserName, PassWord, CourseID, LastDate) values " +
            "('Expert One', 'expert1', '21232F297A57A5A743894A0E4A801FC3', '301,302,', '2099-01-01 00:00:00')," +
            "('Expert Two', 'expert2', '21232F297A57A5A743894A0E4A801FC3', '301,', '2099-01-01 00:00:00')," +
            "('Expert Old', 'expired', '21232F297A57A5A743894A0E4A801FC3', '301,', '2000-01-01 00:00:00');" +
            "insert into C_RaterTable (ID, ParentID, Recommend, Name, Num, OrderNum) values (401, 0, 0, 'Index 2026', 100, 99), " +
            "(402, 401, 0, 'Teachers', 40, 2), (403, 401, 0, 'Methods', 60, 1), (404, 402, 0, 'Team', 20, 1), (405, 402, 0, 'Leader', 20, 2)");
        return true;
    }

    static Browser Login(string user, string password = "admin")
    {
        // Reading the static field guarantees the seed has run before the first login.
        _ = seeded;
        var b = new Browser();
        b.Get(Rater);
        b.Post("ButtonLogin", "TB_UserName", user, "TB_Password", password);
        return b;
    }

    [Fact]
    public void RaterLoginOpensMainAndChecksPasswordAndDate()
    {
        Assert.Contains("用户名或密码错误", Login("expert1", "wrong").Html);
        Assert.Contains("您的评审期限已过", Login("expired").Html);
        Assert.EndsWith("/plugins/rater/main.aspx", Login("expert1").Url.AbsolutePath);
    }

    [Fact]
    public void MainListsTheRatersCoursesWithTheirState()
    {
        var anonymous = new Browser();
        anonymous.Get(Rater + "main.aspx");
        Assert.EndsWith("/plugins/rater/default.aspx", anonymous.Url.AbsolutePath);

        var b = Login("expert1");
        Assert.Contains("<a href=\"/course/hosted\">Hosted Course</a> <a href=\"table.aspx?courseid=301\" class=\"rater\">给该课程评分</a>", b.Html);
        Assert.Contains("<a href=\"http://example.org/c\">Outside Course</a>", b.Html);
        // expert2's list excludes 302, so the outside course must not appear.
        Assert.DoesNotContain("Outside Course", Login("expert2").Html);
        site.Sql(Site.School, "insert into C_RaterResults (UserID, CourseID, CountNum, InputDate) select ID, 302, 77, '2026-05-01 10:00:00' from C_RaterUser where UserName='expert1'");
        Assert.Contains("修改评分结果</a> - 总得分：77 - 评审时间：2026-05-01 10:00:00", b.Get(Rater + "main.aspx"));
        b.Post("ButtonLoginout");
        b.Get(Rater + "main.aspx");
        Assert.EndsWith("/plugins/rater/default.aspx", b.Url.AbsolutePath);
    }

    [Fact]
    public void RatingTableShowsItemsAndSavesResults()
    {
        var b = Login("expert2");
        string html = b.Get(Rater + "table.aspx?courseid=301");
        Assert.Contains("<b>Teachers</b> (40, 2 项)", html);
        // Items are shown by descending OrderNum: Teachers (2) before Methods (1), and Leader (2)
        // before Team (1). "2 项" counts Teachers' two children, 404 and 405.
        Assert.True(html.IndexOf("Teachers") < html.IndexOf("Methods") && html.IndexOf("Leader") < html.IndexOf("Team"));
        Assert.Contains("数据保存成功", b.Post("ButtonInput", "TB_CountNum", "88", "TB_Table", "A,B", "TB_Content", "Good"));
        b.Get(Rater + "table.aspx?courseid=301");
        Assert.Contains("数据保存成功", b.Post("ButtonInput", "TB_CountNum", "90", "TB_Table", "A,A", "TB_Content", "Better"));
        html = b.Get(Rater + "table.aspx?courseid=301");
        Assert.Contains("value=\"90\"", html);
        Assert.Contains("Better</textarea>", html);
        // Saving twice must update the one result, not add a second.
        Assert.Equal("1", site.Sql(Site.School, "select count(*) from C_RaterResults where CourseID=301"));
        Assert.Contains("总得分：90", b.Get(Rater + "main.aspx"));
    }

    [Fact]
    public void RaterChangesPassword()
    {
        site.Sql(Site.School, "insert into C_RaterUser (Name, UserName, PassWord, CourseID, LastDate) values ('Expert Pwd', 'expertpwd', '21232F297A57A5A743894A0E4A801FC3', '301,', '2099-01-01 00:00:00')");
        var b = Login("expertpwd");
        b.Get(Rater + "userpwd.aspx");
        // An empty new password must leave the old one working.
        b.Post("ButtonInput", "TB_PassWord", "");
        Assert.EndsWith("/plugins/rater/main.aspx", Login("expertpwd").Url.AbsolutePath);
        Assert.Contains("修改成功", b.Post("ButtonInput", "TB_PassWord", "newpass"));
        Assert.Contains("用户名或密码错误", Login("expertpwd").Html);
        Assert.EndsWith("/plugins/rater/main.aspx", Login("expertpwd", "newpass").Url.AbsolutePath);
        b.Get(Rater + "userpwd.aspx");
        b.Post("ButtonLoginout");
        Assert.EndsWith("/plugins/rater/default.aspx", b.Url.AbsolutePath);
    }
}

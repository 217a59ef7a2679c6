using Xunit;

namespace Jingpin.Tests;

/// <summary>Admin login, the admin gate, table management, chapter and index trees, courses.</summary>
public class AdminTests
{
    readonly Site site = Site.Current;
    const string Course = "/course/default/";

    /// <summary>
    /// Reading CourseTests.Users runs its static seeding, so the teacher and student accounts exist
    /// before any test here.
    /// </summary>
    public AdminTests() => _ = CourseTests.Users;

    /// <summary>
    /// Every account used with this helper logs in with the password admin. query is appended to
    /// the login URL.
    /// </summary>
    static Browser Admin(string root, string user = "admin", string query = "")
    {
        var b = new Browser();
        b.Get(root + "admin/login.aspx" + query);
        b.Post("ButtonLogin", "TB_UserName", user, "TB_Password", "admin");
        return b;
    }

    /// <summary>
    /// Gives the login log rows as one space-joined string of table names in ID order, so a new
    /// login shows up as a changed ending.
    /// </summary>
    string Logins(string db) => site.Sql(db, "select group_concat(TableName, ' ') from (select TableName from C_Log where Type='Login' order by ID)");

    [Fact]
    public void AdminLoginLogsInLogsAndMailsTheVendor()
    {
        site.Sql(Site.School, "insert into C_User (UserName, Password, Name, Lock, UserGroup, IsAdmin) values ('locked2', '21232F297A57A5A743894A0E4A801FC3', 'L', 0, 0, 1)");
        Assert.Contains("用户名或密码错误", Admin("/", "nobody").Html);
        Assert.Contains("该用户已被锁定", Admin("/", "locked2").Html);
        // Split gives one more piece than there are occurrences, so one new mail raises Length by
        // exactly one.
        int mails = site.SmtpLog.Split("licensing@vendor-mail.example").Length;
        string before = Logins(Site.School);
        var b = Admin("/");
        Assert.Equal(site.Root, b.Url);
        Assert.Equal(mails + 1, site.SmtpLog.Split("licensing@vendor-mail.example").Length);
        // A plain admin login writes no Login log row. Only IsLog=yes with a table adds one, named
        // after that table.
        Assert.Equal(before, Logins(Site.School));
        b = Admin("/", query: "?IsLog=yes&table=C_Course&url=%2fadmin%2fcourse.aspx");
        Assert.EndsWith("/admin/course.aspx", b.Url.AbsolutePath);
        Assert.EndsWith("C_Course", Logins(Site.School));

        Admin(Course, "student");
        Assert.EndsWith("SystemName", Logins(Site.Course));
        Assert.Contains("<h1>课程首页</h1>", Admin(Course, "teacher").Html);
        // An off-site url parameter is not followed, and the login lands on the site root.
        Assert.Equal(site.Root, Admin("/", query: "?url=http%3a%2f%2fexample.invalid%2f").Url);
    }

    [Fact]
    public void HandlerLogsInAndWritesTheName()
    {
        string Handler(string user, string password = "admin") => new Browser().Submit(Course + "userlogin.ashx?table=C_Bbs", "TB_UserName", user, "TB_Password", password);
        site.Sql(Site.Course, "insert into C_User (UserName, Password, Name, Lock, UserGroup, IsAdmin) values ('locked3', '21232F297A57A5A743894A0E4A801FC3', 'L', 0, 0, 1)");
        Assert.Equal("Student Li", Handler("student"));
        Assert.EndsWith("C_Bbs", Logins(Site.Course));
        Assert.Contains("用户名或密码错误", Handler("teacher", "x"));
        Assert.Contains("该用户已被锁定", Handler("locked3"));
    }

    [Fact]
    public void GateSendsToLoginRefusesOtherGroupsAndPassesTheSuperAdministrator()
    {
        var b = new Browser();
        b.Get(Course + "admin/word.aspx");
        // The gate passes the page it came from and that page's table on to the login page.
        Assert.Equal("/course/default/admin/login.aspx?url=%2fcourse%2fdefault%2fadmin%2fword.aspx&table=C_Word", b.Url.PathAndQuery);
        b.Post("ButtonLogin", "TB_UserName", "teacher", "TB_Password", "admin");
        Assert.Contains("<table class=\"tree\">", b.Html);
        // student is in a group whose rights list holds only C_None, so C_Word is refused. admin
        // gets through without any group right.
        Assert.Contains("您没有管理该项的权限", Admin(Course, "student").Get(Course + "admin/word.aspx"));
        Assert.Contains("<table class=\"tree\">", Admin(Course).Get(Course + "admin/word.aspx"));
    }

    [Fact]
    public void ManageListsInsertsUpdatesCopiesShowsHidesAndDeletes()
    {
        var b = Admin(Course);
        foreach (string name in new[] { "Ann", "Bob" })
        {
            b.Get(Course + "admin/guestbook.aspx?action=insert");
            b.Post("ButtonManage", "TB_Name", name, "TB_Content", name + " says hi", "TB_ReContent", "");
        }
        // The list shows the newest first, so Bob, posted second, comes before Ann.
        Assert.True(b.Html.IndexOf("Bob says hi") < b.Html.IndexOf("Ann says hi"));
        string ann = site.Sql(Site.Course, "select ID from C_GuestBook where Name='Ann'");
        b.Get(Course + "admin/guestbook.aspx?action=update&id=" + ann + "&hide=Content");
        // hide=Content drops the field from the form, and the update keeps the stored content.
        Assert.DoesNotContain("TB_Content\"", b.Html);
        b.Post("ButtonManage", "TB_Name", "Ann", "TB_ReContent", "Hello Ann");
        Assert.Contains("Ann: Ann says hi / Hello Ann", b.Html);
        b.Get(Course + "admin/guestbook.aspx?action=copy&id=" + ann);
        b.Post("ButtonManage", "TB_Name", "Ann copy", "TB_Content", "Ann says hi", "TB_ReContent", "");
        Assert.Contains("Ann copy: Ann says hi", b.Html);
        string show = b.Get(Course + "admin/guestbook.aspx?action=show&id=" + ann);
        Assert.Contains("value=\"Hello Ann\"", show);
        Assert.DoesNotContain("ButtonManage", show);
        b.Get(Course + "admin/guestbook.aspx");
        b.Get(Course + "admin/guestbook.aspx?action=delete&id=" + ann);
        Assert.DoesNotContain("Ann: ", b.Html);

        b = Admin("/");
        // This posts eleven rows with CountNum 81 to 91. At ten a page, newest first, 91 down to
        // 82 fill page 1 and 81 moves to page 2.
        for (int i = 1; i <= 11; i++)
        {
            b.Get("/admin/raterresults.aspx?action=insert");
            b.Post("ButtonManage", "TB_UserID", "1", "TB_CourseID", "1", "TB_Table", "t", "TB_Content", "c", "TB_CountNum", (80 + i).ToString());
        }
        Assert.Contains(" 1 1 91", b.Html);
        Assert.DoesNotContain(" 1 1 81", b.Html);
        Assert.Contains(" 1 1 81", b.Get("/admin/raterresults.aspx?page=2"));
    }

    [Fact]
    public void ChapterTreeNestsMovesAndDeletesWithChildren()
    {
        site.Sql(Site.Course, "insert into C_Word (ID, ParentID, Name, OrderNum) values (101, 0, 'Chapter A', 2), (102, 0, 'Chapter B', 1), (103, 101, 'Section A1', 1), (104, 103, 'Part A1a', 1)");
        var b = Admin(Course);
        string html = b.Get(Course + "admin/word.aspx");
        // Depth is drawn with two full-width spaces per level, so Part A1a at depth 2 gets four.
        Assert.Contains("<td>　　　　<img src=images/ico_jingpin.gif /><strong>Part A1a</strong></td>", html);
        // Siblings are listed by OrderNum descending. Chapter A (2) comes before Chapter B (1),
        // with A's whole subtree between them.
        Assert.True(html.IndexOf("Chapter A") < html.IndexOf("Section A1") && html.IndexOf("Part A1a") < html.IndexOf("Chapter B"));
        Assert.Contains("?action=down&ordernum=2&field=parentid&parentid=0&id=101", html);
        // down puts Chapter A after Chapter B. The up link then passes ordernum 1 to move it back.
        html = b.Get(Course + "admin/word.aspx?action=down&ordernum=2&field=parentid&parentid=0&id=101");
        Assert.True(html.IndexOf("Chapter B") < html.IndexOf("Chapter A"));
        html = b.Get(Course + "admin/word.aspx?action=up&ordernum=1&field=parentid&parentid=0&id=101");
        Assert.True(html.IndexOf("Chapter A") < html.IndexOf("Chapter B"));
        // deleteto=parentid removes the row and all its descendants, which leaves only 102 of the
        // four.
        b.Get(Course + "admin/word.aspx?action=delete&id=101&deleteto=parentid");
        Assert.Equal("102", site.Sql(Site.Course, "select group_concat(ID) from C_Word where ID between 101 and 104"));
    }

    [Fact]
    public void RatingIndexTreeShowsNumAndBoldTopRows()
    {
        site.Sql(Site.School, "insert into C_RaterTable (ID, ParentID, Name, Num, OrderNum, Recommend) values (201, 0, 'Teaching', 30, 1, 0), (202, 201, 'Content', 12, 1, 0)");
        string html = Admin("/").Get("/admin/ratertable.aspx");
        Assert.Contains("<strong>Teaching</strong></a></td><td>30</td>", html);
        // Top rows are bold, and children are indented without bold. Num gets its own cell.
        Assert.Contains("<td>　　<img src=images/ico_rater.gif />Content</td><td>12</td>", html);
        Assert.Contains("<a href=\"?action=insert&hide=Recommend,InputDate\" class=\"insert\">添加</a>", html);
    }

    [Fact]
    public void CoursesAreCheckedCopiedUpdatedAndDeleted()
    {
        var b = Admin("/");
        string Add(string dir, string email, string guqiu = "0")
        {
            b.Get("/admin/course.aspx?action=insert");
            return b.Post("ButtonManage", "TB_Name", "Course " + dir, "TB_DirName", dir, "TB_Email", email, "TB_DataBase", "", "TB_SiteWWW", "http://example.org/",
                "DDL_IsGuqiu", guqiu, "TB_Name1", "Teacher " + dir, "TB_UserName", "t" + dir, "TB_UserPassword", "pw" + dir);
        }
        // The directory name must be letters only and the e-mail must be valid. A rejected form
        // adds no course, so math can still be added below.
        Assert.Contains("目录名只能是英文字母", Add("bad1", "a@b.cn"));
        Assert.Contains("请输入正确的电子邮件", Add("math", "nomail"));
        // Existing directory names are matched regardless of case.
        Assert.Contains("该目录名已经存在", Add("default", "a@b.cn"));
        Assert.Contains("该目录名已经存在", Add("Default", "a@b.cn"));
        foreach (string dir in new[] { "math", "physics" }) Add(dir, dir + "@school.cn");
        Assert.Contains("该目录名已经存在", Add("Math", "a@b.cn"));
        // A course with DDL_IsGuqiu set to 1 needs no e-mail and gets no directory under course.
        Add("outside", "", "1");
        Assert.Contains("Course outside outside", b.Html);
        Assert.False(Directory.Exists(site.File("course/outside")));

        string db = site.Sql(Site.School, "select DataBase from C_Course where DirName='math'");
        // The database name is the directory name, an underscore and eight hex digits. Its .mdb
        // file is created inside the new course.
        Assert.Matches("^math_[0-9a-f]{8}$", db);
        Assert.True(File.Exists(site.File($"course/math/Files/Database/{db}.mdb")));
        Assert.Contains("math@school.cn", site.SmtpLog);
        var teacher = Admin("/course/math/", "tmath");
        // The helper's password admin fails here, while the teacher's own password from the form
        // works.
        Assert.Contains("用户名或密码错误", teacher.Html);
        teacher.Get("/course/math/admin/login.aspx");
        Assert.Contains("管理登录 - Course math", teacher.Html);
        Assert.Contains("<h1>课程首页</h1>", teacher.Post("ButtonLogin", "TB_UserName", "tmath", "TB_Password", "pwmath"));

        string id = site.Sql(Site.School, "select ID from C_Course where DirName='math'");
        b.Get("/admin/course.aspx?action=update&id=" + id);
        // The directory field is disabled on update, so the post leaves out TB_DirName, and
        // DirName and DataBase stay as they were.
        Assert.Contains("disabled", b.Html);
        b.Post("ButtonManage", "TB_Name", "Course math", "TB_Email", "math@school.cn", "TB_DataBase", db, "DDL_IsGuqiu", "0", "TB_Name1", "T", "TB_UserName", "tmath", "TB_UserPassword", "newpw");
        Assert.Equal($"math {db}", site.Sql(Site.School, $"select DirName || ' ' || DataBase from C_Course where ID={id}"));
        // The teacher name is written to user 1 in the course's own database.
        Assert.Equal("T", site.Sql($"course/math/Files/Database/{db}.mdb", "select Name from C_User where ID=1"));

        b.Get("/admin/course.aspx");
        b.Get("/admin/course.aspx?action=delete&id=" + id);
        // Deleting a course removes its directory and leaves the other courses' directories in
        // place.
        Assert.False(Directory.Exists(site.File("course/math")));
        Assert.DoesNotContain("Course math", b.Html);
        Assert.True(Directory.Exists(site.File("course/physics")));
    }
}

using Xunit;

namespace Jingpin.Tests;

/// <summary>The course site's user login, user centre, forum, guestbook and FAQ, in /course/default/.</summary>
public class CourseTests
{
    readonly Site site = Site.Current;
    const string Root = "/course/default/";

    /// <summary>Users of the course template: a teacher in group 1 (every course table) and a student in group 2 (none).</summary>
    public static readonly string[] Users = Seed();

    /// <summary>
    /// This runs once, on the first read of Users. The new group 学生 gets the rights list ,C_None,,
    /// and both accounts log in with the password admin.
    /// </summary>
    static string[] Seed()
    {
        var site = Site.Current;
        site.Sql(Site.Course, "insert into C_UserGroup (Name, Content) values ('学生', ',C_None,');" +
            "insert into C_User (UserName, Password, Name, Lock, UserGroup, UserClass, IsAdmin, InputDate) values " +
            "('teacher', '21232F297A57A5A743894A0E4A801FC3', 'Teacher Wang', 1, 1, 0, 1, '2025-03-01 00:00:00')," +
            "('student', '21232F297A57A5A743894A0E4A801FC3', 'Student Li', 1, 2, 1, 0, '2025-03-01 00:00:00')");
        return ["teacher", "student"];
    }

    public static Browser Login(string user, string password = "admin")
    {
        // Touching Users makes sure the seed has run even when this class's tests run first.
        _ = Users;
        var b = new Browser();
        // The url parameter sends a successful login on to the user centre.
        b.Get(Root + "system/login.aspx?url=%2fcourse%2fdefault%2fsystem%2fuser.aspx");
        b.Post("ButtonLogin", "TB_UserName", user, "TB_Password", password);
        return b;
    }

    [Fact]
    public void UserLoginReturnsToUrlOrSaysUserError()
    {
        Assert.Contains("用户名或密码错误", Login("student", "wrong").Html);
        var b = Login("student");
        Assert.EndsWith("/course/default/system/user.aspx", b.Url.AbsolutePath);
        Assert.Contains("Teacher Wang", b.Html);
        Assert.DoesNotContain("Student Li", b.Html);
        b = new Browser();
        b.Get(Root + "system/login.aspx?url=http%3a%2f%2fexample.invalid%2f");
        b.Post("ButtonLogin", "TB_UserName", "student", "TB_Password", "admin");
        // An off-site url parameter is not followed, and the login stays on the test host.
        Assert.Equal("127.0.0.1", b.Url.Host);
    }

    [Fact]
    public void UserCentreShowsLogsAndUpdatesOwnAccount()
    {
        var b = Login("student");
        string id = site.Sql(Site.Course, "select ID from C_User where UserName='student'");
        // The show page lists the user's log, where the login is recorded against SystemName.
        Assert.Contains("<p class=\"log\">Login SystemName", b.Get(Root + "system/user.aspx?action=show&id=" + id));

        b.Get(Root + "system/user.aspx?action=update");
        Assert.Contains("value=\"Student Li\"", b.Html);
        // An empty password field leaves the password unchanged, as the following login with admin
        // shows.
        b.Post("ButtonUpdate", "TB_Name", "Student Li 2", "TB_Password", "");
        Assert.Contains("修改成功", b.Html);
        Assert.Contains("Student Li 2", Login("student").Get(Root + "system/user.aspx?action=show&id=" + id));

        b.Get(Root + "system/user.aspx?action=update");
        // A password with an apostrophe is stored and accepted as typed. It is set back to admin
        // afterwards so later tests can still log in as student.
        b.Post("ButtonUpdate", "TB_Name", "Student Li", "TB_Password", "it's");
        Assert.Contains("用户名或密码错误", Login("student").Html);
        b = Login("student", "it's");
        b.Get(Root + "system/user.aspx?action=update");
        b.Post("ButtonUpdate", "TB_Name", "Student Li", "TB_Password", "admin");
        b.Get(Root + "system/user.aspx");
        b.Post("ButtonLoginout");
        Assert.DoesNotContain("ButtonLoginout", b.Get(Root + "system/bbs/"));
    }

    [Fact]
    public void ForumPostsRepliesSearchesAndDeletes()
    {
        site.Sql(Site.Course, "insert into C_BbsClass (Name, OrderNum) values ('Board One', 2), ('Board Two', 1)");
        string board = site.Sql(Site.Course, "select ID from C_BbsClass where Name='Board One'");
        var b = Login("student");
        string html = b.Get(Root + "system/bbs/");
        // Boards are ordered by OrderNum descending, so Board One (2) comes before Board Two (1).
        Assert.True(html.IndexOf("Board One") < html.IndexOf("Board Two"));
        Assert.DoesNotContain("Board One", b.Get(Root + "system/bbs/?action=class&id=" + board).Replace("<title>", ""));
        b.Post("ButtonInsert", "TB_Title", "First topic", "TB_Content", "Hello");
        b.Get(Root + "system/bbs/?action=class&id=" + board);
        html = b.Post("ButtonInsert", "TB_Title", "Second topic", "TB_Content", "World");
        Assert.Contains("First topic", html);
        Assert.Contains("Second topic", html);

        string topic = site.Sql(Site.Course, "select ID from C_Bbs where Title='First topic'");
        b.Get(Root + "system/bbs/?action=show&id=" + topic + "&class=" + board);
        html = b.Post("ButtonRe", "RE_Content", "A reply");
        Assert.Contains("Hello - Student Li", html);
        Assert.Contains("<p class=\"reply\">A reply - Student Li</p>", html);
        // student gets no delete link, and a direct delete is refused.
        Assert.DoesNotContain("action=delete", html);
        Assert.Contains("您没有管理该项的权限", b.Get(Root + "system/bbs/?action=delete&id=" + topic));

        html = b.Get(Root + "system/bbs/?action=search&keyword=Second");
        Assert.Contains("Second topic", html);
        Assert.DoesNotContain("First topic", html);

        var teacher = Login("teacher");
        teacher.Get(Root + "system/bbs/?action=class&id=" + board);
        Assert.Contains("action=delete", teacher.Get(Root + "system/bbs/?action=show&id=" + topic + "&class=" + board));
        teacher.Get(Root + "system/bbs/?action=delete&id=" + topic);
        // Deleting a topic also removes its replies, which are the rows whose ParentId is the
        // topic.
        Assert.Equal("0", site.Sql(Site.Course, $"select count(*) from C_Bbs where ID={topic} or ParentId={topic}"));
        // The types are sorted, not in log order: two inserts, one reply and the teacher's delete.
        Assert.Equal("Delete Insert Insert Reply", site.Sql(Site.Course, "select group_concat(Type, ' ') from (select Type from C_Log where TableName='C_Bbs' and Type<>'Login' order by Type)"));
    }

    [Fact]
    public void ForumListsTopicsInPages()
    {
        site.Sql(Site.Course, "insert into C_BbsClass (Name, OrderNum) values ('Paged', 0)");
        string board = site.Sql(Site.Course, "select ID from C_BbsClass where Name='Paged'");
        // Twelve topics are dated 1 to 12 January. Newest first at ten a page puts 12 down to 03
        // on page 1, and 02 and 01 on page 2.
        for (int i = 1; i <= 12; i++)
            site.Sql(Site.Course, $"insert into C_Bbs (ClassID, ParentId, UserID, Title, InputDate) values ({board}, 0, 0, 'Topic {i:00}', '2026-01-{i:00} 00:00:00')");
        string html = new Browser().Get(Root + "system/bbs/?action=class&id=" + board);
        Assert.Contains("Topic 12", html);
        Assert.DoesNotContain("Topic 02", html);
        Assert.Contains("page=2", html);
        html = new Browser().Get(Root + "system/bbs/?action=class&id=" + board + "&page=2");
        // UserID 0 is shown as Guest. The replace joins the link text and the author as "title -
        // author".
        Assert.Contains("Topic 02 - Guest", html.Replace("</a> ", " - "));
        Assert.DoesNotContain("Topic 12", html);
    }

    [Fact]
    public void GuestbookTakesPostsAndTheAdministratorAnswers()
    {
        var visitor = new Browser();
        visitor.Get(Root + "system/guestbook/");
        visitor.Post("ButtonInsert", "TB_Name", "Zhang", "TB_Content", "First message");
        string html = visitor.Post("ButtonInsert", "TB_Name", "Zhao", "TB_Content", "Second message");
        // The guestbook lists the newest first and shows visitors no update link.
        Assert.True(html.IndexOf("Second message") < html.IndexOf("First message"));
        Assert.DoesNotContain("action=update", html);

        // With GuestBook.Passed on, visitors see only answered messages. The finally turns it off
        // again so other tests see every message.
        site.Config("course/default/", "GuestBook.Passed", "true");
        try
        {
            Assert.DoesNotContain("First message", visitor.Get(Root + "system/guestbook/"));
            var teacher = Login("teacher");
            teacher.Get(Root + "system/guestbook/");
            string id = site.Sql(Site.Course, "select ID from C_GuestBook where Content='First message'");
            // A visitor's delete has no effect, since the message is still shown once it is
            // answered.
            visitor.Get(Root + "system/guestbook/?action=delete&id=" + id);
            visitor.Get(Root + "system/guestbook/?action=update&id=" + id);
            Assert.Contains("您没有管理该项的权限", visitor.Post("ButtonUpdate", "TB_ReContent", "Spam"));
            teacher.Get(Root + "system/guestbook/?action=update&id=" + id);
            teacher.Post("ButtonUpdate", "TB_ReContent", "Thanks");
            html = visitor.Get(Root + "system/guestbook/");
            Assert.Contains("First message <i>Thanks</i>", html);
            Assert.DoesNotContain("Second message", html);
            // Answering a message sets ReInputDate.
            Assert.NotEqual("", site.Sql(Site.Course, $"select ReInputDate from C_GuestBook where ID={id}"));
            teacher.Get(Root + "system/guestbook/?action=delete&id=" + id);
            Assert.DoesNotContain("First message", visitor.Get(Root + "system/guestbook/"));
        }
        finally { site.Config("course/default/", "GuestBook.Passed", "false"); }
    }

    [Fact]
    public void FaqShowsAnsweredQuestionsToVisitorsAndAllToTheAdministrator()
    {
        var visitor = new Browser();
        foreach (string q in new[] { "Question A", "Question B" })
        {
            visitor.Get(Root + "system/faq/");
            visitor.Get(Root + "system/faq/?action=insert");
            visitor.Post("ButtonInsert", "TB_Title", q, "TB_Content", q + " text");
        }
        // Visitors see only answered questions, so neither new question is listed after posting.
        Assert.DoesNotContain("Question A", visitor.Html);
        var teacher = Login("teacher");
        string html = teacher.Get(Root + "system/faq/");
        Assert.Contains("Question A", html);
        Assert.Contains("Question B", html);

        string id = site.Sql(Site.Course, "select ID from C_Faq where Title='Question A'");
        // As in the guestbook, a visitor's delete has no effect and a visitor's update is refused.
        visitor.Get(Root + "system/faq/?action=delete&id=" + id);
        visitor.Get(Root + "system/faq/?action=update&id=" + id);
        Assert.Contains("您没有管理该项的权限", visitor.Post("ButtonUpdate", "TB_ReContent", "Spam"));
        teacher.Get(Root + "system/faq/?action=update&id=" + id);
        teacher.Post("ButtonUpdate", "TB_ReContent", "Answer A");
        string teacherId = site.Sql(Site.Course, "select ID from C_User where UserName='teacher'");
        // The answer records the answering user in ReUserID.
        Assert.Equal(teacherId, site.Sql(Site.Course, $"select ReUserID from C_Faq where ID={id}"));
        html = visitor.Get(Root + "system/faq/");
        Assert.Contains("Question A", html);
        Assert.DoesNotContain("Question B", html);
        Assert.Contains("<p class=\"answer\">Answer A</p>", visitor.Get(Root + "system/faq/?action=show&id=" + id));

        teacher.Get(Root + "system/faq/");
        teacher.Get(Root + "system/faq/?action=delete&id=" + id);
        Assert.DoesNotContain("Question A", teacher.Html);
    }
}

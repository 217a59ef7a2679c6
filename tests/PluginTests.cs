using System.Text.RegularExpressions;
using Xunit;

namespace Jingpin.Tests;

/// <summary>Tasks, shared files, the online exam, the glossary, photos and thumbnails, uploads by user.</summary>
public class PluginTests
{
    readonly Site site = Site.Current;
    const string Root = "/course/default/";

    /// <summary>
    /// Reading CourseTests.Users forces that class's static setup before any test here logs in as
    /// student or teacher.
    /// </summary>
    public PluginTests() => _ = CourseTests.Users;

    /// <summary>
    /// The where clause is spliced into the SQL as is. No matching row gives "".
    /// </summary>
    string Id(string table, string where) => site.Sql(Site.Course, $"select ID from {table} where {where}");

    [Fact]
    public void TasksAreHandedInReviewedAndDeleted()
    {
        // 'Other' has UserClass 2 and must not be offered to the student.
        site.Sql(Site.Course, "insert into C_TaskClass (Name, UserClass, OrderNum) values ('Class A', 1, 2), ('Class B', 1, 1), ('Other', 2, 0)");
        var student = CourseTests.Login("student");
        student.Get(Root + "system/task/");
        string html = student.Get(Root + "system/task/?action=insert");
        Assert.Contains("<span class=\"class\">Class B</span>", html);
        Assert.DoesNotContain("Other", html);
        // Class ID 0 is the unselected entry and must be refused.
        Assert.Contains("请选择分类", student.Post("ButtonInsert", "DDL_ClassID", "0", "TB_Title", "No class"));
        foreach (string title in new[] { "Task one", "Task two" })
        {
            // The list is loaded first so it becomes the insert page's referrer. The post's result
            // is then expected to show the list.
            student.Get(Root + "system/task/");
            student.Get(Root + "system/task/?action=insert");
            html = student.Post("ButtonInsert", "DDL_ClassID", Id("C_TaskClass", "Name='Class A'"), "TB_Title", title, "TB_Content", title + " text");
        }
        Assert.Contains("Task one", html);
        Assert.Contains("Task two", student.Get(Root + "system/task/?action=user&id=" + Id("C_User", "UserName='student'")));
        // A student's list by another user's ID must not show the student's tasks.
        Assert.DoesNotContain("Task one", student.Get(Root + "system/task/?action=user&id=1"));
        Assert.DoesNotContain("action=update", student.Html);

        string task = Id("C_Task", "Title='Task one'");
        // A student may neither delete nor review even their own task.
        Assert.Contains("您没有管理该项的权限", student.Get(Root + "system/task/?action=delete&id=" + task));
        student.Get(Root + "system/task/?action=update&id=" + task);
        Assert.Contains("您没有管理该项的权限", student.Post("ButtonUpdate", "TB_ReContent", "Self"));
        var teacher = CourseTests.Login("teacher");
        teacher.Get(Root + "system/task/");
        teacher.Get(Root + "system/task/?action=update&id=" + task);
        teacher.Post("ButtonUpdate", "TB_ReContent", "Well done");
        Assert.Contains("<p class=\"review\">Well done</p>", teacher.Get(Root + "system/task/?action=show&id=" + task));
        // Reviewing must stamp ReInputDate.
        Assert.NotEqual("", site.Sql(Site.Course, $"select ReInputDate from C_Task where ID={task}"));
        teacher.Get(Root + "system/task/");
        teacher.Get(Root + "system/task/?action=delete&id=" + task);
        Assert.DoesNotContain("Task one", teacher.Html);
        teacher.Post("ButtonLoginout");
        Assert.DoesNotContain("action=delete", teacher.Html);
    }

    [Fact]
    public void SharedFilesAreRecordedAndDeletedWithTheirFile()
    {
        Directory.CreateDirectory(site.File("course/default/upload/file"));
        var teacher = CourseTests.Login("teacher");
        foreach (string name in new[] { "notes", "slides" })
        {
            File.WriteAllText(site.File($"course/default/upload/file/{name}.txt"), name);
            teacher.Get(Root + "system/data/");
            teacher.Get(Root + "system/data/?action=upload");
            teacher.Post("ButtonInsert", "TB_Title", name, "TB_Content", $"/course/default/upload/file/{name}.txt");
        }
        Assert.Contains("href=\"/course/default/upload/file/slides.txt\">slides</a>", teacher.Html);
        File.WriteAllText(site.File("course/default/page.txt"), "page");
        teacher.Get(Root + "system/data/?action=upload");
        teacher.Post("ButtonInsert", "TB_Title", "page", "TB_Content", "/course/default/page.txt");
        // A record whose file lies outside upload/file is deleted without deleting that file.
        teacher.Get(Root + "system/data/?action=delete&id=" + Id("C_Data", "Title='page'"));
        Assert.True(File.Exists(site.File("course/default/page.txt")));
        Assert.Contains("您没有管理该项的权限", CourseTests.Login("student").Get(Root + "system/data/?action=delete&id=" + Id("C_Data", "Title='slides'")));
        teacher.Get(Root + "system/data/?action=delete&id=" + Id("C_Data", "Title='notes'"));
        // A record inside upload/file takes its file with it.
        Assert.False(File.Exists(site.File("course/default/upload/file/notes.txt")));
        Assert.DoesNotContain(">notes</a>", teacher.Html);
        Assert.Contains(">slides</a>", teacher.Html);
    }

    [Fact]
    public void ExamDrawsScoresAndShowsAnswers()
    {
        // With one item of each type and the Config pairs 10, 20, 5 and 15 as points, a right
        // single, multiple and blank with a wrong judge scores 10 + 20 + 15 = 45.
        site.Sql(Site.Course, "insert into C_ExamClass (Name, Config, OrderNum) values ('Paper', '1|10|1|20|1|5|1|15', 1);" +
            "insert into C_Exam (ClassID, Type, Title, Answer) select ID, 1, 'Single 1', 'A' from C_ExamClass where Name='Paper';" +
            "insert into C_Exam (ClassID, Type, Title, Answer) select ID, 1, 'Single 2', 'B' from C_ExamClass where Name='Paper';" +
            "insert into C_Exam (ClassID, Type, Title, Answer) select ID, 2, 'Multiple', 'A,C' from C_ExamClass where Name='Paper';" +
            "insert into C_Exam (ClassID, Type, Title, Answer) select ID, 3, 'Judge', '对' from C_ExamClass where Name='Paper';" +
            "insert into C_Exam (ClassID, Type, Title, Answer) select ID, 4, 'Blank', 'Beijing' from C_ExamClass where Name='Paper'");
        var b = new Browser();
        Assert.Contains(">Paper</option>", b.Get(Root + "system/exam/"));
        string html = b.Post("ButtonShow", "DDL_Class", Id("C_ExamClass", "Name='Paper'"));
        // Only one of the two single-choice items is drawn. Its number decides which answer is
        // right.
        Assert.Single(Regex.Matches(html, "Single \\d"));
        string single = Regex.Match(html, "Single (\\d)").Groups[1].Value;
        string Q(string title) => Id("C_Exam", $"Title='{title}'");
        html = b.Post("ButtonAnswer", Q("Single " + single), single == "1" ? "A" : "B", Q("Multiple"), "A", Q("Multiple"), "C",
            Q("Judge"), "\"错\"", Q("Blank"), "Beijing");
        Assert.Contains("您得到的分数是：45分", html);
        Assert.Contains("答案：A,C", html);
        Assert.Contains("value=\"&quot;错&quot;\"", html);
        Assert.Equal("A,C", b.Get(Root + "examanswer.ashx?id=" + Q("Multiple")));
        b.Get(Root + "system/exam/");
        b.Post("ButtonShow", "DDL_Class", Id("C_ExamClass", "Name='Paper'"));
        Assert.Contains("name=\"DDL_Class\"", b.Post("ButtonReset"));
    }

    [Fact]
    public void GlossaryListsByTitle2AndSearches()
    {
        site.Sql(Site.Course, "insert into C_Vocabulary (Title1, Title2, Content) values ('苹果', 'apple', 'a fruit'), ('香蕉', 'banana', 'yellow'), ('橙子', 'orange', 'round')");
        string html = new Browser().Get(Root + "system/vocabulary/");
        // Entries are listed by Title2: apple, banana, orange.
        Assert.True(html.IndexOf("apple") < html.IndexOf("banana") && html.IndexOf("banana") < html.IndexOf("orange"));
        html = new Browser().Get(Root + "system/vocabulary/?keyword=香蕉");
        Assert.Contains("banana", html);
        Assert.DoesNotContain("apple", html);
    }

    [Fact]
    public void PhotoAlbumsShowCoversAndThumbnailsFit()
    {
        Directory.CreateDirectory(site.File("course/default/upload/photo"));
        File.WriteAllBytes(site.File("course/default/upload/photo/tall.bmp"), Bmp(20, 40));
        site.Sql(Site.Course, "insert into C_PhotoClass (Name, OrderNum) values ('Album 1', 2), ('Album 2', 1);" +
            "insert into C_Photo (ClassID, Name, Pic, InputDate) select ID, 'Old', 'upload/photo/old.bmp', '2025-01-01' from C_PhotoClass where Name='Album 1';" +
            "insert into C_Photo (ClassID, Name, Pic, InputDate) select ID, 'Tall', 'upload/photo/tall.bmp', '2026-01-01' from C_PhotoClass where Name='Album 1'");
        var b = new Browser();
        string html = b.Get(Root + "system/photo/");
        Assert.Contains("class=\"horizontal\"", html);
        Assert.Contains("imagethum.ashx?src=upload/photo/tall.bmp&amp;w=120&amp;h=90\" /> Album 1", html);
        Assert.Contains("imagethum.ashx?src=upload/nopic1.gif&amp;w=120&amp;h=90\" /> Album 2", html);
        html = b.Get(Root + "system/photo/?action=class&id=" + Id("C_PhotoClass", "Name='Album 1'"));
        Assert.True(html.IndexOf("Tall") < html.IndexOf("Old"));

        // 20x40 fitted into 10x10 keeps its aspect: 5x10.
        Assert.Equal((5, 10), JpegSize(b.Bytes(Root + "system/photo/imagethum.ashx?src=upload/photo/tall.bmp&w=10&h=10")));
        // old.bmp is never written, so this size rests on what the handler returns for a missing
        // file.
        Assert.Equal((10, 7), JpegSize(b.Bytes(Root + "system/photo/imagethum.ashx?src=upload/photo/old.bmp&w=10&h=10")));

        site.Config("course/default/", "Photo.Browse", "false");
        try { Assert.Contains("class=\"vertical\"", b.Get(Root + "system/photo/")); }
        finally { site.Config("course/default/", "Photo.Browse", "true"); }
    }

    [Fact]
    public void UsersUploadTheirFilesAndTheWenxianSheetIsSaved()
    {
        Directory.CreateDirectory(site.File("course/default/upload/file"));
        File.WriteAllText(site.File("course/default/upload/file/old.doc"), "old");
        site.Sql(Site.Course, "update C_User set shiyan='/course/default/upload/file/old.doc' where UserName='student'");
        var b = CourseTests.Login("student");
        Assert.Contains("value=\"/course/default/upload/file/old.doc\"", b.Get(Root + "system/custom/?action=shiyan"));
        Assert.Contains("文件更新成功！", b.Post("ButtonShiyan", "TB_ShiyanContent", "/course/default/upload/file/new.doc"));
        // Replacing a file under upload/file deletes the old one.
        Assert.False(File.Exists(site.File("course/default/upload/file/old.doc")));
        File.WriteAllText(site.File("course/default/keep.txt"), "keep");
        site.Sql(Site.Course, "update C_User set zuoye='/course/default/keep.txt' where UserName='student'");
        b.Get(Root + "system/custom/?action=zuoye");
        Assert.Contains("文件更新成功！", b.Post("ButtonZuoye", "TB_ZuoyeContent", "/course/default/upload/file/hw.doc"));
        // A previous file outside upload/file is kept.
        Assert.True(File.Exists(site.File("course/default/keep.txt")));
        Assert.Contains("value=\"/course/default/upload/file/hw.doc\"", b.Get(Root + "system/custom/?action=zuoye"));
        b.Get(Root + "system/custom/?action=wenxian");
        Assert.Contains("翻译文献信息更新成功！", b.Post("ButtonWenxian", "TB_WenxianContent", "Paper on rivers"));

        string sheet = b.Get(Root + "system/custom/?action=down");
        Assert.Equal("application/vnd.ms-excel", b.ContentType);
        Assert.Contains("Paper on rivers", sheet);
        Assert.DoesNotContain("管理员", sheet);
        // The sheet is also saved under the current year. The second download is redirected to
        // that saved file.
        Assert.True(File.Exists(site.File($"course/default/upload/file/wenxian/{DateTime.Now.Year}.xls")));
        Assert.Contains("Paper on rivers", b.Get(Root + "system/custom/?action=down"));
        Assert.EndsWith($"/course/default/upload/file/wenxian/{DateTime.Now.Year}.xls", b.Url.AbsolutePath);
    }

    /// <summary>
    /// Builds an uncompressed 24-bit BMP with a 14-byte file header and a 40-byte info header, so
    /// pixels start at 54. For 20x40 that gives 54 + 2400 = 2454 bytes. No row padding is added, so
    /// width * 3 must be a multiple of 4 (20 * 3 = 60).
    /// </summary>
    static byte[] Bmp(int width, int height)
    {
        var bmp = new byte[54 + width * height * 3];
        "BM"u8.CopyTo(bmp);
        BitConverter.GetBytes(bmp.Length).CopyTo(bmp, 2);
        BitConverter.GetBytes(54).CopyTo(bmp, 10);
        BitConverter.GetBytes(40).CopyTo(bmp, 14);
        BitConverter.GetBytes(width).CopyTo(bmp, 18);
        BitConverter.GetBytes(height).CopyTo(bmp, 22);
        BitConverter.GetBytes((short)1).CopyTo(bmp, 26);
        BitConverter.GetBytes((short)24).CopyTo(bmp, 28);
        return bmp;
    }

    /// <summary>
    /// Returns (width, height) from the first 0xC0 frame header. Each segment's big-endian length
    /// counts its own two bytes, so the next marker is at i + 2 + length. A JPEG without a 0xC0
    /// frame runs past the array and throws.
    /// </summary>
    static (int, int) JpegSize(byte[] jpeg)
    {
        Assert.Equal(0xD8, jpeg[1]);
        for (int i = 2; ; i += 2 + jpeg[i + 2] * 256 + jpeg[i + 3])
            if (jpeg[i + 1] == 0xC0) return (jpeg[i + 7] * 256 + jpeg[i + 8], jpeg[i + 5] * 256 + jpeg[i + 6]);
    }
}

-- 学校版数据库 (Files/Database/school.config): SQLite, through the Jet stand-in (stubs/JetOleDb.cs)
create table C_User (ID integer primary key autoincrement, UserName text, Password text, Name text, Lock integer, UserGroup integer, UserClass integer, IsAdmin integer, InputDate text);
create table C_UserGroup (ID integer primary key autoincrement, Name text, Content text);
create table C_Log (ID integer primary key autoincrement, UserID integer, Type text, TableName text, Content text, InputIP text, InputDate text);
create table C_Course (ID integer primary key autoincrement, Name text, DirName text, Email text, [DataBase] text, IsGuqiu integer, IsLannovex integer default 0, SiteWWW text, RecommendID text, OrderNum integer, InputDate text);
create table C_RaterUser (ID integer primary key autoincrement, Name text, UserName text, PassWord text, CourseID text, LastDate text, InputDate text);
create table C_RaterTable (ID integer primary key autoincrement, Name text, ParentID integer, Recommend integer, Content1 text, Content2 text, Num integer, OrderNum integer, InputDate text);
create table C_RaterResults (ID integer primary key autoincrement, UserID integer, CourseID integer, [Table] text, Content text, CountNum integer, InputDate text);
insert into C_User (UserName, Password, Name, Lock, UserGroup, UserClass, IsAdmin, InputDate) values ('admin', '21232F297A57A5A743894A0E4A801FC3', '管理员', 1, 0, 0, 1, '2026-01-01 00:00:00');
insert into C_UserGroup (Name, Content) values ('管理员', ',C_Course,C_RaterUser,C_RaterTable,C_RaterResults,C_User,C_UserGroup,C_Log,');

// Stand-in for the Jet (Access) OLE DB provider, which can't be had on Linux. Registered in the root web.config
// under the invariant name System.Data.OleDb, it hands every command on to SQLite through Mono.Data.Sqlite and
// translates only the Jet SQL that the program sends: select top N, Rnd, Len, Year, autoincrement(1,1),
// and ALTER TABLE ... ALTER COLUMN (a no-op: SQLite column types are advisory).
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Zalmetec.Stubs.OleDb {
	public class JetFactory : DbProviderFactory {
		public static readonly JetFactory Instance = new JetFactory();

		public override DbConnection CreateConnection() { return new JetConnection(); }
		public override DbCommand CreateCommand() { return new JetCommand(); }
		public override DbParameter CreateParameter() { return new SqliteParameter(); }
	}

	public class JetConnection : DbConnection {
		internal readonly SqliteConnection Inner = new SqliteConnection();

		/// <summary>Jet's "Provider=...;Data Source=file" becomes SQLite's "Data Source=file".</summary>
		public override string ConnectionString {
			get { return Inner.ConnectionString; }
			// Keeps only Data Source and drops every other key. Reading the property back gives
			// the SQLite form, whereas OleDbConnection returns the string that was set.
			set { Inner.ConnectionString = "Data Source=" + Regex.Match(value, "Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value; }
		}
		public override string Database { get { return Inner.Database; } }
		public override string DataSource { get { return Inner.DataSource; } }
		public override string ServerVersion { get { return Inner.ServerVersion; } }
		public override ConnectionState State { get { return Inner.State; } }
		public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
		public override void Open() { Inner.Open(); }
		public override void Close() { Inner.Close(); }
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return Inner.BeginTransaction(isolationLevel); }
		protected override DbCommand CreateDbCommand() { return new JetCommand { Connection = this }; }
	}

	public class JetCommand : DbCommand {
		private readonly SqliteCommand inner = new SqliteCommand();
		private JetConnection connection;

		public override string CommandText { get; set; }
		public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
		public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
		protected override DbConnection DbConnection {
			get { return connection; }
			set { connection = (JetConnection)value; inner.Connection = connection.Inner; }
		}
		protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
		protected override DbTransaction DbTransaction { get { return inner.Transaction; } set { inner.Transaction = (SqliteTransaction)value; } }
		public override void Cancel() { inner.Cancel(); }
		/// <summary>
		/// Does nothing here, unlike OleDbCommand.Prepare, which prepares the command at the data
		/// source.
		/// </summary>
		public override void Prepare() { }
		protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) {
			inner.CommandText = Translate(CommandText);
			return inner.ExecuteReader(behavior);
		}

		public override int ExecuteNonQuery() {
			// Only this method skips ALTER COLUMN, where Jet changes the column type;
			// ExecuteReader and ExecuteScalar pass it on.
			if (Regex.IsMatch(CommandText, @"^\s*alter\s+table\s+\S+\s+alter\s+column\s", RegexOptions.IgnoreCase)) return 0;
			inner.CommandText = Translate(CommandText);
			return inner.ExecuteNonQuery();
		}

		public override object ExecuteScalar() {
			inner.CommandText = Translate(CommandText);
			return inner.ExecuteScalar();
		}

		/// <summary>Jet SQL in, SQLite SQL out.</summary>
		public static string Translate(string sql) {
			RegexOptions i = RegexOptions.IgnoreCase;
			Match top = Regex.Match(sql, @"^\s*select\s+top\s+(\d+)\s+", i);
			if (top.Success) sql = "select " + sql.Substring(top.Length) + " limit " + top.Groups[1].Value;
			sql = Regex.Replace(sql, @"\bRnd\([^()]*\)", "random()", i);
			sql = Regex.Replace(sql, @"\bLen\(", "length(", i);
			sql = Regex.Replace(sql, @"\bYear\(([^()]*)\)", "cast(strftime('%Y',$1) as integer)", i);
			return Regex.Replace(sql, @"autoincrement\(1,1\)(\s+primary\s+key)?", "integer primary key autoincrement", i);
		}
	}
}

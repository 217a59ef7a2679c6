using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Web.Configuration;
using Zalmetec.Framework.Utils;

namespace Zalmetec.Framework.Data {
	/// <summary>
	/// 数据库访问
	/// </summary>
	public class DBHelper {
		private readonly DbProviderFactory factory;
		private readonly string connectionString;
		/// <summary>
		/// Parameters stay until ParameterClear, and every command built by this instance gets all
		/// of them.
		/// </summary>
		private readonly List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

		/// <summary>
		/// 当前网站的 DataLink 数据库
		/// </summary>
		public DBHelper() : this(CAppSettings.DataLink, WebConfigurationManager.ConnectionStrings["DataLink"].ProviderName) {
		}

		public DBHelper(string path, string providerInvariantName) {
			// 按网站 web.config 的 system.data 注册取得（Mono 的 GetFactory(name) 只读 machine.config）
			DataTable providers = ((DataSet)ConfigurationManager.GetSection("system.data")).Tables[0];
			// Picks the provider row by its InvariantName. If no row is registered under that
			// name, [0] throws IndexOutOfRangeException.
			factory = DbProviderFactories.GetFactory(providers.Select("InvariantName='" + providerInvariantName + "'")[0]);
			// The connection string is built here from the path alone and does not depend on
			// providerInvariantName.
			connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + CFile.FullPath(path);
		}

		/// <summary>
		/// 加入参数，按 SQL 中出现的顺序
		/// </summary>
		public void ParameterAdd(string name, object value) {
			// A null value is stored as DBNull.Value so the database receives NULL.
			parameters.Add(new KeyValuePair<string, object>(name, value ?? DBNull.Value));
		}

		public void ParameterClear() {
			parameters.Clear();
		}

		/// <summary>
		/// Returns the command with its connection already open. The caller must dispose
		/// command.Connection.
		/// </summary>
		private DbCommand Command(string sql) {
			DbConnection connection = factory.CreateConnection();
			connection.ConnectionString = connectionString;
			connection.Open();
			DbCommand command = connection.CreateCommand();
			command.CommandText = sql;
			foreach (KeyValuePair<string, object> pair in parameters) {
				DbParameter parameter = command.CreateParameter();
				parameter.ParameterName = pair.Key;
				parameter.Value = pair.Value;
				command.Parameters.Add(parameter);
			}
			return command;
		}

		public int ExecuteNonQuery(string sql) {
			DbCommand command = Command(sql);
			using (command.Connection) return command.ExecuteNonQuery();
		}

		public DataSet ExecuteDataSet(string sql) {
			DataSet ds = new DataSet();
			DataTable table = ds.Tables.Add();
			DbCommand command = Command(sql);
			using (command.Connection)
			using (DbDataReader reader = command.ExecuteReader()) table.Load(reader);
			return ds;
		}

		/// <summary>
		/// 结果先读入内存、连接随即关闭：调用者未关闭读取器（如 Terminator 结束输出）时也不占住 SQLite 数据库
		/// </summary>
		public DbDataReader ExecuteReader(string sql) {
			return ExecuteDataSet(sql).CreateDataReader();
		}
	}
}

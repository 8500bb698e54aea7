// Stand-in for SQL Server and its client, System.Data.SqlClient: the members that
// the business objects call, handing the work on to SQLite (Microsoft.Data.Sqlite).
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
	/// <summary>
	/// A connection to the SQLite database that the connection string names.
	/// </summary>
	public class SqlConnection : SqliteConnection
	{
		/// <summary>
		/// Here the string opens a SQLite database, unlike SqlConnection, which connects to SQL
		/// Server.
		/// </summary>
		public SqlConnection(string ConnectionString) : base(ConnectionString)
		{
		}
	}

	/// <summary>
	/// Fills a DataSet from a SELECT and writes its changes back.
	/// </summary>
	public class SqlDataAdapter : DbDataAdapter
	{
		public event EventHandler<RowUpdatingEventArgs> RowUpdating;

		public SqlDataAdapter(string strSQL, SqlConnection Connection)
		{
			SelectCommand = new SqliteCommand(strSQL, Connection);
		}

		protected override void OnRowUpdating(RowUpdatingEventArgs value)
		{
			RowUpdating?.Invoke(this, value);
		}
	}

	/// <summary>
	/// Hands the adapter the INSERT, UPDATE and DELETE commands for its SELECT.
	/// </summary>
	public class SqlCommandBuilder : DbCommandBuilder
	{
		public SqlCommandBuilder(SqlDataAdapter DA)
		{
			DataAdapter = DA;
		}

		protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
		{
			// The base class has set Size to 0, and SQLite would cut every text to it.
			parameter.Size = -1;
		}

		protected override string GetParameterName(int parameterOrdinal)
		{
			return "@p" + parameterOrdinal;
		}

		protected override string GetParameterName(string parameterName)
		{
			return "@" + parameterName;
		}

		protected override string GetParameterPlaceholder(int parameterOrdinal)
		{
			return GetParameterName(parameterOrdinal);
		}

		protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
		{
			((SqlDataAdapter)adapter).RowUpdating += (sender, e) => RowUpdatingHandler(e);
		}
	}
}

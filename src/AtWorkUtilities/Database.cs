using System;
using System.Data.SqlClient;

namespace AtWorkUtilities
{
	/// <summary>
	/// The application's database, named by the setting ATWORK_CONNECTION.
	/// </summary>
	public class Database
	{
		#region Member Variables

		private SqlConnection m_Connection;

		#endregion

		#region Constructors

		public Database()
		{
			string strConnection = Environment.GetEnvironmentVariable("ATWORK_CONNECTION");
			// An unset variable fails here, before any connection exists.
			if (strConnection == null)
				throw new InvalidOperationException("The setting ATWORK_CONNECTION is not set.");
			// Every object given this Database shares this one connection.
			m_Connection = new SqlConnection(strConnection);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The connection that the data adapters use.
		/// </summary>
		public SqlConnection Connection
		{
			get
			{
				return m_Connection;
			}
		}

		#endregion
	}
}

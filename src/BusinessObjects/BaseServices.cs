/*
 * Loads one table through a SQL query into a DataSet and lets derived classes edit its first row
 * and collect validation messages. Callers take a row from GetRow, change it and return it through
 * SaveRow, while derived classes fill the error list that IsValid and ValidationError read.
 */
using System.Data;
using System.Collections;
using System.Text;
using System.Data.SqlClient;

using AtWorkUtilities;

namespace BusinessObjects
{
	/// <summary>
	/// Summary description for Services.
	/// </summary>
	public abstract class BaseServices
	{
		#region Member Variables

		private ArrayList m_arrErrors = new ArrayList();
		protected Database m_DB;
		protected SqlDataAdapter m_DA;
		protected SqlCommandBuilder m_CB;
		protected DataSet m_DS;

		#endregion

		#region Constructors

		protected BaseServices(Database DB, string strSQL)
		{
			m_DB = DB;
			m_DA = new SqlDataAdapter(strSQL, m_DB.Connection);
			m_CB = new SqlCommandBuilder(m_DA);
			m_DS = new DataSet();
			// The command builder derives insert, update and delete commands from this select,
			// which needs the primary key among its columns; Fill creates the columns even when no
			// row matches.
			m_DA.Fill(m_DS);
		}

		#endregion

		#region Basic Services

		public DataRow GetRow()
		{
			// A new row stays detached until SaveRow adds it to the table.
			return (m_DS.Tables[0].Rows.Count > 0) ? m_DS.Tables[0].Rows[0] : m_DS.Tables[0].NewRow();
		}

		protected void SaveRow(DataRow dr)
		{
			if(m_DS.Tables[0].Rows.Count == 0)
				m_DS.Tables[0].Rows.Add(dr);
			else
			{
				m_DS.Tables[0].Rows[0].BeginEdit();
				foreach(DataColumn dc in m_DS.Tables[0].Columns)
					m_DS.Tables[0].Rows[0][dc] = dr[dc];
				m_DS.Tables[0].Rows[0].EndEdit();
			}
		}

		#endregion

		#region Public Methods

		protected void AddError(string strInput)
		{
			m_arrErrors.Add(strInput);
		}

		protected void ClearErrors()
		{
			m_arrErrors.Clear();
		}

		public string ValidationError(string Header = "The following errors were detected in your data:\r\n", 
										string ItemFormat = "- {0}\r\n",
										string Footer = "")
		{
			StringBuilder strMessage = new StringBuilder();

			// No errors yield an empty string, without header or footer; otherwise each error is
			// formatted through ItemFormat, one line per error with the defaults.
			if (m_arrErrors.Count > 0)
			{
				strMessage.Append(Header);
				foreach(string strError in m_arrErrors)
				{
					strMessage.AppendFormat(ItemFormat, strError);
				}
				strMessage.Append(Footer); 
				return strMessage.ToString();
			}
			else
				return "";
		}

		public ArrayList ValidationErrors
		{
			get
			{
				return m_arrErrors;
			}
		}

		public bool IsValid
		{
			get
			{
				return (m_arrErrors.Count == 0);
			}
		}

		#endregion
	}
}

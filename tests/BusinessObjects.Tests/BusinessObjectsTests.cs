using System;
using System.Data;
using System.IO;
using Xunit;

using AtWorkUtilities;
using BusinessObjects;

namespace BusinessObjects.Tests
{
	/// <summary>
	/// The jobs of the business objects, run one after another on a fresh database made from Schema.sql.
	/// </summary>
	public class BusinessObjectsTests
	{
		static BusinessObjectsTests()
		{
			string strFile = Path.Combine(Path.GetTempPath(), "atwork-" + Guid.NewGuid() + ".db");
			Environment.SetEnvironmentVariable("ATWORK_CONNECTION", "Data Source=" + strFile);
			Query(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema.sql")));
		}

		static object Query(string strSQL)
		{
			Database db = new Database();
			IDbCommand cmd = db.Connection.CreateCommand();
			cmd.CommandText = strSQL;
			db.Connection.Open();
			try
			{
				return cmd.ExecuteScalar();
			}
			finally
			{
				db.Connection.Close();
			}
		}

		[Fact]
		public void KeepsPeople()
		{
			Person person = new Person();
			DataRow dr = person.GetRow();
			dr["FirstName"] = "Grace";
			dr["LastName"] = "Hopper";
			person.SaveRow(dr);
			person.Save();
			object ID = Query("SELECT pkPersonID FROM tblPeople WHERE LastName = 'Hopper'");

			person = new Person(new Database(), Convert.ToInt32(ID));
			dr = person.GetRow();
			Assert.Equal("Grace", dr["FirstName"]);
			dr["Title"] = "Rear Admiral";
			person.SaveRow(dr);
			person.Save();
			Assert.Equal("Rear Admiral", Query("SELECT Title FROM tblPeople WHERE pkPersonID = " + ID));

			person.Delete();
			Assert.Equal(0L, Query("SELECT count(*) FROM tblPeople WHERE pkPersonID = " + ID));
		}
	}
}

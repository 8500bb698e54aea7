/*
 * Wraps one tblPeople row like Contact and Note, requiring at least one of company, first or last
 * name and capping each text field's length. SaveRow copies the edited row in and revalidates, and
 * Save throws PersonException with the formatted messages while any remain.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.VisualBasic;

using AtWorkUtilities;

namespace BusinessObjects
{
	/// <summary>
	/// Summary description for Person.
	/// </summary>
	public class Person : BaseServices
	{
		#region Constructors

		public Person() : base(new Database(),"SELECT * FROM tblPeople WHERE 1=0")
		{
		}

		public Person(Database db) : base(db, "SELECT * FROM tblPeople WHERE 1=0")
		{
		}

		public Person(Database db, int ID) : base(db, "SELECT * FROM tblPeople WHERE pkPersonID = " + ID.ToString())
		{
		}
		#endregion
		#region Validation Methods
		public void Validate()
		{
			this.ClearErrors();
			foreach(DataRow dr in m_DS.Tables[0].Rows)
			{
				if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
					this.ValidateRow(dr);
			}
		}

		/// <summary>
		/// When all three name columns are null the first branch reports it; otherwise
		/// Convert.ToString turns DBNull into an empty string, so any mix of null and empty values,
		/// such as a null CompanyName with empty first and last names, reports the same message
		/// once. Each length check afterwards skips null columns.
		/// </summary>
		private void ValidateRow(DataRow dr)
		{
			// CompanyName OR
			// FirstName and Last Name CANNOT be empty.
			if (Information.IsDBNull(dr["CompanyName"]) &&
				Information.IsDBNull(dr["LastName"]) && 
				Information.IsDBNull(dr["FirstName"]))
					this.AddError("You must provide the company name, the person's first or last name.");
			else 
			{
				// Need to determine if the strings are empty because a NULL
				// may be provided.
				if((Convert.ToString(dr["CompanyName"]) == "") & 
						(Convert.ToString(dr["LastName"]) == "") & 
						(Convert.ToString(dr["FirstName"]) == ""))
					this.AddError("You must provide the company name, the person's first or last name.");
			}


			// Limits are inclusive: a 40-character name passes and 41 fails; the later fields
			// allow 80, 80, 240, 40, 40, 40, 120 and 120 characters in the same way.
			if(!(Convert.IsDBNull(dr["LastName"])))
				if(Convert.ToString(dr["LastName"]).Length > 40)
					this.AddError("Last name must be less than 40 characters long.");

			if(!(Convert.IsDBNull(dr["FirstName"])))
				if(Convert.ToString(dr["FirstName"]).Length > 40)
					this.AddError("First name must be less than 40 characters long.");

			if(!(Convert.IsDBNull(dr["Title"])))
				if(Convert.ToString(dr["Title"]).Length > 80)
					this.AddError("Title must be less than 80 characters long.");

			if(!(Convert.IsDBNull(dr["CompanyName"])))
				if(Convert.ToString(dr["CompanyName"]).Length > 80)
					this.AddError("Company name must be less than 80 characters long.");

			if(!(Convert.IsDBNull(dr["Address"])))
				if(Convert.ToString(dr["Address"]).Length > 240)
					this.AddError("Address must be less than 240 characters long.");

			if(!(Convert.IsDBNull(dr["HomePhone"])))
				if(Convert.ToString(dr["HomePhone"]).Length > 40)
					this.AddError("Home phone must be less than 40 characters long.");

			if(!(Convert.IsDBNull(dr["WorkPhone"])))
				if(Convert.ToString(dr["WorkPhone"]).Length > 40)
					this.AddError("Work phone must be less than 40 characters long.");

			if(!(Convert.IsDBNull(dr["Fax"])))
				if(Convert.ToString(dr["Fax"]).Length > 40)
					this.AddError("Fax number must be less than 40 characters long.");

			if(!(Convert.IsDBNull(dr["EMail"])))
				if(Convert.ToString(dr["EMail"]).Length > 120)
					this.AddError("E-mail address must be less than 120 characters long.");

			if(!(Convert.IsDBNull(dr["WebPage"])))
				if(Convert.ToString(dr["WebPage"]).Length > 120)
					this.AddError("Web page address must be less than 120 characters long.");
		}
		#endregion
		#region Overrides

		public void SaveRow(DataRow dr)
		{
			base.SaveRow (dr);
			this.Validate();
		}

		/// <summary>
		/// IsValid reflects only the last Validate call, so a row edited directly without SaveRow
		/// is not rechecked here.
		/// </summary>
		public void Save()
		{
			if (!IsValid)
				throw new PersonException(this.ValidationError());
			else 
				m_DA.Update(m_DS);
		}
		#endregion

		#region Deleting
		/// <summary>
		/// Removes the loaded person at once without validation; with no row loaded it does
		/// nothing.
		/// </summary>
		public void Delete()
		{
			if(m_DS.Tables[0].Rows.Count > 0)
			{
				m_DS.Tables[0].Rows[0].Delete();
				m_DA.Update(m_DS);
			}
		}

		#endregion
	}
}

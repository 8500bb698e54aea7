/*
 * Binds one tblContacts row, checks it for a person link, a date and field lengths, and writes or
 * deletes it through the adapter from BaseServices. SaveRow revalidates after each edit, so Save
 * throws a ContactException carrying the formatted messages while any error is recorded. The
 * Person and Note exception types are declared here too.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using AtWorkUtilities;

namespace BusinessObjects
{
	/// <summary>
	/// Summary description for Contact.
	/// </summary>
	public class Contact : BaseServices
	{
		#region Constructors

		/// <summary>
		/// The WHERE 1=0 query fetches no rows, only the schema, so GetRow hands out a blank new
		/// row for an insert.
		/// </summary>
		public Contact() : base(new Database(),"SELECT * FROM tblContacts WHERE 1=0")
		{
		}

		public Contact(Database db) : base(db, "SELECT * FROM tblContacts WHERE 1=0")
		{}

		public Contact(Database db, int ID) : base(db, "SELECT * FROM tblContacts WHERE pkContactID = " + ID.ToString())
		{}
		#endregion
		#region Validation Methods
		public void Validate()
		{
			this.ClearErrors();
			foreach(DataRow dr in m_DS.Tables[0].Rows)
			{
				// Unchanged and deleted rows are skipped, so a freshly loaded record raises no
				// errors.
				if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
					this.ValidateRow(dr);
			}
		}

		private void ValidateRow(DataRow dr)
		{
			// fkPersonID cannot be NULL
			if(Convert.IsDBNull(dr["fkPersonID"]))
				this.AddError("This contact must be associated with a person.");

			// A null ID already produced the message above; this catches zero or negative IDs, so
			// a row never gets the message twice.
			if(!(Convert.IsDBNull(dr["fkPersonID"])))
				if(Convert.ToInt32(dr["fkPersonID"]) <= 0)
					this.AddError("This contact must be associated with a person.");

			// Date cannot be NULL
			if(Convert.IsDBNull(dr["ContactDate"]))
				this.AddError("The contact must have a valid date/time.");

			// A null type passes; an empty one fails, and 16 or more characters fail while exactly
			// 15 are accepted.
			if(!(Convert.IsDBNull(dr["Type"])))
				if(Convert.ToString(dr["Type"])=="")
					this.AddError("The contact must have a type.");
				else if(Convert.ToString(dr["Type"]).Length > 15)
					this.AddError("The type must be less than 15 characters.");

			if(!(Convert.IsDBNull(dr["Length"])))
				if(Convert.ToString(dr["Length"]).Length > 15)
					this.AddError("The length must be less than 15 characters.");
		}
		#endregion
		#region Overrides

		public void SaveRow(DataRow dr)
		{
			base.SaveRow (dr);
			this.Validate();
		}

		/// <summary>
		/// Relies on the errors from the last Validate, which SaveRow runs; if none has run the
		/// list is empty and Update proceeds.
		/// </summary>
		public void Save()
		{
			if (!IsValid)
				throw new ContactException(this.ValidationError());
			else 
				m_DA.Update(m_DS);
		}
		#endregion

		#region Deleting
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

	#region ContactException
	public class ContactException : Exception
	{
		public ContactException() : base(){}
		public ContactException(string Message) : base(Message){}
		public ContactException(string Message, Exception baseError) : base(Message,baseError){}
	}
	#endregion
	#region PersonException
	public class PersonException : Exception
	{
		public PersonException() : base(){}
		public PersonException(string Message) : base(Message){}
		public PersonException(string Message, Exception baseError) : base(Message,baseError){}
	}
	#endregion
	#region NoteException
	public class NoteException : Exception
	{
		public NoteException() : base(){}
		public NoteException(string Message) : base(Message){}
		public NoteException(string Message, Exception baseError) : base(Message,baseError){}
	}
	#endregion

}

/*
 * Wraps one tblNotes row the same way Contact does, requiring a nonempty title of at most 80
 * characters and a positive person ID when one is set, and throwing NoteException from Save while
 * errors stand.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using AtWorkUtilities;

namespace BusinessObjects
{
	/// <summary>
	/// Summary description for Note.
	/// </summary>
	public class Note : BaseServices
	{
		#region Constructors

		public Note() : base(new Database(),"SELECT * FROM tblNotes WHERE 1=0")
		{
		}

		public Note(Database db) : base(db, "SELECT * FROM tblNotes WHERE 1=0")
		{
		}

		public Note(Database db, int ID) : base(db, "SELECT * FROM tblNotes WHERE pkNoteID = " + ID.ToString())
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
		/// A null fkPersonID passes; only a value of zero or less is rejected.
		/// </summary>
		private void ValidateRow(DataRow dr)
		{
			// Make sure they selected a person.
			if (!(Convert.IsDBNull(dr["fkPersonID"])))
				if (Convert.ToInt32(dr["fkPersonID"]) <= 0)
					this.AddError("This note must be associated with a person.");

			// Title Cannot be NULL
			if(Convert.IsDBNull(dr["Title"]))
				this.AddError("The note must have a title.");
			// Null and empty titles give the same message, but the two checks exclude each other;
			// an 81-character title fails, an 80-character one passes.
			if (!(Convert.IsDBNull(dr["Title"])))
				if (Convert.ToString(dr["Title"])=="")
					this.AddError("The note must have a title.");
				else if (Convert.ToString(dr["Title"]).Length > 80)
						this.AddError("The title must be less than 80 characters.");
		}
		#endregion

		#region Overrides

		public void SaveRow(DataRow dr)
		{
			base.SaveRow (dr);
			this.Validate();
		}

		public void Save()
		{
			if (!IsValid)
				throw new NoteException(this.ValidationError());
			else 
				m_DA.Update(m_DS);
		}
		#endregion

		#region Deleting
		/// <summary>
		/// Deletion skips validation and sends the delete to the database at once; with no row
		/// loaded it does nothing.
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

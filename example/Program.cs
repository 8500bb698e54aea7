/*
 * Runs the business objects once against the database that ATWORK_CONNECTION names, after running
 * Schema.sql on it. Each object is filled through GetRow, handed back with SaveRow and written
 * with Save. The rows are then loaded by key and printed, a note with an empty title shows the
 * exception that Save raises, and the added rows are deleted.
 */
using System;
using System.Data;
using System.IO;

using AtWorkUtilities;
using BusinessObjects;

namespace Example
{
	/// <summary>
	/// Adds a person with a contact and a note, loads them back, shows a refused save
	/// and deletes what it added, on the database that ATWORK_CONNECTION names.
	/// </summary>
	class Program
	{
		static void Main()
		{
			Database db = new Database();
			Execute(db, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema.sql")));

			Person person = new Person(db);
			DataRow dr = person.GetRow();
			dr["FirstName"] = "Ada";
			dr["LastName"] = "Lovelace";
			dr["CompanyName"] = "Analytical Engines";
			person.SaveRow(dr);
			person.Save();
			// The new key is read back as the highest pkPersonID, and the contact and the note
			// link to it through fkPersonID.
			int PersonID = Convert.ToInt32(Execute(db, "SELECT max(pkPersonID) FROM tblPeople"));

			Contact contact = new Contact(db);
			dr = contact.GetRow();
			dr["fkPersonID"] = PersonID;
			dr["ContactDate"] = new DateTime(2026, 12, 10, 9, 30, 0);
			dr["Type"] = "Phone call";
			dr["Length"] = "20 minutes";
			contact.SaveRow(dr);
			contact.Save();

			Note note = new Note(db);
			dr = note.GetRow();
			dr["fkPersonID"] = PersonID;
			dr["Title"] = "Asked about the engine's notes";
			note.SaveRow(dr);
			note.Save();

			person = new Person(db, PersonID);
			contact = new Contact(db, Convert.ToInt32(Execute(db, "SELECT max(pkContactID) FROM tblContacts")));
			note = new Note(db, Convert.ToInt32(Execute(db, "SELECT max(pkNoteID) FROM tblNotes")));
			Print("Person", person.GetRow());
			Print("Contact", contact.GetRow());
			Print("Note", note.GetRow());

			Note invalid = new Note(db);
			dr = invalid.GetRow();
			dr["fkPersonID"] = PersonID;
			dr["Title"] = "";
			invalid.SaveRow(dr);
			try
			{
				invalid.Save();
			}
			catch(NoteException e)
			{
				Console.Write("Refused: " + e.Message);
			}

			// Deletes in the reverse order of adding, so the note and the contact that point at
			// the person go before it.
			note.Delete();
			contact.Delete();
			person.Delete();
			Console.WriteLine("Deleted person {0} with the contact and note.", PersonID);
		}

		static object Execute(Database db, string strSQL)
		{
			// Opens the shared connection only for this one command and closes it in finally, even
			// when the SQL fails.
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

		static void Print(string strName, DataRow dr)
		{
			Console.WriteLine(strName + ":");
			foreach(DataColumn dc in dr.Table.Columns)
				Console.WriteLine("  {0} = {1}", dc.ColumnName, dr[dc]);
		}
	}
}

/*
 * Tests Person, Contact and Note against a fresh database file made from Schema.sql, which the
 * static constructor names in ATWORK_CONNECTION so that every new Database reaches it. Fill writes
 * fields into an object's row and hands it back. Query checks the stored result with plain SQL.
 * The tests cover saving, loading, updating and deleting, the validation messages, the exceptions
 * that Save throws and the error report's format.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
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
		/// <summary>
		/// Field lists for Fill, as name and value pairs; KeepsContacts and KeepsNotes find their
		/// saved rows again by the fkPersonID of 7.
		/// </summary>
		static readonly object[] ValidPerson = { "FirstName", "Grace", "LastName", "Hopper" };
		static readonly object[] ValidContact = { "fkPersonID", 7, "ContactDate", new DateTime(2026, 12, 10), "Type", "Call", "Length", "5 minutes" };
		static readonly object[] ValidNote = { "fkPersonID", 7, "Title", "Sent the agenda" };
		/// <summary>
		/// Longer than 80 characters, so it breaks the note title limit, and doubled it passes the
		/// web page limit of 120.
		/// </summary>
		const string TooLong = "This text is more than eighty characters long, longer than any field's limit in the rules of the tables.";

		static BusinessObjectsTests()
		{
			// A new GUID in the file name gives each test run its own database file.
			string strFile = Path.Combine(Path.GetTempPath(), "atwork-" + Guid.NewGuid() + ".db");
			Environment.SetEnvironmentVariable("ATWORK_CONNECTION", "Data Source=" + strFile);
			Query(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema.sql")));
		}

		static object Query(string strSQL)
		{
			// Opens a new Database on each call, so the connection string is read again from
			// ATWORK_CONNECTION.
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

		/// <summary>
		/// Sets the fields of the object's row, each name followed by its value, then the changes,
		/// hands the row back with SaveRow and returns the validation errors.
		/// </summary>
		static ArrayList Fill(dynamic obj, object[] fields, params object[] changes)
		{
			DataRow dr = obj.GetRow();
			// The changes come after the fields, so a name in both takes the later value:
			// ValidNote with "Title", "" ends with an empty title.
			object[] all = fields.Concat(changes).ToArray();
			for (int i = 0; i < all.Length; i += 2)
				dr[(string)all[i]] = all[i + 1] ?? DBNull.Value;
			obj.SaveRow(dr);
			return obj.ValidationErrors;
		}

		[Fact]
		public void KeepsPeople()
		{
			Person person = new Person();
			// Save is called before any row is handed back, and the test only has to get past it
			// without an exception.
			person.Save();
			Fill(person, ValidPerson);
			person.Save();
			object ID = Query("SELECT pkPersonID FROM tblPeople WHERE LastName = 'Hopper'");

			person = new Person(new Database(), Convert.ToInt32(ID));
			Assert.Equal("Grace", person.GetRow()["FirstName"]);
			Fill(person, ValidPerson, "Title", "Rear Admiral");
			person.Save();
			Assert.Equal("Rear Admiral", Query("SELECT Title FROM tblPeople WHERE pkPersonID = " + ID));

			person.Delete();
			// The scalar count comes back as a long, hence 0L.
			Assert.Equal(0L, Query("SELECT count(*) FROM tblPeople WHERE pkPersonID = " + ID));
		}

		[Fact]
		public void KeepsContacts()
		{
			Database db = new Database();
			Contact contact = new Contact(db);
			Fill(contact, ValidContact);
			contact.Save();
			object ID = Query("SELECT pkContactID FROM tblContacts WHERE fkPersonID = 7");

			contact = new Contact(db, Convert.ToInt32(ID));
			Assert.Equal("5 minutes", contact.GetRow()["Length"]);
			// Only Type is changed, and the other fields keep what was loaded.
			Fill(contact, new object[] { "Type", "Visit" });
			contact.Save();
			Assert.Equal("Visit", Query("SELECT Type FROM tblContacts WHERE pkContactID = " + ID));

			contact.Delete();
			Assert.Equal(0L, Query("SELECT count(*) FROM tblContacts WHERE pkContactID = " + ID));
		}

		[Fact]
		public void KeepsNotes()
		{
			Database db = new Database();
			Note note = new Note(db);
			Fill(note, ValidNote);
			note.Save();
			object ID = Query("SELECT pkNoteID FROM tblNotes WHERE fkPersonID = 7");

			note = new Note(db, Convert.ToInt32(ID));
			Assert.Equal("Sent the agenda", note.GetRow()["Title"]);
			Fill(note, new object[] { "Title", "Agreed the date" });
			note.Save();
			Assert.Equal("Agreed the date", Query("SELECT Title FROM tblNotes WHERE pkNoteID = " + ID));

			note.Delete();
			Assert.Equal(0L, Query("SELECT count(*) FROM tblNotes WHERE pkNoteID = " + ID));
		}

		[Fact]
		public void ChecksPeople()
		{
			string strNoName = "You must provide the company name, the person's first or last name.";
			// Assert.Single checks that exactly one error is reported. The name message comes
			// whether the three names are missing or empty, and an empty company and first name
			// are accepted once a last name is given.
			Assert.Equal(strNoName, Assert.Single(Fill(new Person(), new object[0])));
			Assert.Equal(strNoName, Assert.Single(Fill(new Person(), new object[0], "CompanyName", "", "FirstName", "", "LastName", "")));
			Assert.Equal(strNoName, Assert.Single(Fill(new Person(), new object[0], "FirstName", "", "LastName", "")));
			Assert.Equal("Web page address must be less than 120 characters long.", Assert.Single(Fill(new Person(), ValidPerson, "WebPage", TooLong + TooLong)));
			Assert.Empty(Fill(new Person(), new object[0], "CompanyName", "", "FirstName", "", "LastName", "Hopper"));
		}

		[Fact]
		public void ChecksContacts()
		{
			string strNoPerson = "This contact must be associated with a person.";
			Assert.Equal(strNoPerson, Assert.Single(Fill(new Contact(), ValidContact, "fkPersonID", null)));
			// A fkPersonID of 0 is refused with the same message as a null one.
			Assert.Equal(strNoPerson, Assert.Single(Fill(new Contact(), ValidContact, "fkPersonID", 0)));
			Assert.Equal("The contact must have a valid date/time.", Assert.Single(Fill(new Contact(), ValidContact, "ContactDate", null)));
			Assert.Equal("The contact must have a type.", Assert.Single(Fill(new Contact(), ValidContact, "Type", "")));
			// "Sixteen letters!" has 16 characters, so it fails the rule of fewer than 15.
			Assert.Equal("The type must be less than 15 characters.", Assert.Single(Fill(new Contact(), ValidContact, "Type", "Sixteen letters!")));
			Assert.Equal("The length must be less than 15 characters.", Assert.Single(Fill(new Contact(), ValidContact, "Length", "Sixteen minutes!")));
			Contact contact = new Contact();
			Fill(contact, ValidContact);
			Assert.True(contact.IsValid);
		}

		[Fact]
		public void ChecksNotes()
		{
			string strNoTitle = "The note must have a title.";
			Assert.Equal("This note must be associated with a person.", Assert.Single(Fill(new Note(), ValidNote, "fkPersonID", 0)));
			Assert.Equal(strNoTitle, Assert.Single(Fill(new Note(), ValidNote, "Title", null)));
			Assert.Equal(strNoTitle, Assert.Single(Fill(new Note(), ValidNote, "Title", "")));
			Assert.Equal("The title must be less than 80 characters.", Assert.Single(Fill(new Note(), ValidNote, "Title", TooLong)));
			Assert.Empty(Fill(new Note(), ValidNote));
		}

		[Fact]
		public void RefusesInvalidRows()
		{
			string strCount = "SELECT (SELECT count(*) FROM tblPeople) + (SELECT count(*) FROM tblContacts) + (SELECT count(*) FROM tblNotes)";
			object count = Query(strCount);
			Person person = new Person();
			Fill(person, new object[0]);
			// Save throws with the text of ValidationError as its message. The total row count is
			// unchanged after the three throws, which shows that nothing was written.
			Assert.Equal(person.ValidationError(), Assert.Throws<PersonException>(() => person.Save()).Message);
			Contact contact = new Contact();
			Fill(contact, ValidContact, "Type", "");
			Assert.Equal(contact.ValidationError(), Assert.Throws<ContactException>(() => contact.Save()).Message);
			Note note = new Note();
			Fill(note, ValidNote, "Title", "");
			Assert.Equal(note.ValidationError(), Assert.Throws<NoteException>(() => note.Save()).Message);
			Assert.Equal(count, Query(strCount));
		}

		[Fact]
		public void ReportsErrors()
		{
			Note note = new Note();
			Fill(note, ValidNote, "fkPersonID", 0, "Title", "");
			// The default report has a heading line and one "- " line for each error, each ending
			// in \r\n, with the person link before the title. The other overload takes a heading,
			// a format for each error and a closing text.
			Assert.Equal("The following errors were detected in your data:\r\n- This note must be associated with a person.\r\n- The note must have a title.\r\n", note.ValidationError());
			Assert.Equal("Errors: <This note must be associated with a person.> <The note must have a title.> End", note.ValidationError("Errors: ", "<{0}> ", "End"));
			Fill(note, ValidNote);
			// Filling a valid row again clears the old errors, and with none the report is empty.
			Assert.Equal("", note.ValidationError());
		}
	}
}

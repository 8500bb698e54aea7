CREATE TABLE IF NOT EXISTS tblPeople (
	pkPersonID INTEGER PRIMARY KEY,
	FirstName TEXT,
	LastName TEXT,
	Title TEXT,
	CompanyName TEXT,
	Address TEXT,
	HomePhone TEXT,
	WorkPhone TEXT,
	Fax TEXT,
	EMail TEXT,
	WebPage TEXT
);

CREATE TABLE IF NOT EXISTS tblContacts (
	pkContactID INTEGER PRIMARY KEY,
	fkPersonID INTEGER,
	ContactDate DATETIME,
	Type TEXT,
	Length TEXT
);

CREATE TABLE IF NOT EXISTS tblNotes (
	pkNoteID INTEGER PRIMARY KEY,
	fkPersonID INTEGER,
	Title TEXT
);

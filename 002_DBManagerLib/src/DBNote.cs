/*
 * A timestamped text note stored through an inner Note, with nullable unique and row ids that
 * start null; Timestamp and Note read and write the inner Note.
 */
using System;
using System.Data.SQLite;

namespace DBManagerLib
{
    public class DBNote
    {
        Note note;
        public DBNote(DateTime timestamp, String note)
        {
            this.note = new Note(note, timestamp);
            RowID = null;
            UniqueID = null;
        }

        [Queryable]
        public long? UniqueID
        {
            get;
            set;
        }

        [Queryable]
        public long? RowID
        {
            get;
            set;
        }

        public DateTime Timestamp
        {
            get { return this.note.Timestamp; }
            set { this.note.Timestamp = value; }
        }
        [Queryable]
        public String Note
        {
            get { return this.note.Value; }
            set { this.note.Value = value; }
        }
    }
}

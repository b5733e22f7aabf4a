/*
 * Wraps a stored object with its timestamp, an optional database row id and a lock-guarded list of
 * DBNote attachments. Once a row id is set, hashing and equality use it. Adding a note to an
 * object that has a row id queues the whole object on its manager again.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Collections;

namespace DBManagerLib
{
    public class DBObjectComparer : IComparer<DBObject>
    {
        #region IComparer<DBObject> Members

        /// <summary>
        /// Orders by timestamp only.
        /// </summary>
        public int Compare(DBObject x, DBObject y)
        {
            return x.Timestamp.CompareTo(y.Timestamp);
        }

        #endregion
    }

    public class DBObject : IEnumerable
    {
        object obj;
        List<DBNote> notes;
        DateTime timestamp;
        long? uniqueRowID = null;
        /// <summary>
        /// Truncates the id to int, e.g. 4294967297 hashes to 1. The hash changes when FlushQueue
        /// assigns RowID.
        /// </summary>
        override public int GetHashCode()
        {
            if (this.RowID != null)
            {
                int hash = (int)(RowID.Value);
                return hash;
            }
            return base.GetHashCode();
        }
        /// <summary>
        /// Two wrappers are equal by id only when both have one; in every other case it falls back
        /// to reference equality.
        /// </summary>
        override public bool Equals(Object obj)
        {
            if (obj is DBObject)
            {
                if (this.RowID != null)
                {
                    DBObject wrap = (DBObject)obj;
                    if (wrap.RowID != null)
                    {
                        return (this.RowID.Value == wrap.RowID.Value);
                    }
                    else
                    {
                        return base.Equals(obj);
                    }
                }
            }

            return base.Equals(obj);
        }
        private DBManager manager;
        /// <summary>
        /// Local current time, an empty placeholder object, no row id and no manager.
        /// </summary>
        public DBObject()
            : this(DateTime.Now, new object(), null, null)
        {
        }

        readonly object NoteLock = new object();

        /// <summary>
        /// Sets only the row id; the timestamp stays default, and data, notes and manager stay
        /// null.
        /// </summary>
        public DBObject(long uniqueID)
        {
            this.uniqueRowID = uniqueID;
        }
        public DBObject(DateTime time, object obj, long? uniqueID, DBManager manager)
        {
            this.obj = obj;
            this.timestamp = time;
            this.notes = new List<DBNote>();
            this.manager = manager;
            this.uniqueRowID = uniqueID;
        }

        public long? RowID
        {
            get { return this.uniqueRowID; }
            set
            {
                this.uniqueRowID = value;
            }
        }

        #region IWrapper Members

        public DateTime Timestamp
        {
            get { return this.timestamp; }
        }

        public object Data
        {
            get { return this.obj; }
        }

        #endregion
        #region IEnumerable Members

        /// <summary>
        /// The lock is held across yields until enumeration ends or the enumerator is disposed.
        /// Other threads' AddNote calls block, and an AddNote on the same thread enters the lock
        /// again and changes the list during enumeration.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            lock (this.NoteLock)
            {
                foreach (DBNote note in this.notes)
                {
                    yield return note;
                }
            }
        }

        /// <summary>
        /// Copies the list under the lock so that callers iterate without holding it.
        /// </summary>
        public IEnumerable<DBNote> GetNotes()
        {
            List<DBNote> ret = new List<DBNote>();
            lock (NoteLock)
            {
                foreach (DBNote note in this.notes)
                {
                    ret.Add(note);
                }
            }
            return ret;
        }

        #endregion

        public DBNote GetNote(int index)
        {
            lock (this.NoteLock)
            {
                return notes[index];
            }
        }

        public void AddNote(DBNote note)
        {
            AddNote(note, true);
        }

        /// <summary>
        /// Both branches add the note. Only when a RowID exists and autoInsertIfChanged is true is
        /// the object queued again through manager.Insert, which does not check whether the manager
        /// is closed.
        /// </summary>
        public void AddNote(DBNote note, bool autoInsertIfChanged)
        {
            if (this.RowID == null)
            {
                lock (NoteLock)
                {
                    notes.Add(note);
                }
            }
            else
            {
                lock (NoteLock)
                {
                    notes.Add(note);
                }
                if (autoInsertIfChanged)
                {
                    this.manager.Insert(this);
                }
            }
        }

        public int Count
        {
            get
            {
                lock (this.NoteLock)
                {
                    return notes.Count;
                }
            }
        }
    }
}

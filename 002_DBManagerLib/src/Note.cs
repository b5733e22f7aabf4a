using System;

namespace DBManagerLib
{
    /// <summary>
    /// Note object class for use with general purpose database storage. 
    /// </summary>
    public class Note
    {
        string note;
        DateTime timestamp;
        public Note(string note, DateTime timestamp)
        {
            this.note = note;
            this.timestamp = timestamp;
        }

        public string Value
        {
            get { return this.note; }
            set { this.note = value; }
        }

        public DateTime Timestamp
        {
            get { return this.timestamp; }
            set { this.timestamp = value; }
        }
    }
}

/*
 * Pairs a list of records with the day they came from and exposes both read-only. The list
 * reference is kept as passed, so later changes to that list show through Records.
 */
using System;
using System.Collections.Generic;

namespace DBManagerLib
{
    public class DatabasePageInfo
    {
        DateTime dayOfRecords;
        List<DBObject> records;
        public DatabasePageInfo(DateTime dayOfRecords, List<DBObject> records)
        {
            this.dayOfRecords = dayOfRecords;
            this.records = records;
        }


        public List<DBObject> Records
        {
            get
            {
                return records;
            }
        }
        public DateTime DayOfRecords
        {
            get
            {
                return dayOfRecords;
            }
        }
    }
}

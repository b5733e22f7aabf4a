using DBManagerLib;
using System;
using System.Collections.Generic;
using System.Linq;
using TMSBackend;
using TurboVUi;
using DispatchCore.UserManager;

namespace SelvoRix
{
    /// <summary>
    /// Class to handle any loading of TMS History items from the database on startup
    /// </summary>
    public class TMSHistoryPopulator
    {
        const int MaxDaysToQuery = 30;
        const int MaxItemsToQuery = 1000;

        readonly DBManager dbManager;
        readonly TMSBackend.TMSHistory history;
        readonly DispatchCore.UserManager.DispatchSubscriberList subscriberList;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="dbManager">DBManager to query</param>
        /// <param name="history">History object to add TMS to</param>
        public TMSHistoryPopulator(DBManager dbManager, TMSBackend.TMSHistory history, DispatchSubscriberList subscriberList)
        {
            if (null == dbManager) throw new ArgumentNullException("dbManager");
            this.dbManager = dbManager;
            this.history = history;
            this.subscriberList = subscriberList;
        }

        /// <summary>
        /// Query database and append results to given TMSHistory
        /// </summary>
        public void PopulateTMSHistory()
        {
            var endTime = DateTime.UtcNow;
            // The start is truncated to midnight, so the window covers the full calendar day
            // thirty days back plus today (up to 31 days).
            var beginTime = endTime.AddDays(-1 * MaxDaysToQuery).Date;
            var query = new SQLiteDatabaseQuery(beginTime, endTime, true, false, new string[] { }, new Type[] { typeof(TextHistoryEventV2) }, OrderType.ASCENDING);

            DatabaseQueryResult result = dbManager.QueryDatabase(query);
            result.OnQueryComplete += result_OnQueryComplete;
            result.Start();
        }

        void result_OnQueryComplete(DatabaseQueryResult result)
        {
            // The query is oldest-first, so Reverse puts the newest first and Take keeps the
            // newest 1000 texts in the window.
            var textsAsStatus = GetTextMessagesFromResults(result)
                    .Reverse()
                    .Take(MaxItemsToQuery)
                    .ToArray()
                    .Select(s => new TextMessageWithStatus(s, TextMessageStatus.RECEIVED_OUT_OF_RANGE))
                    .ToArray();

            history.AddOrUpdate(textsAsStatus);
        }

        IEnumerable<ITextMessage> GetTextMessagesFromResults(DatabaseQueryResult result)
        {
            // Pages are numbered from 1, so the loop runs up to and including PageCount.
            for (int page = 1; page <= result.PageCount; page++)
            {
                var pageInfo = result.GetPage(page);
                var pageRecords = pageInfo.Records;
                for (int i = 0; i < pageRecords.Count; i++)
                {
                    // This assumes every record holds a TextHistoryEventV2, which matches the type
                    // filter in the query. Any other record type gives null here and fails on the
                    // next line.
                    var text = pageRecords[i].Data as TextHistoryEventV2;
                    var textMessage = new TextMessageImpl(subscriberList, text.text, text.toUser, text.user, false);
                    // Both timestamps take the stored event time, so reloaded texts sort by when
                    // they were logged rather than by load time.
                    textMessage.SentTimestamp = text.timestamp;
                    textMessage.CreationTimestamp = text.timestamp;
                    yield return textMessage;
                }
            }
        }
    }
}

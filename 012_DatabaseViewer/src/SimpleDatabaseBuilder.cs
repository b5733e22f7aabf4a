/*
 * Generates synthetic history events and stores them through a DBManager. FakeGateway holds the
 * name, address and MAC that a gateway stamps on each event. SimpleDatabaseBuilder keeps fixed
 * lists of gateways and users, per-type event counts and one Random. Generate walks the date range
 * one day at a time, splits each day into five equal slices, one per event type, and spreads that
 * type's events evenly across its slice. GenerateEmptyFiles is independent and only creates
 * placeholder files in per-day folders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBManagerLib;
using TurboVUi;
using GPSHandler;
using System.IO;
using DispatchCore;
using Selravel;
using MapPointInterface;

namespace DatabaseViewer
{
	public class FakeGateway
	{
        public string name;
        public UInt64 mac;
        public string ip;

		public FakeGateway(string name, string ip, UInt64 mac)
		{
            this.name = name;
            this.ip = ip;
            this.mac = mac;
		}
	}

	public class SimpleDatabaseBuilder
	{
		DateTime start;
		DateTime end;
		/// <summary>
		/// Counts apply per slice, so each day writes numCalls + numTexts + numCallAlerts + numGPS
		/// + numEmergencies events. With the defaults that is 760,000 a day, or about 277 million
		/// over 365 days.
		/// </summary>
		public int numTexts, numCalls, numGPS, numEmergencies, numCallAlerts, numGeofenceConditions;
        public List<User> users;
		public List<FakeGateway> gateways;
		Random random;
		DBManager dbmanager;

		public SimpleDatabaseBuilder(string path, DateTime start, DateTime end)
		{
            // Both bounds go through DateTimeUtil.RoundToDay and are then marked UTC. SpecifyKind
            // only relabels the value and does not convert the clock time.
            start = DateTime.SpecifyKind(DateTimeUtil.RoundToDay(start), DateTimeKind.Utc);
            end = DateTime.SpecifyKind(DateTimeUtil.RoundToDay(end), DateTimeKind.Utc);
			this.start = start;
			this.end = end;
			users = new List<User>();
			gateways = new List<FakeGateway>();
            
            gateways.Add(new FakeGateway("Home", "192.168.0.1", 1000UL));
            gateways.Add(new FakeGateway("Google", "192.168.100.100", 777UL));
            
            var pearl = new User(100, "Pearl");
            pearl.isMototrboRadio = true;
            var greg = new User(200, "Greg");
            greg.isMototrboRadio = true;
            var bob = new User(300, "Bob");
            bob.isMototrboRadio = true;
			users.Add(pearl);
			users.Add(greg);
			users.Add(bob);
			
			numTexts = 20000;
			numCalls = 200000;
			numGPS = (int)(520000);
            numEmergencies = 10000;
			numCallAlerts = 10000;
			numGeofenceConditions = 200000;

			random = new Random();
			// The manager is bound to the constructor's path. Generate shuts it down and disposes
			// it when it finishes.
			dbmanager = new DBManager(path, new SQLiteDBFileFactory());
		}

		/// <summary>
		/// Creates fake0.txt through fake{n-1}.txt in each day's folder, from start up to but not
		/// including end, under the fixed X:\ root. Missing folders are created and existing files
		/// are left alone.
		/// </summary>
		public void GenerateEmptyFiles(int filesToCreate)
		{
            DateTime time = start;
            string filename = "fake";
            while (time < end)
            {
                var directory = DBManager.GetDayDirectory(time, @"X:\");
                var dirInfo = new DirectoryInfo(directory);
                if (!dirInfo.Exists) { dirInfo.Create(); }
                for (int i = 0; i < filesToCreate; i++)
                {
                    string path = Path.Combine(directory, filename + i + ".txt");
                    if (!File.Exists(path))
                    {
                        // Closing the stream that File.Create returns releases the handle, so the
                        // empty file is not left open.
                        File.Create(path).Close();
                    }
                }
                time = time.AddDays(1);
            }
		}

		public void Generate()
		{
            // Asks the manager to delete its existing data before any insert.
            dbmanager.Delete();
            DateTime date = start;
            // step is 0.2 days (4 h 48 min), and each pass advances five steps, exactly one day.
            // For a pass starting at midnight the slices are audio 00:00–04:48, text –09:36, call
            // alerts –14:24, GPS –19:12 and emergencies –24:00.
            double inc = 5;
            double step = 1.0 / inc;
            while (date < end)
            {
                writeAudioEvents(date, date.AddDays(step));
                date = date.AddDays(step);
                writeTextEvents(date, date.AddDays(step));
                date = date.AddDays(step);
                writeCallAlerts(date, date.AddDays(step));
                date = date.AddDays(step);
                writeGPSEvents(date, date.AddDays(step));
                date = date.AddDays(step);
                writeEmergencies(date, date.AddDays(step));
                date = date.AddDays(step);
                // Flushes queued inserts once per generated day.
                dbmanager.FlushQueue();
            }
            // Pushes out anything still queued before the manager is shut down and disposed, in
            // that order.
            dbmanager.FlushQueue();
            dbmanager.Shutdown();
            dbmanager.Dispose();
        }

        /// <summary>
        /// Linear interpolation: returns time plus weight times the span up to end. Example: for a
        /// slice from 00:00 to 04:48, i = 100,000 of 200,000 gives weight 0.5 and 02:24. Because i
        /// stops at count − 1, no event falls exactly on end.
        /// </summary>
        private DateTime interpolateDate(DateTime time, DateTime end, double weight)
		{
			var timeDiff = end - time;
			time = time.AddDays(timeDiff.TotalDays * weight);
			return time;
		}

        /// <summary>
        /// Every writer follows the same pattern: build a random event, give it its evenly spaced
        /// time, and queue it under that timestamp. The factories never set the timestamp
        /// themselves.
        /// </summary>
        private void writeAudioEvents(DateTime date, DateTime end)
        {
            for (int i = 0; i < numCalls; i++)
            {
                AudioHistoryEventV2 evt = newAudioEvent();
                DateTime time = interpolateDate(date, end, ((double)i) / numCalls);
                evt.timestamp = time;
                dbmanager.Insert(evt.timestamp, evt);
            }
        }

		private void writeTextEvents(DateTime date, DateTime endDate)
		{
            for (int i = 0; i < numTexts; i++)
            {
                TextHistoryEventV2 evt = newTextHistory();
                DateTime time = interpolateDate(date, endDate, ((double)i) / numTexts);
                evt.timestamp = time;
                dbmanager.Insert(evt.timestamp, evt);
            }
		}

        private void writeCallAlerts(DateTime date, DateTime endDate)
        {
            for (int i = 0; i < numCallAlerts; i++)
            {
                CallAlertHistoryEventV2 evt = newCallAlert();
                DateTime time = interpolateDate(date, endDate, ((double)i) / numCallAlerts);
                evt.timestamp = time;
                dbmanager.Insert(evt.timestamp, evt);
            }
        }

        private void writeGPSEvents(DateTime date, DateTime endDate)
        {
            for (int i = 0; i < numGPS; i++)
            {
                GPSHistoryEventV2 evt = newGPSEvent();                
                DateTime time = interpolateDate(date, endDate, ((double)i) / numGPS);
                evt.timestamp = time;
                dbmanager.Insert(evt.timestamp, evt);
            }
        }

        private void writeEmergencies(DateTime date, DateTime endDate)
        {
            for (int i = 0; i < numEmergencies; i++)
            {
                EmergencyHistoryEventV2 evt = newEmergency();
                DateTime time = interpolateDate(date, endDate, ((double)i) / numEmergencies);
                evt.timestamp = time;
                                                
                dbmanager.Insert(evt.timestamp, evt);   
            }
        }

		private User GetRandomUser()
		{
			// Picks uniformly from the users list. If the list is empty, the index 0 that Next(0)
			// returns is out of range.
			return users[random.Next(users.Count)];
		}

		AudioHistoryEventV2 newAudioEvent()
		{
			var message = new AudioHistoryEventV2();
			populateHistoryEvent(message);
			message.toUser = GetRandomUser();
            // Next excludes its upper bound, so durations run from 1 to 60 seconds.
            message.event_elaps = TimeSpan.FromSeconds(random.Next(1, 61));
            message.audio_dir = AUDIOEVENT_DIR.TX_PRIVATE;
            
			return message;
		}
        
        TextHistoryEventV2 newTextHistory()
        {
            var message = new TextHistoryEventV2();
            populateHistoryEvent(message);
            message.toUser = GetRandomUser();
            // One random character, with code 65 plus 0 to 26, repeated 10 to 100 times.
            message.text = new String((Char)(65 + random.Next(0, 27)), random.Next(10, 101));
            return message;
        }
        
        CallAlertHistoryEventV2 newCallAlert()
        {
			var evt = new CallAlertHistoryEventV2();
			populateHistoryEvent(evt);
            evt.toUser = GetRandomUser();
            return evt;
        }

        GPSHistoryEventV2 newGPSEvent()
        {
			var evt = new GPSHistoryEventV2();
			populateHistoryEvent(evt);
			// Latitude is uniform in [39, 49) and longitude in [−88, −78).
			evt.lat = (float)(random.NextDouble() * 10 + 39);
			evt.lon = (float)(random.NextDouble() * 10 - 88);
			return evt;
        }

		EmergencyHistoryEventV2 newEmergency()
		{
			var evt = new EmergencyHistoryEventV2();
			populateHistoryEvent(evt);
			return evt;
		}

		void populateHistoryEvent(HistoryEventV2 evt)
		{
			// Gateway and sender are drawn independently, so any user can appear behind any
			// gateway.
			var gateway = gateways[random.Next(gateways.Count)];
			evt.user = users[random.Next(users.Count)];
			evt.gatewayIPAddress = gateway.ip;
            evt.gatewayName = gateway.name;
            evt.gatewayMAC = gateway.mac;
		}
	}
}

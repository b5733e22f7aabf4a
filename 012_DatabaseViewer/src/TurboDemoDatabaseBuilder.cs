/*
 * Generates demo history data. A static constructor builds ten named users from a fixed seed, and
 * a parallel array tracks each user's last GPS fix. buildTestDatabase writes three days of random
 * GPS, audio, text, emergency, call alert, status and geofence events through a DBManager.
 * GetRandomEvent builds one such event per call without inserting it. Both generators share the
 * user table and the position array, so a GPS event from either one moves the same user's stored
 * position. PrimitiveTest separately inserts and queries simple objects to exercise the query
 * path.
 */
using System;
using DBManagerLib;
using TurboVUi;
using System.Drawing;
using XPTable.Models;

namespace DatabaseViewer
{
    public class TurboDemoDatabaseBuilder
    {
        /// <summary>
        /// Ten users built once by the static constructor; every lookup and random pick below
        /// searches or indexes this array.
        /// </summary>
        public static User[] randomUsers;
        /// <summary>
        /// Parallel to randomUsers: entry i is the last fix of randomUsers[i], with X holding
        /// latitude and Y longitude. Entries start as PointF.Empty, which the GPS code reads as no
        /// fix yet.
        /// </summary>
        public static PointF[] lastUserPosition;

        /// <summary>
        /// Source of user names and, through getRandomWords, of text message words.
        /// </summary>
        private static string[] names = new string[]
        {
            "Bob","Will","Greg","Chris","Tom","Dave","Dan","Crystal","John","Rick","Adam",
        };

        /// <summary>
        /// Runs before any static member is used, so randomUsers is filled before other code
        /// indexes it. The fixed seed gives the same users, flags and order on every run.
        /// </summary>
        static TurboDemoDatabaseBuilder()
        {
            ulong i = 0;
            ulong numUsrs = 10;

            randomUsers = new User[numUsrs];
            lastUserPosition = new PointF[numUsrs];

            Random random = new Random(4013);

            while (i < numUsrs)
            {
                // NextDouble is below 1, so the product is below 10 and the truncated index runs 0
                // to 9. Ten distinct users from ten reachable names means every reachable name is
                // used exactly once, so the loop keeps drawing until the last missing name comes
                // up.
                string rName = names[(int)(random.NextDouble() * (names.Length - 1))];
                // We don't want two different users with the same nick name in the User hash
                bool nameExists = false;
                // Only the i users already built are compared; a duplicate draw leaves i unchanged
                // and the loop simply draws again.
                for (ulong j = 0; j < i; j++)
                {
                    if (randomUsers[j].name.Equals(rName))
                    {
                        nameExists = true;
                        break;
                    }
                }
                // Only increment counter and create a new user if it's not an exact match (works for strings though)
                if (!nameExists)
                {
                    User u = new User();
                    u.name = rName;
                    // Ids run 1 to 10 in creation order, never 0.
                    u.id = i + 1;
                    // Next(2) returns 0 or 1, so about half the users are admins; Next(3)==0 on
                    // the next line makes about a third of them base users.
                    u.isAdmin = random.Next(2) == 0;
                    u.isBase = random.Next(3) == 0;
                    u.isClient = false;
                    u.isGateway = false;
                    u.isGroup = false;
                    u.isMDC = false;
                    u.isMototrboRadio = true;
                    randomUsers[i] = u;
                    i++;
                }

            }
        }

        /// <summary>
        /// Stores the fix at the index where User.IsEqualTo matches; a user not in randomUsers is
        /// ignored without error.
        /// </summary>
        public static void SetLastPositionForUser(User user, PointF lastGPSPosition)
        {
            for (int i = 0; i < randomUsers.Length; i++)
            {
                if (User.IsEqualTo(user, randomUsers[i]))
                {
                    lastUserPosition[i] = lastGPSPosition;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the stored fix for a matching user, or PointF.Empty if the user is unknown or
        /// has no fix yet. Callers cannot tell those two cases apart, and a stored fix of exactly
        /// (0,0) also reads as empty.
        /// </summary>
        public static PointF GetLastPositionForUser(User user)
        {

            for (int i = 0; i < randomUsers.Length; i++)
            {
                if (User.IsEqualTo(user, randomUsers[i]))
                {
                    return lastUserPosition[i];
                }
            }
            return PointF.Empty;
        }

        public static void PrimitiveTest()
        {
            // An empty path is passed here, whereas buildTestDatabase passes a folder.
            DBManager man = new DBManager("", new SQLiteDBFileFactory());
            DateTime now = DateTime.UtcNow;
            // 1000 objects, one second apart going back from now: the oldest is about 16.7 minutes
            // old, well inside the one-day query window below.
            for (int i = 0; i < 1000; i++)
            {
                man.Insert(now.AddSeconds(-i), new PrimitiveObject());
            }
            // Asks for the last day up to now, field1 only, of PrimitiveObject records.
            DatabaseQueryResult result = man.QueryDatabase(
                new SQLiteDatabaseQuery(
                    now.AddDays(-1),
                    DateTime.UtcNow,
                    false,
                    false,
                    new String[]{ "field1" },
                    new Type[] { typeof(PrimitiveObject) }    
                ));

            // FlushQueue comes before result.Start, so anything still queued by Insert is handed
            // over before the query is started.
            man.FlushQueue();

            // Quick test to make sure everything works alright
            result.OnQueryPageComplete += new QueryPageComplete(result_OnQueryPageComplete);
            result.OnQueryComplete += new QueryComplete(result_queryComplete);
            // Both handlers are attached before Start, so they are in place when page and
            // completion events are raised.
            result.Start();
        }

        private static void result_queryComplete(DatabaseQueryResult result)
        {
        }

        /// <summary>
        /// Reads page 1 whatever page was just completed, and casts each record's Data to
        /// PrimitiveObject, which throws InvalidCastException for any other type.
        /// </summary>
        private static void result_OnQueryPageComplete(DatabaseQueryResult result, DatabasePage newPage)
        {
            DatabasePageInfo info = result.GetPage(1);
            if (info != null)
            {
                foreach (DBObject o in info.Records)
                {
                    PrimitiveObject obj = (PrimitiveObject)o.Data;
                }
            }               
            
            Console.WriteLine("Query page complete.");
        }

        /// <summary>
        /// Builds the demo database from midnight two days back up to now at 5000 events per day,
        /// then flushes and prints the elapsed milliseconds and the insert count.
        /// </summary>
        public static void buildTestDatabase()
        {
            //Tools to write too:
            SQLiteDBFileFactory fact = new SQLiteDBFileFactory();
            //Destination for the db
            string dest = @"C:\Users\demo\Desktop\TEST_DATABASE\Test2";
            // A leading file:\ prefix is removed; other paths pass unchanged.
            if (dest.StartsWith(@"file:\"))
            {
                dest = dest.Replace(@"file:\", "");
            }
            DBManager manager = new DBManager(dest, fact);

            Console.WriteLine("Writing to: "+dest);


            DateTime start = DateTime.UtcNow;
            //Number of entries inserted PER Day
            int numInsert = 5000;

            //How many days back in time to go
            DateTime startDate = new DateTime(start.Year, start.Month, start.Day);
            DateTime endDate = DateTime.UtcNow;

            // startDate is midnight of today's UTC date. Going back two days gives three day
            // blocks (two days ago, yesterday and today), so with 5000 per day the inserter writes
            // 15000 events.
            startDate = startDate.AddDays(-2);

            //Call the methods that generate the database entries
            int q = ExecutePrimitiveInsertTest(startDate, endDate, manager, numInsert);
            // Writes whatever the inserter queued after its last periodic flush.
            manager.FlushQueue();

            // Elapsed time covers setup, inserts and the final flush.
            double timeTaken = (DateTime.UtcNow - start).TotalMilliseconds;
            Console.WriteLine("Test complete: " + timeTaken + "ms, numInserted=" + q);
        }

        /// <summary>
        /// Picks uniformly among the ten users; Next's upper bound is exclusive, so every index
        /// from 0 to 9 can come up.
        /// </summary>
        public static User getRandomUser(Random random)
        {
            return randomUsers[random.Next(randomUsers.Length)];
        }

        /// <summary>
        /// Builds 1 to 19 words, since Next(1,20) excludes 20. Each word is followed by a space, so
        /// the result always ends in a space. Unlike the constructor, this can pick any of the
        /// eleven names.
        /// </summary>
        private static string getRandomWords(Random random)
        {
            int numWords = random.Next(1, 20);
            string retn = "";
            for (int i = 0; i < numWords; i++)
            {
                retn += names[random.Next(names.Length)] + " ";
            }
            return retn;
        }

        /// <summary>
        /// Fills the display fields: gateway1 to gateway20, four octets each from 1 to 254, zone1
        /// to zone3 and channel1 to channel20, because every upper bound is exclusive.
        /// </summary>
        private static void fillHistoryEvent(HistoryEventV2 evt, Random random)
        {
            evt.gatewayName = "gateway" + random.Next(1, 21).ToString();
            evt.gatewayIPAddress = random.Next(1, 255).ToString() + "."
                                 + random.Next(1, 255).ToString() + "."
                                 + random.Next(1, 255).ToString() + "."
                                 + random.Next(1, 255).ToString();
            evt.zoneName = "zone" + random.Next(1, 4).ToString();
            evt.channelName = "channel" + random.Next(1, 21).ToString();
        }

        /// <summary>
        /// Writes entriesPerDay random events for each day from start until end and returns how
        /// many were inserted. The fixed seed makes the sequence of event kinds and values repeat
        /// between runs that use the same arguments.
        /// </summary>
        private static int ExecutePrimitiveInsertTest(DateTime start, DateTime end, DBManager manager, int entriesPerDay)
        {
            //Contain the last GPS event for each user so that we can make
            //channel switches easier
            UserHash<GPSHistoryEventV2> lastGPSEventForUser = new UserHash<GPSHistoryEventV2>();

            int num = 0;

            // Hours between events within a day: 5000 per day gives 0.0048 h, about 17.3 seconds
            // apart.
            double timeStep = 24.0 / (double)entriesPerDay;

            // Checked before any insert, so a reversed range writes nothing.
            if (start > end)
            {
                throw new System.ArgumentException("Start time must be before end time.");
            }

            DateTime startDate = start;
            int duration = 0;
            Random random = new Random(4013);
            // Each pass is one day block starting at d. The inner loop moves startDate forward,
            // and the pass ends by resetting it to d plus one day.
            while (startDate <= end)
            {
                DateTime d = startDate;
                for (int i = 0; i < entriesPerDay; i++)
                {
                    // Each offset is computed from d rather than from the previous step, so
                    // rounding does not build up across the 5000 steps.
                    startDate = d.AddHours((double)i * timeStep);
                    double rnd = random.NextDouble();
                    // rnd is in [0,1). Values up to 0.25 give GPS and values above 0.25 up to 0.5
                    // give audio. The rest is split five ways, so each of those five kinds gets
                    // about 10 percent.
                    if (rnd <= 0.25)
                    {
                        GPSHistoryEventV2 gps = null;
                        User u = getRandomUser(random);
                        // A new fix is made when a coin flip exceeds 0.5 or the user has no cached
                        // GPS event; otherwise the cached event is sent again with a new time.
                        if (random.NextDouble() > 0.5 || !lastGPSEventForUser.ContainsKey(u))
                        {
                            ushort chan = (ushort)random.Next(ushort.MaxValue);
                            ushort zone = (ushort)random.Next(ushort.MaxValue);
                            PointF lastPos = GetLastPositionForUser(u);
                            float latitude = 0;
                            float longitude = 0;

                            // With no stored fix yet, latitude starts between 39 and 44 and
                            // longitude between -98 and -93.
                            if (lastPos.IsEmpty)
                            {
                                latitude = 39f + (float)random.NextDouble() * 5f;
                                longitude = -98f + (float)random.NextDouble() * 5f;
                            }
                            else
                            {
                                // Each later new fix is 0.1 higher in latitude than the last
                                // stored one, e.g. (40.0,-95.0) becomes (40.1,-95.0); longitude
                                // stays fixed.
                                latitude = lastPos.X + 0.1f;
                                longitude = lastPos.Y;
                            }

                            gps = new GPSHistoryEventV2(startDate, u, chan, zone, latitude, longitude, 100f);
                            fillHistoryEvent(gps, random);

                            // This array is shared with GetRandomEvent, so fixes from either
                            // generator continue the same track.
                            SetLastPositionForUser(u, new PointF(latitude, longitude));
                        }
                        else
                        {
                            // Reuses the cached object and only moves its timestamp, keeping the
                            // old channel, zone and position.
                            gps = lastGPSEventForUser[u];
                            gps.timestamp = startDate;
                        }

                        addNotes(manager.Insert(startDate, gps), random);
                        // A fresh copy is cached rather than gps itself, so the object just passed
                        // to Insert is not the one whose timestamp changes on a later reuse.
                        // Accuracy is reset to 100.
                        lastGPSEventForUser[u] = new GPSHistoryEventV2(gps.timestamp, gps.user, gps.chan, gps.zone, gps.lat, gps.lon, 100);
                    }
                    else if (rnd > 0.25 && rnd <= 0.5)
                    {
                        // This random number is stored as toGroup.
                        int reqID = random.Next(int.MaxValue);
                        ushort chan = (ushort)random.Next(ushort.MaxValue);
                        ushort zone = (ushort)random.Next(ushort.MaxValue);
                        User u = getRandomUser(random);
                        // Audio seconds and milliseconds form the AudioID together with the
                        // sending user.
                        ulong m_audio_seconds = (ulong)random.Next(int.MaxValue);
                        ushort m_audio_msecs = (ushort)random.Next(ushort.MaxValue);
                        AudioID id = new AudioID(u, m_audio_msecs, m_audio_seconds);


                        // Elapsed time is 0 to 49 whole seconds.
                        TimeSpan t = new TimeSpan(0, 0, random.Next(50));
                        // Next(2)==0 maps to direction value 1 and otherwise to 0, each about half
                        // the time.
                        AUDIOEVENT_DIR audio_dir = (AUDIOEVENT_DIR)(random.Next(2) == 0 ? 1 : 0);

                        AudioHistoryEventV2 evt = new AudioHistoryEventV2();
                        evt.timestamp = startDate;
                        evt.user = u;
                        evt.toUser = getRandomUser(random);
                        evt.toGroup = reqID;
                        evt.chan = chan;
                        evt.zone = zone;
                        evt.audio_id = id;
                        evt.event_elaps = t;
                        evt.audio_dir = audio_dir;
                        fillHistoryEvent(evt, random);

                        addNotes(manager.Insert(startDate, evt), random);
                    }
                    else
                    {
                        // Yields 0 to 4, with one branch for each value, so every pass inserts
                        // exactly one event.
                        int rand2 = random.Next(0, 5);
                        if (rand2 == 0)
                        {
                            ushort chan = (ushort)random.Next(ushort.MaxValue);
                            ushort zone = (ushort)random.Next(ushort.MaxValue);
                            TextHistoryEventV2 evt = new TextHistoryEventV2();
                            evt.timestamp = startDate;
                            evt.user = getRandomUser(random);
                            evt.chan = chan;
                            evt.zone = zone;
                            evt.toUser = getRandomUser(random);
                            evt.text = getRandomWords(random);
                            fillHistoryEvent(evt, random);

                            addNotes(manager.Insert(startDate, evt), random);
                        }
                        else if (rand2 == 1)
                        {
                            ushort chan = (ushort)random.Next(ushort.MaxValue);
                            ushort zone = (ushort)random.Next(ushort.MaxValue);
                            EmergencyHistoryEventV2 evt = new EmergencyHistoryEventV2();
                            evt.timestamp = startDate;
                            evt.user = getRandomUser(random);
                            evt.chan = chan;
                            evt.zone = zone;
                            fillHistoryEvent(evt, random);

                            addNotes(manager.Insert(startDate, evt), random);
                        }
                        else if (rand2 == 2)
                        {
                            ushort chan = (ushort)random.Next(ushort.MaxValue);
                            ushort zone = (ushort)random.Next(ushort.MaxValue);
                            CallAlertHistoryEventV2 evt = new CallAlertHistoryEventV2();
                            evt.timestamp = startDate;
                            evt.user = getRandomUser(random);
                            evt.toUser = getRandomUser(random);
                            evt.chan = chan;
                            evt.zone = zone;
                            fillHistoryEvent(evt, random);

                            addNotes(manager.Insert(startDate, evt), random);
                        }
                        else if (rand2 == 3)
                        {
                            ushort chan = (ushort)random.Next(ushort.MaxValue);
                            ushort zone = (ushort)random.Next(ushort.MaxValue);
                            bool active = random.Next(2) == 0;
                            UserStatusHistoryEventV2 evt = new UserStatusHistoryEventV2(startDate, getRandomUser(random), chan, zone, active);
                            fillHistoryEvent(evt, random);

                            addNotes(manager.Insert(startDate, evt), random);
                        }
                        else if (rand2 == 4)
                        {
                            // Geofence events get neither fillHistoryEvent nor addNotes, so their
                            // gateway, zone and channel names and their notes stay as the
                            // constructor leaves them.
                            User[] tmp = new User[1]{getRandomUser(random)};
                            GeoFenceConditionHistoryEvent evt = new GeoFenceConditionHistoryEvent(startDate, tmp[0]);
                            // userNames holds the picked user's ToString text.
                            evt.userNames = tmp[0].ToString();
                            evt.Name = "Some Fence";
                            manager.Insert(startDate, evt);
                        }
                    }

                    // Counted on every pass; since each pass inserts once, the total is days times
                    // entriesPerDay.
                    num++;

                    // With i below entriesPerDay (5000 here), only i == 0 passes, so the queue is
                    // flushed once per day right after that day's first insert. An entriesPerDay
                    // above 10000 would also flush at every 10000th entry.
                    if (i % 10000 == 0)
                    {
                        manager.FlushQueue();
                    }
                }

                // The next day block starts at midnight plus one day, whatever time the last entry
                // had; the loop stops once that start passes end.
                startDate = d.AddDays(1);
                duration++;
            }

            return num;
        }

        /// <summary>
        /// Builds one random event stamped with local time now, using the same mix and value ranges
        /// as the bulk inserter, and returns it without inserting it.
        /// </summary>
        public static HistoryEventV2 GetRandomEvent()
        {
            // A new unseeded Random is made on each call, so results vary between runs, unlike the
            // fixed-seed inserter.
            Random random = new Random();
            
            double rnd = random.NextDouble();
            DateTime time = DateTime.Now;

            // Created on each call, so no GPS event cached by an earlier call can be reused. Only
            // the shared lastUserPosition carries over between calls.
            UserHash<GPSHistoryEventV2> lastGPSEventForUser = new UserHash<GPSHistoryEventV2>();

            if (rnd <= 0.25)
            {
                GPSHistoryEventV2 gps = null;
                User u = getRandomUser(random);
                if (random.NextDouble() > 0.5 || !lastGPSEventForUser.ContainsKey(u))
                {
                    ushort chan = (ushort)random.Next(ushort.MaxValue);
                    ushort zone = (ushort)random.Next(ushort.MaxValue);
                    PointF lastPos = GetLastPositionForUser(u);
                    float latitude = 0;
                    float longitude = 0;

                    if (lastPos.IsEmpty)
                    {
                        latitude = 39f + (float)random.NextDouble() * 5f;
                        longitude = -98f + (float)random.NextDouble() * 5f;
                    }
                    else
                    {
                        latitude = lastPos.X + 0.1f;
                        longitude = lastPos.Y;
                    }

                    gps = new GPSHistoryEventV2(time, u, chan, zone, latitude, longitude, 100f);
                    fillHistoryEvent(gps, random);

                    // Updates the shared position array, so the next new GPS fix for this user,
                    // from either generator, is 0.1 further in latitude.
                    SetLastPositionForUser(u, new PointF(latitude, longitude));
                }
                else
                {
                    gps = lastGPSEventForUser[u];
                    gps.timestamp = time;
                }

                // The returned object is this new copy rather than gps itself.
                lastGPSEventForUser[u] = new GPSHistoryEventV2(gps.timestamp, gps.user, gps.chan, gps.zone, gps.lat, gps.lon, 100);
                
                return lastGPSEventForUser[u];
            }
            else if (rnd > 0.25 && rnd <= 0.5)
            {
                int reqID = random.Next(int.MaxValue);
                ushort chan = (ushort)random.Next(ushort.MaxValue);
                ushort zone = (ushort)random.Next(ushort.MaxValue);
                User u = getRandomUser(random);
                ulong m_audio_seconds = (ulong)random.Next(int.MaxValue);
                ushort m_audio_msecs = (ushort)random.Next(ushort.MaxValue);
                AudioID id = new AudioID(u, m_audio_msecs, m_audio_seconds);


                TimeSpan t = new TimeSpan(0, 0, random.Next(50));
                AUDIOEVENT_DIR audio_dir = (AUDIOEVENT_DIR)(random.Next(2) == 0 ? 1 : 0);

                AudioHistoryEventV2 evt = new AudioHistoryEventV2();
                evt.timestamp = time;
                evt.user = u;
                evt.toUser = getRandomUser(random);
                evt.toGroup = reqID;
                evt.chan = chan;
                evt.zone = zone;
                evt.audio_id = id;
                evt.event_elaps = t;
                evt.audio_dir = audio_dir;
                fillHistoryEvent(evt, random);

                return evt;
            }
            else
            {
                int rand2 = random.Next(0, 5);
                if (rand2 == 0)
                {
                    ushort chan = (ushort)random.Next(ushort.MaxValue);
                    ushort zone = (ushort)random.Next(ushort.MaxValue);
                    TextHistoryEventV2 evt = new TextHistoryEventV2();
                    evt.timestamp = time;
                    evt.user = getRandomUser(random);
                    evt.chan = chan;
                    evt.zone = zone;
                    evt.toUser = getRandomUser(random);
                    evt.text = getRandomWords(random);
                    fillHistoryEvent(evt, random);

                    return evt;
                }
                else if (rand2 == 1)
                {
                    ushort chan = (ushort)random.Next(ushort.MaxValue);
                    ushort zone = (ushort)random.Next(ushort.MaxValue);
                    EmergencyHistoryEventV2 evt = new EmergencyHistoryEventV2();
                    evt.timestamp = time;
                    evt.user = getRandomUser(random);
                    evt.chan = chan;
                    evt.zone = zone;
                    fillHistoryEvent(evt, random);

                    return evt;
                }
                else if (rand2 == 2)
                {
                    ushort chan = (ushort)random.Next(ushort.MaxValue);
                    ushort zone = (ushort)random.Next(ushort.MaxValue);
                    CallAlertHistoryEventV2 evt = new CallAlertHistoryEventV2();
                    evt.timestamp = time;
                    evt.user = getRandomUser(random);
                    evt.toUser = getRandomUser(random);
                    evt.chan = chan;
                    evt.zone = zone;
                    fillHistoryEvent(evt, random);

                    return evt;
                }
                else if (rand2 == 3)
                {

                    ushort chan = (ushort)random.Next(ushort.MaxValue);
                    ushort zone = (ushort)random.Next(ushort.MaxValue);
                    bool active = random.Next(2) == 0;
                    UserStatusHistoryEventV2 evt = new UserStatusHistoryEventV2(time, getRandomUser(random), chan, zone, active);
                    fillHistoryEvent(evt, random);

                    return evt;
                }
                else if (rand2 == 4)
                {
                    User[] tmp = new User[1] { getRandomUser(random) };
                    GeoFenceConditionHistoryEvent evt = new GeoFenceConditionHistoryEvent(time, tmp[0]);
                    evt.userNames = tmp[0].ToString();
                    evt.Name = "Some Fence";
                    return evt;
                }
            }

            return null;
        }

        /// <summary>
        /// One time in five, attaches 1 to 3 notes named note 0, note 1 and so on to the inserted
        /// object, each stamped with the object's timestamp.
        /// </summary>
        private static void addNotes(DBObject obj, Random random)
        {
            if (random.Next(5) == 0)
            {
                int numNotes = random.Next(1, 4);
                for (int i = 0; i < numNotes; i++)
                {
                    obj.AddNote(new DBNote(obj.Timestamp, "note " + i));
                }
            }
        }
    }
}

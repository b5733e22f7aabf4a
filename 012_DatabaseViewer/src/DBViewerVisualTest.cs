/*
 * Fills a HistoryEventListControl with generated history events, all built in the constructor.
 * Eight users cover the user kinds: radio, MDC, group, gateway, base, client, unknown id and
 * all-call. Loops over this cast create audio, text, emergency, call-alert, GPS and geofence
 * events. Every event goes into the same HistoryEventTable along with one shared empty notes
 * array.
 */
using DBManagerLib;
using System;
using System.Linq;
using System.Windows.Forms;
using TurboVUi;

namespace DatabaseViewer
{
    public partial class DBViewerVisualTest : Form
    {
        public DBViewerVisualTest()
        {
            // This must run first, because it creates the table control whose Table the next lines
            // read.
            InitializeComponent();


            // Passed with every event, so none of them carries notes.
            Note[] notes = new Note[0];

            HistoryEventTable historyEventTable = table.Table;


            // Each user gets a distinct id and one kind flag. The unknown and all-call users come
            // from User factory methods instead.
            User radio = new User( 111, "Radio" );
            radio.isMototrboRadio = true;

            User mdc = new User( 222, "MDC" );
            mdc.isMDC = true;

            User group = new User( 333, "Group" );
            group.isGroup = true;

            User gateway = new User( 444, "Gateway" );
            gateway.isGateway = true;

            User zone = new User( 555, "Base" );
            zone.isBase = true;

            User client = new User( 666, "Client" );
            client.isClient = true;

            User unknown = User.CreateUnknownId();

            User allcall = User.CreateAllCall();

            AUDIOEVENT_DIR[] dirs = new[]
            {
                AUDIOEVENT_DIR.INTERCOM,
                AUDIOEVENT_DIR.TX_PRIVATE,
                AUDIOEVENT_DIR.TX_GROUP,
                AUDIOEVENT_DIR.RX_GROUP,
                AUDIOEVENT_DIR.RX_MONITOR,
                AUDIOEVENT_DIR.RX_PRIVATE
            };

            // Order matters here. The pair loops use only an earlier user as sender and a later
            // one as receiver, for example radio to mdc but never mdc to radio, so allcall, being
            // last, is only ever a receiver in those loops.
            User[] users = new[]
            {
                radio,
                mdc,
                group,
                gateway,
                zone,
                client,
                unknown,
                allcall
            };

            // The outer loop stops one short because the inner loop starts at i + 1. With 8 users
            // that gives 7+6+5+4+3+2+1 = 28 pairs, each taking all 6 directions, for 168 audio
            // events.
            for ( int i = 0; i < users.Length - 1; i++ )
            {
                User from = users[i];

                for ( int j = i + 1; j < users.Length; j++ )
                {
                    User to = users[j];

                    foreach ( AUDIOEVENT_DIR dir in dirs )
                    {
                        AudioHistoryEventV2 evt = new AudioHistoryEventV2();
                        evt.user = from;
                        evt.toUser = to;
                        // Timestamps come from DateTime.Now during construction, so they differ
                        // only by build time.
                        evt.timestamp = DateTime.Now;
                        evt.audio_dir = dir;

                        historyEventTable.AddEvent( evt, notes );
                    }
                }
            }

            for ( int i = 0; i < users.Length - 1; i++ )
            {
                User from = users[i];

                for ( int j = i + 1; j < users.Length; j++ )
                {
                    User to = users[j];

                    // One text event per pair, 28 in all, each with the same body.
                    TextHistoryEventV2 evt = new TextHistoryEventV2();
                    evt.user = from;
                    evt.toUser = to;
                    evt.timestamp = DateTime.Now;
                    evt.text = "test text yeah!";

                    historyEventTable.AddEvent( evt, notes );
                }
            }

            // This loop runs the full length, so all 8 users, allcall included, get an emergency
            // event with identical channel and gateway fields.
            for ( int i = 0; i < users.Length; i++ )
            {
                EmergencyHistoryEventV2 evt = new EmergencyHistoryEventV2();
                evt.user = users[i];
                evt.gatewayIPAddress = "192.168.0.1";
                evt.chan = 100;
                evt.channelName = "channel name";
                evt.gatewayName = "some name";

                historyEventTable.AddEvent( evt, notes );
            }

            for ( int i = 0; i < users.Length - 1; i++ )
            {
                User from = users[i];

                for ( int j = i + 1; j < users.Length; j++ )
                {
                    User to = users[j];

                    CallAlertHistoryEventV2 evt = new CallAlertHistoryEventV2();
                    // users[i] is the same user as from, so this follows the other pair loops and
                    // yields 28 call alerts.
                    evt.user = users[i];
                    evt.toUser = to;

                    historyEventTable.AddEvent( evt, notes );
                }
            }

            // This loop stops at Length - 1 with no inner loop, so the first 7 users get a GPS
            // event and allcall gets none.
            for ( int i = 0; i < users.Length - 1; i++ )
            {
                User from = users[i];

                GPSHistoryEventV2 evt = new GPSHistoryEventV2();
                evt.user = from;

                historyEventTable.AddEvent( evt, notes );
            }

            // Same range as above, giving 7 geofence events. Altogether the form makes
            // 168+28+8+28+7+7 = 246 AddEvent calls.
            for ( int i = 0; i < users.Length - 1; i++ )
            {
                User from = users[i];

                GeoFenceConditionHistoryEvent evt = new GeoFenceConditionHistoryEvent();
                evt.user = from;
                evt.userNames = "bob joe tom";

                historyEventTable.AddEvent( evt, notes );
            }
        }
    }
}

/*
 * Turns history events, users and notes into ordered lists of sprites for display. The abstract
 * PresentationModel declares GetRenderInformation(object) and holds static helpers that the
 * subclasses share: a user-kind icon and label, an event-type icon, and a name-plus-id string.
 * Each subclass casts the object to one event type without checking it, so the caller must pass
 * the matching type or the cast throws InvalidCastException. Two-party events (text, audio, call
 * alert) first reorder their users so that a local user comes first, then add an arrow sprite
 * between the two users. The stop-event icon is drawn once when the type is initialized and is
 * then reused.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TurboVUi;
using SelvoRix;
using System.Drawing;
using GPSDisplay.MapGUI;
using System.Drawing.Drawing2D;

namespace DatabaseViewer
{
    public abstract class PresentationModel
    {
        /// <summary>
        /// Passed as the fifth IconSprite argument for the direction arrows, where the user icons
        /// pass ICON_REP_PADDING instead.
        /// </summary>
        public const int arrowPadding = 45;
        public const int ICON_REP_PADDING = 10;

        /// <summary>
        /// Side length in pixels of the stop-event bitmap, and the size requested from
        /// CommonImages.GetImage for every other event icon.
        /// </summary>
        public const int ICON_SIZE = 24;

        public abstract IEnumerable<ISprite> GetRenderInformation(Object obj);
        /// <summary>
        /// Drawn once by the static constructor; GetImageForEvent returns this same Image object on
        /// every call for a stop event.
        /// </summary>
        private static Image StopEventIcon;

        /// <summary>
        /// Null when the parameterless constructor is used; it is read back only through the Icon
        /// property.
        /// </summary>
        private System.Drawing.Icon icon;

        /// <summary>
        /// Runs once, before the type is first used, so StopEventIcon is ready before
        /// GetImageForEvent can return it.
        /// </summary>
        static PresentationModel()
        {
            StopSignRenderer renderer = new StopSignRenderer(
                new Font(
                    FontFamily.GenericSansSerif,
                    12,
                    FontStyle.Regular));

            StopEventIcon = new Bitmap(
                ICON_SIZE,
                ICON_SIZE);
            Graphics graphics = Graphics.FromImage(StopEventIcon);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // Insets the drawing by one pixel on each side: with ICON_SIZE 24 the sign is drawn at
            // (1,1) with width and height 24 - 2 = 22.
            int borderSize = 1;
            renderer.Render(
                graphics,
                borderSize,
                borderSize,
                StopEventIcon.Width - borderSize * 2,
                StopEventIcon.Height - borderSize * 2);
        }

        /// <summary>
        /// Uses the same branch order as GetImageFor, and the first match wins: id 0 gives "[???]"
        /// even for a group, and a user flagged both as a group and as a client gets "[GROUP]".
        /// Users that match no flag also fall through to "[???]".
        /// </summary>
        public static string GetAltTextFor(User user)
        {
            string label = "";
            if (user.id == 0) {
                label = "[???]";
            } else if (user.isGroup) {
                label = "[GROUP]";
            } else if (user.isClient || user.isBase) {
                label = "[CLIENT]";
            } else if (user.isMototrboRadio || user.isMDC) {
                label = "[RADIO]";
            } else {
                label = "[???]";
            }
            return label;
        }

        /// <summary>
        /// Returns a sprite that pairs a user-kind image with the same label that GetAltTextFor
        /// returns. hasGPS matters only for client or base users, where it picks CellPhoneUser over
        /// CellPhoneOrPcUser; the label stays "[CLIENT]" either way. Unlike the event icons, these
        /// images are requested without ICON_SIZE.
        /// </summary>
        public static IconSprite GetImageFor(User user, bool hasGPS)
        {
            System.Drawing.Image image = null;
            string label = "";
            if (user.id == 0) {
                image = CommonImages.GetImage(CommonImageEnum.UnknownUser);
                label = "[???]";
            } else if (user.isGroup) {
                image = CommonImages.GetImage(CommonImageEnum.GroupUser);
                label = "[GROUP]";
            } else if (user.isClient || user.isBase) {
                if (hasGPS) {
                    image = CommonImages.GetImage(CommonImageEnum.CellPhoneUser);
                    label = "[CLIENT]";
                } else {
                    image = CommonImages.GetImage(CommonImageEnum.CellPhoneOrPcUser);
                    label = "[CLIENT]";
                }
            } else if (user.isMototrboRadio || user.isMDC) {
                image = CommonImages.GetImage(CommonImageEnum.MobileUser);
                label = "[RADIO]";

            } else {
                image = CommonImages.GetImage(CommonImageEnum.UnknownUser);
                label = "[???]";
            }
            return new IconSprite(image, label, 0, 0, ICON_REP_PADDING, 0);

        }

        /// <summary>
        /// Tests the event's runtime type in a fixed order and returns the icon for the first
        /// match, so if one of these types derived from another, the earlier check would win. Any
        /// other type returns null, so callers must handle a null image.
        /// </summary>
        public static System.Drawing.Image GetImageForEvent(HistoryEventV2 evt)
        {
            if (evt is AudioHistoryEventV2) {
                return CommonImages.GetImage(CommonImageEnum.TransmitAudioCall, ICON_SIZE);
            }
            if (evt is TextHistoryEventV2) {
                return CommonImages.GetImage(CommonImageEnum.SendTextMessage, ICON_SIZE);
            }
            if (evt is StopHistoryEvent) {
                return StopEventIcon;
            }
            if (evt is GPSHistoryEventV2) {
                return CommonImages.GetImage(CommonImageEnum.GPSLocate, ICON_SIZE);
            }
            if (evt is EmergencyHistoryEventV2) {
                return CommonImages.GetImage(CommonImageEnum.TransmitEmergency, ICON_SIZE);
            }
            if (evt is CallAlertHistoryEventV2) {
                return CommonImages.GetImage(CommonImageEnum.CallAlert, ICON_SIZE);
            }
            if (evt is GeoFenceConditionHistoryEvent) {
                return CommonImages.GetImage(CommonImageEnum.GeoFenceCondition, ICON_SIZE);
            }
            return null;
        }

        /// <summary>
        /// Client users show only their name. All other users get their id appended, in hex for MDC
        /// users and in decimal otherwise. For example, id 255 gives "name (FF)" for an MDC user
        /// and "name (255)" for any other non-client user.
        /// </summary>
        public static string UserToString(User user)
        {
                string ret = user.name;
                if (!user.isClient) {
                        if (user.isMDC) {
                                ret += " (" + user.id.ToString("X") + ")";
                        }
                        else {
                                ret += " (" + user.id.ToString() + ")";
                        }
                }
                return ret;
        }


        /// <summary>
        /// Chains to the Icon overload, so Icon is null for models built this way.
        /// </summary>
        public PresentationModel()
            : this(null)
        {
        }

        public PresentationModel(Icon icon)
        {
            this.icon = icon;

        }

        public Icon Icon { get { return icon; } }

    }

    public class DefaultPresentationModel : PresentationModel
    {
        public DefaultPresentationModel()
        {
        }

        /// <summary>
        /// A null object yields an empty list. Any other object yields one TextSprite holding its
        /// ToString() text.
        /// </summary>
        public override IEnumerable<ISprite> GetRenderInformation(Object obj)
        {
            List<ISprite> list = new List<ISprite>();
            if (obj != null) {
                TextSprite text = new TextSprite(obj.ToString());
                list.Add(text);
            }
            return list;
        }
    }

    public class GeoFenceConditionEventModel : PresentationModel
    {


        public GeoFenceConditionEventModel()
        {
        }

        /// <summary>
        /// Passes hasGPS true, so a client or base user shows CellPhoneUser. The sprites follow in
        /// this order: user icon, userNames, the condition Name, and CondionMetFor formatted by
        /// Shared.TimeSpanFormat.ToShortString.
        /// </summary>
        public override IEnumerable<ISprite> GetRenderInformation(object obj)
        {
            List<ISprite> list = new List<ISprite>();
            GeoFenceConditionHistoryEvent geoFenceEvent = (GeoFenceConditionHistoryEvent)obj;

            IconSprite sprite = null;
            sprite = PresentationModel.GetImageFor(geoFenceEvent.user, true);
            list.Add(sprite);

            list.Add(new TextSprite(geoFenceEvent.userNames));
            list.Add(new TextSprite(geoFenceEvent.Name));
            string elapsed = Shared.TimeSpanFormat.ToShortString(geoFenceEvent.CondionMetFor);
            list.Add(new TextSprite(elapsed));
            return list;

        }
    }

    public class TextHistoryEventModel : PresentationModel
    {
        public TextHistoryEventModel()
            : base(null)
        {
        }


        public override IEnumerable<ISprite> GetRenderInformation(object obj)
        {
            List<ISprite> sprites = new List<ISprite>();
            TextHistoryEventV2 event2 = (TextHistoryEventV2)obj;

            UserDirectionInfo info = this.SplitUsers(event2);

            User localUser = info.localUser;
            User remoteUser = info.remoteUser;
            Image dirImage = null;
            string dir_str = "";

            // If SplitUsers swapped the pair, localUser is the recipient rather than the sender
            // event2.user, so the message is drawn as incoming ("<-"). If no swap happened,
            // localUser is the sender and the arrow points outward.
            if (localUser != event2.user) {
                dirImage = DatabaseViewer.Properties.Resources.left_arrow;
                dir_str = "<-";
            } else {
                dirImage = DatabaseViewer.Properties.Resources.arrow;
                dir_str = "->";
            }

            // Sprite order: local icon, local name, arrow, remote icon, remote name. The arrow
            // always sits between the two users.
            sprites.Add(GetImageFor(localUser, false));
            sprites.Add(new TextSprite(UserToString(localUser)));
            sprites.Add(new IconSprite(
                dirImage, 
                dir_str, 
                0,
                0,
                arrowPadding,
                0));
            sprites.Add(GetImageFor(remoteUser, false));
            sprites.Add(new TextSprite(UserToString(remoteUser)));
            return sprites;
        }

        /// <summary>
        /// Swaps the two users only when the sender is not local and the recipient is local. If
        /// both are local, or neither is, the sender stays first. The arrow fields are left null
        /// and empty because GetRenderInformation picks the arrow itself.
        /// </summary>
        public UserDirectionInfo SplitUsers(TextHistoryEventV2 event2)
        {
            User userA = event2.user;
            User userB = event2.toUser;

            if (!userA.IsLocal && userB.IsLocal) {
                User temp = userA;
                userA = userB;
                userB = temp;
            }

            return new UserDirectionInfo(userA, userB, null, "");
        }
    }
    public class EmergencyHistoryEventModel : PresentationModel
    {
        public EmergencyHistoryEventModel()
            : base(null)
        {
        }


        public override IEnumerable<ISprite> GetRenderInformation(object obj)
        {
            List<ISprite> sprites = new List<ISprite>();

            EmergencyHistoryEventV2 event2 = (EmergencyHistoryEventV2)obj;
            // An emergency shows only the sending user's icon and name, with no arrow and no
            // second user.
            sprites.Add(GetImageFor(event2.user, false));
            sprites.Add(new TextSprite(UserToString(event2.user)));

            return sprites;
        }

    }

    public class AudioHistoryEventModel : PresentationModel
    {
        public AudioHistoryEventModel()
            : base(null)
        {
        }

        public override IEnumerable<ISprite> GetRenderInformation(object obj)
        {
            List<ISprite> sprites = new List<ISprite>();
            AudioHistoryEventV2 event2 = (AudioHistoryEventV2)obj;
            UserDirectionInfo info = this.SplitUsers(event2);

            User localUser = info.localUser;
            User remoteUser = info.remoteUser;
            Image dirImage = null;
            string dir_str = "";

            // Direction here comes from audio_dir, not from comparing users. Any of the three RX
            // values draws an incoming arrow, and every other value draws an outgoing one.
            if (event2.audio_dir == AUDIOEVENT_DIR.RX_GROUP ||
                event2.audio_dir == AUDIOEVENT_DIR.RX_MONITOR ||
                event2.audio_dir == AUDIOEVENT_DIR.RX_PRIVATE) {
                dirImage = DatabaseViewer.Properties.Resources.left_arrow;
                dir_str = "<-";
            } else {
                dirImage = DatabaseViewer.Properties.Resources.arrow;
                dir_str = "->";
            }

            sprites.Add(GetImageFor(localUser, false));
            sprites.Add(new TextSprite(UserToString(localUser)));
            sprites.Add(new IconSprite(
                dirImage,
                dir_str,
                0,
                0,
                arrowPadding,
                0));
                
            sprites.Add(GetImageFor(remoteUser, false));
            sprites.Add(new TextSprite(UserToString(remoteUser)));
            // Formats the duration with one decimal under the current culture: 12.34 seconds
            // becomes "12.3s" and 12.36 seconds becomes "12.4s".
            sprites.Add(new TextSprite(string.Format("{0:0.0}s", event2.event_elaps.TotalSeconds)));
            return sprites;
        }

        /// <summary>
        /// Applies the same swap rule as the text model: the recipient moves first only when it is
        /// local and the sender is not.
        /// </summary>
        public UserDirectionInfo SplitUsers(AudioHistoryEventV2 event2)
        {
            User userA = event2.user;
            User userB = event2.toUser;

            if (!userA.IsLocal && userB.IsLocal) {
                User temp = userA;
                userA = userB;
                userB = temp;
            }

            return new UserDirectionInfo(userA, userB, null, "");
        }
    }

    /// <summary>
    /// Holds the two users ordered by a SplitUsers method. Every caller in this file passes a null
    /// arrowImage and an empty arrowString.
    /// </summary>
    public class UserDirectionInfo
    {
        public User localUser;
        public string arrowString;
        public Image arrowImage;
        public User remoteUser;
        public UserDirectionInfo(User localUser, User remoteUser, Image arrowImage, string arrowString)
        {
            this.localUser = localUser;
            this.remoteUser = remoteUser;
            this.arrowImage = arrowImage;
            this.arrowString = arrowString;
        }
    }

    public class CallAlertHistoryEventModel : PresentationModel
    {
        public CallAlertHistoryEventModel()
            : base(null)
        {
        }

        public override IEnumerable<ISprite> GetRenderInformation(object obj)
        {
            List<ISprite> sprites = new List<ISprite>();
            CallAlertHistoryEventV2 event2 = (CallAlertHistoryEventV2)obj;
            UserDirectionInfo info = this.SplitUsers(event2);

            User localUser = info.localUser;
            User remoteUser = info.remoteUser;
            Image dirImage = null;
            string dir_str = "";

            // Tests the opposite condition from the text model's check, with the same result: when
            // the sender is the local user the arrow points outward, and otherwise inward.
            if (event2.user == info.localUser) {
                dirImage = DatabaseViewer.Properties.Resources.arrow;
                dir_str = "->";
            } else {
                dirImage = DatabaseViewer.Properties.Resources.left_arrow;
                dir_str = "<-";
            }
            sprites.Add(GetImageFor(localUser, false));
            sprites.Add(new TextSprite(UserToString(localUser)));

            sprites.Add(new IconSprite(
                dirImage,
                dir_str,
                0,
                0,
                arrowPadding,
                0));

            sprites.Add(GetImageFor(remoteUser, false));
            sprites.Add(new TextSprite(UserToString(remoteUser)));
            return sprites;
        }

        public UserDirectionInfo SplitUsers(CallAlertHistoryEventV2 event2)
        {
            User userA = event2.user;
            User userB = event2.toUser;

            if (!userA.IsLocal && userB.IsLocal) {
                User temp = userA;
                userA = userB;
                userB = temp;
            }

            return new UserDirectionInfo(userA, userB, null, "");
        }
    }

    public class StopHistoryEventModel : PresentationModel
    {
        public override IEnumerable<ISprite> GetRenderInformation(object obj)
        {
            StopHistoryEvent event2 = (StopHistoryEvent)obj;
            // Builds the list from a fixed array of three sprites: user icon (with hasGPS true),
            // user name, and the stopped-for duration text.
            return new List<ISprite>(new ISprite[]{
                GetImageFor(event2.user, true),
                new TextSprite(UserToString(event2.user)),
                new TextSprite("Stopped for " + Shared.TimeSpanFormat.ToShortString(event2.stoppedFor))});
            
        }

        public StopHistoryEventModel()
        {
        }
    }

    public class GPSHistoryEventModel : PresentationModel,ISpeedDisplay
    {
        public GPSHistoryEventModel()
            : base(null)
        {
            // Mile units are the default; assigning SpeedConverter later changes the units used by
            // later GetRenderInformation calls.
            this.SpeedConverter = new MileUnitConverter();
        }

        public override IEnumerable<ISprite> GetRenderInformation(object obj)
        {
            List<ISprite> sprites = new List<ISprite>();
            GPSHistoryEventV2 event2 = (GPSHistoryEventV2)obj;

            sprites.Add(GetImageFor(event2.user, true));
            sprites.Add(new TextSprite(UserToString(event2.user)));


            
            // Passes speed to the converter with DistanceUnit.Mile, and the int cast drops the
            // fraction (37.9 becomes 37) before the converter's per-hour abbreviation is appended.
            // If SpeedConverter has been set to null, this line throws.
            string speed_string =
                ((int)this.SpeedConverter.Convert( event2.speed, DistanceUnit.Mile)).ToString() + " " + this.SpeedConverter.PerHourAbbreviation;
            sprites.Add(new TextSprite(speed_string));
         
            return sprites;
        }
        private IDistanceConvert cv;
        

        public IDistanceConvert SpeedConverter
        {
            get { return this.cv; }
            set {
                this.cv = value;
            }
        }
    }

        public class UserStatusHistoryEventModel : PresentationModel
        {

                public UserStatusHistoryEventModel()
                        : base(null)
                {
                }

                public override IEnumerable<ISprite> GetRenderInformation(object obj)
                {
                    List<ISprite> sprites = new List<ISprite>();
                    UserStatusHistoryEventV2 event2 = (UserStatusHistoryEventV2)obj;

                    // The null-conditional operator turns a null user into an empty string, so the
                    // text becomes "USERSTATUS: AVAILABLE:" followed by the availability value.
                    sprites.Add(new TextSprite(("USERSTATUS:" + event2.user?.ToString() + " AVAILABLE:" + event2.available)));

                    return sprites;
                }
        }

        public class DBNoteModel : PresentationModel
        {
                public DBNoteModel()
                        : base(null)
                {
                }

                public override IEnumerable<ISprite> GetRenderInformation(object obj)
                {
                    List<ISprite> sprites = new List<ISprite>();
                    // Notes are not history events: they show a note icon labelled "[NOTE]"
                    // followed by the note's Value text.
                    DBManagerLib.Note event2 = (DBManagerLib.Note)obj;

                    System.Drawing.Image image = SelvoRix.CommonImages.GetImage(CommonImageEnum.HistoryEventNote);
                    // Passes 60 as the third IconSprite argument, where the user icons pass 0.
                    sprites.Add(new IconSprite(image, "[NOTE]", 60, 0, ICON_REP_PADDING, 0));
                    sprites.Add(new TextSprite(event2.Value));

                    return sprites;
                }
        }
}

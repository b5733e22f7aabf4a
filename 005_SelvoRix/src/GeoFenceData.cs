/*
 * Serializable data objects for map geofences, route corridors, image overlays, fence alert
 * conditions and map-cache statistics, plus a distance helper built on the GMap.NET projection.
 * GeoFenceData keeps its points and conditions in arrays; its list properties copy them in and
 * out, so changing a returned list never changes the fence. Conditions are added and removed by
 * building a new array and swapping the reference. GeoFenceRouteData flattens its route segments
 * into the fence's point list and measures hits by the distance to a segment, which
 * GMapsDistanceMeasurer.Instance computes. FenceConditionFileSettings builds its display name from
 * its fence type, hit-test kind and speed settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

using GMap.NET;
using GMap.NET.MapProviders;

namespace SelvoRix
{
    /// <summary>
    /// A user-defined geofence.
    /// </summary>
    [Serializable]
    public class GeoFenceData : ICloneable
    {
        /// <summary>
        /// The fields are public and are the stored state behind the properties below; the route
        /// subclass's Clone writes them directly.
        /// </summary>
        public string name;
        public bool displayName;
        public bool isVisible;
        public bool isAreaName;
        public Color color;
        /// <summary>
        /// Backing array for Points, which hands out a new list on each read and stores a new array
        /// on each write.
        /// </summary>
        public PointDoubleData[] pointAry;

        /// <summary>
        /// Backing array for the conditions; it is replaced wholesale on every change, never edited
        /// in place.
        /// </summary>
        public FenceConditionFileSettings[] fenceConditionData;

        /// <summary>
        /// Chains to the named constructor with an empty name, white and an empty point set, so
        /// every flag and array gets its default.
        /// </summary>
        public GeoFenceData() : this("", Color.White) { }

        /// <summary>
        /// Copies the given <paramref name="fence"/>.
        /// </summary>
        public GeoFenceData(GeoFenceData fence)
        {
            if (fence == null)
            {
                throw new ArgumentNullException("Cannot copy null fence.");
            }

            // Points and FenceConditionData go through the list-copying properties, so the copy
            // gets its own arrays, though the element objects are the ones the source holds.
            this.Name = fence.Name;
            this.ShouldRenderName = fence.ShouldRenderName;
            this.Color = fence.Color;
            this.Points = fence.Points;
            this.FenceConditionData = fence.FenceConditionData;
            this.isVisible = fence.isVisible;
            this.isAreaName = fence.isAreaName;
        }

        /// <summary>
        /// Constructs a new empty named fence of color <paramref name="color"/>.
        /// </summary>
        public GeoFenceData(string name, Color color) : this(name, color, new PointDoubleData[0]) { }

        /// <summary>
        /// Constructs a new named fence of color <paramref name="color"/>, with the given set of points.
        /// </summary>
        public GeoFenceData(string name, Color color, IEnumerable<PointDoubleData> points)
        {
            // A null set of points is rejected before any state is set.
            if (points == null) { throw new ArgumentNullException("Points cannot be null."); }

            this.Name = name;
            this.Color = color;
            // Rebuilding from ARGB drops the color's name, so the stored color holds only its
            // channel values; for example, Color.Red becomes an unnamed color with A=255, R=255,
            // G=0, B=0.
            if (this.Color.IsNamedColor)
            {
                this.Color = Color.FromArgb(color.A, color.R, color.G, color.B);
            }
            // The list copy means later changes to the caller's collection don't reach this fence.
            this.Points = new List<PointDoubleData>(points);

            // A new fence starts with no conditions, its name displayed, visible, and not marked
            // as an area name.
            this.fenceConditionData = new FenceConditionFileSettings[0];
            this.displayName = true;
            this.isVisible = true;
            this.isAreaName = false;
        }

        public bool ShouldRenderName
        {
            get { return this.displayName; }
            set { this.displayName = value; }
        }

        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.isVisible = value; }
        }

        public bool IsAreaName
        {
            get { return this.isAreaName; }
            set { this.isAreaName = value; }
        }

        /// <summary>
        /// An arbitrary string user identifier for this fence.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// The display color to use for this fence.
        /// </summary>
        public Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }

        /// <summary>
        /// The points that make up this fence.
        /// </summary>
        public virtual List<PointDoubleData> Points
        {
            // Each read returns a new list over the same point objects, so adding or removing
            // entries has no effect until the list is assigned back.
            get { return new List<PointDoubleData>(this.pointAry); }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Points cannot be null.");
                }
                // Stores a snapshot array of the given list, so the caller can keep changing its
                // list without touching the fence.
                this.pointAry = value.ToArray();
            }
        }

        /// <summary>
        /// Makes a deep copy of the points in this fence.
        /// </summary>
        public List<PointDoubleData> PointsDeepCopy
        {
            get
            {
                var copy = new List<PointDoubleData>();
                // Unlike Points, each point is rebuilt through the PointDoubleData copy
                // constructor, so the copies can be changed without touching this fence.
                foreach (var point in this.pointAry)
                {
                    copy.Add(new PointDoubleData(point));
                }
                return copy;
            }
        }

        /// <summary>
        /// The set of display conditions to apply to this fence.
        /// </summary>
        public List<FenceConditionFileSettings> FenceConditionData
        {
            get
            {
                return new List<FenceConditionFileSettings>(this.fenceConditionData);
            }
            // Replaces the array with a snapshot of the given list; a null list fails inside
            // ToArray.
            set { this.fenceConditionData = value.ToArray(); }
        }

        /// <summary>
        /// Thread-safe add operation.
        /// </summary>
        public void AddFenceCondition(FenceConditionFileSettings condition)
        {
            if (condition == null) { throw new ArgumentNullException("Fence condition cannot be null."); }

            // The lock is taken on this fence, so adds and removes are serialised. The setter
            // takes no lock at all.
            lock (this)
            {
                // Copy-on-write: a new array is built and then swapped in, so a list a caller
                // already took from FenceConditionData keeps the older set.
                var tmp = new List<FenceConditionFileSettings>(fenceConditionData);
                tmp.Add(condition);
                this.fenceConditionData = tmp.ToArray();
            }
        }

        /// <summary>
        /// Thread-safe remove operation.
        /// </summary>
        /// <returns>True if the condition was removed, false otherwise.</returns>
        public bool RemoveFenceCondition(FenceConditionFileSettings condition)
        {
            // Null is reported as not removed, and no lock is taken.
            if (condition == null) { return false; }

            lock (this)
            {
                var tmp = new List<FenceConditionFileSettings>(this.fenceConditionData);
                // List.Remove finds the condition through Equals and takes out only its first
                // occurrence.
                bool retVal = tmp.Remove(condition);
                // The array is swapped even when nothing matched, leaving the same contents in a
                // new array.
                this.fenceConditionData = tmp.ToArray();
                return retVal;
            }
        }

        public override string ToString()
        {
            return this.name;
        }

        public virtual object Clone()
        {
            // Goes through the copy constructor, so the clone has its own point and condition
            // arrays.
            return new GeoFenceData(this);
        }
    }

    /// <summary>
    /// A line string route version of geofence data.
    /// </summary>
    [Serializable]
    public class GeoFenceRouteData : GeoFenceData
    {
        /// <summary>
        /// Corridor size in kilometres, read and written through SizeInKilometers; the default
        /// constructor sets 0.25.
        /// </summary>
        public double size;

        /// <summary>
        /// Route segments in order; the fence's Points are built by flattening the points of these
        /// segments.
        /// </summary>
        public RouteData[] routeWaypointIndices;

        public GeoFenceRouteData() : this("", Color.White, new RouteData[0], .25) { }

        /// <summary>
        /// Starts from a default route fence and then overwrites every field, including the
        /// base-class ones, from this instance.
        /// </summary>
        public override object Clone()
        {
            // The field arrays are shared with the original rather than rebuilt; the base Clone
            // copies them.
            var copy = new GeoFenceRouteData() 
            { 
                name = this.name,
                isVisible = this.isVisible,
                isAreaName = this.isAreaName,
                displayName = this.displayName,
                color = this.color,
                pointAry = this.pointAry,
                fenceConditionData = this.fenceConditionData,
                size = this.size,
                routeWaypointIndices = this.routeWaypointIndices
            };
            return copy;
        }

        /// <summary>
        /// No base constructor is named, so the base parameterless one runs first and sets the
        /// empty condition array, the display flags and an empty point set before this body runs.
        /// </summary>
        public GeoFenceRouteData(string name, Color color, IEnumerable<RouteData> routeWaypointIndices, double radiusInKm)
        {
            this.Name = name;
            this.Color = color;
            // Only known colors are rebuilt from their ARGB values here, which drops the color's
            // name the same way the base constructor does.
            if (this.color.IsKnownColor)
            {
                this.Color = Color.FromArgb(color.A, color.R, color.G, color.B);
            }
            this.SizeInKilometers = radiusInKm;

            // The list constructor throws if the given segments are null, so a route fence always
            // has a segment array.
            this.RouteSegmentsCopy = new List<RouteData>(routeWaypointIndices);

            var points = new List<PointDoubleData>();
            // Points are concatenated in segment order, so segments with 3 and 2 points give a
            // fence of 5 points, each one a fresh copy.
            for (int i = 0; i < this.RouteSegmentsCopy.Count; i++)
            {
                // Translate each route segment into a list of vertices
                foreach (var pt in this.RouteSegmentsCopy[i].Points)
                {
                    points.Add(new PointDoubleData(pt));
                }
            }
            this.Points = points;
        }

        /// <summary>
        /// Only the segment array changes here; the flattened Points are not rebuilt. An index
        /// outside the list throws from RemoveAt.
        /// </summary>
        public void RemoveRouteSegment(int index)
        {
            var copy = this.RouteSegmentsCopy;
            copy.RemoveAt(index);
            this.routeWaypointIndices = copy.ToArray();
        }

        /// <summary>
        /// The getter returns a new list each time, so changes count only after the list is
        /// assigned back or go through RemoveRouteSegment.
        /// </summary>
        public List<RouteData> RouteSegmentsCopy
        {
            get
            {
                return new List<RouteData>(this.routeWaypointIndices);
            }
            set { this.routeWaypointIndices = value.ToArray(); }
        }

        /// <summary>
        /// With no segments this gives RouteData.Empty rather than throwing.
        /// </summary>
        public RouteData FirstRouteSegment
        {
            get
            {
                if (this.routeWaypointIndices.Length > 0)
                {
                    return this.routeWaypointIndices[0];
                }
                else
                {
                    return RouteData.Empty;
                }
            }
        }

        /// <summary>
        /// With no segments this gives RouteData.Empty; with one segment it returns the same
        /// segment as FirstRouteSegment.
        /// </summary>
        public RouteData LastRouteSegment
        {
            get
            {
                if (this.routeWaypointIndices.Length > 0)
                {
                    return this.routeWaypointIndices[this.routeWaypointIndices.Length - 1];
                }
                else
                {
                    return RouteData.Empty;
                }
            }
        }

        public double SizeInKilometers
        {
            get { return this.size; }
            set { this.size = value; }
        }

        #region static tests

        /// <summary>
        /// A point is a hit when its distance in kilometres to the segment from (x1,y1) to (x2,y2)
        /// is at most radius; the float inputs are widened to double.
        /// </summary>
        public static bool lineHitTest(float x1, float y1, float x2, float y2, float x3, float y3, double radius)
        {
            return distanceToSegment(x1, y1, x2, y2, x3, y3) <= radius;
        }

        /// <summary>
        /// Returns the distance in kilometres from (x3,y3) to the nearest point of the segment from
        /// (x1,y1) to (x2,y2), where x is latitude and y is longitude.
        /// </summary>
        public static double distanceToSegment(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            double px = x2 - x1;
            double py = y2 - y1;

            double outX = x1;
            double outY = y1;

            // A zero-length segment skips the projection, which would divide by zero, and measures
            // to (x1,y1) instead.
            if (px != 0 || py != 0)
            {
                // Nearest point on segment to test point
                double u = ((x3 - x1) * px + (y3 - y1) * py) / (px * px + py * py);
                // Clamping u to 0..1 keeps the nearest point on the segment; for (0,0)-(2,0) and
                // test point (3,1), u = 6/4 = 1.5 becomes 1, giving (2,0), while test point (1,1)
                // gives u = 0.5 and (1,0).
                u = Math.Max(0, Math.Min(1, u));
                outX = x1 + u * px;
                outY = y1 + u * py;
            }
            // The nearest point is found in flat degree coordinates, but the final distance is
            // measured through the GMap projection.
            return GMapsDistanceMeasurer.Instance.DistanceInKm(outX, outY, x3, y3);
        }

        #endregion
    }

    [Serializable]
    public class ImageOverlayData
    {
        /// <summary>
        /// Image corners; the four-argument constructors reorder them so topLeft has the smaller x
        /// and the larger y.
        /// </summary>
        public PointDoubleData topLeft, bottomRight;

        public Color transparentColor;

        public double opacity;

        public RotateFlipType rotateFlipType;

        public string imagePath;

        public string name;

        /// <summary>
        /// Both corners start at default points, which makes a zero-size overlay with no image
        /// path.
        /// </summary>
        public ImageOverlayData() : this("", new PointDoubleData(), new PointDoubleData()) { }

        /// <summary>
        /// Defaults to magenta as the transparent color and full opacity.
        /// </summary>
        public ImageOverlayData(string image, PointDoubleData topLeft, PointDoubleData bottomRight) : this(image, topLeft, bottomRight, Color.Magenta, 1.0) { }

        /// <summary>
        /// Deep copy.
        /// </summary>
        public ImageOverlayData(ImageOverlayData data)
        {
            // New corner point objects mean that Translate on the copy leaves the source's corners
            // unchanged.
            this.topLeft = new PointDoubleData(data.topLeft);
            this.bottomRight = new PointDoubleData(data.bottomRight);
            this.transparentColor = data.transparentColor;
            this.opacity = data.opacity;
            this.rotateFlipType = data.rotateFlipType;
            this.imagePath = data.imagePath;
            this.name = data.name;
        }

        /// <summary>
        /// Constructs an image overlay with proper corners.
        /// </summary>
        public ImageOverlayData(string image, PointDoubleData topLeft, PointDoubleData bottomRight, Color transparentColor, double opacity)
        {
            this.imagePath = image;
            // Any two opposite corners may be given; taking min and max sorts them, so (5,1) and
            // (2,4) become topLeft (2,4) and bottomRight (5,1).
            double x1 = Math.Min(topLeft.x, bottomRight.x);
            double y1 = Math.Min(topLeft.y, bottomRight.y);
            double x2 = Math.Max(topLeft.x, bottomRight.x);
            double y2 = Math.Max(topLeft.y, bottomRight.y);
            // Top-left takes the larger y, so y grows upward, as latitude does.
            this.topLeft = new PointDoubleData(x1, y2);
            this.bottomRight = new PointDoubleData(x2, y1);
            this.opacity = opacity;
            this.transparentColor = transparentColor;
            this.RotateFlipType = RotateFlipType.RotateNoneFlipNone;
            this.name = "";
        }

        public override bool Equals(object obj)
        {
            // Equality compares rotation, image path, opacity and both corners; name and
            // transparent color are not part of it.
            if (obj != null && (obj is ImageOverlayData))
            {
                ImageOverlayData other = (ImageOverlayData)obj;
                return this.rotateFlipType == other.rotateFlipType &&
                    this.imagePath.Equals(other.imagePath) &&
                    this.opacity == other.opacity &&
                    other.bottomRight.Equals(this.bottomRight) &&
                    other.topLeft.Equals(this.topLeft);
            }
            return false;
        }

        public RotateFlipType RotateFlipType
        {
            get { return this.rotateFlipType; }
            set { this.rotateFlipType = value; }
        }

        public Color TransparentColor
        {
            get { return this.transparentColor; }
            set { this.transparentColor = value; }
        }

        public double Opacity
        {
            get { return this.opacity; }
            set { this.opacity = value; }
        }

        public string ImagePath
        {
            get { return this.imagePath; }
            set { this.imagePath = value; }
        }

        public PointDoubleData TopLeft
        {
            get { return this.topLeft; }
            set { this.topLeft = value; }
        }

        public PointDoubleData BottomRight
        {
            get { return this.bottomRight; }
            set { this.bottomRight = value; }
        }

        /// <summary>
        /// Translates the overlay corners by the given delta.
        /// </summary>
        public void Translate(double dx, double dy)
        {
            // Both corners move in place by the same delta, so the overlay keeps its size.
            this.topLeft.Translate(dx, dy);
            this.bottomRight.Translate(dx, dy);
        }
    }

    [Serializable]
    public class FenceConditionFileSettings
    {
        public bool applyToAllUsers;
        public TurboVUi.User[] users;
        public int persistenceMS;
        public string userDefinedName;

        /// <summary>
        /// Copied by copy() but not set by either constructor, so new conditions start as
        /// non-alert.
        /// </summary>
        public bool IsAlertCondition = false;

        public HitTestType hitTest;
        public FenceType fenceType;
        public double speed;
        public NumberCheck numberCheck;

        public int congestedCount;
        /// <summary>
        /// Starts as an empty list; copy() makes it the same list object as the source's.
        /// </summary>
        public List<int> contactGroupUIDs = new List<int>();

        /// <summary>
        /// The chained constructor already sets applyToAllUsers to true because the user array is
        /// empty.
        /// </summary>
        public FenceConditionFileSettings()
            : this(1000, new TurboVUi.User[0], "", FenceType.HIT_TEST, HitTestType.INSIDE)
        {
            this.applyToAllUsers = true;
        }

        /// <summary>
        /// A negative persistence or a null user array throws before any field is set.
        /// </summary>
        public FenceConditionFileSettings(int persistenceMS, TurboVUi.User[] users, string description, FenceType type, HitTestType hitTest)
        {
            if (persistenceMS < 0)
            {
                throw new ArgumentOutOfRangeException("Persistence time cannot be negative.");
            }
            if (users == null)
            {
                throw new ArgumentNullException("Users may not be null");
            }
            // The users are copied into a new array, so later changes to the caller's array don't
            // reach this condition.
            this.users = new List<TurboVUi.User>(users).ToArray();
            this.userDefinedName = description;
            // An empty user list means the condition applies to everyone.
            this.applyToAllUsers = this.users.Length == 0;
            this.persistenceMS = persistenceMS;
            this.fenceType = type;
            this.hitTest = hitTest;
        }

        /// <summary>
        /// Value fields are copied, but users and contactGroupUIDs end up as the same array and
        /// list objects as the source's, so later changes to those objects show up in both.
        /// </summary>
        public void copy(FenceConditionFileSettings settings)
        {
            this.applyToAllUsers = settings.ApplyToAllUsers;
            this.users = settings.users;
            this.persistenceMS = settings.persistenceMS;
            this.userDefinedName = settings.userDefinedName;
            this.hitTest = settings.hitTest;
            this.fenceType = settings.fenceType;
            this.speed = settings.speed;
            this.numberCheck = settings.numberCheck;
            this.congestedCount = settings.congestedCount;
            this.IsAlertCondition = settings.IsAlertCondition;
            this.contactGroupUIDs = settings.contactGroupUIDs;
        }

        public HitTestType HitTest
        {
            get { return this.hitTest; }
            set { this.hitTest = value; }
        }

        /// <summary>
        /// Formats the given time into DdHhMmSs notation.
        /// </summary>
        public string FormatTime(int milliseconds)
        {
            // Each part is taken from the remaining minutes, largest unit first, and parts that
            // come out empty are left out of the result.
            string time = "";
            // Every threshold below is in minutes; for example, 90061000 ms gives 1501.0167
            // minutes.
            double remainingMinutes = ((double)milliseconds) / 1000.0 / 60;
            string days = "", hours = "", minutes = "", secs = "";
            int minutesPerDay = 24 * 60;
            // The day and hour counts truncate, and the whole units are taken off the remainder;
            // for example, 5400000 ms is 90 minutes, which gives no days and 1h with 30 minutes
            // left.
            if (remainingMinutes >= minutesPerDay)
            {
                int numDays = ((int)remainingMinutes) / (minutesPerDay);
                remainingMinutes -= numDays * minutesPerDay;
                days = numDays.ToString() + "d";
            }
            if (remainingMinutes >= 60)
            {
                int hrs = ((int)remainingMinutes) / 60;
                remainingMinutes -= hrs * 60;
                hours = hrs.ToString() + "h";
            }
            // Truncating leaves the part of a minute for the seconds step; 30000 ms is 0.5
            // minutes, so mins is 0 and the seconds become 30s.
            int mins = (int)remainingMinutes;
            if (mins > 0)
            {
                minutes = mins.ToString() + "m";
                remainingMinutes -= mins;
            }
            // Seconds are truncated too, so 500 ms gives 0 and no seconds part.
            if (remainingMinutes > 0)
            {
                secs = ((int)(remainingMinutes * 60)).ToString() + "s";
                remainingMinutes = 0;
            }
            List<string> strs = new List<string>();
            if (!String.IsNullOrEmpty(days))
            {
                strs.Add(days);
            }
            if (!String.IsNullOrEmpty(hours))
            {
                strs.Add(hours);
            }
            if (!String.IsNullOrEmpty(minutes))
            {
                strs.Add(minutes);
            }
            if (!String.IsNullOrEmpty(secs))
            {
                strs.Add(secs);
            }
            time = String.Join(" ", strs.ToArray());
            // With no part left, for zero, a negative value or under one second, the result is
            // "0s"; 86400000 ms gives just "1d".
            if (String.IsNullOrEmpty(time))
            {
                time = "0s";
            }
            return time;
        }

        /// <summary>
        /// The name is built from the fence type, the hit-test kind and, for speed fences, the
        /// comparison and speed; any fence type or comparison not listed throws ArgumentException.
        /// </summary>
        public virtual string GeneratedName(DistanceUnit units)
        {
            string hitTestString = this.hitTest.ToString().ToLower();
            // The enum name is lower-cased and then capitalised, so INSIDE becomes "Inside".
            hitTestString = Char.ToUpper(hitTestString[0]) + hitTestString.Substring(1);
            string persistence = this.FormatTime(persistenceMS);
            switch (this.fenceType)
            {
                case FenceType.HIT_TEST:
                    return string.Format("{0}", hitTestString);
                case FenceType.STOP:
                    return string.Format("Stopped {0}", hitTestString);
                case FenceType.SPEED:
                    string speedQualifier = "";
                    switch (this.numberCheck)
                    {
                        // Speed names need a GREATER_THAN or LESS_THAN check; any other value
                        // throws.
                        case NumberCheck.GREATER_THAN:
                            speedQualifier = ">";
                            break;
                        case NumberCheck.LESS_THAN:
                            speedQualifier = "<";
                            break;
                        default:
                            throw new ArgumentException("Unhandled numbercheck type: " + this.numberCheck.ToString());
                    }
                    double speedInSettingsUnits = 0;
                    // The stored speed is used as-is for miles; for kilometres it is converted and
                    // rounded up. Any other unit leaves the value at 0.
                    switch (units)
                    {
                        case DistanceUnit.Mile:
                            speedInSettingsUnits = this.speed;
                            break;
                        case DistanceUnit.Kilometer:
                            speedInSettingsUnits = (int)Math.Ceiling(new KilometerUnitConverter().Convert(this.speed, DistanceUnit.Mile));
                            break;
                    }
                    // The unit's enum name goes into the text, so a stored speed of 50
                    // greater-than with INSIDE in miles reads "Speed > 50 Mile Inside"; the speed
                    // is truncated to an integer.
                    return string.Format("Speed {0} {1} " + units.ToString() + " {2}", speedQualifier, (int)speedInSettingsUnits, hitTestString);
                default:
                    throw new ArgumentException("Unhandled fence type: " + this.fenceType.ToString());
            }
        }

        public bool HasGeneratedName(DistanceUnit units)
        {
            // True when no user name is set, because GetName then falls back to the generated
            // text, or when the user name matches the generated text exactly.
            return this.GetName(units) != null && this.GetName(units) == this.GeneratedName(units);
        }

        public string GetName(DistanceUnit units)
        {
            // A null, empty or whitespace-only user name falls back to the generated name, which
            // can throw for unhandled types.
            if (this.userDefinedName == null || string.IsNullOrEmpty(this.userDefinedName.Trim()))
            {
                return this.GeneratedName(units);
            }
            return this.userDefinedName;
        }

        public void SetName(string name)
        {
            this.userDefinedName = name;
        }

        public virtual bool ApplyToAllUsers
        {
            get { return this.applyToAllUsers; }
            set
            {
                this.applyToAllUsers = value;
            }
        }

        /// <summary>
        /// Returns a new list over the user array, so callers can't change the stored users through
        /// it.
        /// </summary>
        public virtual List<TurboVUi.User> User
        {
            get { return new List<TurboVUi.User>(this.users); }
        }

        public override string ToString()
        {
            // Always names the condition in miles, for example
            // "FenceConditionFileSettings[Inside]".
            return this.GetType().Name + "[" + this.GetName(DistanceUnit.Mile) + "]";
        }
    }

    [Serializable]
    public class GMapCacheStats
    {
        public MapType[] mapTypes;
        public double minZoom;
        public double maxZoom;
        public TurboRectLatLng viewport;

        /// <summary>
        /// The property setters are private and written only by the constructor; the public fields
        /// are the stored state.
        /// </summary>
        public MapType[] MapTypes
        {
            get { return this.mapTypes; }
            private set { this.mapTypes = value; }
        }

        public double MinZoom
        {
            get { return this.minZoom; }
            private set { this.minZoom = value; }
        }

        public double MaxZoom
        {
            get { return this.maxZoom; }
            private set { this.maxZoom = value; }
        }

        public TurboRectLatLng Viewport
        {
            get { return this.viewport; }
            private set { this.viewport = value; }
        }

        /// <summary>
        /// The given map-type array is stored as-is, not copied.
        /// </summary>
        public GMapCacheStats(MapType[] types, double minZoom, double maxZoom, TurboRectLatLng viewport)
        {
            this.MapTypes = types;
            this.MinZoom = minZoom;
            this.MaxZoom = maxZoom;
            this.Viewport = viewport;
        }
    }

    /// <summary>
    /// Measures distances between points using the GMap projection's distance function.
    /// </summary>
    public class GMapsDistanceMeasurer : IDistanceMeasure
    {
        /// <summary>
        /// Created once in the static constructor and shared through Instance; the public
        /// constructor still allows separate instances.
        /// </summary>
        private static readonly GMapsDistanceMeasurer singleton;

        static GMapsDistanceMeasurer()
        {
            singleton = new GMapsDistanceMeasurer();
        }

        public GMapsDistanceMeasurer() { }

        public static GMapsDistanceMeasurer Instance
        {
            get { return singleton; }
        }

        /// <summary>
        /// Returns the distance between these points in kilometers.
        /// </summary>
        public double DistanceInKm(double x1, double y1, double x2, double y2)
        {
            // PointLatLng takes latitude first, so x is latitude and y is longitude.
            var pt1 = new PointLatLng(x1, y1);
            var pt2 = new PointLatLng(x2, y2);
            // The empty provider is used only for its projection's distance function; the result
            // is in kilometres.
            return ((GMapProvider)GMapProviders.EmptyProvider).Projection.GetDistance(pt1, pt2);
        }
    }
}

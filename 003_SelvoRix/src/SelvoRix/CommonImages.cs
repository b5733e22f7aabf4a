/*
 * Builds recolored, faded and resized icon images from embedded resources chosen by enum, and
 * caches each distinct request. The GetImage overloads fill in defaults and all end in the
 * five-argument overload, which validates its input, packs it into a CommonImageState key and,
 * under lockObj, returns the cached image or builds it with CreateImageFromState. That builder
 * loads the base resource through a second per-enum cache, runs color-matrix passes (grayscale,
 * tint, inversion, alpha) and draws the result into a new 32-bit ARGB bitmap. ApplyEffectsToImage
 * runs the same passes on a caller's image without caching, and the map bubble methods return
 * resources untouched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DispatchCore.Properties;

namespace SelvoRix
{
    public static class CommonImages
    {
        /// <summary>
        /// Size sentinel: zero keeps the source image's width and height instead of forcing a
        /// square.
        /// </summary>
        public const int ORIGINAL_SIZE = 0;

        /// <summary>
        /// Color.Empty makes CreateImageFromState skip all recoloring, and transparency 1.0 skips
        /// fading, so this yields the plain resource at its own size.
        /// </summary>
        public static Image GetImage(CommonImageEnum image)
        {
            return GetImage(image, ORIGINAL_SIZE, Color.Empty, 1.0f, ColorTarget.Black);
        }

        public static Image GetImage(CommonImageEnum image, Color color, ColorTarget target)
        {
            return GetImage(image, ORIGINAL_SIZE, color, 1.0f, target);
        }

        /// <summary>
        /// With the Black target, a non-black color turns the icon's dark areas into that color and
        /// leaves light areas light.
        /// </summary>
        public static Image GetImage(CommonImageEnum image, Color color)
        {
            return GetImage(image, ORIGINAL_SIZE, color, 1.0f, ColorTarget.Black);
        }

        /// <summary>
        /// Any size above zero gives a square bitmap with that side length.
        /// </summary>
        public static Image GetImage(CommonImageEnum image, int sizeInPixels)
        {
            return GetImage(image, sizeInPixels, Color.Empty, (float)1.0f, ColorTarget.Black);
        }

        /// <summary>
        /// The Transparent target makes CreateImageFromState skip the recolor block even though
        /// Color.Black is passed, so only the alpha changes.
        /// </summary>
        public static Image GetImage(CommonImageEnum image, float transparency)
        {
            return GetImage(image, ORIGINAL_SIZE, Color.Black, transparency, ColorTarget.Transparent);
        }

        public static Image GetImage(CommonImageEnum image, int sizeInPixels, Color colorOverride, float transparency)
        {
            return GetImage(image, sizeInPixels, colorOverride, transparency, ColorTarget.Black);
        }

        public static Image GetImage(CommonImageEnum image, int sizeInPixels, Color colorOverride, float transparency, ColorTarget target)
        {
            // Zero is allowed and means original size.
            if (sizeInPixels < 0)
            {
                throw new ArgumentOutOfRangeException("Size cannot be less than 0.");
            }

            // Transparency multiplies alpha: 1 leaves the image opaque and 0 makes every pixel
            // fully transparent.
            if (transparency > 1 || transparency < 0)
            {
                throw new ArgumentOutOfRangeException("Transparency must be inclusively between 0 and 1.");
            }

            CommonImageState state = new CommonImageState();
            state.colorTarget = target;
            state.Image = image;
            state.SizeInPixels = sizeInPixels;
            state.ColorOverride = colorOverride;
            state.Transparency = transparency;

            // Creation happens inside the lock, so two threads asking for the same state build it
            // once; every caller with an equal state gets the same Image instance, which must not
            // be disposed or drawn on.
            lock (lockObj)
            {
                if (!imageStateCache.ContainsKey(state))
                {
                    imageStateCache[state] = CreateImageFromState(state);
                }
                return imageStateCache[state];
            }
        }
        private static Image MakeInverse(Image image)
        {
            if (image == null)
            {
                throw new ArgumentNullException("Image cannot be null.");
            }

            // Negated diagonal plus 1 in the offset row maps each color channel c to 1 - c and
            // keeps alpha, e.g. a channel at 0.2 becomes 0.8.
            ColorMatrixDrawer drawer = new ColorMatrixDrawer(
                (new float[][]{   
                new float[] {-1, 0, 0, 0, 0},
                new float[] {0, -1, 0, 0, 0},
                new float[] {0, 0, -1, 0, 0},
                new float[] {0, 0, 0, 1, 0}, 
                new float[] {1, 1, 1, 0, 1}}));
            return drawer.Apply(image);
        }

        private static Color GetInverseColor(Color c)
        {
            // Channel-wise complement with alpha forced to 255, e.g. (255, 128, 0) becomes (0,
            // 127, 255); MakeColor later divides these values by 255 to get scale factors.
            return Color.FromArgb(255 - c.R, 255 - c.G, 255 - c.B);
        }

        public static Image ApplyEffectsToImage(Image image, ColorTarget colorTarget, Color colorOverride)
        {
            return ApplyEffectsToImage(image, colorTarget, colorOverride, (float)1.0, ORIGINAL_SIZE);
        }

        /// <summary>
        /// Uncached version of the CreateImageFromState pipeline; it always recolors, and because
        /// Color.Empty has zero RGB it counts as black here and gives a grayscale result.
        /// </summary>
        public static Image ApplyEffectsToImage(Image image, ColorTarget colorTarget, Color ColorOverride, float transparency, int sizeInPixels)
        {
            // Black override: grayscale only, since tinting by black would blank the image.
            if (IsBlack(ColorOverride))
            {
                image = MakeBlackAndWhite(image);
            }
            else if (colorTarget == ColorTarget.White)
            {
                // Tinting multiplies each channel by the color, so white areas take the color and
                // black areas stay black.
                image = MakeBlackAndWhite(image);
                image = MakeColor(image, ColorOverride);
            }
            else
            {
                // Black target path: after the second inversion black areas take the color and
                // white stays white; with red (255, 0, 0) a black pixel goes 0 → 1 → (0, 1, 1) →
                // (1, 0, 0), while white goes 1 → 0 → 0 → 1.
                image = MakeBlackAndWhite(image);
                //invert the colors, then splash the black out for our color
                image = MakeInverse(image);
                image = MakeColor(image, GetInverseColor(ColorOverride));

                //now flip the colors back to their original setting since we want to show the image with the original colors.
                image = MakeInverse(image);
            }

            // Exactly 1.0 means opaque, so the alpha pass is skipped.
            if (transparency < (float)1.0)
            {
                image = MakeTransparent(image, transparency);
            }
            //RESIZE THE IMAGE TO THE REQUESTED SIZE
            Rectangle loc;
            if (sizeInPixels == 0)
            {
                loc = new Rectangle(0, 0, image.Width, image.Height);
            }
            else
            {
                // Non-square sources are drawn into a square of the requested side.
                loc = new Rectangle(0, 0, sizeInPixels, sizeInPixels);
            }


            // ARGB keeps the alpha set by the transparency pass; the returned bitmap is always new
            // and owned by the caller.
            Bitmap bm = new Bitmap(loc.Width, loc.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bm))
            {
                ZoomImage.Draw(g, image, Color.Transparent, loc, loc);
            }
            return bm;
        }

        private static Image CreateImageFromState(CommonImageState imageState)
        {
            // Shared base image from resourceCache; the steps below always draw into a new bitmap,
            // so this cached base is never returned itself.
            Image image = GetResourceCacheFromEnum(imageState.Image);
            if (image != null)
            {
                // No recoloring when no color was given or when only transparency was requested.
                if (!imageState.ColorOverride.IsEmpty && imageState.colorTarget != ColorTarget.Transparent)
                {
                    if (IsBlack(imageState.ColorOverride))
                    {
                        image = MakeBlackAndWhite(image);
                    }
                    else if (imageState.colorTarget == ColorTarget.White)
                    {
                        image = MakeBlackAndWhite(image);
                        image = MakeColor(image, imageState.ColorOverride);
                    }
                    else
                    {
                        image = MakeBlackAndWhite(image);
                        //invert the colors, then splash the black out for our color
                        image = MakeInverse(image);

                        image = MakeColor(image, GetInverseColor(imageState.ColorOverride));

                        //now flip the colors back to their original setting since we want to show the image with the original colors.
                        image = MakeInverse(image);
                    }
                }

                if (imageState.Transparency < (float)1.0)
                {
                    image = MakeTransparent(image, imageState.Transparency);
                }

                //RESIZE THE IMAGE TO THE REQUESTED SIZE
                Rectangle loc;
                if (imageState.SizeInPixels == 0)
                {
                    loc = new Rectangle(0, 0, image.Width, image.Height);
                }
                else
                {
                    loc = new Rectangle(0, 0, imageState.SizeInPixels, imageState.SizeInPixels);
                }


                Bitmap bm = new Bitmap(loc.Width, loc.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(bm))
                {
                    ZoomImage.Draw(g, image, Color.Transparent, loc, loc);
                }
                return bm;
            }
            // Reached only when the resource accessor gives null; unmapped enum values throw
            // earlier in GetResourceCopyFromEnum.
            throw new Exception("Common image not found: " + imageState.ToString());
        }

        private static Image MakeBlackAndWhite(Image image)
        {
            if (image == null)
            {
                throw new ArgumentNullException("Image cannot be null.");
            }

            // Each output channel gets the same weighted sum 0.3R + 0.59G + 0.11B (weights add to
            // 1), so pure red becomes gray 0.3 and white stays white; alpha is kept.
            ColorMatrixDrawer drawer = new ColorMatrixDrawer(
                new float[][]{new float[]{0.3f, 0.3f, 0.3f, 0, 0},
                new float[]{0.59f, 0.59f, 0.59f, 0, 0},
                new float[]{0.11f, 0.11f, 0.11f, 0, 0},
                new float[]{0, 0, 0, 1, 0},
                new float[]{0, 0, 0, 0, 1}});
            return drawer.Apply(image);
        }

        private static Image MakeColor(Image image, Color color)
        {
            if (image == null)
            {
                throw new ArgumentNullException("Image cannot be null.");
            }
            // Factors in 0..1; e.g. (255, 128, 0) gives 1, about 0.502 and 0, so white pixels
            // become that color and black pixels stay black; the color's own alpha is ignored.
            float rf = ColorToFloat(color.R);
            float gf = ColorToFloat(color.G);
            float bf = ColorToFloat(color.B);

            ColorMatrixDrawer drawer = new ColorMatrixDrawer(
                new float[][]{new float[]{rf, 0, 0, 0, 0},
                new float[]{0, gf, 0, 0, 0},
                new float[]{0, 0, bf, 0, 0},
                new float[]{0, 0, 0, 1, 0}, 
                new float[]{0, 0, 0, 0, 1}});
            return drawer.Apply(image);
        }

        private static Image MakeTransparent(Image image, float f)
        {
            if (image == null)
            {
                throw new ArgumentNullException("Image cannot be null.");
            }
            if (f < 0 || f > 1)
            {
                throw new Exception("Transparency must be inclusively between 0 and 1.");
            }

            // Only the alpha diagonal changes: each pixel's alpha is multiplied by f, so f = 0.5
            // turns alpha 255 into about 128 and leaves colors as they are.
            ColorMatrixDrawer drawer = new ColorMatrixDrawer(
               new float[][]{ new float[] {1, 0, 0, 0, 0},
                new float[] {0, 1, 0, 0, 0},
                new float[] {0, 0, 1, 0, 0},
                new float[] {0, 0, 0, f, 0}, 
                new float[] {0, 0, 0, 0, 1}});
            return drawer.Apply(image);
        }

        private static float ColorToFloat(byte b)
        {
            // Maps 0..255 to 0.0..1.0, e.g. 255 gives 1.0.
            return System.Convert.ToSingle(b) / System.Convert.ToSingle(255);
        }

        private static bool IsBlack(Color c)
        {
            // Alpha is not checked, so Color.Empty and fully transparent black both count as
            // black.
            return (c.R == 0 && c.B == 0 && c.G == 0);
        }

        /// <summary>
        /// Keyed by the full request, so each distinct size, color, target and transparency adds an
        /// entry; entries are never removed.
        /// </summary>
        private static Dictionary<CommonImageState, Image> imageStateCache = new Dictionary<CommonImageState, Image>();
        /// <summary>
        /// Guards imageStateCache; resourceCache is locked on itself, and GetImage takes that lock
        /// while holding this one.
        /// </summary>
        static object lockObj = new object();
        /// <summary>
        /// One base image per enum value, loaded once and then reused for every derived variant.
        /// </summary>
        private static Dictionary<CommonImageEnum, Image> resourceCache = new Dictionary<CommonImageEnum, Image>();

        private static Image GetResourceCacheFromEnum(CommonImageEnum imageEnum)
        {
            lock (resourceCache)
            {
                if (!resourceCache.ContainsKey(imageEnum))
                {
                    resourceCache[imageEnum] = GetResourceCopyFromEnum(imageEnum);
                }
                return resourceCache[imageEnum];
            }
        }

        /// <summary>
        /// None has no image and returns null; any value without a case throws.
        /// </summary>
        public static Image GetMapBubble(MapBubble bubble)
        {
            // Returns the resource as is, with no caching or effects, unlike GetImage.
            switch (bubble)
            {
                case MapBubble.Original:
                    return Resources.map_bubble;
                case MapBubble.Stonehenge_Blue:
                    return Resources.map_bubble2;
                case MapBubble.Striped:
                    return Resources.map_bubble3;
                case MapBubble.BLUE:
                    return Resources.map_bubble4;
                case MapBubble.Stonehenge_Gray:
                    return Resources.map_bubble6;
                case MapBubble.RED:
                    return Resources.map_bubble_red;
                case MapBubble.GREEN:
                    return Resources.map_bubble_green;
                case MapBubble.PURPLE:
                    return Resources.map_bubble_purple;
                case MapBubble.YELLOW:
                    return Resources.map_bubble_yellow;
                case MapBubble.None:
                    return null;

            }
            // Reached for any MapBubble value without a case, including integers cast to the enum.
            throw new Exception("Unhandled map bubble scum. clean up!");
        }

        public static Image[] GetMapBubbles()
        {
            // None is left out so the list only holds styles with a marker image.
            Array values = System.Enum.GetValues(typeof(MapBubble));
            List<Image> images = new List<Image>();
            for (int i = 0; i < values.Length; i++)
            {
                MapBubble bubble = (MapBubble)values.GetValue(i);
                if (bubble != MapBubble.None)
                {
                    images.Add(GetMapBubble(bubble));
                }
            }
            return images.ToArray();
        }

        private static Image GetResourceCopyFromEnum(CommonImageEnum imageEnum)
        {
            // Several values share one resource, e.g. both text message entries use the same
            // speech bubble and both emergency entries use the same image.
            switch (imageEnum)
            {
                case CommonImageEnum.TransmitAudioCall:
                    return Resources.microphone_black128;
                case CommonImageEnum.TransmitAudioCallFromOther:
                    return Resources.computer;
                case CommonImageEnum.SendTextMessage:
                    return Resources.speech_bubble2;
                case CommonImageEnum.ReceiveTextMessage:
                    return Resources.speech_bubble2;
                case CommonImageEnum.TransmitEmergency:
                    return Resources.emerg2;
                case CommonImageEnum.ReceiveEmergency:
                    return Resources.emerg2;
                case CommonImageEnum.Email:
                    return Resources.mail;
                case CommonImageEnum.ReceiveAudioCall:
                    return Resources.rss2;
                case CommonImageEnum.HangtimeMode:
                    return Resources.lock1;
                case CommonImageEnum.GPSLocate:
                    return Resources.globe;
                case CommonImageEnum.FoldedMapWithPlacemarker:
                    return Resources.FoldedMapWithPlacemarker;
                case CommonImageEnum.BankerBox:
                    return Resources.BankerBox;
                case CommonImageEnum.BarGraphArrowUp:
                    return Resources.BarGraphArrowUp;
                case CommonImageEnum.CallAlert:
                    return Resources.call_alert;
                case CommonImageEnum.HistoryEventNote:
                    return Resources.notes;
                case CommonImageEnum.MobileUser:
                    return Resources.mobile;
                case CommonImageEnum.PCUser:
                    return Resources.pcuser;
                case CommonImageEnum.CellPhoneOrPcUser:
                    return Resources.cellphoneorpcuser;
                case CommonImageEnum.CellPhoneActive:
                    return Resources.cellPhoneActive;
                case CommonImageEnum.CellPhoneInactive:
                    return Resources.cellPhoneInactive;
                case CommonImageEnum.CellPhoneUser:
                    return Resources.cellphoneuser;
                case CommonImageEnum.UnknownUser:
                    return Resources.question;
                case CommonImageEnum.GroupUser:
                    return Resources.radio_group2;
                case CommonImageEnum.GPSPathMarker:
                    return Resources.bullet_black_grad;
                case CommonImageEnum.GPSOldMarker:
                    return Resources.black_dot2;
                case CommonImageEnum.GPSRecentMarker:
                    return Resources.green_dot2;
                case CommonImageEnum.GPSLocateRequesting:
                    return Resources.gps_locating;
                
                case CommonImageEnum.GPSLocateSuccess:
                    return Resources.gps_locate_success;
                
                case CommonImageEnum.GPSLocateFail:
                    return Resources.gps_locate_fail;
                
                case CommonImageEnum.GeoFenceCondition:
                    return Resources.geofencecondition;
                
                case CommonImageEnum.SystemWarning:
                    return Resources.warning_48;

                case CommonImageEnum.SystemWarningFlat:
                    return Resources.Exclamation;
                
                case CommonImageEnum.AvailableUser:
                    return Resources.radio_user_available;
                
                case CommonImageEnum.UnavailableUser:
                    return Resources.radio_user_unavailable;
                
                case CommonImageEnum.Telemetry:
                    return Resources.telemetry;
                case CommonImageEnum.PButton:
                    return Resources.Pbutton;
                case CommonImageEnum.RadioTelemetry:
                    return Resources.mobile;
                case CommonImageEnum.SpriteTelemetry:
                    return Resources.spritebox;
                case CommonImageEnum.GPSVisible:
                    return Resources.gps_invisible;
                case CommonImageEnum.GPSInvisible:
                    return Resources.gps_eye_dot;
                case CommonImageEnum.Empty:
                    return Resources.empty;
                case CommonImageEnum.GPSVisibleIndeterminate:
                    return Resources.eye_transparent_gradient_2;
                case CommonImageEnum.GPSVisibility_Big:
                    return Resources.big_visibility_icon;
                case CommonImageEnum.Trigger:
                    return Resources.trigger;
                case CommonImageEnum.KeyboardKey:
                    return Resources.keyboardkey;
                case CommonImageEnum.TelemetryTriggers:
                    return Resources.telemetrytriggers;
                case CommonImageEnum.TelemetryTrigger:
                    return Resources.telemetrytrigger;
                case CommonImageEnum.sample_marker_16x16:
                    return Resources.sample_marker_16x16;
            }
            // Nothing is cached when this throws, so every request for an unmapped value fails
            // again.
            throw new NotImplementedException("Did not handle case " + imageEnum.ToString());
        }
    }
}

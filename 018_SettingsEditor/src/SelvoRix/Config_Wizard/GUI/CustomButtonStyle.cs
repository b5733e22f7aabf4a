/*
 * Holds the shared look of the custom ribbon buttons and applies it to a button's Krypton palette
 * states. The static colour fields start with fixed defaults, and Init replaces them with colours
 * read from the current global Krypton palette. The four style methods copy these values into the
 * button's state objects at the moment they are called. Init therefore has to run before buttons
 * are built, or they keep the defaults. The ribbon controls call OverrideDefault, StateCommon,
 * StatePressed and StateTracking in that order on each new button.
 */
using System.Windows.Forms;
using System.Drawing;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Ribbon;

namespace SelvoRix.Config_Wizard.GUI
{
    public class CustomButtonStyle
    {
        /// <summary>
        /// Background gradient start and end for the pressed and hover states. These are defaults
        /// until Init runs.
        /// </summary>
        private static Color backColor1 = Color.FromArgb(253, 237, 142);
        private static Color backColor2 = Color.FromArgb(251, 246, 219);
        /// <summary>
        /// Border gradient colours for the pressed and hover states.
        /// </summary>
        private static Color borderColor1 = Color.FromArgb(237, 201, 88);
        private static Color borderColor2 = Color.FromArgb(243, 212, 74);
        private static int borderRounding = 5;
        /// <summary>
        /// Text colours for an enabled or disabled feature. They are public so the single-action
        /// ribbon button can recolour its text when the feature state changes.
        /// </summary>
        public static Color TextFeatureEnabledColor = Color.Black;
        public static Color TextFeatureDisabledColor = Color.White;

        /// <summary>
        /// Reads every colour from palette styles of the active theme, so the buttons follow the
        /// application theme. Because Color is a struct, buttons styled before this call keep their
        /// old colours.
        /// </summary>
        public static void Init()
        {
            backColor1 = KryptonManager.CurrentGlobalPalette.GetBackColor1(PaletteBackStyle.GridBackgroundList, PaletteState.Pressed);
            backColor2 = KryptonManager.CurrentGlobalPalette.GetBackColor2(PaletteBackStyle.GridBackgroundList, PaletteState.Pressed);
            borderColor1 = KryptonManager.CurrentGlobalPalette.GetBorderColor1(PaletteBorderStyle.GridHeaderColumnList, PaletteState.Pressed);
            borderColor2 = KryptonManager.CurrentGlobalPalette.GetBorderColor2(PaletteBorderStyle.GridHeaderColumnList, PaletteState.Pressed);
            borderRounding = KryptonManager.CurrentGlobalPalette.GetBorderRounding(PaletteBorderStyle.GridHeaderColumnList, PaletteState.Normal);
            TextFeatureEnabledColor = KryptonManager.CurrentGlobalPalette.GetContentShortTextColor1(PaletteContentStyle.LabelBoldControl, PaletteState.Normal);
            TextFeatureDisabledColor = KryptonManager.CurrentGlobalPalette.GetContentShortTextColor1(PaletteContentStyle.LabelBoldControl, PaletteState.Disabled);
        }

        /// <summary>
        /// Makes background and border transparent in the default override, so an idle button shows
        /// only its icon and text.
        /// </summary>
        public static void OverrideDefault(PaletteTripleRedirect overrideDefault)
        {
            overrideDefault.Back.Color1 = Color.Transparent;
            overrideDefault.Back.Color2 = Color.Transparent;
            overrideDefault.Border.Color1 = Color.Transparent;
            overrideDefault.Border.Color2 = Color.Transparent;
            overrideDefault.Content.Padding = new Padding(0, 0, 0, 10);
        }

        /// <summary>
        /// Keeps the button transparent at rest but sets a 1-pixel border on all sides. The short
        /// text is aligned to the far, bottom edge, 10 pixels above the bottom because of the
        /// padding.
        /// </summary>
        public static void StateCommon(PaletteTripleRedirect stateCommon)
        {
            stateCommon.Back.Color1 = Color.Transparent;
            stateCommon.Back.Color2 = Color.Transparent;
            stateCommon.Border.Width = 1;
            stateCommon.Content.Padding = new Padding(0, 0, 0, 10);
            stateCommon.Border.Color1 = Color.Transparent;
            stateCommon.Border.Color2 = Color.Transparent;
            stateCommon.Content.ShortText.TextV = PaletteRelativeAlign.Far;
            stateCommon.Border.DrawBorders = PaletteDrawBorders.All;
        }

        /// <summary>
        /// Fills the pressed button with the palette gradient and widens the border to 2. The
        /// bottom padding drops from 10 to 6, so the bottom-aligned text moves down 4 pixels while
        /// the button is held.
        /// </summary>
        public static void StatePressed(PaletteTriple StatePressed)
        {
            StatePressed.Back.Color1 = backColor1;
            StatePressed.Back.Color2 = backColor2;
            StatePressed.Border.Color1 = borderColor1;
            StatePressed.Border.Color2 = borderColor2;            
            StatePressed.Border.Width = 2;
            StatePressed.Content.Padding = new Padding(0, 0, 0, 6);
        }

        /// <summary>
        /// Hover shows the same gradient as pressed but keeps the 1-pixel border and the common
        /// padding, so the text does not move.
        /// </summary>
        public static void StateTracking(PaletteTriple StateTracking)
        {
            StateTracking.Back.Color1 = backColor1;
            StateTracking.Back.Color2 = backColor2;
            StateTracking.Border.Color1 = borderColor1;
            StateTracking.Border.Color2 = borderColor2;
            StateTracking.Border.Width = 1;
        }
    }
}

// Stand-in for the Krypton toolkit (ComponentFactory.Krypton.Toolkit): the enums the parts name, with the members they use.
using System;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>
    /// Three-way flag: Inherit leaves the decision to the control.
    /// </summary>
    public enum InheritBool
    {
        Inherit,
        True,
        False
    }

    public enum PaletteState
    {
        Normal,
        Disabled,
        Pressed
    }

    /// <summary>
    /// The edges a border is drawn on.
    /// </summary>
    [Flags]
    public enum PaletteDrawBorders
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8,
        All = Top | Bottom | Left | Right
    }

    public enum PaletteImageEffect
    {
        Inherit,
        Normal,
        Light,
        Dark,
        Disabled
    }

    public enum PaletteRelativeAlign
    {
        Near,
        Center,
        Far
    }

    public enum PaletteRelativeEdgeAlign
    {
        Inherit
    }

    public enum PaletteRectangleAlign
    {
        Local
    }

    public enum PaletteImageStyle
    {
        Inherit,
        Stretch,
        CenterMiddle
    }

    public enum PaletteColorStyle
    {
        Solid,
        Dashed,
        TwoColorVertical,
        TwoColorBackwardDiagonal
    }

    public enum PaletteTextHint
    {
        Inherit,
        None,
        AntiAlias
    }

    public enum PaletteTextTrim
    {
        Inherit,
        Character
    }

    public enum PaletteGraphicsHint
    {
        None,
        AntiAlias
    }

    public enum PaletteBackStyle
    {
        PanelClient,
        GridBackgroundList,
        FormRibbon
    }

    public enum PaletteBorderStyle
    {
        GridHeaderColumnList,
        FormRibbon
    }

    public enum PaletteContentStyle
    {
        LabelNormalControl,
        LabelBoldControl,
        FormRibbon
    }

    public enum PaletteTrackBarSize
    {
        Large
    }

    public enum PaletteMode
    {
        ProfessionalSystem
    }

    public enum VisualOrientation
    {
        Bottom,
        Right
    }

    public enum ButtonStyle
    {
        LowProfile,
        Cluster,
        BreadCrumb
    }

    public enum LabelStyle
    {
        BoldPanel
    }

    public enum SeparatorStyle
    {
        HighProfile
    }

    public enum TabStyle
    {
        StandardProfile
    }

    public enum TabBorderStyle
    {
        RoundedOutsizeSmall
    }

    /// <summary>
    /// Check state of a button spec; NotCheckButton (the default) is a plain push button.
    /// </summary>
    public enum ButtonCheckState
    {
        NotCheckButton,
        Unchecked,
        Checked
    }

    /// <summary>
    /// Container: the button spec is enabled when the control holding it is.
    /// </summary>
    public enum ButtonEnabled
    {
        Container
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using DispatchCore.UserManager;
using GPSHandler;
using SelvoRix;

// Placeholders until the pages of the later steps join: the smallest classes with the members the
// nodes call. Each page says which step brings it; it edits nothing.
namespace SettingsEditor.UserControls
{
    public class ActionsSettingsControl : EmptySettingsControl, ISettingsControl<ActionsSettings>
    {
        public ActionsSettingsControl(IClientManagerReadOnlyInterface clientManager, DispatchFileSettings settings, DispatchLicenseSettings license, ContactSettings contactSettings)
            : base("The Actions page and the action wizard join with issue 18.") { }
        public void SettingsToForm(ActionsSettings settings) { }
        public void FormToSettings(ActionsSettings settings) { }
    }

    public class GPSLicensedSubscribersSettingsControl : EmptySettingsControl, ISettingsControl<GPSFileSettings>
    {
        public GPSLicensedSubscribersSettingsControl(int MaxGPSLicensedSubscribers) : base(LaterPages.GPS) { }
        public void SettingsToForm(GPSFileSettings settings) { }
        public void FormToSettings(GPSFileSettings settings) { }
    }

    public class GPSReverseGeocodingControl : EmptySettingsControl, ISettingsControl<GPSFileSettings>
    {
        public GPSReverseGeocodingControl(bool ReverseGeocoding, string LicenseId) : base(LaterPages.GPS) { }
        public void SettingsToForm(GPSFileSettings settings) { }
        public void FormToSettings(GPSFileSettings settings) { }
    }

    public class GeoFencePolygonEditorControl : EmptySettingsControl, ISettingsControl<GeoFenceData>
    {
        public event Rename OnRenamed;
        public GeoFencePolygonEditorControl(GPSFileSettings settings, GeoFenceData data) : base(LaterPages.GPS) { }
        public void SetFenceName(string name) { }
        public void SettingsToForm(GeoFenceData settings) { }
        public void FormToSettings(GeoFenceData settings) { }
    }

    public class GeoFenceRouteEditorControl : EmptySettingsControl, ISettingsControl<GeoFenceRouteData>
    {
        public GeoFenceRouteEditorControl(GPSFileSettings settings, RouteRequestManager routeRequestManager, GeoFenceRouteData data) : base(LaterPages.GPS) { }
        public void SetFenceName(string name) { }
        public void SettingsToForm(GeoFenceRouteData settings) { }
        public void FormToSettings(GeoFenceRouteData settings) { }
    }

    public class HotkeySettingsControl : EmptySettingsControl, ISettingsControl<HotkeyConfig>
    {
        public event EventHandler<KeyChangedEventArgs> KeyCmdChanged;
        public HotkeySettingsControl(ActionsSettings actions, DispatchLicenseSettings license, DispatchFileSettings settings) : base(LaterPages.Hotkeys) { }
        public void SettingsToForm(HotkeyConfig settings) { }
        public void FormToSettings(HotkeyConfig settings) { }
    }

    public class KeyChangedEventArgs : EventArgs
    {
        public HotkeyLib.KeyCmd keyCmd;
    }

    internal static class LaterPages
    {
        public const string GPS = "The GPS pages join with issue 19.";
        public const string Telemetry = "The telemetry pages join with issue 19.";
        public const string Hotkeys = "The hot keys join with issue 18.";
        public const string Toolbar = "The toolbar buttons join with issue 18.";
    }

}

namespace SettingsEditor
{
    using SettingsEditor.UserControls;

    public class ToolbarSettingsControl : EmptySettingsControl, ISettingsControl<DispatchFileSettings>
    {
        public ToolbarSettingsControl(DispatchLicenseSettings license) : base(LaterPages.Toolbar) { }
        public void SettingsToForm(DispatchFileSettings settings) { }
        public void FormToSettings(DispatchFileSettings settings) { }
    }

    public class ToolbarButtonSettingsControl : EmptySettingsControl, ISettingsControl<ToolbarButtonConfig>
    {
        public ToolbarButtonSettingsControl(ActionsSettings actions) : base(LaterPages.Toolbar) { }
        public void SettingsToForm(ToolbarButtonConfig settings) { }
        public void FormToSettings(ToolbarButtonConfig settings) { }
    }

    public class UsbButtonActionSettingsControl : EmptySettingsControl, ISettingsControl<USBHidButtonConfig>
    {
        public UsbButtonActionSettingsControl(ActionsSettings actions, DispatchLicenseSettings license) : base("The USB buttons join with issue 18.") { }
        public void SettingsToForm(USBHidButtonConfig settings) { }
        public void FormToSettings(USBHidButtonConfig settings) { }
    }

    public class GPSSettingsRootControl : EmptySettingsControl, ISettingsControl<GPSFileSettings>
    {
        public GPSSettingsRootControl() : base(LaterPages.GPS) { }
        public void SettingsToForm(GPSFileSettings settings) { }
        public void FormToSettings(GPSFileSettings settings) { }
    }

    public class GlobalGeoFenceControl : EmptySettingsControl, ISettingsControl<GlobalGeoFenceData>
    {
        public GlobalGeoFenceControl() : base(LaterPages.GPS) { }
        public void SettingsToForm(GlobalGeoFenceData settings) { }
        public void FormToSettings(GlobalGeoFenceData settings) { }
    }

    public class DigitalPinDisplaySettingsControl : EmptySettingsControl, ISettingsControl<DigitalPinControlConfig>
    {
        public DigitalPinDisplaySettingsControl(TelemetryFileSettings settings) : base(LaterPages.Telemetry) { }
        public void SettingsToForm(DigitalPinControlConfig settings) { }
        public void FormToSettings(DigitalPinControlConfig settings) { }

        public class TelemetryDeviceWrapper
        {
            public TelemetryDeviceSettings device;
            public int DigitalOutputs;
            public TelemetryDeviceWrapper(TelemetryDeviceSettings device, int inputs, int outputs) { }
        }
    }
}

namespace SelvoRix
{
    public class ColorPicker : ComponentFactory.Krypton.Toolkit.KryptonGroupBox
    {
        public event MethodInvoker OnSelectedColorChange;
        public Color SelectedColor { get; set; }
    }
}

namespace GPSDisplay
{
    public class MapTypeDropButton : UserControl
    {
        public event MapTypeSelected OnMapTypeSelected;
        public MapType[] MapTypes { get; set; }
        public MapType SelectedMapType { get; set; }
    }

    public class MapTypeWrapper
    {
        public MapType type;
        public MapTypeWrapper(MapType type) { this.type = type; }
    }
}

namespace SelvoRix.Config_Wizard
{
    public class SelectSubscriberCtrl : UserControl
    {
        public event MethodInvoker OnSubscriberSelected;
        public TurboVUi.User SelectedUser { get; set; }
    }
}

namespace SelvoRix.GPSSubscriberControls
{
    public class RangeCollection : System.Collections.Generic.List<Range>
    {
        public ulong RangeArea { get; }
        public new bool Add(Range range) { throw new System.NotImplementedException(SettingsEditor.UserControls.LaterPages.GPS); }
    }
}

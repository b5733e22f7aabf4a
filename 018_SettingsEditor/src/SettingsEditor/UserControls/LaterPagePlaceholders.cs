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

    internal static class LaterPages
    {
        public const string GPS = "The GPS pages join with issue 19.";
        public const string Telemetry = "The telemetry pages join with issue 19.";
    }

}

namespace SettingsEditor
{
    using SettingsEditor.UserControls;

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

namespace SelvoRix.GPSSubscriberControls
{
    public class RangeCollection : System.Collections.Generic.List<Range>
    {
        public ulong RangeArea { get; }
        public new bool Add(Range range) { throw new System.NotImplementedException(SettingsEditor.UserControls.LaterPages.GPS); }
    }
}

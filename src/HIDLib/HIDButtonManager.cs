using System;

// Placeholder until the USB buttons join (issue 18): the smallest classes with the members the
// settings dialog calls. The console creates no HID manager yet, so the dialog shows no USB page.
namespace HIDLib
{
    public class HIDButtonManager
    {
        public HIDButtonDevice[] GetAvailableDevices()
        {
            throw new NotImplementedException("The USB buttons join with issue 18.");
        }
    }

    public class HIDButtonDevice
    {
        public string Name { get; set; }
        public int VendorId { get; set; }
        public int ProductId { get; set; }
        public HIDButtonConfig[] ButtonList { get; set; }
    }

    public class HIDButtonConfig
    {
        public string Name { get; set; }
    }
}

/*
 * Lists the HID button devices the manager reports, with one node per device and one child node
 * per button. Each button node edits a USBHidButtonConfig matched by vendor id, product id and
 * button name. A button with no match gets a new entry with ActionId 0 appended to the settings,
 * so building the tree adds entries for every unseen button.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using HIDLib;
using SelvoRix;
using SettingsEditor.UserControls;

namespace SettingsEditor.TreeNodes
{
    class USBDeviceListNode : SettingsTreeNode
    {
        public USBDeviceListNode(string name, HIDButtonManager hidButtonManager, DispatchFileSettings settings, DispatchLicenseSettings license, string imageKey)
            : base(name)
        {
            this.ImageKey = imageKey;
            HIDButtonDevice[] deviceList = hidButtonManager.GetAvailableDevices();
            // With no devices, a single placeholder text node is shown instead of device nodes.
            if (deviceList.Length == 0)
            {
                AddNode("<No devices found>");
            }
            else
            {
                foreach (HIDButtonDevice device in deviceList)
                {
                    USBDeviceNode deviceNode = new USBDeviceNode(device, settings, license, imageKey);
                    AddNode(deviceNode);
                }
            }
        }
    }

    class USBDeviceNode : SettingsTreeNode
    {
        private HIDButtonDevice device;

        public USBDeviceNode(HIDButtonDevice dev, DispatchFileSettings settings, DispatchLicenseSettings license, string imageKey)
        {
            this.device = dev;
            this.Text = dev.Name;
            this.ImageKey = imageKey;
            this.SelectedImageKey = imageKey;
            foreach (HIDButtonConfig button in dev.ButtonList)
            {
                USBHidButtonConfig buttonConfig = this.GetUsbConfigOrCreateNew(dev, button, settings);
                SimpleSettingsTreeNode<USBHidButtonConfig> buttonNode = new SimpleSettingsTreeNode<USBHidButtonConfig>(
                    button.Name,
                    new UsbButtonActionSettingsControl(settings.Actions, license),
                    buttonConfig,
                    imageKey);
                AddNode(buttonNode);
            }
       }

        private USBHidButtonConfig GetUsbConfigOrCreateNew(HIDButtonDevice device, HIDButtonConfig button, DispatchFileSettings settings)
        {
            // see if entry already exists 
            foreach (USBHidButtonConfig cfg in settings.UsbHidButtonConfig)
            {
                // All three fields must match, and the first match wins, so identical devices with
                // the same button name share one entry.
                if (cfg.vid == device.VendorId && cfg.pid == device.ProductId && cfg.buttonName == button.Name)
                {
                    return cfg;
                }
            }

            // create a new one
            USBHidButtonConfig newConfig = new USBHidButtonConfig();
            newConfig.vid = device.VendorId;
            newConfig.pid = device.ProductId;
            newConfig.buttonName = button.Name;
            newConfig.ActionId = 0;
            // add it
            List<USBHidButtonConfig> l = new List<USBHidButtonConfig>(settings.UsbHidButtonConfig);
            l.Add(newConfig);
            settings.UsbHidButtonConfig = l.ToArray();

            return newConfig;
        }
    }
}

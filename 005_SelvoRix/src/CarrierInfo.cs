/*
 * Attribute that holds an SMS gateway domain and a display name; it is put on each MobileCarrier
 * member and read back by reflection in MobileContactCreator.
 */
using System;

namespace SelvoRix
{
    public class CarrierInfo : Attribute
    {
        public CarrierInfo(string smsGateway, string friendlyName)
        {
            this.SMSGateway = smsGateway;
            this.FriendlyName = friendlyName;
        }

        public string SMSGateway { get; private set; }
        public string FriendlyName { get; private set; }
    }
}

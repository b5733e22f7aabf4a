/*
 * Builds a Contact addressed at a carrier's SMS gateway from a phone number, and maps between
 * carriers and their friendly names. Every lookup goes through GetCarrierInfoFor, which reads the
 * CarrierInfo attribute from the enum member by reflection. The name searches walk Enum.GetValues
 * in ascending value order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRix
{
    public class MobileContactCreator
    {
        public static Contact CreateContactFrom(string number, MobileCarrier carrier)
        {
            if (carrier == MobileCarrier.Unknown)
            {
                return new Contact(number);
            }
            else
            {
                CarrierInfo info = GetCarrierInfoFor(carrier);

                string destNumber = number + "@" + info.SMSGateway;

                return new Contact(destNumber);
            }
        }

        /// <summary>
        /// Linear scan with an exact, case-sensitive comparison; throws ArgumentException when no
        /// member has the name.
        /// </summary>
        public static MobileCarrier GetCarrierFor(string friendlyName)
        {
            Array values = Enum.GetValues(typeof(MobileCarrier));

            for (int i = 0; i < values.Length; ++i)
            {
                MobileCarrier tmp = (MobileCarrier)values.GetValue(i);

                if (GetCarrierInfoFor(tmp).FriendlyName == friendlyName)
                {
                    return tmp;
                }
            }

            throw new ArgumentException("Unrecognized friendly name: " + friendlyName);
        }

        public static IEnumerable<string> GetAllFriendlyNames()
        {
            List<string> friendlyNames = new List<string>();

            Array values = Enum.GetValues(typeof(MobileCarrier));

            for (int i = 0; i < values.Length; ++i)
            {
                MobileCarrier tmp = (MobileCarrier)values.GetValue(i);

                friendlyNames.Add(GetCarrierInfoFor(tmp).FriendlyName);
            }

            return friendlyNames;
        }

        public static CarrierInfo GetCarrierInfoFor(MobileCarrier carrier)
        {
            // Finds the member by the name ToString gives. An integer cast to the enum that has no
            // named member gets its digits as the name, finds nothing, and throws.
            System.Reflection.MemberInfo info = typeof(MobileCarrier).GetMember(carrier.ToString()).FirstOrDefault();

            if (info == null)
            {
                throw new ArgumentNullException("Unrecognized enum type.");
            }

            CarrierInfo attribute = (CarrierInfo)info.GetCustomAttributes(typeof(CarrierInfo), false).FirstOrDefault();

            if (attribute == null)
            {
                throw new ArgumentNullException(carrier.ToString() + " missing CarrierInfo attribute");
            }

            return attribute;
        }
    }
}

/*
 * Immutable record of one alert: the user, the alert type, and the gateway client that
 * emergency-removed actions use to act on the radio.
 */
using System;
using TurboVUi;

namespace SelvoRix
{
    public class UserAlert
    {
        public User User { get; private set; }

        public UserAlertType Type { get; private set; }

        public TurboVUi_Gateway_Client GatewayClient { get; private set; }

        public UserAlert(User user, UserAlertType type, TurboVUi_Gateway_Client client)
        {
            User = user;
            Type = type;
            GatewayClient = client;
        }
    }
}

/*
 * Picks the first hardware key that answers a serial-number read and wraps it in a TurboVUiDongle,
 * trying the UltraPro key before the KeyLok3 key; if neither answers, LoadDongle returns null.
 * Both key objects are built once by the static constructor and reused by every call, so each
 * detection shares their locks and connection state.
 */
namespace SelvoRix
{
    public static class DetectDongle
    {
        private static readonly UltraproDongle ultraPro;
        private static readonly KeyLok3Dongle keylok3;

        static DetectDongle()
        {
            keylok3 = new KeyLok3Dongle();
            ultraPro = new UltraproDongle();
        }

        public static TurboVUiDongle LoadDongle()
        {
            IDongle dongle = getDongle();
            if (dongle != null)
                return new TurboVUiDongle(dongle);
            else
                return null;
        }

        private static IDongle getDongle()
        {
            // Order sets priority: a present UltraPro key wins even when a KeyLok3 key is also
            // attached.
            IDongle dongle = tryLoadUltraPro();
            if (dongle == null)
                dongle = tryLoadKeyLok3();
            return dongle;
        }

        private static IDongle tryLoadKeyLok3()
        {
            if (keylok3.ReadSerialNumber().HasValue)
                return keylok3;
            return null;
        }

        private static IDongle tryLoadUltraPro()
        {
            if (ultraPro.ReadSerialNumber().HasValue)
                return ultraPro;
            return null;
        }
    }
}

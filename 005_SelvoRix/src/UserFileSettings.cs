/*
 * Serializable user entry: a numeric ID and the kind of user.
 */
using GMap.NET;
using GMap.NET.WindowsForms;
using System;

namespace SelvoRix
{
    [Serializable]
    public class UserFileSettings
    {
        public uint Id;
        public UserTypeFileSettings Type;
    }
}

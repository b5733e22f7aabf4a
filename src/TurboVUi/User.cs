namespace TurboVUi
{
    /// <summary>
    /// A radio user or talk group, known by its radio id and the kind of radio system it is on.
    /// </summary>
    public class User
    {
        /// <summary>
        /// The id that addresses every radio at once.
        /// </summary>
        private const ulong ALL_CALL_ID = 0xFFFFFF;

        public ulong id;
        public string name;
        public bool isGroup;
        public bool isMototrboRadio;
        public bool isMDC;
        public bool isClient;
        public bool isBase;
        public bool isAdmin;
        public bool isGateway;

        /// <summary>
        /// A user of this console, as a dispatcher is, rather than one heard over the radio.
        /// </summary>
        public bool IsLocal;

        public User()
        {
        }

        public User(ulong id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public static bool IsAllCall(ulong id)
        {
            return id == ALL_CALL_ID;
        }

        public static User CreateAllCall()
        {
            return new User(ALL_CALL_ID, "All Call");
        }

        /// <summary>
        /// A user whose id is not known, as for a call heard on an analog channel.
        /// </summary>
        public static User CreateUnknownId()
        {
            return new User(0, "");
        }

        public string GetIdString()
        {
            return id.ToString();
        }

        /// <summary>
        /// The name, or the id when there is no name.
        /// </summary>
        public string ToDisplayString()
        {
            return string.IsNullOrEmpty(name) ? GetIdString() : name;
        }

        /// <summary>
        /// The same radio: the same id on the same kind of radio system, and both groups or both
        /// single users. The name does not count.
        /// </summary>
        public bool IsEqualTo(User other)
        {
            return other != null && id == other.id && isGroup == other.isGroup
                && isMototrboRadio == other.isMototrboRadio && isMDC == other.isMDC;
        }

        /// <summary>
        /// The same radio, as IsEqualTo tells; two nulls are the same too.
        /// </summary>
        public static bool IsEqualTo(User a, User b)
        {
            return a == null ? b == null : a.IsEqualTo(b);
        }

        public User Clone()
        {
            return (User)MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            return IsEqualTo(obj as User);
        }

        public override int GetHashCode()
        {
            return id.GetHashCode() ^ (isGroup ? 1 : 0);
        }

        public override string ToString()
        {
            return ToDisplayString();
        }
    }
}

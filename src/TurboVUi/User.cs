namespace TurboVUi
{
    /// <summary>
    /// A radio user or talk group, known by its radio id.
    /// </summary>
    public class User
    {
        /// <summary>
        /// The id that addresses every radio at once.
        /// </summary>
        private const long ALL_CALL_ID = 0xFFFFFF;

        public long id;
        public string name;

        public User()
        {
        }

        public User(long id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public static User CreateAllCall()
        {
            return new User(ALL_CALL_ID, "All Call");
        }
    }
}

/*
 * Wraps a Dictionary keyed by User. User's Equals and GetHashCode make users with the same id,
 * group flag and radio kind one key, whatever their names.
 */
using System.Collections.Generic;
using System.Linq;

namespace TurboVUi
{
    /// <summary>
    /// Values kept by user. A user that has no value gives the default of T.
    /// </summary>
    public class UserHash<T>
    {
        private readonly Dictionary<User, T> values = new Dictionary<User, T>();

        public T this[User user]
        {
            get
            {
                T value;
                // A missing user reads as default(T) rather than throwing; the setter adds or
                // replaces.
                return values.TryGetValue(user, out value) ? value : default(T);
            }
            set { values[user] = value; }
        }

        public bool ContainsKey(User user)
        {
            return values.ContainsKey(user);
        }

        public bool Remove(User user)
        {
            return values.Remove(user);
        }

        public void Clear()
        {
            values.Clear();
        }

        public User[] GetAllUsers()
        {
            // Returns copies, so callers may change the hash while iterating them.
            return values.Keys.ToArray();
        }

        public T[] GetValues()
        {
            return values.Values.ToArray();
        }
    }
}

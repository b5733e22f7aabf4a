/*
 * Holds a fixed name and password, a user field that stays null, and a second user from
 * User.CreateUnknownId.
 */
using DBManagerLib;
using TurboVUi;

namespace DatabaseViewer
{
    class TestObject
    {
        public string name;
        private string password;
        private User user;
        private User user2;

        public TestObject()
        {
            name = "test";
            password = "1234";
            user2 = User.CreateUnknownId();
        }
    }
}

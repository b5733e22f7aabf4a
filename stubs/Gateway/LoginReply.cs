// Stand-in for the radio gateway's client library (the gateway is a host that is not here): the
// gateway's answer to a console's login, and the kind of licence that the console logs in with.
namespace TurboVUi
{
    /// <summary>
    /// The answer to a login. The library names some answers twice: the names of the connection
    /// dialog and those of the status table stand for the same answer.
    /// </summary>
    public enum LOGIN_REPLY
    {
        /// <summary>
        /// No login has been answered yet.
        /// </summary>
        NOT_CONNECTED,
        ACCEPTED,
        CONNECTED = ACCEPTED,
        REFUSED_NO_RESPONSE,
        NO_REPLY = REFUSED_NO_RESPONSE,
        REFUSED_PASSWORD_INVALID,
        WRONG_PASSWORD = REFUSED_PASSWORD_INVALID,
        REFUSED_INCORRECT_VERSION,
        WRONG_VERSION = REFUSED_INCORRECT_VERSION,
        REFUSED_OTHER,
        ALL_LINES_BUSY,
        ALLLINESBUSY_WAITING,
        LICMGR_MUTEX_ERR,
        TRIAL_EXPIRIED
    }

    public class LoginReply
    {
        public LoginReply(LOGIN_REPLY response)
        {
            this.response = response;
        }

        public readonly LOGIN_REPLY response;
    }

    /// <summary>
    /// The platform whose licence the console logs in with.
    /// </summary>
    public enum LICENSE_TYPE
    {
        LICENSE_WINDOWS
    }
}

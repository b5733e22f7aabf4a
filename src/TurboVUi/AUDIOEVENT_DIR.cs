namespace TurboVUi
{
    /// <summary>
    /// Which way a call went: heard from a group, a private call or while monitoring; sent to a
    /// private user or a group; an intercom call between dispatchers; or a request to talk.
    /// </summary>
    public enum AUDIOEVENT_DIR
    {
        RX_GROUP,
        RX_PRIVATE,
        RX_MONITOR,
        TX_PRIVATE,
        TX_GROUP,
        INTERCOM,
        request
    }
}

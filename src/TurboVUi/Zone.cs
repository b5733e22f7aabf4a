namespace TurboVUi
{
    /// <summary>
    /// A zone of a radio: a named set of channels.
    /// </summary>
    public class Zone
    {
        public ushort id;
        public string name;
        public bool visible;
        public Channel[] channels = new Channel[0];

        public override string ToString()
        {
            return name;
        }
    }
}

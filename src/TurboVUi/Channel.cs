namespace TurboVUi
{
    /// <summary>
    /// A channel of a radio zone.
    /// </summary>
    public class Channel
    {
        public ushort id;
        public string name;
        public bool visible;

        public override string ToString()
        {
            return name;
        }
    }
}

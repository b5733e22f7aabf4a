namespace Shared
{
    /// <summary>
    /// The user settings of the shared library; the console's translation names its assembly
    /// through this type.
    /// </summary>
    public class SharedUserSettings
    {
    }
}

// Placeholder until the Advantech ADAM stand-in joins (issue 19): the module types the settings
// pages name.
namespace Advantech.Adam
{
    public enum Adam6000Type
    {
        None
    }
}

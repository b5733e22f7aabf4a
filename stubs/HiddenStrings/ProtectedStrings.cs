// Stand-in for the decoder of the console's protected strings: it decodes nothing and gives an empty string.

/// <summary>
/// The protected strings by number. Their text is not decoded here: every number gives "".
/// </summary>
public static class ProtectedStrings
{
    public static string Get(int id)
    {
        return string.Empty;
    }
}

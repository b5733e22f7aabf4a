// Stand-in for the decoder of the console's hidden strings: it decodes nothing and gives an empty string.

namespace btFy13pd5uf4WC4h18
{
    /// <summary>
    /// The hidden strings by number. Their text is not decoded here: every number gives "".
    /// </summary>
    public static class kgbOBx7BanbFa22Hp9
    {
        public static string ol99ukmDA(int id)
        {
            return string.Empty;
        }
    }
}

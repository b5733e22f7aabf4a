namespace Selravel.Util
{
    /// <summary>
    /// Makes the value that a CreationCache holds for a key it does not have yet.
    /// </summary>
    public abstract class CreationCacheFactory<T, S>
    {
        public abstract S NewInstance(T key);
    }
}

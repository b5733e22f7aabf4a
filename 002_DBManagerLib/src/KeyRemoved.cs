/*
 * Generic callback signature taking an entry of type T and a value of type S.
 */
namespace DBManagerLib {
    public delegate void KeyRemoved<T, S>(T entry, S value);
}

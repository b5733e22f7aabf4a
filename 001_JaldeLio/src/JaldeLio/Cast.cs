using System;
using System.Collections;
using System.Collections.Generic;

namespace JaldeLio
{
  public static class Cast
  {
    /// <summary>
    /// Casts an object as a Hashtable.  Returns null if the object is
    /// null or DBNull.
    /// This conversion will work only with objects returned by code 
    /// paths in Connection (like TasAdo.QueryToArray) that return a 
    /// TransCAD array.
    /// </summary>
    /// <param name="GisdkArray">An array as returned by a TransCAD
    /// method like TasAdo.QueryToArray or a single-dimensional array.
    /// </param>
    /// <returns>A hashtable converted from GisdkArray or null if
    /// GisdkArray is null.  This method is converse to 
    /// the ToArray method in Connection.</returns>
    public static Hashtable ToTable(object GisdkArray)
    {
      // Null and DBNull both map to null, so COM results that come back as DBNull never reach the
      // conversion.
      if(Cast.IsNull(GisdkArray))
      return null;

      return Connection.ArrayToTable(GisdkArray);
    } // ToTable
    /// <summary>
    /// Converts an array as passed back from COM into a dictionary. 
    /// So, this method works only on single-dimensional, zero-based array
    /// such as those produced by the array declaration options[0] =, 
    /// options[1] = ... in GISDK code. The typical usage of 
    /// this method is as follows:
    /// foo()
    /// {
    ///  return {OptKey1: "Value1", OptKey2: 2}
    /// }
    /// 
    /// C# code;
    /// 
    /// object[] objArray = (object[])Test.foo();
    /// Dictionary&lt;string, object&gt; dict = Cast.ToDictionary(objArray);
    /// </summary>
    /// <param name="GisdkArray">The array as produced by COM or created in
    /// the C# code. This method will work only with single-dimensional, 
    /// 0-based arrays of the form options[0] = ...</param>
    /// <returns>A Dictionary corresponding to GisdkArray, or null if it is
    /// null or not an object array</returns>
    public static Dictionary<string, object> ToDictionary(object GisdkArray)
    {
      if(Cast.IsNull(GisdkArray))
        return null;

      // Only object[] is accepted; typed arrays such as string[] or int[] are not object[] and
      // yield null rather than throwing.
      object[] arr = GisdkArray as object[]; 
      if(arr == null)
        return null;

      // Pairing keys with values is left to OptionsArray, so duplicate or malformed entries behave
      // however it handles them.
      OptionsArray optArr = new OptionsArray(arr);
      return optArr.ToDictionary();
    }
    /// <summary>
    /// Casts a hashtable as an array.
    /// </summary>
    /// <param name="Table">A hashtable.</param>
    /// <returns>An object array or null if the hashtable is null.  This
    /// method is converse to the ToTable method in this class.</returns>
    public static object ToArray(Hashtable Table)
    {
      // A Hashtable is never DBNull, so this check only catches null; an empty table still goes to
      // TableToArray.
      if(Cast.IsNull(Table))
        return null;

      return Connection.TableToArray(Table);
    }
    /// <summary>
    /// Determines whether the object obj is DBNull or CSharp null.
    /// </summary>
    /// <param name="obj">Object to test</param>
    /// <returns>true if the object is null or DBNull</returns>
    public static bool IsNull(object obj)
    {
      if(obj == null)
        return true;
      if(Convert.IsDBNull(obj))
        return true;
      
      return false;
    }
  } // Class Cast
}

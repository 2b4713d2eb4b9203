// Stand-in for the MiniJSON library's extension methods, handing on to MiniJSON.
using System.Collections;

public static class MiniJsonExtensions
{
    public static string toJson(this Hashtable table)
    {
        return MiniJSON.jsonEncode(table);
    }

    public static Hashtable hashtableFromJson(this string json)
    {
        return MiniJSON.jsonDecode(json) as Hashtable;
    }
}

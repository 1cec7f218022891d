/*
 * Extension methods that send Hashtable and string-dictionary encoding, and string decoding,
 * through MiniJSON. Each decode casts the result to the requested collection type.
 */
using System.Collections;
using System.Collections.Generic;

public static class MiniJsonExtensions
{
	public static string toJson( this Hashtable obj )
	{
		return MiniJSON.jsonEncode(obj);
	}
	
	
	public static string toJson( this Dictionary<string,string> obj )
	{
		return MiniJSON.jsonEncode(obj);
	}


	public static ArrayList arrayListFromJson( this string json )
	{
		// The as cast gives null instead of throwing when the decoded top-level value is not an
		// ArrayList; the Hashtable variant below behaves the same way.
		return MiniJSON.jsonDecode( json ) as ArrayList;
	}
	
	
	public static Hashtable hashtableFromJson( this string json )
	{
		return MiniJSON.jsonDecode( json ) as Hashtable;
	}
}

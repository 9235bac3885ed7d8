/*
 * Extension wrappers around MiniJSON for encoding Hashtables and string dictionaries and decoding
 * JSON text.
 */
using System.Collections;
using System.Collections.Generic;


namespace XUPorterJSON
{
	public static class MiniJsonExtensions
	{
		public static string toJson( this Hashtable obj )
		{
			return MiniJSON.jsonEncode( obj );
		}
		
		
		public static string toJson( this Dictionary<string,string> obj )
		{
			return MiniJSON.jsonEncode( obj );
		}
		
		
		public static ArrayList arrayListFromJson( this string json )
		{
			// The as cast yields null when the decoded value is a different type, for example a
			// JSON object here.
			return MiniJSON.jsonDecode( json ) as ArrayList;
		}
		
		
		public static Hashtable hashtableFromJson( this string json )
		{
			return MiniJSON.jsonDecode( json ) as Hashtable;
		}
	}
}

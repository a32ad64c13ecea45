/*
 * Parses translation text into a dictionary with one key=value entry per line. Blank lines, lines
 * starting with # or //, and lines without = are skipped, and a literal \n in a value becomes a
 * newline.
 */
using UnityEngine;
using System.Collections.Generic;

public class TranslationParser {
	internal static Dictionary<string, string> parse( string text ){
		var result = new Dictionary<string, string>();
		
		var reader = new System.IO.StringReader( text );
		while( true ) { 
			var currLine = reader.ReadLine();
			if( currLine == null )
				break; // EOF
			// The comment test runs before trimming, so an indented # line is parsed as an entry.
			if(currLine.StartsWith("#") || currLine.StartsWith("//"))
				continue;
			
			if( currLine.Trim().Length == 0 )
				continue;
			
			var parts = SplitLine(currLine);
			
			if( parts.Length != 2 ) {
				Debug.Log( "Failed to parse <" + currLine + ">");
				continue;
			}
			
			// Keys keep surrounding spaces, and a duplicate key takes the later line's value.
			result[ parts[0] ] = parts[1].Replace("\\n", "\n");
		}
		
		return result;
	}
	
	internal static string[] SplitLine(string str)
	{
		// The split is at the first '=' only: "a=b=c" gives key "a" and value "b=c".
		int INDEX = str.IndexOf('=');
		if( INDEX == -1)
			return new string[0];
		
		var result = new string[2];
		result[0] = str.Substring(0, INDEX);
		result[1] = str.Substring(INDEX+1);
		
		return result;
	}
}

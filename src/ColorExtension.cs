/*
 * Converts a Color to and from a dictionary keyed r, g, b and a. DecodeJson ignores the color it
 * extends and takes each missing channel from m_ColorDefault. It then resets that default to
 * black, so a default set before a call applies to that one decode only.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ColorExtension
{
	public static Color m_ColorDefault = Color.black;

	public static Dictionary<string, object> ToJson(this Color _col)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("r", _col.r);
		dictionary.Add("g", _col.g);
		dictionary.Add("b", _col.b);
		dictionary.Add("a", _col.a);
		return dictionary;
	}

	public static Color DecodeJson(this Color _col, Dictionary<string, object> _dico)
	{
		Color result = Color.black;
		JSONRequest request = new JSONRequest(_dico);
		result.r = request.OptionalFloatField("r", m_ColorDefault.r);
		result.g = request.OptionalFloatField("g", m_ColorDefault.g);
		result.b = request.OptionalFloatField("b", m_ColorDefault.b);
		result.a = request.OptionalFloatField("a", m_ColorDefault.a);
		m_ColorDefault = Color.black;
		return result;
	}
}

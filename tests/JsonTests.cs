/*
 * Checks that values written by the JSON extensions read back unchanged, and that missing fields
 * fall back to defaults.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using Xunit;

public class JsonTests
{
	private static Dictionary<string, object> RoundTrip(Dictionary<string, object> _Data)
	{
		// Writing to text and parsing it again means the decoders get the number types MiniJSON
		// parses, not the types that were written.
		return (Dictionary<string, object>)Json.Deserialize(Json.Serialize(_Data, true));
	}

	[Fact]
	public void ColorDateAndVectorsComeBackFromJsonText()
	{
		Color aColor = new Color(0.25f, 0.5f, 0.75f, 1f);
		Assert.Equal(aColor, Color.black.DecodeJson(RoundTrip(aColor.ToJson())));
		DateTime aDate = new DateTime(2026, 7, 14, 9, 30, 15);
		Assert.Equal(aDate, DateTime.Now.DecodeJson(RoundTrip(aDate.ToJson())));
		Vector3 aVector = new Vector3(1.5f, -2f, 3f);
		Assert.Equal(aVector, Vector3.zero.DecodeJson(RoundTrip(aVector.ToJson())));
		Vector2 aFlat = new Vector2(4f, 5.5f);
		Assert.Equal(aFlat, Vector2.zero.DecodeJson(RoundTrip(aFlat.ToJson())));
	}

	[Fact]
	public void MissingFieldsTakeTheirDefaults()
	{
		ColorExtension.m_ColorDefault = Color.white;
		Color aColor = Color.black.DecodeJson(new Dictionary<string, object> { { "r", 0 } });
		// Only r is given, so g, b and a come from the white default, and the test expects
		// decoding to reset that default to black.
		Assert.Equal(new Color(0, 1, 1, 1), aColor);
		Assert.Equal(Color.black, ColorExtension.m_ColorDefault);
		Assert.Throws<ArgumentOutOfRangeException>(() => DateTime.Now.DecodeJson(new Dictionary<string, object> { { "Day", 1 } }));
	}
}

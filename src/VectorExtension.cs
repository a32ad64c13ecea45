/*
 * Converts Vector2 and Vector3 to and from dictionaries keyed x, y and z. Each DecodeJson ignores
 * the vector it extends and fills missing components from its static default. It then resets that
 * default to zero, so a default set before a call applies to that decode only.
 */
using System.Collections.Generic;
using UnityEngine;

public static class VectorExtension
{
	/// <summary>
	/// Read and reset by the Vector2 DecodeJson; set it just before a decode to change what missing
	/// fields become.
	/// </summary>
	public static Vector2 m_Vector2Default = Vector2.zero;

	public static Vector3 m_Vector3Default = Vector3.zero;

	public static Dictionary<string, object> ToJson(this Vector2 vec)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("x", vec.x);
		dictionary.Add("y", vec.y);
		return dictionary;
	}

	public static int WorldCCC(this Vector2 _vec)
	{
		return 0;
	}

	public static Vector2 DecodeJson(this Vector2 _vec, Dictionary<string, object> _dico)
	{
		// The negative-infinity start is overwritten by both components, so it never reaches the
		// caller.
		Vector2 result = new Vector2(float.NegativeInfinity, float.NegativeInfinity);
		JSONRequest request = new JSONRequest(_dico);
		result.x = request.OptionalFloatField("x", m_Vector2Default.x);
		result.y = request.OptionalFloatField("y", m_Vector2Default.y);
		m_Vector2Default = Vector2.zero;
		return result;
	}

	public static Dictionary<string, object> ToJson(this Vector3 _vec)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("x", _vec.x);
		dictionary.Add("y", _vec.y);
		dictionary.Add("z", _vec.z);
		return dictionary;
	}

	public static Vector3 DecodeJson(this Vector3 _vec, Dictionary<string, object> _dico)
	{
		Vector3 result = Vector3.zero;
		JSONRequest request = new JSONRequest(_dico);
		result.x = request.OptionalFloatField("x", m_Vector3Default.x);
		result.y = request.OptionalFloatField("y", m_Vector3Default.y);
		result.z = request.OptionalFloatField("z", m_Vector3Default.z);
		m_Vector3Default = Vector3.zero;
		return result;
	}
}

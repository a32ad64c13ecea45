using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Reads the fields of a decoded JSON object, each with the default to take when it is missing. A
/// null object has no fields.
/// </summary>
public class JSONRequest
{
	private Dictionary<string, object> m_Data;

//****************************************************************************
// Constructor
//****************************************************************************
	public JSONRequest(Dictionary<string, object> _Data)
	{
		m_Data = _Data ?? new Dictionary<string, object>();
	}

//****************************************************************************
// Fields
//****************************************************************************
	public object OptionalField(string _Key, object _Default)
	{
		object aValue;
		return m_Data.TryGetValue(_Key, out aValue) ? aValue : _Default;
	}

	public float OptionalFloatField(string _Key, float _Default)
	{
		object aValue = OptionalField(_Key, null);
		return aValue == null ? _Default : Convert.ToSingle(aValue, CultureInfo.InvariantCulture);
	}

	public int OptionalIntField(string _Key, int _Default)
	{
		object aValue = OptionalField(_Key, null);
		return aValue == null ? _Default : Convert.ToInt32(aValue, CultureInfo.InvariantCulture);
	}

	public bool DecodeOptionalBool(string _Key, bool _Default)
	{
		object aValue = OptionalField(_Key, null);
		return aValue == null ? _Default : Convert.ToBoolean(aValue, CultureInfo.InvariantCulture);
	}

	public string DecodeOptionalString(string _Key, string _Default)
	{
		object aValue = OptionalField(_Key, null);
		return aValue == null ? _Default : aValue.ToString();
	}

	/// <summary>
	/// An enum stored by its name.
	/// </summary>
	public T DecodeOptionalEnum<T>(string _Key, T _Default)
	{
		object aValue = OptionalField(_Key, null);
		return aValue == null ? _Default : (T)Enum.Parse(typeof(T), aValue.ToString());
	}

	public T OptionnalEnumField<T>(string _Key, T _Default)
	{
		return DecodeOptionalEnum<T>(_Key, _Default);
	}

//****************************************************************************
// Lists
//****************************************************************************
	/// <summary>
	/// A list of objects, each read by _Decoder.Deserialize; empty when the field is missing.
	/// </summary>
	public List<T> DecodeListType<T>(string _Key, T _Decoder) where T : JSONInter<T>
	{
		List<T> aList = new List<T>();
		IList aItems = OptionalField(_Key, null) as IList;
		if (aItems != null)
		{
			foreach (object aItem in aItems)
			{
				aList.Add(_Decoder.Deserialize((Dictionary<string, object>)aItem));
			}
		}
		return aList;
	}

	public static List<object> TransformLDico<T>(List<T> _L) where T : JSONInter<T>
	{
		List<object> aList = new List<object>();
		foreach (T aItem in _L)
		{
			aList.Add(aItem.GenerateDico());
		}
		return aList;
	}
}

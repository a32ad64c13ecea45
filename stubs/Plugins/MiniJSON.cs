// Stand-in for MiniJSON, the small JSON reader and writer: objects come back as Dictionary<string,object>,
// arrays as List<object>, whole numbers as int (long past int's range), others as double. The parsing is
// handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>The value the text holds, or null when it is not JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument aDoc = JsonDocument.Parse(json))
				{
					return ToObject(aDoc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object ToObject(JsonElement _Element)
		{
			switch (_Element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> aDict = new Dictionary<string, object>();
					foreach (JsonProperty aProp in _Element.EnumerateObject())
					{
						aDict[aProp.Name] = ToObject(aProp.Value);
					}
					return aDict;
				case JsonValueKind.Array:
					List<object> aList = new List<object>();
					foreach (JsonElement aItem in _Element.EnumerateArray())
					{
						aList.Add(ToObject(aItem));
					}
					return aList;
				case JsonValueKind.String:
					return _Element.GetString();
				case JsonValueKind.Number:
					int aInt;
					long aLong;
					// A whole number that fits an int comes back as an int, where MiniJSON gives a
					// long for any number without a decimal point.
					if (_Element.TryGetInt32(out aInt))
					{
						return aInt;
					}
					if (_Element.TryGetInt64(out aLong))
					{
						return aLong;
					}
					return _Element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static string Serialize(object obj, bool pretty)
		{
			MemoryStream aStream = new MemoryStream();
			using (Utf8JsonWriter aWriter = new Utf8JsonWriter(aStream, new JsonWriterOptions { Indented = pretty, SkipValidation = true }))
			{
				Write(aWriter, obj);
			}
			return Encoding.UTF8.GetString(aStream.ToArray());
		}

		private static void Write(Utf8JsonWriter _Writer, object _Value)
		{
			if (_Value == null)
			{
				_Writer.WriteNullValue();
			}
			else if (_Value is string || _Value is char || _Value is Enum)
			{
				_Writer.WriteStringValue(_Value.ToString());
			}
			else if (_Value is bool)
			{
				_Writer.WriteBooleanValue((bool)_Value);
			}
			else if (_Value is IDictionary)
			{
				_Writer.WriteStartObject();
				foreach (DictionaryEntry aEntry in (IDictionary)_Value)
				{
					_Writer.WritePropertyName(aEntry.Key.ToString());
					Write(_Writer, aEntry.Value);
				}
				_Writer.WriteEndObject();
			}
			else if (_Value is IEnumerable)
			{
				_Writer.WriteStartArray();
				foreach (object aItem in (IEnumerable)_Value)
				{
					Write(_Writer, aItem);
				}
				_Writer.WriteEndArray();
			}
			else if (_Value is float)
			{
				_Writer.WriteRawValue(((float)_Value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (_Value is double || _Value is decimal)
			{
				_Writer.WriteRawValue(Convert.ToDouble(_Value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (_Value is IConvertible)
			{
				// Other IConvertible values are written as whole numbers, where MiniJSON writes
				// their ToString as a string, so a DateTime throws here.
				_Writer.WriteRawValue(Convert.ToInt64(_Value).ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				_Writer.WriteStringValue(_Value.ToString());
			}
		}
	}
}

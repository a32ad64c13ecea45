/*
 * Converts a DateTime to and from a dictionary keyed Day, Month, Year, Hour, Min and Sec, dropping
 * anything finer than seconds.
 */
using System;
using System.Collections.Generic;

public static class DateTimeExtension
{
	public static DateTime m_DateTimeDefault = DateTime.Now;

	public static Dictionary<string, object> ToJson(this DateTime _date)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("Day", _date.Day);
		dictionary.Add("Month", _date.Month);
		dictionary.Add("Year", _date.Year);
		dictionary.Add("Min", _date.Minute);
		dictionary.Add("Hour", _date.Hour);
		dictionary.Add("Sec", _date.Second);
		return dictionary;
	}

	public static DateTime DecodeJson(this DateTime _date, Dictionary<string, object> _dico)
	{
		JSONRequest request = new JSONRequest(_dico);
		// Missing fields become -1, which the DateTime constructor rejects with
		// ArgumentOutOfRangeException, so every key must be present. The extended value is ignored
		// and a new date is returned.
		int day = request.OptionalIntField("Day", -1);
		int month = request.OptionalIntField("Month", -1);
		int year = request.OptionalIntField("Year", -1);
		int minutes = request.OptionalIntField("Min", -1);
		int hours = request.OptionalIntField("Hour", -1);
		int seconds = request.OptionalIntField("Sec", -1);
		_date = new DateTime(year, month, day, hours, minutes, seconds);
		return _date;
	}
}

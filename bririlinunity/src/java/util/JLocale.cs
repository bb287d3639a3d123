/*
 * Java locale, date and calendar shapes over .NET. JLocale wraps the current culture, JDate stamps
 * its creation time in Unix milliseconds, and JCalendar turns such milliseconds into local time
 * and reads four of its fields.
 */
using System;
using System.Globalization;

namespace java.util
{
	public class JLocale
	{
		private readonly CultureInfo culture_;

		private JLocale(CultureInfo culture)
		{
			culture_ = culture;
		}

		public static JLocale GetDefault()
		{
			return new JLocale(CultureInfo.CurrentCulture);
		}

		public string GetLanguage()
		{
			return culture_.TwoLetterISOLanguageName;
		}

		public string GetCountry()
		{
			string name = culture_.Name;
			// The country is the text after the last hyphen of the culture name, so "en-US" gives
			// "US" and a neutral "en" gives an empty string.
			int i = name.LastIndexOf('-');
			return i == -1 ? "" : name.Substring(i + 1);
		}
	}

	public class JDate
	{
		public readonly long time_;

		public JDate()
		{
			time_ = java.lang.JSystem.CurrentTimeMillis();
		}
	}

	/// <summary>java.util.Calendar in local time.</summary>
	public class JCalendar
	{
		public const int HOUR_OF_DAY = 11;
		public const int MINUTE = 12;
		public const int SECOND = 13;
		public const int MILLISECOND = 14;

		private DateTime time_ = DateTime.Now;

		public static JCalendar GetInstance()
		{
			return new JCalendar();
		}

		public void SetTime(JDate date)
		{
			SetTimeInMillis(date.time_);
		}

		public void SetTimeInMillis(long millis)
		{
			time_ = DateTimeOffset.FromUnixTimeMilliseconds(millis).LocalDateTime;
		}

		public int Get(int field)
		{
			switch (field)
			{
			case HOUR_OF_DAY: return time_.Hour;
			case MINUTE: return time_.Minute;
			case SECOND: return time_.Second;
			case MILLISECOND: return time_.Millisecond;
			}
			// Only the four field constants above are supported; any other number throws.
			throw new ArgumentException("field " + field);
		}
	}
}

/*
 * Converts DateTime values to whole days, hours, seconds or milliseconds since the Unix epoch,
 * converts seconds back, and turns hours or minutes into seconds. Inputs that are not UTC,
 * including the local DateTime.Now used by the current-time properties, are converted to UTC
 * first. The long cast truncates toward zero.
 */
using System;

namespace Cydetec
{
	public class UnixTime
	{
		public static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static long UnixTimeDays { get { return ToUnixTimeDays (DateTime.Now); } }

		public static long UnixTimeHours { get { return ToUnixTimeHours (DateTime.Now); } }

		public static long UnixTimeSeconds { get { return ToUnixTimeSeconds (DateTime.Now); } }

		public static long UnixTimeMilliSeconds { get { return ToUnixTimeMilliSeconds (DateTime.Now); } }

		public static long ToUnixTimeDays(DateTime dateTime) {
			// ToUniversalTime treats an Unspecified kind as local time.
			if (dateTime.Kind != DateTimeKind.Utc) {
				dateTime = dateTime.ToUniversalTime ();
			}
			// Example: 36 hours after the epoch is 1.5 days, truncated to 1.
			return (long)dateTime.Subtract (UnixEpoch).TotalDays;
		}

		public static long ToUnixTimeHours(DateTime dateTime) {
			if (dateTime.Kind != DateTimeKind.Utc) {
				dateTime = dateTime.ToUniversalTime ();
			}
			return (long)dateTime.Subtract (UnixEpoch).TotalHours;
		}

		public static long ToUnixTimeSeconds(DateTime dateTime) {
			if (dateTime.Kind != DateTimeKind.Utc) {
				dateTime = dateTime.ToUniversalTime ();
			}
			return (long)dateTime.Subtract (UnixEpoch).TotalSeconds;
		}

		public static long ToUnixTimeMilliSeconds(DateTime dateTime) {
			if (dateTime.Kind != DateTimeKind.Utc) {
				dateTime = dateTime.ToUniversalTime ();
			}
			return (long)dateTime.Subtract (UnixEpoch).TotalMilliseconds;
		}

		/// <summary>
		/// Inverse of ToUnixTimeSeconds; returns a UTC DateTime.
		/// </summary>
		public static DateTime UnixTimeToDateTime(long seconds) {
			return UnixEpoch.AddSeconds (seconds);
		}


		public static int HourToUnixTime(int hour) {
			// Example: 2 gives 7200; int arithmetic wraps for very large inputs.
			return hour * 60 * 60;
		}

		public static int MinutesToUnixTime(int minutes) {
			return minutes * 60;
		}

		public static int SecondsToUnixTime(int seconds) {
			return seconds;
		}
	}
}

/*
 * Converts between local DateTime ticks, Unix seconds and formatted strings, using a UTC 1970
 * epoch as the shared reference.
 */
using System;

namespace Evlelia {
	public class Date {
		private static readonly DateTime START_TIME = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		
		public Date() {
		}

		public static long GetTime() {
			return DateTime.Now.Ticks;
		}
		
		/// <summary>
		/// A ticks of -1 means now; ticks are read as local time, moved to UTC, offset from the
		/// epoch and divided down to whole seconds, so 10.9 seconds past the epoch gives 10.
		/// </summary>
		public static long GetUnixTime(long ticks = -1) {
			if (ticks == -1) {
				ticks = DateTime.Now.Ticks;
			}
			
			return (new DateTime(ticks, DateTimeKind.Local).ToUniversalTime().Ticks - START_TIME.Ticks) / TimeSpan.TicksPerSecond;
		}

		public static DateTime UnixTimeToDateTime(int unixTime) {
			return UnixTimeToDateTime((long)unixTime);
		}
		
		public static DateTime UnixTimeToDateTime(long unixTime) {
			// The result is in local time.
			return START_TIME.AddSeconds(unixTime).ToLocalTime();
		}

		public static string NowTimeToString(string format = "yyyy/MM/dd HH:mm:ss") {
			return DateTime.Now.ToString(format);
		}

		public static string TimeToString(int unixTime, string format = "yyyy/MM/dd HH:mm:ss") {
			return TimeToString((long)unixTime, format);
		}

		public static string TimeToString(long unixTime, string format = "yyyy/MM/dd HH:mm:ss") {
			return UnixTimeToDateTime(unixTime).ToString(format);
		}

		public static long StringToTime(string timeString) {
			return GetUnixTime(DateTime.Parse(timeString).Ticks);
		}
		
		public static TimeSpan GetDiffDateTime(DateTime dayTimeA, DateTime dayTimeB) {
			return dayTimeA - dayTimeB;
		}
		
		/// <summary>
		/// Both arguments are ticks, as GetTime returns, because new TimeSpan(long) counts ticks;
		/// Unix seconds passed here would give a span ten million times too short.
		/// </summary>
		public static TimeSpan GetDiffDateTime(long dayTimeA, long dayTimeB) {
			return new TimeSpan(dayTimeA - dayTimeB);
		}
	}
}

using System;

namespace Telnotro.Cumulous.Persistence.Sql.Util
{
	public class DateTimeHelper
	{
		/// <summary>
		/// Get the current unix time/time stamp in seconds.
		/// </summary>
		/// <returns>Unix timestamp in seconds.</returns>
		public static long getUnixTime()
		{
			// The epoch is built as UTC to match UtcNow, so the result is seconds since 1970 UTC,
			// truncated toward zero.
			TimeSpan span = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
			return (long)span.TotalSeconds;
		}

		public static long getUnixTime(DateTime time)
		{
			// The epoch here is converted to local time, so the result depends on the kind of the
			// argument and the machine's offset.
			TimeSpan span = (time - new DateTime(1970, 1, 1).ToLocalTime());
            return (long)span.TotalSeconds;
		}

	}
}

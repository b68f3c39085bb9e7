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
			// A local or unspecified time is taken as local and converted to UTC first, so the
			// result matches the parameterless overload.
			TimeSpan span = (time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
            return (long)span.TotalSeconds;
		}

	}
}

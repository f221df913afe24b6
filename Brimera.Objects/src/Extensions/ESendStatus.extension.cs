
/*
 * Orders ESendStatus values with one exception to their numeric order: Prepared sorts below Ready,
 * Shipped and Manual and above every other status, whatever its underlying number. Each comparison
 * handles Prepared on the left first, then Prepared on the right, and compares all remaining pairs
 * by their integer values. The int overloads cast the number to ESendStatus and delegate to the
 * matching enum overload, so both forms give the same answer.
 */
namespace Brimera.Objects.Extensions
{
	public static class ESendStatusExtensions
	{
		public static bool IsLessThan(this ESendStatus s1, ESendStatus s2)
		{
			if(s1 == ESendStatus.Prepared)
			{
				return s2 == ESendStatus.Ready || s2 == ESendStatus.Shipped || s2 == ESendStatus.Manual;
			} else if(s2 == ESendStatus.Prepared)
			{
				// Here s1 is not Prepared, so any status outside Ready, Shipped and Manual counts
				// as below Prepared; for example IsLessThan(Shipped, Prepared) is false while
				// IsLessThan(Prepared, Shipped) is true.
				return s1 != ESendStatus.Ready && s1 != ESendStatus.Shipped && s1 != ESendStatus.Manual;
			} else
			{

				return (int)s1 < (int)s2;
			}

		}

		public static bool IsLessThan(this ESendStatus s1, int sendStatusValue)
		{
			// The cast does not check that the number is a defined member; an undefined value is
			// treated like any other non-Prepared status and reaches the numeric comparison.
			return IsLessThan(s1, (ESendStatus)sendStatusValue);
		}

		public static bool IsLessOrEqualThan(this ESendStatus s1, int sendStatusValue)
		{
			return IsLessOrEqualThan(s1, (ESendStatus)sendStatusValue);
		}
		public static bool IsLessOrEqualThan(this ESendStatus s1, ESendStatus s2)
		{
			if (s1 == ESendStatus.Prepared)
			{
				return s2 == ESendStatus.Prepared || s2 == ESendStatus.Ready || s2 == ESendStatus.Shipped || s2 == ESendStatus.Manual;
			}
			else if (s2 == ESendStatus.Prepared)
			{
				return s1 != ESendStatus.Ready && s1 != ESendStatus.Shipped && s1 != ESendStatus.Manual;
			} else
			{
				return (int)s1 <= (int)s2;
			}
			
		}

		public static bool IsGreaterThan(this ESendStatus s1, int sendStatusValue)
		{
			return IsGreaterThan(s1, (ESendStatus)sendStatusValue);
		}

		public static bool IsGreaterThan(this ESendStatus s1, ESendStatus s2)
		{
			if (s1 == ESendStatus.Prepared)
			{
				return s2 != ESendStatus.Prepared && s2 != ESendStatus.Ready && s2 != ESendStatus.Shipped && s2 != ESendStatus.Manual;
			}
			else if (s2 == ESendStatus.Prepared)
			{
				return s1 == ESendStatus.Ready || s1 == ESendStatus.Shipped || s1 == ESendStatus.Manual;
			} else
			{
				return (int)s1 > (int)s2;
			}
		}

		public static bool IsGreaterOrEqualThan(this ESendStatus s1, int sendStatusValue)
		{
			return IsGreaterOrEqualThan(s1, (ESendStatus)sendStatusValue);
		}

		public static bool IsGreaterOrEqualThan(this ESendStatus s1, ESendStatus s2)
		{
			if (s1 == ESendStatus.Prepared)
			{
				return s2 != ESendStatus.Ready && s2 != ESendStatus.Shipped && s2 != ESendStatus.Manual;
			}
			else if (s2 == ESendStatus.Prepared)
			{
				return s1 == ESendStatus.Ready || s1 == ESendStatus.Shipped|| s1 == ESendStatus.Manual;
			} else
			{
				return (int)s1 >= (int)s2;
			}
		}
	}
}

/*
 * Supplies the current time both as UtcNow and as local Now.
 */
using System;

namespace Brimera.TechnicalServices
{
	public interface IClock
	{
		DateTime UtcNow { get; }
		DateTime Now { get; }
	}
}

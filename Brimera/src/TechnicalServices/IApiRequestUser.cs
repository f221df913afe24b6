/*
 * Exposes a read-only user login for API requests.
 */
using System;

namespace Brimera.TechnicalServices
{
	public interface IApiRequestUser
	{
		String UserLogin { get; }
	}
}

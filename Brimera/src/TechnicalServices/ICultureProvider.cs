/*
 * Declares async culture setup, optionally from a URL, and a CultureChanged event.
 */
using System;
using System.Threading.Tasks;

namespace Brimera.TechnicalServices
{
	public interface ICultureProvider
	{
        event EventHandler CultureChanged;
        
        Task InitializeAsync(string? currentUrl = null);
	}
}

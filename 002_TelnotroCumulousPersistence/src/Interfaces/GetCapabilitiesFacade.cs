/*
 * Declares one call that returns a GetCapabilitiesResponse and takes no arguments.
 */
using Telnotro.Cumulous.Persistence.Pocos;

namespace Telnotro.Cumulous.Persistence.Interfaces
{
	public interface GetCapabilitiesFacade
	{
		GetCapabilitiesResponse GetCapabilities();
	}
}

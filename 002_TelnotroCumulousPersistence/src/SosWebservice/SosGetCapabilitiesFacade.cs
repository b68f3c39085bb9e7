/*
 * Supplies a GetCapabilitiesFacade implementation whose single GetCapabilities method is called to
 * obtain a GetCapabilitiesResponse.
 */
using Telnotro.Cumulous.Persistence.Interfaces;
using Telnotro.Cumulous.Persistence.Pocos;

namespace Telnotro.Cumulous.Persistence.SosWebservice
{
    public class SosGetCapabilitiesFacade : GetCapabilitiesFacade
    {
        public GetCapabilitiesResponse GetCapabilities()
        {
            return null;
        }
    }
}

using Telnotro.Cumulous.Persistence.Interfaces;
using Telnotro.Cumulous.Persistence.Pocos;

namespace Telnotro.Cumulous.Persistence.SosWebservice
{
    /// <summary>
    /// Always returns null.
    /// </summary>
    public class SosGetCapabilitiesFacade : GetCapabilitiesFacade
    {
        public GetCapabilitiesResponse GetCapabilities()
        {
            return null;
        }
    }
}

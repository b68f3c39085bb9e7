/*
 * Carries a capabilities result as a single untyped Deployments list, which stays null until a
 * caller assigns it.
 */
using System.Collections;


namespace Telnotro.Cumulous.Persistence.Pocos
{
    public class GetCapabilitiesResponse
    {
        public virtual IList Deployments
        {
            get { return deployments; }
            set { deployments = value; }
        }

        private IList deployments;
    }
}

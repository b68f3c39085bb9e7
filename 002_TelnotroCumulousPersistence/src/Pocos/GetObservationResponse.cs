/*
 * Carries the deployments found for an observation request, as an untyped list with no checks.
 */
using System.Collections.Generic;

namespace Telnotro.Cumulous.Persistence.Pocos
{
    public class GetObservationResponse
    {
		System.Collections.IList deployments;
		
		public virtual System.Collections.IList Deployments
		{
			get { return deployments; }
			set { deployments = value; }
		}
    }
}

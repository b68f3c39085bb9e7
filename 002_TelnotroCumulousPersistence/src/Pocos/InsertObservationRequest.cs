/*
 * Pairs one deployment to insert with a ResetFactory flag; both are plain properties with no
 * checks.
 */
namespace Telnotro.Cumulous.Persistence.Pocos
{
    public class InsertObservationRequest
    {
		private SimpleDeployment deployment;
		private bool _resetFactory;
		
		public virtual SimpleDeployment Deployment
		{
			get { return deployment; }
			set { deployment = value; }
		}
		
		public virtual bool ResetFactory
		{
			get { return _resetFactory; }
			set { _resetFactory = value; }
		}
    }
}

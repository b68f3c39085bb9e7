/*
 * Holds a single group name, which stays null until it is assigned.
 */
namespace Telnotro.Cumulous.Persistence.Pocos
{
	public class SimpleGroupTag
	{
		private string name;
		public virtual string Name
		{
			get { return name; }
			set { name = value; }
		}
		
	}
}

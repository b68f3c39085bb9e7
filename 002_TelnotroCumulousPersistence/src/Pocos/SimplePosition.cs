namespace Telnotro.Cumulous.Persistence.Pocos {
	/// <summary>
	/// Plain carrier for a position's name and local coordinates, with no validation or change
	/// tracking.
	/// </summary>
	public class SimplePosition {
		private decimal x;
		private decimal y;
		private decimal z;
		private string name;
    
		public SimplePosition()
		{
		}

        /// <summary>
        /// The x dimension value (local).
        /// </summary>
        public virtual decimal X {
			get { return x; }
			set { x = value; }
		}
        
        /// <summary>
        /// The y dimension value (local).
        /// </summary>
        public virtual decimal Y {
			get { return y; }
			set { y = value; }
		}
        
        /// <summary>
        /// The z dimension value (local).
        /// </summary>
        public virtual decimal Z {
			get { return z; }
			set { z = value; }
		}
        
        public virtual string Name {
			get { return name; }
			set { name = value; }
		}
        
	}
}

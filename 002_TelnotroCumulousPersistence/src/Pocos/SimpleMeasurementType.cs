namespace Telnotro.Cumulous.Persistence.Pocos {
	/// <summary>
	/// Name pair for a measurement type, matching the long and short columns of the seeded
	/// measurement_types rows.
	/// </summary>
	public class SimpleMeasurementType {
		private string _measurement_type;
		private string _measurement_type_short;
    
		public SimpleMeasurementType()
		{
		}

        /// <summary>
        /// Text describing the type of MeasurementType (Temp).
        /// </summary>
        public virtual string MeasurementType {
			get { return _measurement_type; }
			set { _measurement_type = value; }
		}
        
        /// <summary>
        /// Short text describing the type of Measurement (Temp).
        /// </summary>
        public virtual string MeasurementTypeShort {
			get { return _measurement_type_short; }
			set { _measurement_type_short = value; }
		}

	}
}

/*
 * Holds the criteria for a GetObservation call, which GetObservationFacade.GetObservation
 * receives. The criteria are lists of deployment descriptions, device and sensor serial numbers,
 * measurement types and group tags, plus a TemporalFilter time period and an array of
 * ComparisonFilter. It is a plain property bag: no setter validates its value, and nothing checks
 * what element type the lists hold.
 */
using System.Collections;

namespace Telnotro.Cumulous.Persistence.Pocos {
	public class GetObservationRequest
	{
	    public GetObservationRequest() {
	        // Every field starts as null, which is also the language default. A consumer therefore
	        // sees null, not an empty list, for any criterion left unset.
	        deploymentDescriptions = null;
	        deviceSerialNumbers = null;
	        timePeriod = null;
	        sensorSerialNumbers = null;
	        measurementTypes = null;
	        filters = null;
	        groupTags = null;
	    }
	    public virtual IList DeploymentDescriptions {
			get { return deploymentDescriptions; }
			set { deploymentDescriptions = value; }
		}
		
	    public virtual IList DeviceSerialNumbers {
			get { return deviceSerialNumbers; }
			set { deviceSerialNumbers = value; }
		}
		
	    public virtual TemporalFilter TimePeriod {
			get { return timePeriod; }
			set { timePeriod = value; }
		}
		
	    public virtual IList SensorSerialNumbers {
			get { return sensorSerialNumbers; }
			set { sensorSerialNumbers = value; }
		}
		
	    public virtual IList MeasurementTypes {
			get { return measurementTypes; }
			set { measurementTypes = value; }
		}
		
	    /// <summary>
	    /// Unlike the other collections, Filters is a fixed-size array, so adding a filter means
	    /// assigning a new array.
	    /// </summary>
	    public virtual ComparisonFilter[] Filters {
			get { return filters; }
			set { filters = value; }
		}
		
	    public virtual IList GroupTags {
			get { return groupTags; }
			set { groupTags = value; }
		}

	    private IList deploymentDescriptions;
	    private IList deviceSerialNumbers;
	    private TemporalFilter timePeriod;
	    private IList sensorSerialNumbers;
	    private IList measurementTypes;
	    private ComparisonFilter[] filters;
	    private IList groupTags;
	}
}

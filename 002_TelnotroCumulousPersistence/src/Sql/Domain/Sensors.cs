/*
 * Holds one sensors row: a Products reference, a serial and a sub-serial number each capped at 50
 * characters, a MeasurementTypes reference, an active flag and timestamps. It also holds a list of
 * related deployment-device-sensor rows. Setters raise _isChanged when the assigned value differs.
 * For the two object references, != compares identity, so a new instance with the same Id also
 * counts as a change. Length checks run before assignment. Equality and hashing use runtime type
 * and a nonzero Id.
 */
using System;
using System.Collections;

namespace Telnotro.Cumulous.Persistence.Sql.Domain
{
	/// <summary>
	/// DTO for Sensors table with a 1:1 Correspondence to the columns
	/// </summary>
	[Serializable]
	public class Sensors
	{
		#region Declarations
		private bool		_isChanged;
		private bool		_isDeleted;
		private long		_id;
		/// <summary>
		/// Holds the related Products object itself.
		/// </summary>
		private Products	_product_id;
		private string		_serial_number;
		private string		_sub_serial_number;
		/// <summary>
		/// Holds the related MeasurementTypes object, not its Id.
		/// </summary>
		private MeasurementTypes		_measurement_type_id;
		private long		_is_active;
		private long		_created_at;
		private long		_updated_at;
		private IList		_deployment_device_sensors;
		#endregion

		#region Constructors
		/// <summary>
		/// Builds a new Products and a new MeasurementTypes, each with Id 0 and null strings. Two
		/// defaults built this way are not equal to each other.
		/// </summary>
		public Sensors()
		{
			_id = 0;
			_product_id = new Products();
			_serial_number = null;
			_sub_serial_number = null;
			_measurement_type_id = new MeasurementTypes();
			_is_active = 0;
			_created_at = 0;
			_updated_at = 0;
		}
        /// <summary>
        /// Fields are assigned directly, so null references and over-long serials are accepted, and
        /// IsChanged starts false.
        /// </summary>
        public Sensors(long id, Products product_id, string serial_number, string sub_serial_number, MeasurementTypes measurement_type_id, long is_active, long created_at, long updated_at)
		{
			_id = id;
			_product_id = product_id;
			_serial_number = serial_number;
			_sub_serial_number = sub_serial_number;
			_measurement_type_id = measurement_type_id;
			_is_active = is_active;
			_created_at = created_at;
			_updated_at = updated_at;
		}
		public Sensors(long id)
		{
			_id = id;
			_product_id = new Products();
			_serial_number = null;
			_sub_serial_number = null;
			_measurement_type_id = new MeasurementTypes();
			_is_active = 0;
			_created_at = 0;
			_updated_at = 0;
		}

		#endregion;

		#region Public Properities
	
		public virtual long Id 
		{
			get
			{
				return _id;		
			} 
			set
			{
				_isChanged |= ( _id != value ); _id = value;
			}
		}
		public virtual Products ProductId 
		{
			get
			{
				return _product_id;		
			} 
			set
			{
				// This is a reference test, so ProductId = new Products(5) sets the flag even if
				// the current product also has Id 5.
				_isChanged |= ( _product_id != value ); _product_id = value;
			}
		}
		public virtual string SerialNumber 
		{
			get
			{
				return _serial_number;		
			} 
			set
			{
				// A 51-character serial throws before anything is stored.
				if (null != value && value.Length > 50 )
				{
					throw new ArgumentOutOfRangeException("Invalid value for SerialNumber", value, value.ToString());
				}
				
				_isChanged |= (_serial_number != value); _serial_number = value;
			}
		}
		public virtual string SubSerialNumber 
		{
			get
			{
				return _sub_serial_number;		
			} 
			set
			{
				// The sub-serial follows the same rule: null is allowed, and more than 50
				// characters throws.
				if (null != value && value.Length > 50 )
				{
					throw new ArgumentOutOfRangeException("Invalid value for SubSerialNumber", value, value.ToString());
				}
				
				_isChanged |= (_sub_serial_number != value); _sub_serial_number = value;
			}
		}
		public virtual MeasurementTypes MeasurementTypeId 
		{
			get
			{
				return _measurement_type_id;		
			} 
			set
			{
				// Identity comparison, as with ProductId, since MeasurementTypes does not overload
				// !=.
				_isChanged |= ( _measurement_type_id != value ); _measurement_type_id = value;
			}
		}
		public virtual long IsActive 
		{
			get
			{
				return _is_active;		
			} 
			set
			{
				_isChanged |= ( _is_active != value ); _is_active = value;
			}
		}
		public virtual long CreatedAt 
		{
			get
			{
				return _created_at;		
			} 
			set
			{
				_isChanged |= ( _created_at != value ); _created_at = value;
			}
		}
		public virtual long UpdatedAt 
		{
			get
			{
				return _updated_at;		
			} 
			set
			{
				_isChanged |= ( _updated_at != value ); _updated_at = value;
			}
		}
		public virtual bool IsChanged
		{
			get
			{
				return _isChanged;
			}
		}
		public virtual bool IsDeleted
		{
			get
			{
				return _isDeleted;
			}
		}
	
		public virtual IList DeploymentDeviceSensors
		{
			get
			{
				return _deployment_device_sensors;
			}
			set
			{
				// Leaves IsChanged untouched, unlike the scalar setters.
				_deployment_device_sensors = value;
			}
		}
		
		#endregion

		#region Methods

		/// <summary>
		/// Marks the sensor deleted and changed, keeping every value and reference.
		/// </summary>
		public virtual void MarkAsDeleted()
		{
			_isDeleted = true;
			_isChanged = true;
		}		
		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;
			if (obj == null || obj.GetType() != this.GetType())
				return false;

			Sensors that = (Sensors)obj;
			// A saved sensor with Id 9 equals any other Sensors object with Id 9, whatever its
			// serial numbers.
			if (this.Id != 0 && this.Id == that.Id)
				return true;
			return false;
		}

		public override int GetHashCode()
		{
			// XOR with the Id hash means objects with Id 0 all hash to the type name's hash alone.
			return this.GetType().FullName.GetHashCode() ^ this.Id.GetHashCode();
		}
		
		#endregion
	}
}

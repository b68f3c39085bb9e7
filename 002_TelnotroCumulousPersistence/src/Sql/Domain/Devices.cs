/*
 * Holds one devices row: a Products reference, a serial number capped at 50 characters, a decimal
 * battery level, an active flag and timestamps. It also carries two lists of related rows. Scalar
 * and reference setters record any real change in _isChanged, and the string setter rejects
 * overlong input before touching state. The list setters never touch the flag, so replacing a list
 * does not mark the device changed. Identity rests on runtime type plus a nonzero Id.
 */
using System;
using System.Collections;

namespace Telnotro.Cumulous.Persistence.Sql.Domain
{
	/// <summary>
	/// DTO for devices table with a 1:1 Correspondence to the columns
	/// </summary>
	[Serializable]
	public class Devices
	{
		#region Declarations
		private bool		_isChanged;
		private bool		_isDeleted;
		private long		_id;
		/// <summary>
		/// Holds the related Products object, which the default constructor creates fresh with Id
		/// 0.
		/// </summary>
		private Products 	_product_id;
		private string		_serial_number;
		private decimal		_battery_percentage;
		private long		_is_active;
		private long		_created_at;
		private long		_updated_at;
		/// <summary>
		/// Neither list is set by any constructor, so both are null until a caller assigns them.
		/// </summary>
		private IList		_device_modules;
		private IList		_deployment_devices;
		#endregion

		#region Constructors
		/// <summary>
		/// Leaves SerialNumber null; only ProductId gets a new object.
		/// </summary>
		public Devices()
		{
			_id = 0;
			_product_id = new Products();
			_serial_number = null;
			_battery_percentage = 0;
			_is_active = 0;
			_created_at = 0;
			_updated_at = 0;
		}
        /// <summary>
        /// Writes fields directly, so the 50-character limit on serial_number is not applied here.
        /// </summary>
        public Devices(long id, Products product_id, string serial_number, decimal battery_percentage, long is_active, long created_at, long updated_at)
		{
			_id = id;
			_product_id = product_id;
			_serial_number = serial_number;
			_battery_percentage = battery_percentage;
			_is_active = is_active;
			_created_at = created_at;
			_updated_at = updated_at;
		}
		public Devices(long id)
		{
			_id = id;
			_product_id = new Products();
			_serial_number = null;
			_battery_percentage = 0;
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
				// Null passes. A 51-character value throws before assignment, so the field and
				// IsChanged keep their old values.
				if (null != value && value.Length > 50 )
				{
					throw new ArgumentOutOfRangeException("Invalid value for SerialNumber", value, value.ToString());
				}
				
				// string overloads !=, so equal text in a different string instance does not mark
				// a change.
				_isChanged |= (_serial_number != value); _serial_number = value;
			}
		}
		public virtual decimal BatteryPercentage 
		{
			get
			{
				return _battery_percentage;		
			} 
			set
			{
				// Decimal comparison is by value, so 50 and 50.0 count as equal and leave the flag
				// alone.
				_isChanged |= (_battery_percentage != value); _battery_percentage = value;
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
	
		public virtual IList DeviceModules
		{
			get
			{
				return _device_modules;
			}
			// Stores the caller's list reference as given, with no copy and no change flag.
			set
			{
				_device_modules = value;
			}
		}
		public virtual IList DeploymentDevices
		{
			get
			{
				return _deployment_devices;
			}
			set
			{
				_deployment_devices = value;
			}
		}
		
		#endregion

		#region Methods

		/// <summary>
		/// Marks the device deleted without clearing its lists or values.
		/// </summary>
		public virtual void MarkAsDeleted()
		{
			_isDeleted = true;
			_isChanged = true;
		}		
		/// <summary>
		/// Two unsaved devices, both with Id 0, are unequal unless they are the same reference.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;
			if (obj == null || obj.GetType() != this.GetType())
				return false;

			Devices that = (Devices)obj;
			if (this.Id != 0 && this.Id == that.Id)
				return true;
			return false;
		}

		public override int GetHashCode()
		{
			// For example, every Devices object with Id 0 shares one hash code, since hashing a
			// long 0 yields 0.
			return this.GetType().FullName.GetHashCode() ^ this.Id.GetHashCode();
		}
		
		#endregion
	}
}

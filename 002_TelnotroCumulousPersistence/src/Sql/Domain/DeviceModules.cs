/*
 * Holds one device_modules row in memory, linking a Devices object to a Modules object along with
 * flags, signal strength and long timestamps. Each setter ORs an inequality test into _isChanged,
 * so the flag shows whether any property was ever given a different value. Constructors write
 * fields directly and leave the flag false. MarkAsDeleted only raises flags, and Equals with
 * GetHashCode identify a row by its runtime type and a nonzero Id.
 */
using System;

namespace Telnotro.Cumulous.Persistence.Sql.Domain
{
	/// <summary>
	/// DTO for device_modules table with a 1:1 Correspondence to the columns
	/// </summary>
	[Serializable]
	public class DeviceModules
	{
		#region Declarations
		/// <summary>
		/// Once set, this is never cleared by anything in this class.
		/// </summary>
		private bool		_isChanged;
		private bool		_isDeleted;
		private long		_id;
		/// <summary>
		/// Holds the whole related Devices object rather than a number.
		/// </summary>
		private Devices		_device_id;
		private Modules		_module_id;
		private long		_is_active;
		private long		_signal_strength;
		private long		_created_at;
		private long		_updated_at;
		#endregion

		#region Constructors
		/// <summary>
		/// Builds fresh Devices and Modules objects, so both references start non-null, each with
		/// Id 0.
		/// </summary>
		public DeviceModules()
		{
			_id = 0;
			_device_id = new Devices();
			_module_id = new Modules();
			_is_active = 0;
			_signal_strength = 0;
			_created_at = 0;
			_updated_at = 0;
		}
        /// <summary>
        /// Skips the setters, so IsChanged stays false and null related objects are accepted.
        /// </summary>
        public DeviceModules(long id, Devices device_id, Modules module_id, long is_active, long signal_strength, long created_at, long updated_at)
		{
			_id = id;
			_device_id = device_id;
			_module_id = module_id;
			_is_active = is_active;
			_signal_strength = signal_strength;
			_created_at = created_at;
			_updated_at = updated_at;
		}
		public DeviceModules(long id)
		{
			_id = id;
			_device_id = new Devices();
			_module_id = new Modules();
			_is_active = 0;
			_signal_strength = 0;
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
				// Assigning the same Id again leaves the flag as it was. For example, 7 to 7
				// changes nothing, while 7 to 8 sets it for good.
				_isChanged |= ( _id != value ); _id = value;
			}
		}
		public virtual Devices DeviceId 
		{
			get
			{
				return _device_id;		
			} 
			set
			{
				// Devices does not overload !=, so this compares references. A different instance
				// carrying the same Id still marks the row changed.
				_isChanged |= ( _device_id != value ); _device_id = value;
			}
		}
		public virtual Modules ModuleId 
		{
			get
			{
				return _module_id;		
			} 
			set
			{
				_isChanged |= ( _module_id != value ); _module_id = value;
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
		public virtual long SignalStrength 
		{
			get
			{
				return _signal_strength;		
			} 
			set
			{
				_isChanged |= ( _signal_strength != value ); _signal_strength = value;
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
	
		#endregion

		#region Methods

		/// <summary>
		/// Only sets the two flags, so the object keeps all its values.
		/// </summary>
		public virtual void MarkAsDeleted()
		{
			_isDeleted = true;
			_isChanged = true;
		}		
		/// <summary>
		/// Rows with Id 0 equal only themselves. Otherwise both objects must share the runtime type
		/// and the same nonzero Id.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;
			if (obj == null || obj.GetType() != this.GetType())
				return false;

			DeviceModules that = (DeviceModules)obj;
			if (this.Id != 0 && this.Id == that.Id)
				return true;
			return false;
		}

		public override int GetHashCode()
		{
			// Equal objects share a type and an Id, so they hash alike. Changing Id after the
			// object is in a hashed collection moves its hash.
			return this.GetType().FullName.GetHashCode() ^ this.Id.GetHashCode();
		}
		
		#endregion
	}
}

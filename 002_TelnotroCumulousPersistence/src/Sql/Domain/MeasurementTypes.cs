/*
 * Holds one measurement_types row: a long and a short name, each capped at 255 characters, an
 * active flag and two timestamps. It also holds a list of sensors. Setters for scalar and string
 * fields raise _isChanged only when the new value differs. The sensor list is a plain reference
 * with no tracking. MarkAsDeleted raises both flags, and equality needs the same runtime type and
 * a nonzero matching Id.
 */
using System;
using System.Collections;

namespace Telnotro.Cumulous.Persistence.Sql.Domain
{
	/// <summary>
	/// DTO for measurement_types table with a 1:1 Correspondence to the columns
	/// </summary>
	[Serializable]
	public class MeasurementTypes
	{
		#region Declarations
		private bool		_isChanged;
		private bool		_isDeleted;
		private long		_id;
		private string		_measurement_type;
		private string		_measurement_type_short;
		private long		_is_active;
		private long		_created_at;
		private long		_updated_at;
		/// <summary>
		/// No constructor sets this list, so it stays null until assigned.
		/// </summary>
		private IList		_sensors;
		#endregion

		#region Constructors
		/// <summary>
		/// Unlike the other row types, this builds no related objects, and both names start null.
		/// </summary>
		public MeasurementTypes()
		{
			_id = 0;
			_measurement_type = null;
			_measurement_type_short = null;
			_is_active = 0;
			_created_at = 0;
			_updated_at = 0;
		}
        /// <summary>
        /// Bypasses the length checks and leaves IsChanged false even when every value is filled
        /// in.
        /// </summary>
        public MeasurementTypes(long id, string measurement_type, string measurement_type_short, long is_active, long created_at, long updated_at)
		{
			_id = id;
			_measurement_type = measurement_type;
			_measurement_type_short = measurement_type_short;
			_is_active = is_active;
			_created_at = created_at;
			_updated_at = updated_at;
		}
		public MeasurementTypes(long id)
		{
			_id = id;
			_measurement_type = null;
			_measurement_type_short = null;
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
		public virtual string MeasurementType 
		{
			get
			{
				return _measurement_type;		
			} 
			set
			{
				// A value of exactly 255 characters is accepted, and 256 throws. The check runs
				// first, so a rejected value changes nothing.
				if (null != value && value.Length > 255 )
				{
					throw new ArgumentOutOfRangeException("Invalid value for MeasurementType", value, value.ToString());
				}
				
				_isChanged |= (_measurement_type != value); _measurement_type = value;
			}
		}
		public virtual string MeasurementTypeShort 
		{
			get
			{
				return _measurement_type_short;		
			} 
			set
			{
				if (null != value && value.Length > 255 )
				{
					throw new ArgumentOutOfRangeException("Invalid value for MeasurementTypeShort", value, value.ToString());
				}
				
				// String comparison is by content, so assigning "abc" over "abc" keeps IsChanged
				// unchanged.
				_isChanged |= (_measurement_type_short != value); _measurement_type_short = value;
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
				// Any long is accepted, and nothing here limits it to 0 or 1.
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
	
		public virtual IList Sensors
		{
			get
			{
				return _sensors;
			}
			set
			{
				// Replacing the list does not mark the row changed.
				_sensors = value;
			}
		}
		
		#endregion

		#region Methods

		/// <summary>
		/// Deletion is only a pair of flags, and neither flag can be reset within this class.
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

			MeasurementTypes that = (MeasurementTypes)obj;
			// A zero Id never matches, even against another object whose Id is also zero.
			if (this.Id != 0 && this.Id == that.Id)
				return true;
			return false;
		}

		public override int GetHashCode()
		{
			// Combines the type's full name hash with the Id hash, so objects equal under Equals
			// always hash the same.
			return this.GetType().FullName.GetHashCode() ^ this.Id.GetHashCode();
		}
		
		#endregion
	}
}

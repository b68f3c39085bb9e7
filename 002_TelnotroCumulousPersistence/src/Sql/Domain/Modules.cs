/*
 * Holds one modules row: a ModuleTypes reference, a code capped at 50 characters, a description
 * capped at 255, an active flag and timestamps. It also carries the list of related device_modules
 * rows. Changes made through setters accumulate in _isChanged, string setters throw on overlong
 * values before any state changes, and the list setter is untracked. Identity follows runtime type
 * and a nonzero Id, the same as the other row types here.
 */
using System;
using System.Collections;

namespace Telnotro.Cumulous.Persistence.Sql.Domain
{
	/// <summary>
	/// DTO for modules table with a 1:1 Correspondence to the columns
	/// </summary>
	[Serializable]
	public class Modules
	{
		#region Declarations
		private bool		_isChanged;
		private bool		_isDeleted;
		private long		_id;
		/// <summary>
		/// Holds a ModuleTypes object rather than a numeric key.
		/// </summary>
		private ModuleTypes	_module_type_id;
		private string		_module_code;
		private string		_module_description;
		private long		_is_active;
		private long		_created_at;
		private long		_updated_at;
		private IList		_device_modules;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a fresh ModuleTypes, so ModuleTypeId is non-null by default; the code and
		/// description start null.
		/// </summary>
		public Modules()
		{
			_id = 0;
			_module_type_id = new ModuleTypes();
			_module_code = null;
			_module_description = null;
			_is_active = 0;
			_created_at = 0;
			_updated_at = 0;
		}
        /// <summary>
        /// Fields are copied as passed, so an over-long code or description gets in without an
        /// exception.
        /// </summary>
        public Modules(long id, ModuleTypes module_type_id, string module_code, string module_description, long is_active, long created_at, long updated_at)
		{
			_id = id;
			_module_type_id = module_type_id;
			_module_code = module_code;
			_module_description = module_description;
			_is_active = is_active;
			_created_at = created_at;
			_updated_at = updated_at;
		}
		public Modules(long id)
		{
			_id = id;
			_module_type_id = new ModuleTypes();
			_module_code = null;
			_module_description = null;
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
		public virtual ModuleTypes ModuleTypeId 
		{
			get
			{
				return _module_type_id;		
			} 
			set
			{
				// Reference comparison is used because != is not overloaded here. Passing the same
				// instance back keeps the flag, but an equal copy sets it.
				_isChanged |= ( _module_type_id != value ); _module_type_id = value;
			}
		}
		public virtual string ModuleCode 
		{
			get
			{
				return _module_code;		
			} 
			set
			{
				// The code allows at most 50 characters, so 50 passes and 51 throws with nothing
				// assigned.
				if (null != value && value.Length > 50 )
				{
					throw new ArgumentOutOfRangeException("Invalid value for ModuleCode", value, value.ToString());
				}
				
				_isChanged |= (_module_code != value); _module_code = value;
			}
		}
		public virtual string ModuleDescription 
		{
			get
			{
				return _module_description;		
			} 
			set
			{
				// The description allows up to 255 characters, while the code allows only 50.
				if (null != value && value.Length > 255 )
				{
					throw new ArgumentOutOfRangeException("Invalid value for ModuleDescription", value, value.ToString());
				}
				
				_isChanged |= (_module_description != value); _module_description = value;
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
				// IsActive is a long with no range check.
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
			set
			{
				// This is the only setter that leaves IsChanged alone.
				_device_modules = value;
			}
		}
		
		#endregion

		#region Methods

		/// <summary>
		/// Sets IsChanged too, so a deleted module always reports itself as changed.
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

			Modules that = (Modules)obj;
			// Equality ignores every field except Id, so two modules with Id 3 but different codes
			// are equal.
			if (this.Id != 0 && this.Id == that.Id)
				return true;
			return false;
		}

		public override int GetHashCode()
		{
			// Hash and Equals both read only type and Id, so they stay consistent with each other.
			return this.GetType().FullName.GetHashCode() ^ this.Id.GetHashCode();
		}
		
		#endregion
	}
}

/*
 * Holds one products row: a product name and a manufacturer, each capped at 255 characters, a
 * product code capped at 50, an active flag and timestamps. It also holds lists of related devices
 * and sensors. Scalar setters OR an inequality check into _isChanged, and string setters validate
 * length before assigning. The two list setters store whatever reference they get without
 * tracking. Equality and hashing use only runtime type and Id, and a zero Id never matches another
 * object.
 */
using System;
using System.Collections;

namespace Telnotro.Cumulous.Persistence.Sql.Domain
{
	/// <summary>
	/// DTO for Products table with a 1:1 Correspondence to the columns
	/// </summary>
	[Serializable]
	public class Products
	{
		#region Declarations
		private bool		_isChanged;
		private bool		_isDeleted;
		/// <summary>
		/// Zero marks a row with no assigned Id. Equals treats such objects as distinct unless they
		/// are the same reference.
		/// </summary>
		private long		_id;
		private string		_product;
		private string		_product_code;
		private string		_manufacturer;
		private long		_is_active;
		private long		_created_at;
		private long		_updated_at;
		/// <summary>
		/// Both lists start null, because no constructor assigns them.
		/// </summary>
		private IList		_devices;
		private IList		_sensors;
		#endregion

		#region Constructors
		/// <summary>
		/// Has no related objects to build, so every reference field starts null.
		/// </summary>
		public Products()
		{
			_id = 0;
			_product = null;
			_product_code = null;
			_manufacturer = null;
			_is_active = 0;
			_created_at = 0;
			_updated_at = 0;
		}
        /// <summary>
        /// Copies values straight into fields, so length limits are not enforced and IsChanged
        /// stays false.
        /// </summary>
        public Products(long id, string product, string product_code, string manufacturer, long is_active, long created_at, long updated_at)
		{
			_id = id;
			_product = product;
			_product_code = product_code;
			_manufacturer = manufacturer;
			_is_active = is_active;
			_created_at = created_at;
			_updated_at = updated_at;
		}
		public Products(long id)
		{
			_id = id;
			_product = null;
			_product_code = null;
			_manufacturer = null;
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
		public virtual string Product 
		{
			get
			{
				return _product;		
			} 
			set
			{
				// Null clears the name. A 256-character name throws and leaves the old name and
				// flag untouched.
				if (null != value && value.Length > 255 )
				{
					throw new ArgumentOutOfRangeException("Invalid value for Product", value, value.ToString());
				}
				
				_isChanged |= (_product != value); _product = value;
			}
		}
		public virtual string ProductCode 
		{
			get
			{
				return _product_code;		
			} 
			set
			{
				// The product code is limited to 50 characters, narrower than the 255 allowed for
				// the name.
				if (null != value && value.Length > 50 )
				{
					throw new ArgumentOutOfRangeException("Invalid value for ProductCode", value, value.ToString());
				}
				
				_isChanged |= (_product_code != value); _product_code = value;
			}
		}
		public virtual string Manufacturer 
		{
			get
			{
				return _manufacturer;		
			} 
			set
			{
				// The same 255-character rule applies as for Product, and the check again comes
				// before the change test.
				if (null != value && value.Length > 255 )
				{
					throw new ArgumentOutOfRangeException("Invalid value for Manufacturer", value, value.ToString());
				}
				
				_isChanged |= (_manufacturer != value); _manufacturer = value;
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
				// Timestamps are plain longs, and no unit or range is enforced here.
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
				// Stores the given list reference directly and does not mark the product changed.
				_sensors = value;
			}
		}
		public virtual IList Devices
		{
			get
			{
				return _devices;
			}
			set
			{
				_devices = value;
			}
		}
		
		#endregion

		#region Methods

		/// <summary>
		/// Sets both flags even if the product was unchanged before.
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

			Products that = (Products)obj;
			// For example, Products(4) equals another Products(4), but Products(0) equals only
			// itself.
			if (this.Id != 0 && this.Id == that.Id)
				return true;
			return false;
		}

		public override int GetHashCode()
		{
			// The type name keeps equal Ids in different row classes apart, though their hashes
			// may still collide.
			return this.GetType().FullName.GetHashCode() ^ this.Id.GetHashCode();
		}
		
		#endregion
	}
}

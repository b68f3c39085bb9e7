/*
 * Holds one module type row: a name of at most 255 characters, an active flag, long
 * created/updated values and a list named Modules. Like the other row classes, setters fold any
 * differing value into a change flag, MarkAsDeleted only sets flags, and equality and hash follow
 * Id.
 */
using System;
using System.Collections;

namespace Telnotro.Cumulous.Persistence.Sql.Domain
{
	/// <summary>
	/// ModuleTypes object for NHibernate mapped table 'module_types'.
	/// </summary>
	[Serializable]
	public class ModuleTypes
	{
		#region Member Variables
		
		private bool _isChanged;
		private bool _isDeleted;
		private long _id;
		private string _module_type;
		private long _is_active;
		private long _created_at;
		private long _updated_at;
		private IList _module_names;

		#endregion

		#region Constructors

		/// <summary>
		/// Unlike the link classes this one has no references to fill, so ModuleType simply starts
		/// null.
		/// </summary>
		public ModuleTypes()
		{
			this._id = 0;
			this._module_type = null;
			this._is_active = 0;
			this._created_at = 0;
			this._updated_at = 0;
		}
		
		public ModuleTypes(long id, string module_type, long is_active, long created_at, long updated_at)
		{
			this._id = id;
			this._module_type = module_type;
			this._is_active = is_active;
			this._created_at = created_at;
			this._updated_at = updated_at;
		}
		
		/// <summary>
		/// Constructor for primary key
		/// </summary>
		public ModuleTypes(long id)
		{
			this._id = id;
			this._module_type = null;
			this._is_active = 0;
			this._created_at = 0;
			this._updated_at = 0;
		}


		#endregion

		#region Public Properties

		public virtual long Id
		{
			get {return _id;}
			set 
			{
				_isChanged |= !(_id == value);
				_id = value;
			}
		}

		public virtual string ModuleType
		{
			get {return _module_type;}
			set 
			{
				// A 255-character name is accepted and a 256-character one throws before anything
				// is stored, so neither the value nor IsChanged moves; null passes the check.
				if( value != null && value.Length > 255)
					throw new ArgumentOutOfRangeException("Invalid value for ModuleType", value, value.ToString());
				
				// String != compares content, so assigning an equal string held in a different
				// object does not count as a change.
				_isChanged |= (_module_type != value); 
				_module_type = value;
			}
		}

		public virtual long IsActive
		{
			get {return _is_active;}
			set 
			{
				_isChanged |= !(_is_active == value);
				_is_active = value;
			}
		}

		public virtual long CreatedAt
		{
			get {return _created_at;}
			set 
			{
				_isChanged |= !(_created_at == value);
				_created_at = value;
			}
		}

		public virtual long UpdatedAt
		{
			get {return _updated_at;}
			set 
			{
				_isChanged |= !(_updated_at == value);
				_updated_at = value;
			}
		}

		public virtual bool IsChanged
		{
			get {return _isChanged;}
		}

		public virtual bool IsDeleted
		{
			get {return _isDeleted;}
		}

		/// <summary>
		/// OTM to ModuleNames.MODULE_NAMES_ibfk_1
		/// </summary>
		public virtual IList Modules
		{
			// Backed by _module_names; no constructor sets it, so it is null until assigned.
			get { return _module_names; }
			set { _module_names = value; }
		}

		#endregion

		#region Public Methods

		public virtual void MarkAsDeleted()
		{
			_isDeleted = true;
			_isChanged = true;
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;

			if (obj == null || obj.GetType() != GetType())
				return false;

			ModuleTypes castObj = (ModuleTypes) obj;
			// Equal when both carry the same stored id; an unsaved instance (id 0) equals only itself.
			return this.Id != 0 && castObj.Id == this.Id;
		}

		/// <summary>
		/// Instances with Id 0 all share one hash but are unequal unless they are the same object.
		/// </summary>
		public override int GetHashCode()
		{
		    // Follows the id, so instances equal by id share a hash.
		    return this.GetType().FullName.GetHashCode() ^ this.Id.GetHashCode();	
		}

		#endregion
	}
}

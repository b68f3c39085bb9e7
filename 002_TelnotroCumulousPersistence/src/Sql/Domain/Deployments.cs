using System;
using System.Collections;
namespace Telnotro.Cumulous.Persistence.Sql.Domain {
	/// <summary>
	/// Entity for a deployment window over devices, with timestamps in UTC unix seconds.
	/// </summary>
	[Serializable]
	public class Deployments {
		//--- NH: If I did not declare the variables, I will get an empty string on the proxy.
		private bool _isChanged;
		private bool _isDeleted;
        private long _id;
        private string _description;
        private long _activate_at;
        private long _expire_at;
        private long _created_at;
        private long _updated_at;
        /// <summary>
        /// Left null by every constructor until it is assigned or loaded.
        /// </summary>
        private IList _deployment_devices;
		
		#region Property Initialization
		
		/// <summary>
		/// Zero stands for an unset timestamp; the ExpireAt summary treats an expire time with no
		/// value as empty.
		/// </summary>
		public Deployments() {
            this._id = 0;
            this._description = null;
            this._activate_at = 0;
            this._expire_at = 0;
            this._created_at = 0;
            this._updated_at = 0;
		}
		
		public Deployments(long id, string description, long activate_at, long expire_at, long created_at, long updated_at) {
            this._id = id;
            this._description = description;
            this._activate_at = activate_at;
            this._expire_at = expire_at;
            this._created_at = created_at;
            this._updated_at = updated_at;
		}
		
		/// <summary>
		/// Constructor for the minimum set of required properties.
		/// </summary>
		public Deployments(long id) {
            this._id = id;
            this._description = null;
            this._activate_at = 0;
            this._expire_at = 0;
            this._created_at = 0;
            this._updated_at = 0;
		}
		
		#endregion // Property Initialization

		/// <summary>
		/// Primary Key
		/// </summary>
        public virtual long Id {
			get { return this._id; }
			set { _isChanged |= this._id != value; this._id= value; }
		}

        public virtual string Description {
			get { return this._description; }
			set {
				// Null is allowed; more than 255 characters throws before any change is recorded.
				if(value != null && value.Length > 255)
					throw new ArgumentOutOfRangeException("Invalid value for Description", value, value.ToString());
				_isChanged |= this._description != value; this._description = value;
			}
		}

        /// <summary>
        /// UTC unix timestamp in seconds. When to activate a deployed device. All activate timestamps should be later than created_at.
        /// </summary>
        public virtual long ActivateAt {
            get { return this._activate_at; }
            set { _isChanged |= this._activate_at != value; this._activate_at = value; }
        }

        /// <summary>
        /// UTC unix timestamp in seconds. When to expire a deployed device. All expire timestamps should be empty or later than created_at and activate_at.
        /// </summary>
        public virtual long ExpireAt {
            get { return this._expire_at; }
            set { _isChanged |= this._expire_at != value; this._expire_at = value; }
        }

        /// <summary>
        /// UTC unix timestamp in seconds. Automatically created by the tables.
        /// </summary>
        public virtual long CreatedAt {
            get { return this._created_at; }
            set { _isChanged |= this._created_at != value; this._created_at = value; }
        }

        /// <summary>
        /// UTC unix timestamp in seconds. Automatically updated by the tables.
        /// </summary>
        public virtual long UpdatedAt {
            get { return this._updated_at; }
            set { _isChanged |= this._updated_at != value; this._updated_at = value; }
        }

		public virtual bool IsChanged { get { return _isChanged; } }
		public virtual bool IsDeleted { get { return _isDeleted; } }
        /// <summary>
        /// This setter does not touch the change flag, so replacing the list leaves IsChanged as it
        /// was.
        /// </summary>
        public virtual IList DeploymentDevices {
            get { return _deployment_devices; }
            set { _deployment_devices = value; }
        }
		public virtual void MarkAsDeleted() { _isDeleted = true; _isChanged = true; }

		/// <summary>
		/// Two Deployments are equal when they carry the same stored id; an unsaved one (id 0) equals
		/// only itself.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(ReferenceEquals(this, obj)) return true;
			 if(obj == null || obj.GetType() != this.GetType()) return false;
			var t = (Deployments)obj;
			return this.Id != 0 && t.Id == this.Id;
		}

		public override int GetHashCode()
		{
#pragma warning disable RECS0025 // Non-readonly field referenced in 'GetHashCode()'
			// Follows the id, so Deployments equal by id share a hash.
			return this.GetType().FullName.GetHashCode() ^ this.Id.GetHashCode();
#pragma warning restore RECS0025 // Non-readonly field referenced in 'GetHashCode()'
		}
	}
}

using System;
namespace Telnotro.Cumulous.Persistence.Sql.Domain {
	/// <summary>
	/// Entity for a named tag on one deployment device sensor, with change and delete tracking.
	/// </summary>
	[Serializable]
	public class GroupTags {
		//--- NH: If I did not declare the variables, I will get an empty string on the proxy.
		private bool _isChanged;
		private bool _isDeleted;
        private long _id;
        private DeploymentDeviceSensors _deployment_device_sensor_id;
        private string _name;
        private long _created_at;
        private long _updated_at;
		
		#region Property Initialization
		
		public GroupTags() {
            this._id = 0;
            // Starts with an empty sensor object rather than null.
            this._deployment_device_sensor_id = new DeploymentDeviceSensors();
            this._name = null;
            this._created_at = 0;
            this._updated_at = 0;
		}
		
		public GroupTags(long id, DeploymentDeviceSensors deployment_device_sensor_id, string name, long created_at, long updated_at) {
            this._id = id;
            this._deployment_device_sensor_id = deployment_device_sensor_id;
            this._name = name;
            this._created_at = created_at;
            this._updated_at = updated_at;
		}
		
		/// <summary>
		/// Constructor for the minimum set of required properties.
		/// </summary>
		public GroupTags(long id) {
            this._id = id;
            this._deployment_device_sensor_id = new DeploymentDeviceSensors();
            this._name = null;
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

        /// <summary>
        /// Foreign Key
        /// </summary>
        public virtual DeploymentDeviceSensors DeploymentDeviceSensorId {
            get { return this._deployment_device_sensor_id; }
            // Reference comparison, so a different instance of the same sensor marks the entity
            // changed.
            set { _isChanged |= this._deployment_device_sensor_id != value; this._deployment_device_sensor_id = value; }
        }

        public virtual string Name {
			get { return this._name; }
			set {
				// Null is allowed; more than 255 characters throws and leaves the field unchanged.
				if(value != null && value.Length > 255)
					throw new ArgumentOutOfRangeException("Invalid value for Name", value, value.ToString());
				_isChanged |= this._name != value; this._name = value;
			}
		}

        public virtual long CreatedAt {
            get { return this._created_at; }
            set { _isChanged |= this._created_at != value; this._created_at = value; }
        }

        public virtual long UpdatedAt {
            get { return this._updated_at; }
            set { _isChanged |= this._updated_at != value; this._updated_at = value; }
        }

		public virtual bool IsChanged { get { return _isChanged; } }
		public virtual bool IsDeleted { get { return _isDeleted; } }
		/// <summary>
		/// Only flags deletion and marks the entity changed.
		/// </summary>
		public virtual void MarkAsDeleted() { _isDeleted = true; _isChanged = true; }

		/// <summary>
		/// Two GroupTags are equal when they carry the same stored id; an unsaved one (id 0) equals
		/// only itself.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(ReferenceEquals(this, obj)) return true;
			 if(obj == null || obj.GetType() != this.GetType()) return false;
			var t = (GroupTags)obj;
			return this.Id != 0 && t.Id == this.Id;
		}

		public override int GetHashCode()
		{
#pragma warning disable RECS0025 // Non-readonly field referenced in 'GetHashCode()'
			// Follows the id, so GroupTags equal by id share a hash.
			return this.GetType().FullName.GetHashCode() ^ this.Id.GetHashCode();
#pragma warning restore RECS0025 // Non-readonly field referenced in 'GetHashCode()'
		}
	}
}

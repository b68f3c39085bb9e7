/*
 * An entity that places a deployed device, or one of its sensors, at a named local x, y, z point,
 * with created and updated times. Its two links hold DeploymentDevices and DeploymentDeviceSensors
 * objects, not raw numbers. Each property setter except DeploymentDevices ORs a difference test
 * into _isChanged, and MarkAsDeleted sets both flags. The constructors write fields directly, so
 * every new instance starts with both flags false. Equality and hashing follow Id.
 */
using System;
namespace Telnotro.Cumulous.Persistence.Sql.Domain {
	[Serializable]
	public class Positions {
		//--- NH: If I did not declare the variables, I will get an empty string on the proxy.
		private bool _isChanged;
		/// <summary>
		/// Only MarkAsDeleted sets this flag, and nothing in this class clears it or _isChanged.
		/// </summary>
		private bool _isDeleted;
        private long _id;
        private DeploymentDevices _deployment_device_id;
        private DeploymentDeviceSensors _deployment_device_sensor_id;
        private string _name;
        private decimal _x;
        private decimal _y;
        private decimal _z;
        private long _created_at;
        private long _updated_at;
		
		#region Property Initialization
		
		/// <summary>
		/// The links are filled with new, empty DeploymentDevices and DeploymentDeviceSensors
		/// objects rather than null, so callers can dereference them on a fresh Positions.
		/// </summary>
		public Positions() {
            this._id = 0;
            this._deployment_device_id = new DeploymentDevices();
            this._deployment_device_sensor_id = new DeploymentDeviceSensors();
            this._name = null;
            this._x = decimal.Parse("0");
            this._y = decimal.Parse("0");
            this._z = decimal.Parse("0");
            this._created_at = 0;
            this._updated_at = 0;
		}
		
		/// <summary>
		/// Takes every value as given. Null links are stored, and Name is not held to the
		/// 255-character limit that its setter enforces.
		/// </summary>
		public Positions(long id, DeploymentDevices deployment_device_id, DeploymentDeviceSensors deployment_device_sensor_id, string name, decimal x, decimal y, decimal z, long created_at, long updated_at) {
            this._id = id;
            this._deployment_device_id = deployment_device_id;
            this._deployment_device_sensor_id = deployment_device_sensor_id;
            this._name = name;
            this._x = x;
            this._y = y;
            this._z = z;
            this._created_at = created_at;
            this._updated_at = updated_at;
		}
		
		/// <summary>
		/// Constructor for the minimum set of required properties.
		/// </summary>
		public Positions(long id) {
            this._id = id;
            this._deployment_device_id = new DeploymentDevices();
            this._deployment_device_sensor_id = new DeploymentDeviceSensors();
            this._name = null;
            this._x = decimal.Parse("0");
            this._y = decimal.Parse("0");
            this._z = decimal.Parse("0");
            this._created_at = 0;
            this._updated_at = 0;
		}
		
		#endregion // Property Initialization

		/// <summary>
		/// Primary Key
		/// </summary>
        public virtual long Id {
			get { return this._id; }
			// The |= makes IsChanged sticky. For example, setting X from 0 to 2 marks a change,
			// and setting it back to 0 leaves IsChanged true.
			set { _isChanged |= this._id != value; this._id= value; }
		}

        /// <summary>
        /// Foreign Key
        /// </summary>
        public virtual DeploymentDevices DeploymentDeviceId {
            get { return this._deployment_device_id; }
            // For these class types, != is the operator, not the Equals override. Unless
            // DeploymentDevices overloads it, a different instance with the same id still counts
            // as a change.
            set { _isChanged |= this._deployment_device_id != value; this._deployment_device_id = value; }
        }

        /// <summary>
        /// Foreign Key
        /// </summary>
        public virtual DeploymentDeviceSensors DeploymentDeviceSensorId {
            get { return this._deployment_device_sensor_id; }
            set { _isChanged |= this._deployment_device_sensor_id != value; this._deployment_device_sensor_id = value; }
        }

        public virtual string Name {
			get { return this._name; }
			set {
				// Null is accepted. A 255-character name passes, while 256 characters throw
				// ArgumentOutOfRangeException before any field or flag changes.
				if(value != null && value.Length > 255)
					throw new ArgumentOutOfRangeException("Invalid value for Name", value, value.ToString());
				_isChanged |= this._name != value; this._name = value;
			}
		}

        /// <summary>
        /// The x dimension value (local).
        /// </summary>
        public virtual decimal X {
            get { return this._x; }
            // Decimal != compares value, not scale. Replacing 1.0 with 1.00 therefore marks no
            // change, yet the new scale is still stored.
            set { _isChanged |= this._x != value; this._x = value; }
        }

        /// <summary>
        /// The y dimension value (local).
        /// </summary>
        public virtual decimal Y {
            get { return this._y; }
            set { _isChanged |= this._y != value; this._y = value; }
        }

        /// <summary>
        /// The z dimension value (local).
        /// </summary>
        public virtual decimal Z {
            get { return this._z; }
            set { _isChanged |= this._z != value; this._z = value; }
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
		/// This also sets IsChanged, so a deleted row counts as changed even if no property was
		/// set.
		/// </summary>
		public virtual void MarkAsDeleted() { _isDeleted = true; _isChanged = true; }

		/// <summary>
		/// Two Positions are equal when they carry the same stored id; an unsaved one (id 0) equals
		/// only itself.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(ReferenceEquals(this, obj)) return true;
			 // GetType must match exactly, so a subclass instance never equals a plain Positions
			 // with the same id.
			 if(obj == null || obj.GetType() != this.GetType()) return false;
			var t = (Positions)obj;
			// For example, new Positions(7) equals another new Positions(7), but two new
			// Positions() with id 0 are unequal unless they are the same reference.
			return this.Id != 0 && t.Id == this.Id;
		}

		/// <summary>
		/// The hash depends on Id, which has a setter. Keep Id fixed while the object is a key in a
		/// hashed collection, or lookups will search the wrong bucket.
		/// </summary>
		public override int GetHashCode()
		{
#pragma warning disable RECS0025 // Non-readonly field referenced in 'GetHashCode()'
			// Follows the id, so Positions equal by id share a hash.
			return this.GetType().FullName.GetHashCode() ^ this.Id.GetHashCode();
#pragma warning restore RECS0025 // Non-readonly field referenced in 'GetHashCode()'
		}
	}
}

/*
 * Holds one row that ties a deployment device to a sensor, with an active flag and created/updated
 * values kept as long, plus the positions and group tags that refer to it. Every scalar and
 * reference setter records in a sticky flag whether it received a different value, and
 * MarkAsDeleted flags the row for deletion without deleting anything. Equality and hashing go by
 * Id, so two loaded copies of the same row compare equal while unsaved instances do not.
 */
using System;
using System.Collections;

namespace Telnotro.Cumulous.Persistence.Sql.Domain
{
	/// <summary>
	/// DeploymentDeviceSensors object for NHibernate mapped table 'deployment_device_sensors'.
	/// </summary>
	[Serializable]
	public class DeploymentDeviceSensors
	{
		#region Member Variables
		
		/// <summary>
		/// Never cleared by the code here; once a setter or MarkAsDeleted sets it, IsChanged stays
		/// true.
		/// </summary>
		private bool _isChanged;
		private bool _isDeleted;
		private long _id;
		private DeploymentDevices _deployment_device_id;
		private Sensors _sensor_id;
		private long _is_active;
		private long _created_at;
		private long _updated_at;
		private IList _positions;
		private IList _group_tags;

		#endregion

		#region Constructors

		/// <summary>
		/// References start as new empty objects rather than null, so chained reads such as
		/// SensorId.SerialNumber do not throw on a fresh instance; Positions and GroupTags stay
		/// null in every constructor.
		/// </summary>
		public DeploymentDeviceSensors()
		{
			this._id = 0;
			this._deployment_device_id = new DeploymentDevices();
			this._sensor_id = new Sensors();
			this._is_active = 0;
			this._created_at = 0;
			this._updated_at = 0;
		}
		
		public DeploymentDeviceSensors(long id, DeploymentDevices deployment_device_id, Sensors sensor_id, long is_active, long created_at, long updated_at)
		{
			this._id = id;
			this._deployment_device_id = deployment_device_id;
			this._sensor_id = sensor_id;
			this._is_active = is_active;
			this._created_at = created_at;
			this._updated_at = updated_at;
		}
		
		/// <summary>
		/// Constructor for primary key
		/// </summary>
		public DeploymentDeviceSensors(long id)
		{
			this._id = id;
			this._deployment_device_id = new DeploymentDevices();
			this._sensor_id = new Sensors();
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
				// The |= keeps an earlier change: setting Id to 5 and then back to 0 still leaves
				// IsChanged true.
				_isChanged |= !(_id == value);
				_id = value;
			}
		}

		public virtual DeploymentDevices DeploymentDeviceId
		{
			get {return _deployment_device_id;}
			set 
			{
				// DeploymentDevices defines no == operator, so this compares references: a
				// different instance with the same Id still counts as a change.
				_isChanged |= !(_deployment_device_id == value);
				_deployment_device_id = value;
			}
		}

		public virtual Sensors SensorId
		{
			get {return _sensor_id;}
			set 
			{
				_isChanged |= !(_sensor_id == value);
				_sensor_id = value;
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
		/// OTM to Positions.POSITIONS_ibfk_3
		/// </summary>
		public virtual IList Positions
		{
			get { return _positions; }
			set { _positions = value; }
		}

		/// <summary>
		/// OTM to GroupTags.GROUP_TAGS_ibfk_2
		/// </summary>
		public virtual IList GroupTags
		{
			get { return _group_tags; }
			set { _group_tags = value; }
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

			// Exact type match, so an instance of a subclass never equals a base instance even
			// with the same Id.
			if (obj == null || obj.GetType() != GetType())
				return false;

			DeploymentDeviceSensors castObj = (DeploymentDeviceSensors) obj;
			// Equal when both carry the same stored id; an unsaved instance (id 0) equals only itself.
			return this.Id != 0 && castObj.Id == this.Id;
		}

		public override int GetHashCode()
		{
		    // Follows the id, so instances equal by id share a hash.
		    return this.GetType().FullName.GetHashCode() ^ this.Id.GetHashCode();	
		}

		#endregion
	}
}

/*
 * Holds one row linking a deployment to a device, with an active flag and long created/updated
 * values, and the lists of sensors and positions attached to that link. Setters compare the
 * incoming value with the stored one and fold any difference into a flag that only grows, which
 * IsChanged reports. MarkAsDeleted only sets flags, and Equals and GetHashCode depend on Id alone.
 */
using System;
using System.Collections;

namespace Telnotro.Cumulous.Persistence.Sql.Domain
{
	/// <summary>
	/// DeploymentDevices object for NHibernate mapped table 'deployment_devices'.
	/// </summary>
	[Serializable]
	public class DeploymentDevices
	{
		#region Member Variables
		
		/// <summary>
		/// Sticky change marker: setters and MarkAsDeleted set it, nothing here resets it.
		/// </summary>
		private bool _isChanged;
		private bool _isDeleted;
		private long _id;
		private Deployments _deployment_id;
		private Devices _device_id;
		private long _is_active;
		private long _created_at;
		private long _updated_at;
		private IList _deployment_device_sensors;
		private IList _positions;

		#endregion

		#region Constructors

		/// <summary>
		/// Fresh empty Deployments and Devices objects fill the links, so a new instance reads
		/// DeviceId without a null check; the two lists remain null.
		/// </summary>
		public DeploymentDevices()
		{
			this._id = 0;
			this._deployment_id = new Deployments();
			this._device_id = new Devices();
			this._is_active = 0;
			this._created_at = 0;
			this._updated_at = 0;
		}
		
		/// <summary>
		/// Stores the given references untouched, null included, and does not mark the instance as
		/// changed.
		/// </summary>
		public DeploymentDevices(long id, Deployments deployment_id, Devices device_id, long is_active, long created_at, long updated_at)
		{
			this._id = id;
			this._deployment_id = deployment_id;
			this._device_id = device_id;
			this._is_active = is_active;
			this._created_at = created_at;
			this._updated_at = updated_at;
		}
		
		/// <summary>
		/// Constructor for primary key
		/// </summary>
		public DeploymentDevices(long id)
		{
			this._id = id;
			this._deployment_id = new Deployments();
			this._device_id = new Devices();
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
				// Setting the same Id twice leaves IsChanged false; any differing value sets it
				// for good.
				_isChanged |= !(_id == value);
				_id = value;
			}
		}

		public virtual Deployments DeploymentId
		{
			get {return _deployment_id;}
			set 
			{
				_isChanged |= !(_deployment_id == value);
				_deployment_id = value;
			}
		}

		public virtual Devices DeviceId
		{
			get {return _device_id;}
			set 
			{
				_isChanged |= !(_device_id == value);
				_device_id = value;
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
		/// OTM to DeploymentDeviceSensors.DEPLOYMENT_DEVICE_SENSORS_ibfk_1
		/// </summary>
		public virtual IList DeploymentDeviceSensors
		{
			// SqlGetObservationFacade walks this list and casts each entry to
			// DeploymentDeviceSensors, so it must hold only that type.
			get { return _deployment_device_sensors; }
			set { _deployment_device_sensors = value; }
		}

		/// <summary>
		/// OTM to Positions.POSITIONS_ibfk_2
		/// </summary>
		public virtual IList Positions
		{
			get { return _positions; }
			set { _positions = value; }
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

			// Null, or any other runtime type, is never equal.
			if (obj == null || obj.GetType() != GetType())
				return false;

			DeploymentDevices castObj = (DeploymentDevices) obj;
			// Equal when both carry the same stored id; an unsaved instance (id 0) equals only itself.
			return this.Id != 0 && castObj.Id == this.Id;
		}

		/// <summary>
		/// Every instance with Id 7 gets the type-name hash XOR the hash of 7, so Id should not
		/// change while the instance is a key in a hashed collection.
		/// </summary>
		public override int GetHashCode()
		{
		    // Follows the id, so instances equal by id share a hash.
		    return this.GetType().FullName.GetHashCode() ^ this.Id.GetHashCode();	
		}

		#endregion
	}
}

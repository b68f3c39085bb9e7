/*
 * Holds one device's details as a plain object that the persistence layer hands out instead of its
 * database entities; the capabilities query fills in SerialNumber and Sensors and leaves battery,
 * signal, position and product at their defaults. Every property reads or writes its backing field
 * with no checks.
 */
using System.Collections.Generic;

namespace Telnotro.Cumulous.Persistence.Pocos
{
   public class SimpleDevice
    {
        #region Private Member Variables

        /// <summary>
        /// Fields start at null or zero, and nothing here creates the Sensors list, so a caller
        /// must assign one before adding to it.
        /// </summary>
        private string _serial_number;
        private decimal _battery_percentage;
        private long _signal_strength;
        private SimplePosition _position;
        private SimpleProduct _product;
        private System.Collections.IList _sensors;


        #endregion

        #region Public Properties

        public virtual string SerialNumber
        {
            get
            {
                return _serial_number;
            }
            set
            {
                _serial_number = value;
            }
        }

        public virtual decimal BatteryPercentage
        {
            get
            {
                return _battery_percentage;
            }
            set
            {
                _battery_percentage = value;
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
                _signal_strength = value;
            }
        }

        public virtual SimplePosition Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        public virtual SimpleProduct Product
        {
            get
            {
                return _product;
            }
            set
            {
                _product = value;
            }
        }

        /// <summary>
        /// An untyped list; the capabilities facade puts SimpleSensor objects in it, so readers
        /// cast each item back.
        /// </summary>
        public virtual System.Collections.IList Sensors
        {
            get
            {
                return _sensors;
            }
            set
            {
                _sensors = value;
            }
        }

        #endregion  // Public Properties
   }
}

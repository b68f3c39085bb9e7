/*
 * Drives Alarm.CheckAlarm with reading strings like those in the serial numbers list and records
 * one 0/1 state per reading. The tests cover the trip and clear rules for each alarm type, several
 * samples, limits stored in the other unit system, and alarms that have no type set.
 */
using Telnotro.Campfire;
using Xunit;

namespace Campfire.Tests
{
    public class AlarmTests
    {
        // Feeds readings as the tree does (the text of the serial numbers list) and returns the
        // alarm state after each one.
        static string Run(Alarm alarm, bool siUnits, params string[] readings)
        {
            // One character per reading, so each expected string lines up position by position
            // with its readings.
            string states = "";
            foreach (string reading in readings)
            {
                states += alarm.CheckAlarm(reading, siUnits) ? "1" : "0";
            }
            return states;
        }

        /// <summary>
        /// The readings are split at commas, so each keeps its trailing space. The first row
        /// expects a reading equal to the Above limit (30.00) to keep the alarm tripped, and 29.00
        /// to clear it.
        /// </summary>
        [Theory]
        [InlineData("Above", 30, 0, 1, "29.00 °C ,31.00 °C ,30.00 °C ,29.00 °C ", "0110")]
        [InlineData("Below", 10, 0, 1, "11.00 °C ,9.00 °C ,10.00 °C ,11.00 °C ", "0110")]
        [InlineData("Outside range", 10, 20, 1, "15.00 °C ,21.00 °C ,15.00 °C ,9.00 °C ,20.00 °C ,19.00 °C ", "010110")]
        [InlineData("Above", 30, 0, 2, "31.00 °C ,29.00 °C ,31.00 °C ,29.00 °C ,29.00 °C ", "00110")]
        public void TripsAndClearsByItsRules(string type, double low, double high, int samples, string readings, string states)
        {
            Alarm alarm = new Alarm(type, low, high, true, samples, "n/a");
            Assert.Equal(states, Run(alarm, true, readings.Split(',')));
        }

        [Fact]
        public void LimitsKeptInTheOtherUnitSystemAreConverted()
        {
            // A 50 °F limit is 10 °C; a 10 °C limit is 50 °F.
            Assert.Equal("01", Run(new Alarm("Below", 50, 0, false, 1, "n/a"), true, "10.5 °C", "9.5 °C"));
            // Here the limit is flagged as Celsius while the readings are in °F.
            Assert.Equal("01", Run(new Alarm("Below", 10, 0, true, 1, "n/a"), false, "50.5 °F", "49.5 °F"));
        }

        [Fact]
        public void AnUnsetAlarmNeverTrips()
        {
            Assert.Equal("00", Run(new Alarm(), true, "-100 °C", "100 °C"));
            // An unknown type string is also expected to stay untripped.
            Assert.Equal("0", Run(new Alarm("Unknown", 0, 0, true, 0, "n/a"), true, "1 °C"));
        }
    }
}

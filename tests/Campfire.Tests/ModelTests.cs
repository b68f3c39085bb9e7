/*
 * Checks WSModel decoding: the part a model code maps to, and the values, raw values, property
 * names, units and sources it yields from a packet's data bytes in each DisplayMode. Decode walks
 * a packet with LGHelp.IncXBits, which reads the next field and advances the bit cursor. The
 * skipped widths must therefore match the layout exactly, or the model code and data blocks come
 * from the wrong bits. The stream-model tests call GetModel directly with hand-made parameter and
 * data bytes.
 */
using System;
using Telnotro.Campfire;
using Telnotro.Core;
using Xunit;

namespace Campfire.Tests
{
    public class ModelTests
    {
        // Reads a serial number packet up to data1 in PacketSN.Build's order and picks its model.
        static WSModel Decode(string fake, DisplayMode mode, out byte[] data1)
        {
            // The packet is fetched by field name through reflection, so Theory cases can pass it
            // as a string.
            byte[] pkt = (byte[])typeof(PacketSN).GetField(fake).GetValue(null);
            uint bit = 0;
            // Nine header fields, 112 bits in all, come before the 16-bit model code. Four byte
            // fields follow it.
            foreach (byte len in new byte[] { 8, 16, 16, 8, 8, 8, 8, 8, 32 }) LGHelp.IncXBits(len, ref bit, pkt);
            uint model = LGHelp.IncXBits(16, ref bit, pkt);
            foreach (byte len in new byte[] { 8, 8, 8, 8 }) LGHelp.IncXBits(len, ref bit, pkt);
            // Each data block is an 8-bit length followed by that many bytes. data0 goes to
            // GetModel with the code, and data1 holds the readings.
            byte[] data0 = LGHelp.IncXBytes(LGHelp.IncXBits(8, ref bit, pkt), ref bit, pkt);
            data1 = LGHelp.IncXBytes(LGHelp.IncXBits(8, ref bit, pkt), ref bit, pkt);
            return WSModel.GetModel(model, data0, mode);
        }

        [Fact]
        public void TmbPacketGivesAirTemperature()
        {
            byte[] data1;
            WSModel m = Decode("FAKE_W_TMP", DisplayMode.Metric, out data1);
            Assert.Equal("W-TMB", m.part);
            Assert.Equal("0x1030", m.model);
            double[] v = m.RealValues(data1);
            Assert.Single(v);
            Assert.InRange(v[0], 15.0, 35.0);
            // The raw value is the sample as read. The real value is converted to °C, and only its
            // range is checked.
            Assert.Equal(new double[] { 0x801 }, m.RawValues(data1));
            Assert.Equal(new[] { "Temp" }, m.Props());
            Assert.Equal(new[] { "°C" }, m.Units());
            Assert.Equal(new[] { "Current" }, m.Sources());
            // The method results and the props and units fields must agree.
            Assert.Equal(m.Props(), m.props);
            Assert.Equal(m.Units(), m.units);
        }

        [Fact]
        public void BothUnitsShowFahrenheitFromCelsius()
        {
            byte[] data1;
            WSModel m = Decode("FAKE_W_TMP", DisplayMode.All, out data1);
            double[] v = m.RealValues(data1);
            Assert.Equal(new[] { "°F", "°C" }, m.Units());
            // In All mode °F comes first and equals the °C value times 1.8 plus 32, checked to two
            // decimals. Raw values and sources double to match.
            Assert.Equal(v[1] * 1.8 + 32, v[0], 2);
            Assert.Equal(2, m.RawValues(data1).Length);
            Assert.Equal(2, m.Sources().Length);
        }

        [Fact]
        public void SmcPacketGivesWaterContent()
        {
            byte[] data1;
            WSModel m = Decode("FAKE_W_SMC", DisplayMode.Metric, out data1);
            Assert.Equal("W-SMC", m.part);
            Assert.Equal(new[] { "VWC" }, m.props);
            Assert.Equal(new[] { "m³/m³" }, m.units);
            // raw 0x802 of 4096 on 2500 mV is 1251.22 mV; 0.00119 * mV - 0.401.
            Assert.Equal(new[] { 1.08795 }, m.RealValues(data1));
        }

        [Theory]
        [InlineData("FAKE_W_RCVR_USB", "W-RCVR-USB")]
        [InlineData("FAKE_W_REPEATER", "W-REPEATER")]
        public void NodesShowNoReading(string fake, string part)
        {
            byte[] data1;
            WSModel m = Decode(fake, DisplayMode.All, out data1);
            Assert.Equal(part, m.part);
            // Receiver and repeater packets carry no readings, so every list is empty even in All
            // mode.
            Assert.Empty(m.RealValues(data1));
            Assert.Empty(m.RawValues(data1));
            Assert.Empty(m.Props());
        }

        [Fact]
        public void MetricAltitudeAgreesWithFeet()
        {
            // Raw 2048 of 4096 is some 865 hPa, about 1300 m (4300 ft) up.
            Assert.Equal(new Alititude(true).Xfer(2048) * 0.3048, new Alititude(false).Xfer(2048), 0);
        }

        [Fact]
        public void UnknownCodeGivesQuestionMark()
        {
            // An unknown code still gives a model with part "?" and no values.
            WSModel m = WSModel.GetModel(0x1234, new byte[0], DisplayMode.All);
            Assert.Equal("?", m.part);
            Assert.Empty(m.RealValues(new byte[0]));
        }

        [Theory]
        [InlineData(4u, "ZW_001", "°C,V", 3)]
        [InlineData(3u, "ZW_006", "°C,V,Amps,ppm,V", 9)]
        [InlineData(2u, "ZW_007", "°C,%,°C,V,V", 8)]
        [InlineData(1u, "ZW_013", "°C,%,°C,V,V", 8)]
        public void SimpleStreamModelsDecode(uint code, string part, string metric, int all)
        {
            // Parameter bytes name external sensors: thermistor, voltage, 0-20 A, CO2.
            byte[] data0 = { 136, 132, 138, 194 };
            // Every value must be finite. The All count is given per case and is larger than the
            // metric count, for example 3 against 2 for ZW_001.
            byte[] data1 = { 0x12, 0x34, 0x56, 0x78, 0x9A, 0xBC, 0xDE, 0xF0, 0x7F, 0x80 };
            WSModel m = WSModel.GetModel(code, data0, DisplayMode.Metric);
            Assert.Equal(part, m.part);
            Assert.Equal(metric, string.Join(",", m.Units()));
            Assert.Equal(m.Units().Length, m.RealValues(data1).Length);
            double[] v = WSModel.GetModel(code, data0, DisplayMode.All).RealValues(data1);
            Assert.Equal(all, v.Length);
            Assert.All(v, x => Assert.False(double.IsNaN(x) || double.IsInfinity(x)));
        }

        [Fact]
        public void HumidityTakesTemperatureAndHumidityChannels()
        {
            byte[] data1 = { 0x12, 0x34, 0x56, 0x78, 0x9A, 0xBC, 0xDE, 0xF0, 0x7F, 0x80 };
            // Two parameter bytes of 136 give two channels. The RH entry must equal
            // RH_Sensirion10BitTemp.RH on them, rounded to three places.
            WSModel m = WSModel.GetModel(1, new byte[] { 136, 136 }, DisplayMode.Metric);
            int rh = Array.IndexOf(m.Props(), "RH");
            // Channel 0 is 10 bits at bit 6, channel 1 is 12 bits at bit 20.
            double expect = Math.Round(RH_Sensirion10BitTemp.RH(LGHelp.GetXBits(10, 6, data1), LGHelp.GetXBits(12, 20, data1), 4096), 3);
            Assert.Equal(expect, m.RealValues(data1)[rh]);
        }
    }
}

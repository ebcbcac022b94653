/*
 * Checks the MPL115A1 library with two wired SPI exchanges, one for the coefficients and one for
 * the samples, and again with nothing wired.
 */
using System;
using Ixnorel.MPL115A1;
using Windows.Devices;
using Xunit;

namespace LibraryTests
{
    public class MPL115A1Tests
    {
        public MPL115A1Tests()
        {
            Board.Clear();
        }

        [Fact]
        public void ComputesThePressureFromTheDataSheetExample()
        {
            // Coefficients a0 0x3ECE, b1 0xB3F9, b2 0xC517, c12 0x33C8, each byte after its
            // register address; then Padc 0x6680 and Tadc 0x7EC0.
            Board.Wire("SPI2", 0, Convert.FromHexString("88008A008C008E00900092009400960000"),
                Convert.FromHexString("003E00CE00B300F900C50017003300C800"));
            Board.Wire("SPI2", 0, Convert.FromHexString("800082008400860000"),
                Convert.FromHexString("00660080007E00C000"));

            var sensor = new MPL115A1("SPI2", 8000000, 0, false);

            Assert.True(sensor.MPL115A1Status());
            // Assert.Equal on doubles is exact, so the library must give exactly 96.59; dividing
            // 96.59 kPa by about 3.386 kPa per inHg gives the 28.52 below.
            Assert.Equal(96.59, sensor.ReadPressure_kPa());
            Assert.Equal(28.52, sensor.ReadPressure_inHg());
        }

        [Fact]
        public void IsNotReadyWhenNothingIsWired()
        {
            // After Board.Clear no chip answers on SPI2, so the device cannot open.
            var sensor = new MPL115A1("SPI2", 8000000, 0, false);

            Assert.False(sensor.MPL115A1Status());
            Assert.NotEqual("", sensor.connectionError);
        }
    }
}

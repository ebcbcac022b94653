/*
 * Checks the TMP102 library on I2C1 against a chip wired at 0x48 that answers a one-byte 0x00
 * write with two bytes. It also checks two ways the sensor can end up not ready.
 */
using System;
using Ixnorel.TMP102;
using Windows.Devices;
using Xunit;

// The board's wiring is one process-wide object, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LibraryTests
{
    public class TMP102Tests
    {
        public TMP102Tests()
        {
            Board.Clear();
        }

        [Theory]
        [InlineData(0x19, 25.0, 77.0)]
        [InlineData(0xE7, -25.0, -13.0)]
        public void ReadsTheTemperatureRegisterInCelsiusAndFahrenheit(byte msb, double celsius, double fahrenheit)
        {
            // Whole degrees sit in the first byte: 0x19 is 25, and 25 × 9/5 + 32 = 77 F; 0xE7 read
            // as signed is -25, which gives -13 F.
            Board.Wire("I2C1", 0x48, new byte[] { 0x00 }, new byte[] { msb, 0x00 });

            // 72 is 0x48, the wired address.
            var sensor = new TMP102("I2C1", false, 72);

            Assert.True(sensor.TMP102Status());
            Assert.Equal(celsius, sensor.ReadTempC());
            Assert.Equal(fahrenheit, sensor.ReadTempF());
        }

        [Fact]
        public void IsNotReadyWhenNothingIsWiredOnThePort()
        {
            var sensor = new TMP102("I2C1", false, 0x48);

            Assert.False(sensor.TMP102Status());
            Assert.NotEqual("", sensor.connectionError);
        }

        [Fact]
        public void IsNotReadyAtAnAddressOutsideTheFourTheChipCanTake()
        {
            Board.Wire("I2C1", 0x4C);

            // A chip is wired at 0x4C, so not-ready here can only come from the library refusing
            // that address.
            Assert.False(new TMP102("I2C1", false, 0x4C).TMP102Status());
        }
    }
}

/*
 * Checks the SHTC3 library on I2C1 at 0x70: two measurement commands are each wired to a
 * three-byte answer, and the reset command and the not-ready path are checked too.
 */
using System;
using Ixnorel.SHTC3;
using Windows.Devices;
using Xunit;

namespace LibraryTests
{
    public class SHTC3Tests
    {
        public SHTC3Tests()
        {
            Board.Clear();
        }

        [Fact]
        public void ReadsTemperatureAndHumidityAndKeepsTheLastOfEach()
        {
            Board.Wire("I2C1", 0x70, new byte[] { 0x78, 0x66 }, new byte[] { 0x66, 0x66, 0x93 });
            // 0x6666 is 26214, about 0.4 of 65536, and 0x8000 is exactly half of 65536; the test
            // expects these raw values to read as 25.0 C and 50.0 %RH.
            Board.Wire("I2C1", 0x70, new byte[] { 0x58, 0xE0 }, new byte[] { 0x80, 0x00, 0xA2 });

            var sensor = new SHTC3("I2C1", false);

            Assert.True(sensor.HTU21DStatus());
            Assert.Equal(25.0, sensor.ReadTempC());
            Assert.Equal(50.0, sensor.ReadHumidity());
            Assert.Equal(25.0, sensor.GetLastTemp());
            Assert.Equal(50.0, sensor.GetLastHumidity());
        }

        [Fact]
        public void SoftResetSendsTheResetCommand()
        {
            Board.Wire("I2C1", 0x70);

            new SHTC3("I2C1", true).HumiditySensorSoftReset();

            // Written holds every byte sent since wiring, so the constructor and the reset
            // together must send just these two bytes.
            Assert.Equal(new byte[] { 0x80, 0x5D }, Board.Written("I2C1", 0x70));
        }

        [Fact]
        public void ReadsZeroAndSaysSoWhenNotReady()
        {
            var sensor = new SHTC3("I2C1", false);

            Assert.False(sensor.HTU21DStatus());
            Assert.Equal(0, sensor.ReadTempC());
            Assert.Equal(0, sensor.ReadHumidity());
            Assert.Equal("SHTC3 Not ready", sensor.connectionError);
        }
    }
}

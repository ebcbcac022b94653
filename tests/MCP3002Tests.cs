/*
 * Checks the MCP3002 library against a chip wired at SPI2 chip-select 0, which answers with the
 * bytes wired for the last bytes sent. Each Board.Wire pair stands for one conversion command and
 * the sample it returns.
 */
using System;
using Ixnorel.MCP3002;
using Windows.Devices;
using Xunit;

namespace LibraryTests
{
    public class MCP3002Tests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with nothing wired.
        /// </summary>
        public MCP3002Tests()
        {
            Board.Clear();
        }

        [Fact]
        public void ReadsTheTenBitSampleOfEachChannel()
        {
            Board.Wire("SPI2", 0, new byte[] { 0x68, 0x00 }, new byte[] { 0x07, 0x00 });
            Board.Wire("SPI2", 0, new byte[] { 0x78, 0x00 }, new byte[] { 0x02, 0x00 });

            var adc = new MCP3002("SPI2", 8000000, 0, false);

            Assert.True(adc.MCP3002Status());
            // The answer 0x0700 reads as 768 only if the bits above the tenth are dropped: 0x0700
            // & 0x3FF is 0x300, which is 768.
            Assert.Equal(768, adc.ReadChannel0());
            Assert.Equal(512, adc.ReadChannel1());
        }

        [Theory]
        [InlineData(0x01, 0x00, 256)]
        [InlineData(0x00, 0x01, -256)]
        public void ReadsTheDifferenceEitherWay(byte ch0Positive, byte ch1Positive, int difference)
        {
            Board.Wire("SPI2", 0, new byte[] { 0x48, 0x00 }, new byte[] { ch0Positive, 0x00 });
            Board.Wire("SPI2", 0, new byte[] { 0x58, 0x00 }, new byte[] { ch1Positive, 0x00 });

            // One command answers 0x0100 and the other zero, so the result is +256 or -256, and
            // its sign fixes which reading is subtracted from which.
            Assert.Equal(difference, new MCP3002("SPI2", 8000000, 0, false).ReadDiff());
        }

        [Fact]
        public void ReadsZeroWhenNotReady()
        {
            var adc = new MCP3002("SPI2", 8000000, 0, false);

            Assert.False(adc.MCP3002Status());
            Assert.Equal(0, adc.ReadChannel0());
            Assert.Equal(0, adc.ReadChannel1());
            Assert.Equal(0, adc.ReadDiff());
            Assert.NotEqual("", adc.connectionError);
        }
    }
}

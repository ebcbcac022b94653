/*
 * Checks the bytes the SparkFunSerLCD library writes to a wired UART1 port by comparing
 * Board.Written with the expected sequence. In each test on UART1, that sequence begins with the
 * four setup bytes the constructor sends.
 */
using System;
using System.Linq;
using System.Text;
using Ixnorel.SparkFunSerLCD;
using Windows.Devices;
using Xunit;

namespace LibraryTests
{
    public class SparkFunSerLCDTests
    {
        /// <summary>
        /// Two commands, each 254 followed by a command byte; the first test reads them as clear
        /// display and cursor off.
        /// </summary>
        private static readonly byte[] SetUp = { 254, 1, 254, 12 };

        public SparkFunSerLCDTests()
        {
            Board.Clear();
            Board.Wire("UART1", 0);
        }

        private static byte[] Bytes(params object[] parts)
        {
            // Strings become UTF-8 bytes, so ASCII text maps to one byte per character.
            return parts.SelectMany(part => part as byte[] ?? Encoding.UTF8.GetBytes((string)part)).ToArray();
        }

        [Fact]
        public void SetUpClearsTheDisplayAndTurnsTheCursorOff()
        {
            var lcd = new SparkFunSerLCD("UART1");

            Assert.True(lcd.LCDstatus());
            Assert.Equal(SetUp, Board.Written("UART1", 0));
        }

        [Fact]
        public void WritesEachLineAfterItsLineCommand()
        {
            var lcd = new SparkFunSerLCD("UART1");

            lcd.LCDWriteStringLine1("Temp 25.0 C");
            lcd.LCDWriteStringLine2("RH 50 %");

            Assert.Equal(Bytes(SetUp, new byte[] { 254, 128 }, "Temp 25.0 C", new byte[] { 254, 192 }, "RH 50 %"),
                Board.Written("UART1", 0));
        }

        [Fact]
        public void SendsAMessageAsTheSerLCDWindowDoes()
        {
            var lcd = new SparkFunSerLCD("UART1");

            lcd.ClearLCD();
            lcd.LCDBlinkOn();
            lcd.LCDWriteString("Hello");

            Assert.Equal(Bytes(SetUp, new byte[] { 254, 1, 254, 13 }, "Hello"), Board.Written("UART1", 0));
        }

        [Fact]
        public void IsNotReadyWhenThePortIsNotWired()
        {
            // Only UART1 is wired, so no controller is found for UART2 and the port stays null.
            var lcd = new SparkFunSerLCD("UART2");

            Assert.False(lcd.LCDstatus());
            Assert.NotEqual("", lcd.connectionError);
        }
    }
}

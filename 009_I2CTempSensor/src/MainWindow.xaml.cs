using System;
using System.Windows;
using System.Windows.Controls;
using Windows.Devices.I2c;

namespace I2CTempSensor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private const byte TEMP_TMP102_ADDR = 0x48;

        private I2cDevice I2CTemp;
        private const byte TempRegisterAddr = 0x00;
        private const byte ConfigRegisterAddr = 0x01;
        private const byte TlowRegisterAddr = 0x02;
        private const byte ThighRegisterAddr = 0x03;

        public MainWindow()
        {
            InitializeComponent();
            TempSetup();
        }
        /// <summary>
        /// async void: the constructor does not wait, so I2CTemp stays null until FromIdAsync
        /// completes, and an exception here is not caught by the caller.
        /// </summary>
        private async void TempSetup()
        {
            var tmp102Settings = new I2cConnectionSettings(TEMP_TMP102_ADDR);
            tmp102Settings.BusSpeed = I2cBusSpeed.StandardMode;

            string aqs = I2cDevice.GetDeviceSelector("I2C1");

            var dis = await Windows.Devices.Enumeration.DeviceInformation.FindAllAsync(aqs);

            if (dis.Count == 0)   // No I2C bus controller was found
            {
                txtStatus.Text = "Error getting I2C connection";
                return;
            }

            // Only the first controller matching "I2C1" is used.
            I2CTemp = await I2cDevice.FromIdAsync(dis[0].Id, tmp102Settings);  // Create an I2cDevice with our selected bus controller and I2C settings

            if (I2CTemp == null)   // In the case I2c is not enabled or is being used by another task
            {
                txtStatus.Text = "Error getting I2C connection";
            }
            else
            {

                txtStatus.Text = "Ready to Read Temp";
            }
        }
        private void btnReadTemp_Click(object sender, RoutedEventArgs e)
        {
            // A click before setup finishes, or after setup failed, does nothing.
            if (I2CTemp == null)
            {
                return;
            }

            byte[] ReadBuffer = new byte[2] { 0x00, 0x00 };    /* We need to send the address of the register on the TMP102 from which we intend to read */
            byte[] RegAddrBuf = new byte[1] { TempRegisterAddr };         /* This address determines if we are reading temp, config.... registers on TMP102 */

            /* WriteRead() first writes the register address we are interested in to the TMP102 and then reads the temp that TMP102 sends.
             * The temp is stored in 2 bytes inside the buffer ReadBuffer */
            I2CTemp.WriteRead(RegAddrBuf, ReadBuffer);

            byte MSB = ReadBuffer[0];
            // The first byte holds bits 11..4 of the 12-bit reading and the top nibble of the
            // second byte holds bits 3..0; e.g. 0x19, 0x00 gives 400.
            int MSB1 = MSB << 4;
            byte LSB = ReadBuffer[1];
            int LSB1 = LSB >> 4;

            int IntTemp = MSB1 + LSB1;

            /* To check if the temperature is negative.
             * The 12-bit reading is stored in binary as two's complement 
             * For negative numbers the most significant bit of the 12-bit value is always 1. */
            if ((IntTemp & 0x800) == 0x800)
            {
                // Two's-complement negation within 12 bits: 0xE70 (3696) gives (0xE70 ^ 0xFFF) + 1
                // = 0x190 (400), so the result is -400.
                IntTemp = (IntTemp ^ 0xFFF) + 1;
                IntTemp = -IntTemp;
            }

            // Each step is 0.0625 C, so 400 becomes 25.0 C and -400 becomes -25.0 C.
            double tempinC = Convert.ToDouble(IntTemp) * 0.0625; // Conversion done according to data sheet

            // 25.0 C gives 77.0 F.
            double tempinF = tempinC * 9 / 5 + 32;                  // Calculate Temperature in Farenheit

            txtTempCReading.Text = tempinC.ToString() + " C";
            txtTempFReading.Text = tempinF.ToString() + " F";
        }
    }
}

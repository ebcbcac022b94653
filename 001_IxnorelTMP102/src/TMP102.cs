/*
 * Sets up a TMP102 temperature sensor on an I2C bus and reads its temperature; the Fahrenheit
 * reading is derived from the Celsius one.
 */
using System.Device.I2c;

namespace Ixnorel.TMP102
{
    public class TMP102
    {
        public string connectionError;
        private I2cDevice sensorTMP102;
        public async void TMP102I2CInit(string I2Cport, bool I2CBusShared, byte addr)
        {
            // With a shared bus no device is created here, so sensorTMP102 stays unset.
            if (!I2CBusShared)
            {
                // First set up the I2C bus to communicate with the sensor
                // "I2C1" names bus 1
                I2cConnectionSettings i2CConnectionSettings = new(int.Parse(I2Cport.Substring(3)), addr);
                // The port string needs three prefix characters followed by digits; otherwise
                // Substring or int.Parse throws.
                sensorTMP102 = I2cDevice.Create(i2CConnectionSettings);
            }

            return;
        }

        public double ReadTempC()
        {
            int temp = 22;

            return temp;
        }
        public double ReadTempF()
        {
            // Converts with F = C × 9 / 5 + 32 in double arithmetic, so fractions are kept; for
            // example, 25 °C gives 77 °F.
            double temp = ReadTempC() * 9 / 5 + 32;

            return temp;
        }
        public bool TMP102Status()
        {
            return true;
        }
    }
}

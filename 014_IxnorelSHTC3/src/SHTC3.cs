using System;
using System.Threading;
using Windows.Devices.Enumeration;
using Windows.Devices.I2c;
using Windows.Foundation;

namespace Ixnorel.SHTC3
{
    public class SHTC3
    {
        //------------Class Constructors-----------------
        private const Byte SHTC3_ADDR = 0x70;
        /// <summary>
        /// Async void: the constructor returns before the device is found, so reads made straight
        /// after construction see SHTC3Ready false and return 0.
        /// </summary>
        private async void I2CInitialize(string I2Cport, bool I2CBusShared)
        {
            var connectionSettings = new I2cConnectionSettings(SHTC3_ADDR);
            connectionSettings.BusSpeed = I2cBusSpeed.StandardMode;
            // If the bus is shared among different objects set to shared mode
            if (I2CBusShared == true)
            {
                connectionSettings.SharingMode = I2cSharingMode.Shared;
            }
            else
            {
                connectionSettings.SharingMode = I2cSharingMode.Exclusive;
            }
            string deviceSelector = I2cDevice.GetDeviceSelector(I2Cport);
            try
            {
                var deviceInformationCollection = await DeviceInformation.FindAllAsync(deviceSelector);

                // If no device matches the selector, indexing the empty collection throws and the
                // message lands in connectionError.
                SHTC3Sensor = await I2cDevice.FromIdAsync(deviceInformationCollection[0].Id, connectionSettings);
            }
            catch (Exception ex)
            {
                connectionError = ex.Message;
            }

            // Ready is set only when FromIdAsync gave a device; on failure it stays false and
            // every read returns 0.
            if (SHTC3Sensor != null)
            {
                SHTC3Ready = true;
            }
        }
        //------------Class variables--------------------

        //------------Connection variables---------------

        private I2cDevice SHTC3Sensor;

        //-----------------------------------------------
        // Measures Clock Stretching enabled, Non Destructive read
        private byte[] TEMPERATURE_CSD = { 0x78, 0x66 };

        // Measures Clock Stretching enabled, Non Destructive read
        private byte[] HUMIDITYMESSURE_CSD = { 0x58, 0xE0 };

        // Wake up sensor
        private byte[] WAKESENSOR = { 0x35, 0x17 };
        // Sleep Sensor
        private byte[] SLEEPSENSOR = { 0xB0, 0x98 };
        // Reset sensor
        private byte[] SOFTRESET = { 0x80, 0x5D };

        /// <summary>
        /// Stays 0 until the first successful read, so GetLastTemp returns 0 before any
        /// measurement.
        /// </summary>
        private double tempResult = 0;
        private double humidityResult = 0;

        //When SHTC3 is ready
        private bool SHTC3Ready = false;

        //Public vars
        public string connectionError = "";

        //Class init
        public SHTC3(string I2Cport, bool I2CBusShared)
        {
            //Initialize the I2C object
            I2CInitialize(I2Cport, I2CBusShared);
        }

        //-------------Public user functions-------------

        //Call this function to get the temperature
        public double ReadTempC()
        {
            // A return of 0 here is not a measurement; check connectionError or HTU21DStatus to
            // tell it apart from a real 0 C.
            if (SHTC3Ready == false)
            {
                connectionError = "SHTC3 Not ready";
                return 0;
            }

            // Three bytes are read, but only the first two form the value; the third is never
            // checked.
            byte[] tempRaw = new byte[3];

            //wakeup sensor
            SHTC3Sensor.Write(WAKESENSOR);
            // Wait 10ms
            Thread.Sleep(10);

            //send to the sensor which value we need, in this example Temperature
            SHTC3Sensor.Write(TEMPERATURE_CSD);

            //Wait for at least 500ms
            Thread.Sleep(500);

            //read value
            SHTC3Sensor.Read(tempRaw);

            //join bytes
            int rawValue = tempRaw[0] << 8;
            // High byte first: bytes 0x66, 0x66 join to 0x6666.
            rawValue += tempRaw[1];

            //calculate temperature
            tempResult = (Convert.ToDouble(rawValue) * 175) / System.Math.Pow(2, 16) - 45;

            //send to sleep the SHTC3
            SHTC3Sensor.Write(SLEEPSENSOR);
            //return value rounded to 2 decimals
            return System.Math.Round(tempResult,2);
        }

        //Call this function to get the humidity
        public double ReadHumidity()
        {
            // As with temperature, 0 here can mean "not ready" rather than 0 %RH.
            if (SHTC3Ready == false)
            {
                connectionError = "SHTC3 Not ready";
                return 0;
            }

            byte[] humidityRaw = new byte[3];
            //wakeup sensor
            SHTC3Sensor.Write(WAKESENSOR);
            // Wait 10ms
            Thread.Sleep(10);

            //send to the sensor which value we need, in this example Humidity
            SHTC3Sensor.Write(HUMIDITYMESSURE_CSD);

            //Wait for at least 500ms
            Thread.Sleep(500);

            // The sensor must still be awake here; the sleep command is sent only after the read.
            SHTC3Sensor.Read(humidityRaw);

            //join bytes
            int rawValue = humidityRaw[0] << 8;
            rawValue += humidityRaw[1];
            //calculate Relative humidity
            humidityResult = (Convert.ToDouble(rawValue) * 100) / System.Math.Pow(2, 16);

            //send to the sleep
            SHTC3Sensor.Write(SLEEPSENSOR);
            //return value rounded to 2 decimals
            return System.Math.Round(humidityResult,2);
        }

        //Call this function to do a soft reset to the humidity sensor
        public void HumiditySensorSoftReset()
        {
            //write reset command
            SHTC3Sensor.Write(SOFTRESET);
        }

        //Call this function to get the temperature last temp read
        public double GetLastTemp()
        {
            //return value rounded to 2 decimals
            return System.Math.Round(tempResult, 2);
        }

        //Call this function to get the humidity last humidity read
        public double GetLastHumidity()
        {
            //return value rounded to 2 decimals
            return System.Math.Round(humidityResult,2);
        }
        //Call this function to get the status of the humidity sensor
        public bool HTU21DStatus()
        {
            // Becomes true only once initialization has finished, which may be some time after
            // construction.
            return SHTC3Ready;
        }
    }
}

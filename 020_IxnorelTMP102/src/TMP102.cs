/*
 * Opens a TMP102 temperature sensor on a named I2C controller and reads its temperature register
 * as Celsius or Fahrenheit. The constructor accepts only addresses 0x48 to 0x4B and starts
 * I2CInitialize, which opens the device in fast mode with shared or exclusive access and sets the
 * ready flag once a handle exists. Because that method is async void, the constructor returns
 * before opening finishes, so TMP102Status may report false at first and reads need the device
 * already opened.
 */
using System;
using Windows.Devices.Enumeration;
using Windows.Devices.I2c;

namespace Ixnorel.TMP102
{
    public class TMP102
    {
        private I2cDevice sensorTMP102;

        private const byte TempRegisterAddr = 0x00;
        private const byte ConfigRegisterAddr = 0x01;
        private const byte TlowRegisterAddr = 0x02;
        private const byte ThighRegisterAddr = 0x03;

        /// <summary>
        /// Becomes true only after I2CInitialize obtains a device handle.
        /// </summary>
        private bool tempReady = false;

        /// <summary>
        /// Stays empty unless opening throws; then it holds the exception message while the device
        /// stays null.
        /// </summary>
        public string connectionError = "";

        public TMP102(string I2Cport, bool I2CBusShared, byte addr)
        {
            // Any other address skips initialization, leaving no device and the ready flag false.
            switch(addr)
            {
                case 0x48:
                    this.I2CInitialize(I2Cport, I2CBusShared, 0x48);
                    break;
                case 0x49:
                    this.I2CInitialize(I2Cport, I2CBusShared, 0x49);
                    break;
                case 0x4A:
                    this.I2CInitialize(I2Cport, I2CBusShared, 0x4A);
                    break;
                case 0x4B:
                    this.I2CInitialize(I2Cport, I2CBusShared, 0x4B);
                    break;
                default:
                    this.tempReady = false;
                    break;
            } 
        }

        async void I2CInitialize(string I2Cport, bool I2CBusShared, byte addr)
        {
            try
            {
                I2cConnectionSettings sensorTMP102Settings = new I2cConnectionSettings(addr);

                sensorTMP102Settings.BusSpeed = I2cBusSpeed.FastMode;

                if (I2CBusShared == true)
                {
                    sensorTMP102Settings.SharingMode = I2cSharingMode.Shared;
                }
                else
                {
                    sensorTMP102Settings.SharingMode = I2cSharingMode.Exclusive;
                }

                string aqs = I2cDevice.GetDeviceSelector(I2Cport);
                // If no controller matches the selector, indexing dis[0] throws and the catch
                // records the message.
                DeviceInformationCollection dis = await DeviceInformation.FindAllAsync(aqs);
                sensorTMP102 = await I2cDevice.FromIdAsync(dis[0].Id, sensorTMP102Settings);
            }
            catch (Exception ex)
            {
                this.connectionError = ex.Message;
            }

            if (this.sensorTMP102 != null)
            {
                this.tempReady = true;
            }
        }

        public double ReadTempC()
        {
            byte[] RegAddrBuf = new byte[] { TempRegisterAddr };
            byte[] ReadBuf = new byte[2];
            int IntTemp;
            double convTemp;

            sensorTMP102.WriteRead(RegAddrBuf, ReadBuf);

            // Builds the 12-bit reading: the first byte gives the top eight bits and the second
            // byte's high nibble the low four, so bytes 0x19, 0x00 give 0x190 = 400.
            byte TempMSB = ReadBuf[0];
            int Temp1 = TempMSB << 4;

            byte TempLSB = ReadBuf[1];
            int Temp2 = TempLSB >> 4;

            IntTemp = Temp1 + Temp2;

            // Bit 11 marks a negative two's-complement value: 0xFF0 becomes (0x00F + 1) = 16,
            // negated to -16.
            if ((IntTemp & 0x800) == 0x800)
            {
                IntTemp = (IntTemp ^ 0xFFF) + 1;
                IntTemp = -IntTemp;
            }

            // Each count is 0.0625 °C, so 400 gives 25.0 and -16 gives -1.0.
            convTemp = Convert.ToDouble(IntTemp) * 0.0625;

            return convTemp;
        }

        public double ReadTempF()
        {
            byte[] RegAddrBuf = new byte[] { TempRegisterAddr };
            byte[] ReadBuf = new byte[2];
            int IntTemp;
            double convTemp, convTempf;

            sensorTMP102.WriteRead(RegAddrBuf, ReadBuf);

            byte TempMSB = ReadBuf[0];
            int Temp1 = TempMSB << 4;

            byte TempLSB = ReadBuf[1];
            int Temp2 = TempLSB >> 4;

            IntTemp = Temp1 + Temp2;

            if ((IntTemp & 0x800) == 0x800)
            {
                IntTemp = (IntTemp ^ 0xFFF) + 1;
                IntTemp = -IntTemp;
            }

            convTemp = Convert.ToDouble(IntTemp) * 0.0625;

            // Uses the same decoding as ReadTempC, then converts, so 25.0 °C becomes 25 × 1.8 + 32
            // = 77 °F.
            convTempf = (convTemp * 1.8) + 32;

            return convTempf;
        }

        public bool TMP102Status()
        {
            return this.tempReady;
        }
    }
}

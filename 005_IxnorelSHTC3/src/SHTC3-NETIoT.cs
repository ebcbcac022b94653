/*
 * Reads temperature and humidity from an I2C sensor by writing a command and reading three bytes
 * back, then scaling the first two bytes into °C or percent. Each read stores its result in a
 * field, so the GetLast methods return the latest value without touching the bus, or zero before
 * any read.
 */
using System;
using System.Device.I2c;

namespace Ixnorel.SHTC3
{
    public partial class SHTC3 
    {
        public string connectionError;

        public double ReadTempC()
        {
            this.write(SHTC3_CMD_TRIG_T_RH_POLLING_NM_CS_EN);
            var t = (int)this.read(3);
            // The first two of the three bytes are the reading (the third is its CRC). Scales it
            // onto the range -45 to 130 °C; a reading of 0 gives -45.
            this.lastT = 175 * ((double)((t >> 8) & 0xFFFF) / 65535) - 45;
            return this.lastT;
        }
        public double ReadHumidity()
        {
            this.write(SHTC3_CMD_TRIG_RH_T_POLLING_NM_CS_EN);
            int t = (int)this.read(3);
            // Same scaling as the temperature, but onto 0 to 100 percent: a raw 32768 gives about
            // 50.0.
            this.humidity = 100 * ((double)((t >> 8) & 0xFFFF) / 65535);
            return this.humidity;
        }
        public void HumiditySensorSoftReset()
        {
            this.write(SHTC3_CMD_SOFT_RESET);
        }

        public double GetLastTemp()
        {
            return this.lastT;
        }

        public double GetLastHumidity()
        {
            return this.humidity;
        }
        public bool HTU21DStatus()
        {

            {
                // With no device set, this reports false without touching the bus.
                if (I2cdevice == null) return false;
                try
                {
                    byte[] txBuffer = { 0xE7 };
                    byte[] rxBuffer = new byte[1];
                    I2cdevice.WriteRead(txBuffer, rxBuffer);
                    // Returns true only when bit 1 of the single reply byte is clear.
                    if ((rxBuffer[0] & 0x02) == 0) return true;
                    else return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}

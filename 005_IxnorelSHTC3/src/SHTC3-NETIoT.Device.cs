using System;
using System.Device.I2c;

namespace Ixnorel.SHTC3
{
    public partial class SHTC3
    {
        private const int SHTC3_ADDR = 0x70;
        // Measure, temperature first, normal mode, clock stretching enabled: the read waits
        // for the result
        private const ushort SHTC3_CMD_TRIG_T_RH_POLLING_NM_CS_EN = 0x7CA2;
        // The same, humidity first
        private const ushort SHTC3_CMD_TRIG_RH_T_POLLING_NM_CS_EN = 0x5C24;
        private const ushort SHTC3_CMD_SOFT_RESET = 0x805D;

        private I2cDevice I2cdevice;
        private double lastT;
        private double humidity;

        public SHTC3(string I2Cport, bool I2CBusShared)
        {
            try
            {
                // "I2C1" names bus 1
                int busId = int.Parse(I2Cport.Substring(3));
                I2cdevice = I2cDevice.Create(new I2cConnectionSettings(busId, SHTC3_ADDR));
            }
            catch (Exception ex)
            {
                connectionError = ex.Message;
            }
        }

        // Sends a 16-bit command, high byte first
        private void write(ushort command)
        {
            I2cdevice.Write(new byte[] { (byte)(command >> 8), (byte)command });
        }

        // Reads count bytes and joins them, first byte highest
        private uint read(int count)
        {
            byte[] buffer = new byte[count];
            I2cdevice.Read(buffer);
            uint value = 0;
            foreach (byte b in buffer)
            {
                value = (value << 8) | b;
            }
            return value;
        }
    }
}

using System;
using System.Linq;
using Windows.Devices.Enumeration;
using Windows.Devices.Spi;

namespace Ixnorel.MCP3002
{
    public class MCP3002
    {
        private SpiDevice adcMCP3002;
        /// <summary>
        /// The first byte of each array picks the channel or differential pair; the second byte
        /// only clocks out the rest of the reply.
        /// </summary>
        private byte[] Channel0 = { 0b01101000, 0 };
        private byte[] Channel1 = { 0b01111000, 0 };
        private byte[] DiffCh0PCh1N = {0b01001000,0};
        private byte[] DiffCh0NCh1P = { 0b01011000, 0 };


        private bool MCP3002Ready = false;

        public string connectionError = "";


        public MCP3002(string SPI_Port,
            int frequency,
            int SPI_Chip_Select,
            bool SPI_Bus_Shared
            )
        {
            MCP3002SPISetup(SPI_Port, frequency, SPI_Chip_Select, SPI_Bus_Shared);
        }

        //SPI Setup for raspberry Pi default SPI0 needs to be set up in raspie-config
	    //SPI connected to ADC 
        private async void MCP3002SPISetup(
            string SPI_Port,
            int frequency,
            int SPI_Chip_Select,
            bool SPI_Bus_Shared
            )
        {
            try
            {
                SpiConnectionSettings m_SpiCfg = new SpiConnectionSettings(SPI_Chip_Select);
                m_SpiCfg.ClockFrequency = frequency; // the clock frequency
                                                     //2- share the bus if requested
                if (SPI_Bus_Shared == true)
                    m_SpiCfg.SharingMode = SpiSharingMode.Shared;
                else
                    m_SpiCfg.SharingMode = SpiSharingMode.Exclusive;

                //3- if possible use another mode SPI_MODE_1 MODE_2 MODE_3
                m_SpiCfg.Mode = SpiMode.Mode0;  //don't change SPI Mode

                //4- Find SPI device identification for chosen setting
                string spiQueryString = SpiDevice.GetDeviceSelector(SPI_Port);

                // Find the devices connected the host_IC with the parameters given by 
                var deviceIn = await DeviceInformation.FindAllAsync(spiQueryString);

                // Init the connection with the spiDevice
                adcMCP3002 = await SpiDevice.FromIdAsync(deviceIn[0].Id, m_SpiCfg);
            }
            catch (Exception e)
            {
                connectionError = e.Message;
            }

            // Ready is set only when a device was opened; after a failure it stays false and the
            // read methods return 0.
            if(adcMCP3002!=null)
                MCP3002Ready = true;
        }


        public int ReadChannel0()
        {
           
                if (MCP3002Ready)
                {
                    byte[] readBuffer = new byte[2];
                    adcMCP3002.TransferFullDuplex(Channel0, readBuffer);

                    // Two bytes go out and two come back; masking with 1023 keeps the low 10 bits,
                    // the sample. Example: reply 0x03, 0xFF gives 1023; reply 0x07, 0x00 gives
                    // 768.
                    int channelValue = (readBuffer[0] << 8 | readBuffer[1]) & 1023;
                    return channelValue;

                }
                else
                {
                    return 0;
                }
        }

        public int ReadChannel1()
        {

            if (MCP3002Ready)
            {
                byte[] readBuffer = new byte[2];
                adcMCP3002.TransferFullDuplex(Channel1, readBuffer);

                int channelValue = (readBuffer[0] << 8 | readBuffer[1]) & 1023;

                return channelValue;

            }
            else
            {
                return 0;
            }
        }


        public int ReadDiff()
        {

            if (MCP3002Ready)
            {
                byte[] readBuffer = new byte[2];

                adcMCP3002.TransferFullDuplex(DiffCh0PCh1N, readBuffer);

                // Convert analog value from 2 bytes to a int
                int channelValue = (readBuffer[0] << 8 | readBuffer[1]) & 1023;

                // A reading of 0 means channel 0 is not above channel 1, so the opposite pair is
                // read and returned negated. The result runs from -1023 to 1023, and exact zero
                // comes back as 0.
                if (channelValue > 0)
                {
                    return channelValue;
                }
                else
                {
                    adcMCP3002.TransferFullDuplex(DiffCh0NCh1P, readBuffer);

                    // Convert analog value from 2 bytes to a int
                    channelValue = (readBuffer[0] << 8 | readBuffer[1]) & 1023;

                    return -channelValue;
                }

            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// This can be false just after construction while setup is still running.
        /// </summary>
        public bool MCP3002Status()
        {
            return MCP3002Ready;
        }

    }
}

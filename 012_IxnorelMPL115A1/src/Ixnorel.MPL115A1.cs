using System;
using System.Threading;
using Windows.Devices.Enumeration;
using Windows.Devices.Spi;

namespace Ixnorel.MPL115A1
{
    public class MPL115A1
    {
        private SpiDevice sensorMPL115A1;
        /// <summary>
        /// Keeps the last setup exception message. It stays empty if setup never failed.
        /// </summary>
        public string connectionError = "";
        private double a0;
        private double b1;
        private double b2;
        private double c12;

        // volatile, so a thread that sees it true also sees the coefficients set before it.
        private volatile bool MPL115A1Ready = false;

        public MPL115A1(string SPI_Port, int frequency, int SPI_Chip_Select, bool SPI_Bus_Shared)
        {
            MPL115A1SPISetup(SPI_Port, frequency, SPI_Chip_Select, SPI_Bus_Shared);
        }

        /// <summary>
        /// async void: the constructor returns before this finishes, so MPL115A1Status stays false
        /// until the SPI device is open and its coefficients are read. Failures before the device
        /// is assigned are caught and stored in connectionError.
        /// </summary>
        private async void MPL115A1SPISetup(string SPI_Port, int frequency, int SPI_Chip_Select, bool SPI_Bus_Shared)
        {
            try
            {
                var settings = new SpiConnectionSettings(SPI_Chip_Select);    // Select Chip Select line, or 0 or 1 (only for SPI)
                settings.ClockFrequency = frequency;
                if (SPI_Bus_Shared)
                {
                    settings.SharingMode = SpiSharingMode.Shared;
                }
                else
                {
                    settings.SharingMode = SpiSharingMode.Exclusive;
                }
                settings.Mode = SpiMode.Mode0;

                string advancedQueryString = SpiDevice.GetDeviceSelector(SPI_Port);
                var deviceInfo = await DeviceInformation.FindAllAsync(advancedQueryString);
                // If no SPI controller matches SPI_Port, deviceInfo is empty and indexing it
                // throws. That exception is caught below and its message stored.
                sensorMPL115A1 = await SpiDevice.FromIdAsync(deviceInfo[0].Id, settings);
            }
            catch (Exception sensorException)
            {
                connectionError = sensorException.Message;
                // Device could not be initialized
            }
            //Now SPI is initialized. Get A0, B1, B2 and C12 parameters
            if (sensorMPL115A1 != null)
            {
                // Each register address is followed by a 0x00 byte that clocks out its reply. The
                // reply bytes therefore land at the odd indexes 1 to 15. The trailing 0x00 clocks
                // out the last byte.
                byte[] writeBuffer = new byte[] { 0x88, 0x00, 0x8A, 0x00, 0x8C, 0x00, 0x8E, 0x00, 0x90, 0x00, 0x92, 0x00, 0x94, 0x00, 0x96, 0x00, 0x00 };
                byte[] readBuffer = new byte[17];

                sensorMPL115A1.TransferFullDuplex(writeBuffer, readBuffer);

                //a0 is a 16 bitnumber with 12 integer bits and 3 fractional bits
                int a0PlusB1 = ((readBuffer[1] << 8) + readBuffer[3]);
                int a0MinusB1 = ((readBuffer[5] << 8) + readBuffer[7]);
                int b2 = ((readBuffer[9] << 8) + readBuffer[11]);
                int c12Number = ((readBuffer[13] << 8) + readBuffer[15]);

                bool NegA0 = false;
                // Negative values are negated to their magnitude, split into whole and fraction
                // parts, then both parts get the sign back. For example, 0xFFF8 becomes 8, which
                // gives -1.0.
                if ((a0PlusB1 & 0x8000) == 0x8000)
                {
                    a0PlusB1 = (a0PlusB1 ^ 0xffff) + 1;
                    NegA0 = true;
                }

                // 13 whole bits and 3 fraction bits. For example, 0x0409 gives 129 + 1/8 =
                // 129.125.
                int a0Int = a0PlusB1 >> 3;
                int a0Frac = a0PlusB1 & 0x0007;   //Get bits 2 - 0 as the fractional part
                if (NegA0 == true)
                {
                    a0Int = (-1) * a0Int;
                    a0Frac = (-1) * a0Frac;
                }
                a0 = a0Int + a0Frac / 8.0;

                bool NegB1 = false;
                if ((a0MinusB1 & 0x8000) == 0x8000)
                {
                    a0MinusB1 = (a0MinusB1 ^ 0xffff) + 1;
                    NegB1 = true;
                }

                // 3 whole bits and 13 fraction bits. For example, 0x2000 gives 1.0.
                int b1Int = a0MinusB1 >> 13;
                int b1Frac = a0MinusB1 & 0x1FFF;   //Get bits 12 - 0 as the fractional part
                if (NegB1 == true)
                {
                    b1Int = (-1) * b1Int;
                    b1Frac = (-1) * b1Frac;
                }
                b1 = b1Int + b1Frac / 8192.0;

                bool NegB2 = false;
                if ((b2 & 0x8000) == 0x8000)
                {
                    b2 = (b2 ^ 0xffff) + 1;
                    NegB2 = true;
                }

                // 2 whole bits and 14 fraction bits. For example, 0x4000 gives 1.0.
                int b2Int = b2 >> 14;
                int b2Frac = b2 & 0x3FFF;   //Get bits 13 - 0 as the fractional part
                if (NegB2 == true)
                {
                    b2Int = (-1) * b2Int;
                    b2Frac = (-1) * b2Frac;
                }
                this.b2 = b2Int + b2Frac / 16384.0;

                bool NegC12 = false;
                if ((c12Number & 0x8000) == 0x8000)
                {
                    c12Number = (c12Number ^ 0xffff) + 1;   //Take two's complement
                    NegC12 = true;
                }
                // The low 2 bits are dropped before scaling.
                int c12Int = (c12Number) >> 2;
                if (NegC12)
                {
                    c12Int = (-1) * c12Int;
                }
                c12 = (double)c12Int / 4194303;             //Full range value is 22 bits

                // Ready only now that the coefficients are in place.
                MPL115A1Ready = true;
            }
        }

        public double ReadPressure_kPa()
        {
            byte[] writeBuffer = new byte[] { 0x24, 0x00 }; // Start a pressure/temp conversion
            byte[] readBuffer = new byte[2];
            // This needs setup to have finished. Until then sensorMPL115A1 is null.
            sensorMPL115A1.TransferFullDuplex(writeBuffer, readBuffer);

            //The max conversion time is 5 ms. Wait 50 ms to be sure
            Thread.Sleep(50);
            //Now request the data
            writeBuffer = new byte[] { 0x80, 0x00, 0x82, 0x00, 0x84, 0x00, 0x86, 0x00, 0x00 };
            readBuffer = new byte[9];
            sensorMPL115A1.TransferFullDuplex(writeBuffer, readBuffer);

            // Both readings are 10-bit values held in the top bits of 16, so the shift by 6 keeps
            // them. For example, 0x8000 gives 512.
            int pressure = ((readBuffer[1] << 8) + readBuffer[3]) >> 6;
            int temperature = ((readBuffer[5] << 8) + readBuffer[7]) >> 6;

            double temp = a0 + (b1 + c12 * temperature) * pressure + b2 * temperature;
            // Maps the 0..1023 range linearly onto 50..115 kPa. For example, 1023 gives 115.0 and
            // 0 gives 50.0.
            double kPa = temp * (115.0 - 50.0) / 1023.0 + 50.0;
            return Math.Round(kPa, 2);
        }

        public double ReadPressure_inHg()
        {
            // 0.02953 inHg per 0.1 kPa. For example, 100 kPa gives 29.53.
            double inHg = ReadPressure_kPa() * 0.02953 / 0.1;
            return Math.Round(inHg, 2);
        }

        public bool MPL115A1Status()
        {
            return MPL115A1Ready;
        }
    }
}

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Windows.Devices.Spi;
using Windows.Devices.Enumeration;

namespace SPIADC
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private SpiDevice myADC;
        private const byte SPI_CHIP_SELECT_LINE = 0;    // Chip select line to use
        // MCP3008 command codes, with Single-Ended Inputs - for readability
        private byte[] Channel0 = new byte[] { 0b01101000, 0b00000000 };
        private byte[] Channel1 = new byte[] { 0b01111000, 0b00000000 };
        // MCP3008 command codes, with Differential Inputs as specified in MCP3008 data sheet 
        private byte[] DiffCh0PCh1N = new byte[] { 0b01001000, 0b00000000 };
        private byte[] DiffCh0NCh1P = new byte[] { 0b01011000, 0b00000000 };

        public MainWindow()
        {
            InitializeComponent();
            // SPISetup is async void, so the constructor returns at its first await, before myADC
            // is set. Early clicks hit the null checks in the handlers.
            SPISetup();
        }

        //Create the SPI
        private async void SPISetup()
        {
            try
            {
                //have to try catch this because there might not be enough data to setup SPI if we arent running this on a mini arm
                var settings = new SpiConnectionSettings(SPI_CHIP_SELECT_LINE); //Create an SpiConnectionSettings object for Chip Select Line 0
                settings.ClockFrequency = 8000000;                              // Clock Frequency
                settings.Mode = SpiMode.Mode0;                                  //SPI mode Mode0

                var SpiControllers = await DeviceInformation.FindAllAsync(SpiDevice.GetDeviceSelector("SPI2")); //Find all the spi controllers on ADC.
                // If no controller matches, indexing [0] throws. The catch below then shows the
                // message in txtStatus.
                myADC = await SpiDevice.FromIdAsync(SpiControllers[0].Id, settings);           //Allocate the spi controller to the requested pi and speed

                if (myADC != null)
                {
                    txtStatus.Text = ("ADC is ready");
                }
                else
                {
                    txtStatus.Text = ("ADC is NOT ready");

                }
            }
            catch (Exception ex)
            {
                txtStatus.Text = (ex.Message);
            }
        }

        private void btnReadChannel0_Click(object sender, RoutedEventArgs e)
        {
            // Until setup succeeds, a click does nothing and leaves the result box unchanged.
            if (myADC == null)
            {
                return;
            }

            //Write a 10 bit integer to result.
            byte[] result = new byte[2];
            myADC.TransferFullDuplex(Channel0, result);                         //Concurrently sends and receives data from the ADC

            // The mask keeps only the low 10 bits, so the value is always 0..1023. For example,
            // 512 gives 512 / 1024 * 3.3 = 1.65.
            int outresult = (result[0] << 8 | result[1]) & 0x03ff;             //Extrapolate the reult of type int from the byte array we received


            // The radio buttons share one group, so at most one of these branches writes the text.
            if (rb3v.IsChecked == true)
            {
                txtChannel0Result.Text = Math.Round((outresult / 1024.0 * 3.3), 2).ToString();
            }


            if (rb5v.IsChecked == true)
            {
                txtChannel0Result.Text = Math.Round(outresult / 1024.0 * 5, 2).ToString();
            }
        }

        private void btnReadChannel1_Click(object sender, RoutedEventArgs e)
        {
            if (myADC == null)
            {
                return;
            }

            //Write a 10 bit integer to result.
            byte[] result = new byte[2];
            myADC.TransferFullDuplex(Channel1, result);                         //Concurrently sends and receives data from the ADC

            int outresult = (result[0] << 8 | result[1]) & 0x03ff;             //Extrapolate the reult of type int from the byte array we received

            if (rb3v.IsChecked == true)
            {
                txtChannel1Result.Text = Math.Round((outresult / 1024.0 * 3.3), 2).ToString();

            }


            if (rb5v.IsChecked == true)
            {
                txtChannel1Result.Text = Math.Round(outresult / 1024.0 * 5, 2).ToString();
            }
        }

        private void btnCh0PCh1N_Click(object sender, RoutedEventArgs e)
        {
            if (myADC == null)
            {
                return;
            }

            //Write a 10 bit integer to result.
            byte[] result = new byte[2];
            myADC.TransferFullDuplex(DiffCh0PCh1N, result);                         //Concurrently sends and receives data from the ADC

            int outresult = (result[0] << 8 | result[1]) & 0x03ff;             //Extrapolate the reult of type int from the byte array we received

            // A positive reading in the first polarity is shown as is. A zero reading means the
            // difference may lie the other way, so the reversed polarity is read next and shown
            // negated.
            if (outresult > 0)
            {
                if (rb3v.IsChecked == true)
                {
                    txtChannelDiff.Text = Math.Round((outresult / 1024.0 * 3.3), 2).ToString();

                }


                if (rb5v.IsChecked == true)
                {
                    txtChannelDiff.Text = Math.Round(outresult / 1024.0 * 5, 2).ToString();
                }
            }
            else
            {
                // This second transfer overwrites the same result buffer, so the first reading is
                // gone after this line.
                myADC.TransferFullDuplex(DiffCh0NCh1P, result);                         //Concurrently sends and receives data from the ADC

                outresult = (result[0] << 8 | result[1]) & 0x03ff;             //Extrapolate the reult of type int from the byte array we received


                if (rb3v.IsChecked == true)
                {
                    // Rounding happens before negation, so -1.65 shows for a reading of 512 at 3.3
                    // V.
                    txtChannelDiff.Text = (-Math.Round((outresult / 1024.0 * 3.3), 2)).ToString();

                }


                if (rb5v.IsChecked == true)
                {
                    txtChannelDiff.Text = (-Math.Round(outresult / 1024.0 * 5, 2)).ToString();
                }
            }
        }
    }
}

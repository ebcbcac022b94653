using System;
using Windows.Devices.Spi;
using Windows.Devices.Enumeration;
using System.Windows;
using System.Windows.Controls;

namespace SPIPressure
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		private SpiDevice myPressureSensor;
		private const byte SPI_CHIP_SELECT_LINE = 0;           // Chip select line to use

		public MainWindow()
		{
			InitializeComponent();

			SPISetup();
		}

		private async void SPISetup()
		{
			try
			{
				var SPIsettings = new SpiConnectionSettings(SPI_CHIP_SELECT_LINE)
				{
					ClockFrequency = 8000000,  // Clock frequency in Hz
					Mode = SpiMode.Mode0,
				};

				string SPI = SpiDevice.GetDeviceSelector("SPI2");
				var devices = await DeviceInformation.FindAllAsync(SPI);
				// If no device is found, devices[0] throws, and the catch below shows the message.
				myPressureSensor = await SpiDevice.FromIdAsync(devices[0].Id, SPIsettings);

				if (myPressureSensor != null)
					txtStatus.Text = "Pressure sensor ready";
				else
					txtStatus.Text = "Pressure NOT sensor ready";
			}
			catch (Exception e)
			{
				txtStatus.Text = e.Message;
			}
		}

		private void btnGetPressure_Click(object sender, RoutedEventArgs e)
		{
			if (myPressureSensor == null)
			{
				txtStatus.Text = "Pressure NOT sensor ready";
				return;
			}

			// Pressure inquiry commands and dummy bytes
			// Note, there should be a gap between the requests and results. ADC to DMA and back = 1s of microseconds
			byte[] coefficientReq = { 0x88, 0x00, 0x8a, 0x00, 0x8c, 0x00, 0x8e, 0x00, 0x90, 0x00, 0x92, 0x00, 0x94, 0x00, 0x96, 0x00, 0x00 };
			byte[] coefficientRsp = new byte[17];

			byte[] conversionReq = { 0b00100100, 0x00 };   // Start a pressure/temp conversion
			byte[] conversionRsp = new byte[2];

			byte[] pressureReq = { 0x80, 0x00, 0x82, 0x00, 0x84, 0x00, 0x86, 0x00, 0x00 };
			byte[] pressureRsp = new byte[9];

            // These transfers run in this order, with the pause before the last one.
            myPressureSensor.TransferFullDuplex(coefficientReq, coefficientRsp);
            myPressureSensor.TransferFullDuplex(conversionReq, conversionRsp);
            // This blocks the UI thread for 50 ms.
            System.Threading.Thread.Sleep(50);		//ADC/DMA and SPI communication
            myPressureSensor.TransferFullDuplex(pressureReq, pressureRsp);


            //-- unpack the coefficient binary values --
            //--------------------------
            //-- extract bytes into binary) --

            UInt32 c11 = ((uint)coefficientRsp[1] << 8 | (uint)coefficientRsp[3]);
			// Each command byte is followed by a dummy byte, and the data clocks back during the
			// dummy, so only the odd indices hold data.
			UInt32 c21 = ((uint)coefficientRsp[5] << 8 | (uint)coefficientRsp[7]);
			UInt32 c31 = ((uint)coefficientRsp[9] << 8 | (uint)coefficientRsp[11]);
			UInt32 c41 = ((uint)coefficientRsp[13] << 8 | (uint)coefficientRsp[15]);
			// The shift by 6 keeps the top 10 of 16 bits, so the range is 0 to 1023.
			UInt32 rawTemp = ((uint)pressureRsp[5] << 8 | (uint)pressureRsp[7]) >> 6;
			UInt32 rawPressure = ((uint)pressureRsp[1] << 8 | (uint)pressureRsp[3]) >> 6; // RAW DATA is FINAL

			//-- convert from 2's complement --

			//CC11: 4.out of 8.out  
			bool isNeg = false;
			if((c11 & 0x8000) == 0x8000) {
				// Two's-complement magnitude. For example, 0xFFF8 ^ 0xFFFF = 0x0007, plus 1 gives
				// 8, so the value is -8 in raw counts.
				c11 = (c11 ^ 0xffff) + 1;
				isNeg = true;
			}
			int cc11 = (int)c11 >> 3;
			int cc11Fract = (int)c11 & 0x7;
			// Negate both the integer and the fraction so their sum keeps one sign. A magnitude of
			// 0x000C gives 1 + 4/8 = 1.5, which becomes -1.5.
			if (isNeg){
				cc11 = 0 - cc11;
				cc11Fract = 0 - cc11Fract;
			}
			double cc11vf = cc11 + (cc11Fract / 8.0);

			//CC21: 2.out of 16.out
			isNeg = false;
			if ((c21 & 0x8000) == 0x8000)
			{
				c21 = (c21 ^ 0xffff) + 1;
				isNeg = true;
			}
			// The top 3 bits are the integer part and the low 13 bits are the fraction, scaled by
			// 1/8192.
			int cc21 = (int)c21 >> 13;
			int cc21Fract = (int)c21 & 0x1FFF;
			if (isNeg){
				cc21 = 0 - cc21;
				cc21Fract = 0 - cc21Fract;
			}
			double cc21vf = cc21 + (cc21Fract / 8192.0);

			//CC31: 2.out of 16.out
			isNeg = false;
			if ((c31 & 0x8000) == 0x8000)
			{
				c31 = (c31 ^ 0xffff) + 1;
				isNeg = true;
			}
			// The top 2 bits are the integer part and the low 14 bits are the fraction, scaled by
			// 1/16384.
			int cc31 = (int)c31 >> 14;
			int cc31Fract = (int)c31 & 0x3FFF;
			if (isNeg){
				cc31 = 0 - cc31;
				cc31Fract = 0 - cc31Fract;
			}
			double cc31vf = cc31 + (cc31Fract / 16384.0);

			//CC41: 7.out of 16.out
			isNeg = false;
			if ((c41 & 0x8000) == 0x8000)
			{
				c41 = (c41 ^ 0xffff) + 1;
				isNeg = true;
			}
			// The 2 low bits are dropped before scaling by 4194303.0.
			int cc41 = (int)c41 >> 2;
			if (isNeg){
				cc41 = 0 - cc41;
			}
			double cc41vf = cc41 / 4194303.0;


			//-- display --
			//--------------------------
			double pressurePart1 = cc21vf + (cc41vf * rawTemp);
			double pressureCalcType = cc11vf + (pressurePart1 * rawPressure) + (cc31vf * rawTemp);

			//Unprodictive ADC: P linear = PA /COUNTSPRESSURE × (PMAX − PMIN ) + PMIN

			double pressureValueRaw = pressureCalcType * 65 / 1023 + 50;      //faking the linear mapping. (Confirm the range). ~ equation has - PMIN and that should affect this value.
			txtPressure.Text = (Math.Round(pressureValueRaw, 2)).ToString();
			// Multiplying by 0.02953 / 0.1 is the same as multiplying by 0.2953, so 100 becomes
			// 29.53.
			double pressureValueRawInHg = pressureValueRaw * 0.02953 / 0.1;
			txtPressureinHg.Text = (Math.Round(pressureValueRawInHg, 2)).ToString();
        }
	}
}

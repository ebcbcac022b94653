using System;
using Windows.Devices.Enumeration;
using Windows.Devices.SerialCommunication;
using Windows.Storage.Streams;

namespace Ixnorel.SparkFunSerLCD
{
	public class SparkFunSerLCD
	{
		/// <summary>
		/// Each command is two bytes: the prefix 254, then the command byte. Text sent without the
		/// prefix is shown as characters.
		/// </summary>
		private byte[] LCDCLEAR = new byte[] { 254, 1 };
		private byte[] LCDLINE1 = new byte[] { 254, 128 };
		private byte[] LCDLINE2 = new byte[] { 254, 192 };
		private byte[] LCDMOVECURR1 = new byte[] { 254, 20 };
		private byte[] LCDMOVECURL1 = new byte[] { 254, 16 };
		private byte[] LCDSCROLLRIGHT = new byte[] { 254, 28 };
		private byte[] LCDSCROLLLEFT = new byte[] { 254, 24 };
		private byte[] LCDVISUALON = new byte[] { 254, 12 };
		private byte[] LCDVISUALOFF = new byte[] { 254, 8 };
		private byte[] LCDCURON = new byte[] { 254, 14 };
		/// <summary>
		/// These bytes match LCDVISUALON and LCDBLINKOFF, so those three calls send the same
		/// command.
		/// </summary>
		private byte[] LCDCUROFF = new byte[] { 254, 12 };
		private byte[] LCDBLINKON = new byte[] { 254, 13 };
		private byte[] LCDBLINKOFF = new byte[] { 254, 12 };

		public SerialDevice UartPort;
		private DataWriter lcdUARTDataWriter;
		private bool lcdReady = false;
		public String connectionError = "";

		public SparkFunSerLCD(string uart)
		{
			// The call is async void, so the constructor returns before the port is open. Check
			// LCDstatus() before calling the writers, whose DataWriter is null until then.
			LCDUARTInitialize(uart);
		}

		public async void LCDUARTInitialize(String uartPort)      // uartPort is e.g. "UART0", "UART4"
		{

			try
			{
				String deviceSelector = SerialDevice.GetDeviceSelector(uartPort);   // eg ("com3")
				var dis = await DeviceInformation.FindAllAsync(deviceSelector);
				// If no device matches, dis[0] throws. The message lands in connectionError,
				// UartPort stays null and lcdReady stays false.
				UartPort = await SerialDevice.FromIdAsync(dis[0].Id);
			}
			catch (Exception ex)
			{
				connectionError = ex.Message;
			}

			if (UartPort != null)
			{
				// These settings must match the display's serial format of 9600 8N1, or it shows
				// garbage.
				UartPort.BaudRate = 9600;
				UartPort.DataBits = (ushort)8;
				UartPort.Parity = SerialParity.None;
				UartPort.StopBits = SerialStopBitCount.One;
				UartPort.Handshake = SerialHandshake.None;

				lcdUARTDataWriter = new DataWriter(UartPort.OutputStream);

				// test LCD communication
				lcdUARTDataWriter.WriteBytes(LCDCLEAR);
				// WriteBytes only buffers. StoreAsync is what pushes the bytes out to the port.
				await lcdUARTDataWriter.StoreAsync();
				lcdUARTDataWriter.WriteBytes(LCDCUROFF);
				await lcdUARTDataWriter.StoreAsync();
				// This is set only after both setup commands were stored.
				lcdReady = true;
			}
		}


		// Function to clear the LCD.
		public async void ClearLCD()
		{
			lcdUARTDataWriter.WriteBytes(LCDCLEAR);
			await lcdUARTDataWriter.StoreAsync();
		}

		public async void LCDCursorOn()
		{
			lcdUARTDataWriter.WriteBytes(LCDCURON);
			await lcdUARTDataWriter.StoreAsync();
		}

		public async void LCDCursorOff()
		{
			lcdUARTDataWriter.WriteBytes(LCDCUROFF);
			await lcdUARTDataWriter.StoreAsync();
		}

		public async void LCDBlinkOn()
		{
			lcdUARTDataWriter.WriteBytes(LCDBLINKON);
			await lcdUARTDataWriter.StoreAsync();
		}

		public async void LCDBlinkOff()
		{
			lcdUARTDataWriter.WriteBytes(LCDBLINKOFF);
			await lcdUARTDataWriter.StoreAsync();
		}

		public async void LCDOn()
		{
			lcdUARTDataWriter.WriteBytes(LCDVISUALON);
			await lcdUARTDataWriter.StoreAsync();
		}

		public async void LCDOff()
		{
			lcdUARTDataWriter.WriteBytes(LCDVISUALOFF);
			await lcdUARTDataWriter.StoreAsync();
		}

		// Function to physically scroll the display right or left
		public async void LCDScrollRight()
		{
			lcdUARTDataWriter.WriteBytes(LCDSCROLLRIGHT);
			await lcdUARTDataWriter.StoreAsync();
		}

		public async void LCDScrollLeft()
		{
			lcdUARTDataWriter.WriteBytes(LCDSCROLLLEFT);
			await lcdUARTDataWriter.StoreAsync();
		}

		// Functions to move the cursor one space left or right
		public async void LCDMoveCursorRight1()
		{
			lcdUARTDataWriter.WriteBytes(LCDMOVECURR1);
			await lcdUARTDataWriter.StoreAsync();
		}

		public async void LCDMoveCursotLeft1()
		{
			lcdUARTDataWriter.WriteBytes(LCDMOVECURL1);
			await lcdUARTDataWriter.StoreAsync();
		}

		public async void LCDWriteString(String outputString)
		{
			// Writes at the current cursor position, with no line selected first.
			lcdUARTDataWriter.WriteString(outputString);
			await lcdUARTDataWriter.StoreAsync();
		}

		public async void LCDWriteStringLine1(String outputString)
		{
			// The line command goes first, so the text starts at the beginning of line 1.
			lcdUARTDataWriter.WriteBytes(LCDLINE1);    // move to line 1 of lcd
			await lcdUARTDataWriter.StoreAsync();

			lcdUARTDataWriter.WriteString(outputString);
			await lcdUARTDataWriter.StoreAsync();
		}

		public async void LCDWriteStringLine2(String outputString)
		{
			lcdUARTDataWriter.WriteBytes(LCDLINE2);    // move to line 2 of lcd
			await lcdUARTDataWriter.StoreAsync();

			lcdUARTDataWriter.WriteString(outputString);
			await lcdUARTDataWriter.StoreAsync();
		}

		/// <summary>
		/// This is false until initialization finishes, and stays false if the port was never
		/// opened.
		/// </summary>
		public bool LCDstatus()
		{
			return lcdReady;
		}
	}
}

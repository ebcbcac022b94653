/*
 * Drives a serial character LCD over a UART. The constructor starts LCDUARTInitialize without
 * awaiting it; that method finds the named serial device, sets it to 9600 baud, 8 data bits, no
 * parity, one stop bit and no handshake, wraps its output stream in a DataWriter and sends two
 * setup commands before setting lcdReady. Each public command method then takes lcdWriterLock,
 * writes a fixed two-byte command or a string into the shared writer, awaits StoreAsync to push it
 * to the port, and releases the lock in finally. Because these methods are async void, callers
 * cannot await them, and LCDstatus reports whether setup has finished.
 */
using System;
using System.Threading;
using Windows.Devices.Enumeration;
using Windows.Devices.SerialCommunication;
using Windows.Storage.Streams;

namespace Ixnorel.SparkFunSerLCD
{
	public class SparkFunSerLCD
	{
		/// <summary>
		/// Each command is a two-byte pair written in one store; every pair here shares the same
		/// first byte. LCDVISUALON, LCDCUROFF and LCDBLINKOFF hold identical bytes, so the methods
		/// that send them put the same pair on the line.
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
		private byte[] LCDCUROFF = new byte[] { 254, 12 };
		private byte[] LCDBLINKON = new byte[] { 254, 13 };
		private byte[] LCDBLINKOFF = new byte[] { 254, 12 };

		/// <summary>
		/// Stays null if finding or opening the device throws.
		/// </summary>
		public SerialDevice UartPort;
		private DataWriter lcdUARTDataWriter;
		// The writers share lcdUARTDataWriter, so each waits here until the one before it has
		// stored its bytes.
		private readonly SemaphoreSlim lcdWriterLock = new SemaphoreSlim(1, 1);
		/// <summary>
		/// Set only after both setup stores have completed; LCDstatus returns it.
		/// </summary>
		private bool lcdReady = false;
		/// <summary>
		/// Stays empty unless the device lookup or open throws.
		/// </summary>
		public String connectionError = "";

		/// <summary>
		/// Returns before the port is open, because initialization runs as an unawaited async void;
		/// poll LCDstatus before sending.
		/// </summary>
		public SparkFunSerLCD(string uart)
		{
			LCDUARTInitialize(uart);
		}

		public async void LCDUARTInitialize(String uartPort)      // uartPort is e.g. "UART0", "UART4"
		{

			try
			{
				String deviceSelector = SerialDevice.GetDeviceSelector(uartPort);   // eg ("com3")
				var dis = await DeviceInformation.FindAllAsync(deviceSelector);
				// Takes the first matching device; when none match, indexing dis throws, the catch
				// records the message, and the null check below skips setup.
				UartPort = await SerialDevice.FromIdAsync(dis[0].Id);
			}
			catch (Exception ex)
			{
				connectionError = ex.Message;
			}

			if (UartPort != null)
			{
				UartPort.BaudRate = 9600;
				UartPort.DataBits = 8;
				UartPort.Parity = SerialParity.None;
				UartPort.StopBits = SerialStopBitCount.One;
				UartPort.Handshake = SerialHandshake.None;

				// Created once here and reused by every command method.
				lcdUARTDataWriter = new DataWriter(UartPort.OutputStream);

				// test LCD communication
				lcdUARTDataWriter.WriteBytes(LCDCLEAR);
				// Each StoreAsync pushes the buffered bytes to the port, so the clear goes out
				// before the cursor-off.
				await lcdUARTDataWriter.StoreAsync();
				lcdUARTDataWriter.WriteBytes(LCDCUROFF);
				await lcdUARTDataWriter.StoreAsync();
				lcdReady = true;
			}
		}


		// Function to clear the LCD.
		public async void ClearLCD()
		{
			// Waits without blocking the calling thread; the finally releases the lock even if
			// StoreAsync throws, so later writers are not stuck.
			await lcdWriterLock.WaitAsync();
			try
			{
				lcdUARTDataWriter.WriteBytes(LCDCLEAR);
				await lcdUARTDataWriter.StoreAsync();
			}
			finally
			{
				lcdWriterLock.Release();
			}
		}

		public async void LCDCursorOn()
		{
			await lcdWriterLock.WaitAsync();
			try
			{
				lcdUARTDataWriter.WriteBytes(LCDCURON);
				await lcdUARTDataWriter.StoreAsync();
			}
			finally
			{
				lcdWriterLock.Release();
			}
		}

		public async void LCDCursorOff()
		{
			await lcdWriterLock.WaitAsync();
			try
			{
				lcdUARTDataWriter.WriteBytes(LCDCUROFF);
				await lcdUARTDataWriter.StoreAsync();
			}
			finally
			{
				lcdWriterLock.Release();
			}
		}

		public async void LCDBlinkOn()
		{
			await lcdWriterLock.WaitAsync();
			try
			{
				lcdUARTDataWriter.WriteBytes(LCDBLINKON);
				await lcdUARTDataWriter.StoreAsync();
			}
			finally
			{
				lcdWriterLock.Release();
			}
		}

		public async void LCDBlinkOff()
		{
			await lcdWriterLock.WaitAsync();
			try
			{
				lcdUARTDataWriter.WriteBytes(LCDBLINKOFF);
				await lcdUARTDataWriter.StoreAsync();
			}
			finally
			{
				lcdWriterLock.Release();
			}
		}

		public async void LCDOn()
		{
			await lcdWriterLock.WaitAsync();
			try
			{
				lcdUARTDataWriter.WriteBytes(LCDVISUALON);
				await lcdUARTDataWriter.StoreAsync();
			}
			finally
			{
				lcdWriterLock.Release();
			}
		}

		public async void LCDOff()
		{
			await lcdWriterLock.WaitAsync();
			try
			{
				lcdUARTDataWriter.WriteBytes(LCDVISUALOFF);
				await lcdUARTDataWriter.StoreAsync();
			}
			finally
			{
				lcdWriterLock.Release();
			}
		}

		// Function to physically scroll the display right or left
		public async void LCDScrollRight()
		{
			await lcdWriterLock.WaitAsync();
			try
			{
				lcdUARTDataWriter.WriteBytes(LCDSCROLLRIGHT);
				await lcdUARTDataWriter.StoreAsync();
			}
			finally
			{
				lcdWriterLock.Release();
			}
		}

		public async void LCDScrollLeft()
		{
			await lcdWriterLock.WaitAsync();
			try
			{
				lcdUARTDataWriter.WriteBytes(LCDSCROLLLEFT);
				await lcdUARTDataWriter.StoreAsync();
			}
			finally
			{
				lcdWriterLock.Release();
			}
		}

		// Functions to move the cursor one space left or right
		public async void LCDMoveCursorRight1()
		{
			await lcdWriterLock.WaitAsync();
			try
			{
				lcdUARTDataWriter.WriteBytes(LCDMOVECURR1);
				await lcdUARTDataWriter.StoreAsync();
			}
			finally
			{
				lcdWriterLock.Release();
			}
		}

		public async void LCDMoveCursotLeft1()
		{
			await lcdWriterLock.WaitAsync();
			try
			{
				lcdUARTDataWriter.WriteBytes(LCDMOVECURL1);
				await lcdUARTDataWriter.StoreAsync();
			}
			finally
			{
				lcdWriterLock.Release();
			}
		}

		public async void LCDWriteString(String outputString)
		{
			await lcdWriterLock.WaitAsync();
			try
			{
				// DataWriter encodes the text with its UnicodeEncoding, UTF-8 by default, so a
				// non-ASCII character becomes several bytes.
				lcdUARTDataWriter.WriteString(outputString);
				await lcdUARTDataWriter.StoreAsync();
			}
			finally
			{
				lcdWriterLock.Release();
			}
		}

		public async void LCDWriteStringLine1(String outputString)
		{
			await lcdWriterLock.WaitAsync();
			try
			{
				// The lock is held across both stores so no other write, such as a ClearLCD call,
				// can land between the positioning command and the text.
				lcdUARTDataWriter.WriteBytes(LCDLINE1);    // move to line 1 of lcd
				await lcdUARTDataWriter.StoreAsync();

				lcdUARTDataWriter.WriteString(outputString);
				await lcdUARTDataWriter.StoreAsync();
			}
			finally
			{
				lcdWriterLock.Release();
			}
		}

		public async void LCDWriteStringLine2(String outputString)
		{
			await lcdWriterLock.WaitAsync();
			try
			{
				// As in LCDWriteStringLine1, the positioning command and the text go out under one
				// hold of the lock.
				lcdUARTDataWriter.WriteBytes(LCDLINE2);    // move to line 2 of lcd
				await lcdUARTDataWriter.StoreAsync();

				lcdUARTDataWriter.WriteString(outputString);
				await lcdUARTDataWriter.StoreAsync();
			}
			finally
			{
				lcdWriterLock.Release();
			}
		}

		public bool LCDstatus()
		{
			// False while setup is still running or after it failed to open the port.
			return lcdReady;
		}
	}
}

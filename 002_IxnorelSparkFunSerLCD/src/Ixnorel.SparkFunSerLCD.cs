/*
 * Sends short byte commands and text to a serial character display over a UWP SerialDevice. Each
 * command checks that UartPort is set, takes lcdWriterLock, writes its bytes through a fresh
 * DataWriter on the port's output stream, stores them, detaches the writer and releases the lock.
 * LCDUARTInitialize has to run first so that UartPort exists, and until then every command returns
 * without writing. All command methods are async void, so callers cannot await them or catch their
 * write failures, and the order between calls rests on the shared lock.
 */
using System;
using System.Threading;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.Devices.SerialCommunication;
using Windows.Devices.Enumeration;

namespace Ixnorel.SparkFunSerLCD
{
    public partial class SparkFunSerLCD
    {
        /// <summary>
        /// The port that every command writes to. While it is null, each command writes nothing and
        /// LCDstatus reports false.
        /// </summary>
        public SerialDevice UartPort;
        public string connectionError;
        // Every command stores to the same UartPort output stream, so each waits here until the
        // one before it has stored its bytes.
        private readonly SemaphoreSlim lcdWriterLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Awaits UartInitialize and, if a port was set, sends two startup commands. Being async
        /// void, it returns to its caller at the first await, so commands the caller sends right
        /// after it may find UartPort still null and be dropped.
        /// </summary>
        public async void LCDUARTInitialize(String uartPort)
        {
            await UartInitialize(uartPort);
            if (UartPort != null)
            {
                // LCDOn and ClearLCD are async void too and are not awaited here; lcdWriterLock
                // makes ClearLCD store its bytes after LCDOn's.
                LCDOn();
                ClearLCD();
            }
        }
 
        ///////////////////////////////////////////////////////////////
        // LCD commands - clear display
        public async void ClearLCD()
        {
            if (UartPort != null)
            {
                // The lock is held across StoreAsync so that no other command's bytes interleave
                // with these. It is released in finally even when the store throws, because
                // otherwise every later command would wait forever.
                await lcdWriterLock.WaitAsync();
                try
                {
                    // Setup the write object
                    DataWriter datawriter;
                    // A new writer is made for each command and detached afterward, so no single
                    // writer owns the port's stream between commands.
                    datawriter = new DataWriter(UartPort.OutputStream);
                    // The first and last bytes are the same in every fixed command in this class,
                    // and only the middle byte differs.
                    byte[] LCDBuffClear = new byte[3] { 0xFE, 0x01, 0x0D };

                    datawriter.WriteBytes(LCDBuffClear);
                    // Without StoreAsync, WriteBytes only fills the writer's buffer and nothing
                    // reaches the device.
                    await datawriter.StoreAsync();
                    // Detaching leaves UartPort.OutputStream open for the next command's writer,
                    // since disposing or finalizing an attached DataWriter would close the stream.
                    datawriter.DetachStream();
                }
                finally
                {
                    lcdWriterLock.Release();
                }
            }
        }

        ///////////////////////////////////////////////////////////////
        // turn cursor on
        public async void LCDCursorOn()
        {
            if (UartPort != null)
            {
                // Same write-and-detach pattern as ClearLCD, with a different middle byte.
                await lcdWriterLock.WaitAsync();
                try
                {
                    // Setup the write object
                    DataWriter datawriter;
                    datawriter = new DataWriter(UartPort.OutputStream);
                    byte[] LCDBuffOn = new byte[3] { 0xFE, 0x0E, 0x0D };

                    datawriter.WriteBytes(LCDBuffOn);
                    await datawriter.StoreAsync();
                    datawriter.DetachStream();
                }
                finally
                {
                    lcdWriterLock.Release();
                }
            }
        }
        ///////////////////////////////////////////////////////////////
        // turn cursor off
        public async void LCDCursorOff()
        {
            if (UartPort != null)
            {
                await lcdWriterLock.WaitAsync();
                try
                {
                    // Setup the write object
                    DataWriter datawriter;
                    datawriter = new DataWriter(UartPort.OutputStream);
                    byte[] LCDBuffOn = new byte[3] { 0xFE, 0x0C, 0x0D };

                    datawriter.WriteBytes(LCDBuffOn);
                    await datawriter.StoreAsync();
                    datawriter.DetachStream();
                }
                finally
                {
                    lcdWriterLock.Release();
                }
            }
        }

        ///////////////////////////////////////////////////////////////
        // turn character blink On
        public async void LCDBlinkOn()
        {
            if (UartPort != null)
            {
                // Like every command here, this waits for any earlier write that still holds the
                // lock before sending its three bytes.
                await lcdWriterLock.WaitAsync();
                try
                {
                    // Setup the write object
                    DataWriter datawriter;
                    datawriter = new DataWriter(UartPort.OutputStream);
                    byte[] LCDBuff = new byte[3] { 0xFE, 0x0D, 0x0D };

                    datawriter.WriteBytes(LCDBuff);
                    await datawriter.StoreAsync();
                    datawriter.DetachStream();
                }
                finally
                {
                    lcdWriterLock.Release();
                }
            }
        }
        ///////////////////////////////////////////////////////////////
        // turn character blink Off
        public async void LCDBlinkOff()
        {
            if (UartPort != null)
            {
                await lcdWriterLock.WaitAsync();
                try
                {
                    // Setup the write object
                    DataWriter datawriter;
                    datawriter = new DataWriter(UartPort.OutputStream);
                    byte[] LCDBuff = new byte[3] { 0xFE, 0x0C, 0x0D };

                    datawriter.WriteBytes(LCDBuff);
                    await datawriter.StoreAsync();
                    datawriter.DetachStream();
                }
                finally
                {
                    lcdWriterLock.Release();
                }
            }
        }
        ///////////////////////////////////////////////////////////////
        public async void LCDOn()
        {
            if (UartPort != null)
            {
                // When the lock is free, WaitAsync completes at once and this call runs on
                // synchronously until StoreAsync. This is why LCDOn, called first in
                // LCDUARTInitialize, takes the lock before ClearLCD asks for it.
                await lcdWriterLock.WaitAsync();
                try
                {
                    // Setup the write object
                    DataWriter datawriter;
                    datawriter = new DataWriter(UartPort.OutputStream);
                    byte[] LCDBuffOn = new byte[3] { 0xFE, 0x0F, 0x0D };

                    datawriter.WriteBytes(LCDBuffOn);
                    await datawriter.StoreAsync();
                    datawriter.DetachStream();
                }
                finally
                {
                    lcdWriterLock.Release();
                }
            }
        }

        ///////////////////////////////////////////////////////////////
        public async void LCDOff()
        {
            if (UartPort != null)
            {
                await lcdWriterLock.WaitAsync();
                try
                {
                    // Setup the write object
                    DataWriter datawriter;
                    datawriter = new DataWriter(UartPort.OutputStream);
                    byte[] LCDBuffOff = new byte[3] { 0xFE, 0x08, 0x0D };

                    datawriter.WriteBytes(LCDBuffOff);
                    await datawriter.StoreAsync();
                    datawriter.DetachStream();
                }
                finally
                {
                    lcdWriterLock.Release();
                }
            }
        }
        ///////////////////////////////////////////////////////////////
        public async void LCDScrollRight()
        {
            if (UartPort != null)
            {
                // Scroll and cursor commands also go through the lock, so a caller's text and
                // movement bytes from separate calls never interleave mid-write.
                await lcdWriterLock.WaitAsync();
                try
                {
                    // Setup the write object
                    DataWriter datawriter;
                    datawriter = new DataWriter(UartPort.OutputStream);
                    byte[] LCDBuffOff = new byte[3] { 0xFE, 0x1C, 0x0D };

                    datawriter.WriteBytes(LCDBuffOff);
                    await datawriter.StoreAsync();
                    datawriter.DetachStream();
                }
                finally
                {
                    lcdWriterLock.Release();
                }
            }
        }
        ///////////////////////////////////////////////////////////////
        public async void LCDScrollLeft()
        {
            if (UartPort != null)
            {
                await lcdWriterLock.WaitAsync();
                try
                {
                    // Setup the write object
                    DataWriter datawriter;
                    datawriter = new DataWriter(UartPort.OutputStream);
                    byte[] LCDBuffOff = new byte[3] { 0xFE, 0x18, 0x0D };

                    datawriter.WriteBytes(LCDBuffOff);
                    await datawriter.StoreAsync();
                    datawriter.DetachStream();
                }
                finally
                {
                    lcdWriterLock.Release();
                }
            }
        }
        ///////////////////////////////////////////////////////////////
        public async void LCDMoveCursorRight1()
        {
            if (UartPort != null)
            {
                await lcdWriterLock.WaitAsync();
                try
                {
                    // Setup the write object
                    DataWriter datawriter;
                    datawriter = new DataWriter(UartPort.OutputStream);
                    byte[] LCDBuffOn = new byte[3] { 0xFE, 0x14, 0x0D };

                    datawriter.WriteBytes(LCDBuffOn);
                    await datawriter.StoreAsync();
                    datawriter.DetachStream();
                }
                finally
                {
                    lcdWriterLock.Release();
                }
            }
        }

        public async void LCDMoveCursotLeft1()
        {
            if (UartPort != null)
            {
                await lcdWriterLock.WaitAsync();
                try
                {
                    // Setup the write object
                    DataWriter datawriter;
                    datawriter = new DataWriter(UartPort.OutputStream);
                    byte[] LCDBuffOn = new byte[3] { 0xFE, 0x10, 0x0D };

                    datawriter.WriteBytes(LCDBuffOn);
                    await datawriter.StoreAsync();
                    datawriter.DetachStream();
                }
                finally
                {
                    lcdWriterLock.Release();
                }
            }
        }
        ///////////////////////////////////////////////////////////////
        public async void LCDWriteString(string outputString)
        {
            if (UartPort != null)
            {
                // Text writes share the lock with the byte commands, so a string is stored in one
                // piece between commands.
                await lcdWriterLock.WaitAsync();
                try
                {
                    // Setup the write object
                    DataWriter datawriter;
                    datawriter = new DataWriter(UartPort.OutputStream);
                    // WriteString encodes with the writer's UnicodeEncoding, which defaults to
                    // UTF-8, so characters outside ASCII become several bytes on the wire. An
                    // empty string stores no bytes.
                    datawriter.WriteString(outputString);

                    await datawriter.StoreAsync();
                    datawriter.DetachStream();
                }
                finally
                {
                    lcdWriterLock.Release();
                }
            }
        }

        ///////////////////////////////////////////////////////////////
        public async void LCDWriteStringLine1(string outputString)
        {
            if (UartPort != null)
            {
                // The run of spaces is written in the same store as the text, ahead of it.
                // LCDWriteString is not awaited here, so this method returns before the bytes are
                // sent.
                LCDWriteString("                    " + outputString);
            }
        }
        ///////////////////////////////////////////////////////////////
        public async void LCDWriteStringLine2(string outputString)
        {
            if (UartPort != null)
            {
                // Unlike LCDWriteStringLine1, no padding is added, and the write is likewise not
                // awaited.
                LCDWriteString(outputString);

            }
        }
        ///////////////////////////////////////////////////////////////

        public bool LCDstatus()
        {
            // Reports only whether a port object is held. It sends nothing and does not check that
            // the device answers.
            if (UartPort != null)
            {
                return (true);
            }
            else
            {
                return (false);

            }

        }


    }
}

// Stand-in for Windows.Devices.SerialCommunication and Windows.Storage.Streams (Windows device
// API); see Board.cs. Bytes stored to a serial port's output stream are what Board.Written shows.
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace Windows.Devices.SerialCommunication
{
    public enum SerialParity { None }

    public enum SerialStopBitCount { One }

    public enum SerialHandshake { None }

    public class SerialDevice
    {
        /// <summary>
        /// These line settings are only stored; nothing reads them.
        /// </summary>
        public uint BaudRate { get; set; }
        public ushort DataBits { get; set; }
        public SerialParity Parity { get; set; }
        public SerialStopBitCount StopBits { get; set; }
        public SerialHandshake Handshake { get; set; }
        public Windows.Storage.Streams.IOutputStream OutputStream { get; }

        private SerialDevice(Peripheral port)
        {
            OutputStream = port;
        }

        public static string GetDeviceSelector(string portName)
        {
            // Gives the port name itself, where the real method returns an AQS selector string.
            return portName;
        }

        public static Task<SerialDevice> FromIdAsync(string deviceId)
        {
            Peripheral port = Board.Find(deviceId, 0);
            return Task.FromResult(port == null ? null : new SerialDevice(port));
        }
    }
}

namespace Windows.Storage.Streams
{
    public interface IOutputStream
    {
        void Write(byte[] bytes);
    }

    public class DataWriter
    {
        private readonly IOutputStream stream;
        private readonly List<byte> buffer = new();

        public DataWriter(IOutputStream outputStream)
        {
            stream = outputStream;
        }

        public void WriteBytes(byte[] value)
        {
            buffer.AddRange(value);
        }

        public uint WriteString(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            buffer.AddRange(bytes);
            return (uint)bytes.Length;
        }

        /// <summary>
        /// Sends what was written since the last store and returns its byte count.
        /// </summary>
        public Task<uint> StoreAsync()
        {
            byte[] bytes = buffer.ToArray();
            buffer.Clear();
            stream.Write(bytes);
            return Task.FromResult((uint)bytes.Length);
        }

        /// <summary>
        /// Just returns the stream; this writer has no disposal for it to be detached from.
        /// </summary>
        public IOutputStream DetachStream()
        {
            return stream;
        }
    }
}

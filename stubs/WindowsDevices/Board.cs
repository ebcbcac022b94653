// Stand-in for a Raspberry Pi's buses and the chips wired to them. The Windows device API
// (Windows.Devices.*) exists only on Windows IoT on the board itself; this project holds just
// the types and members that the parts call, and Board says which peripherals are wired.
// Every answer a peripheral gives comes from its wiring, nothing is built in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Windows.Storage.Streams;

namespace Windows.Devices
{
    public static class Board
    {
        private static readonly Dictionary<(string, int), Peripheral> wired = new();

        /// <summary>
        /// Puts a peripheral on a controller: address is the I2C address, the SPI chip-select
        /// line, 0 for a serial port or the pin for PWM.
        /// </summary>
        public static void Wire(string controller, int address)
        {
            if (!wired.ContainsKey((controller, address)))
            {
                wired[(controller, address)] = new Peripheral();
            }
        }

        /// <summary>
        /// Wires the peripheral and makes it answer with answer after it has been sent written.
        /// </summary>
        public static void Wire(string controller, int address, byte[] written, byte[] answer)
        {
            Wire(controller, address);
            wired[(controller, address)].Answers[Convert.ToHexString(written)] = answer;
        }

        /// <summary>
        /// Wires from a text file, one line each: CONTROLLER ADDRESS [WRITTEN ANSWER], all in hex.
        /// # starts a comment.
        /// </summary>
        public static void Load(string path)
        {
            foreach (string line in File.ReadAllLines(path))
            {
                string[] fields = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length == 0)
                {
                    continue;
                }
                int address = Convert.ToInt32(fields[1], 16);
                if (fields.Length >= 4)
                {
                    Wire(fields[0], address, Convert.FromHexString(fields[2]), Convert.FromHexString(fields[3]));
                }
                else
                {
                    Wire(fields[0], address);
                }
            }
        }

        /// <summary>
        /// Every byte sent to that peripheral so far.
        /// </summary>
        public static byte[] Written(string controller, int address)
        {
            return Find(controller, address)?.Sent.ToArray() ?? Array.Empty<byte>();
        }

        public static void Clear()
        {
            wired.Clear();
        }

        internal static bool IsWired(string controller)
        {
            return wired.Keys.Any(key => key.Item1 == controller);
        }

        internal static Peripheral Find(string controller, int address)
        {
            return wired.GetValueOrDefault((controller, address));
        }
    }

    /// <summary>
    /// One wired chip: it keeps what it was sent and answers a read with the bytes wired for what
    /// it was sent last, zeros if none. A serial port's output stream is the peripheral itself.
    /// </summary>
    internal class Peripheral : IOutputStream
    {
        internal readonly Dictionary<string, byte[]> Answers = new();
        internal readonly List<byte> Sent = new();
        private string lastWritten = "";

        public void Write(byte[] bytes)
        {
            Sent.AddRange(bytes);
            lastWritten = Convert.ToHexString(bytes);
        }

        internal void Answer(byte[] buffer)
        {
            Array.Clear(buffer);
            if (Answers.TryGetValue(lastWritten, out byte[] answer))
            {
                Array.Copy(answer, buffer, Math.Min(answer.Length, buffer.Length));
            }
        }

        internal void TransferFullDuplex(byte[] writeBuffer, byte[] readBuffer)
        {
            Write(writeBuffer);
            Answer(readBuffer);
        }
    }
}

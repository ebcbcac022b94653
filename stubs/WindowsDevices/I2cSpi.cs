// Stand-in for Windows.Devices.I2c and Windows.Devices.Spi (Windows device API); see Board.cs.
// A device opens only where a peripheral is wired at its address or chip-select line.
using System.Threading.Tasks;

namespace Windows.Devices.I2c
{
    public enum I2cBusSpeed { StandardMode, FastMode }

    public enum I2cSharingMode { Exclusive, Shared }

    public class I2cConnectionSettings
    {
        public int SlaveAddress { get; set; }
        public I2cBusSpeed BusSpeed { get; set; }
        public I2cSharingMode SharingMode { get; set; }

        public I2cConnectionSettings(int slaveAddress)
        {
            SlaveAddress = slaveAddress;
        }
    }

    public class I2cDevice
    {
        private readonly Peripheral chip;

        private I2cDevice(Peripheral chip)
        {
            this.chip = chip;
        }

        public static string GetDeviceSelector(string friendlyName)
        {
            // Gives the name itself, where the real method returns an AQS selector string.
            return friendlyName;
        }

        public static Task<I2cDevice> FromIdAsync(string deviceId, I2cConnectionSettings settings)
        {
            // Finds the chip by bus name and address and gives null where none is wired; BusSpeed
            // and SharingMode are not used.
            Peripheral chip = Board.Find(deviceId, settings.SlaveAddress);
            return Task.FromResult(chip == null ? null : new I2cDevice(chip));
        }

        public void Write(byte[] buffer)
        {
            chip.Write(buffer);
        }

        public void Read(byte[] buffer)
        {
            chip.Answer(buffer);
        }

        public void WriteRead(byte[] writeBuffer, byte[] readBuffer)
        {
            chip.TransferFullDuplex(writeBuffer, readBuffer);
        }
    }
}

namespace Windows.Devices.Spi
{
    public enum SpiMode { Mode0, Mode1, Mode2, Mode3 }

    public enum SpiSharingMode { Exclusive, Shared }

    public class SpiConnectionSettings
    {
        public int ChipSelectLine { get; set; }
        public int ClockFrequency { get; set; }
        public SpiMode Mode { get; set; }
        public SpiSharingMode SharingMode { get; set; }

        public SpiConnectionSettings(int chipSelectLine)
        {
            ChipSelectLine = chipSelectLine;
        }
    }

    public class SpiDevice
    {
        private readonly Peripheral chip;

        private SpiDevice(Peripheral chip)
        {
            this.chip = chip;
        }

        public static string GetDeviceSelector(string friendlyName)
        {
            return friendlyName;
        }

        public static Task<SpiDevice> FromIdAsync(string busId, SpiConnectionSettings settings)
        {
            // ClockFrequency, Mode and SharingMode are not used.
            Peripheral chip = Board.Find(busId, settings.ChipSelectLine);
            return Task.FromResult(chip == null ? null : new SpiDevice(chip));
        }

        public void TransferFullDuplex(byte[] writeBuffer, byte[] readBuffer)
        {
            chip.TransferFullDuplex(writeBuffer, readBuffer);
        }
    }
}

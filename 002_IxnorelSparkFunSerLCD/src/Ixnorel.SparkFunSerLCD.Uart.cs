using System;
using System.Threading.Tasks;
using Windows.Devices.Enumeration;
using Windows.Devices.SerialCommunication;

namespace Ixnorel.SparkFunSerLCD
{
    public partial class SparkFunSerLCD
    {
        ///////////////////////////////////////////////////////////////
        // open the serial controller named by uartPort, e.g. "UART1"
        private async Task UartInitialize(String uartPort)
        {
            try
            {
                String deviceSelector = SerialDevice.GetDeviceSelector(uartPort);
                var dis = await DeviceInformation.FindAllAsync(deviceSelector);
                // An empty result throws here; the message lands in connectionError and UartPort
                // stays null.
                UartPort = await SerialDevice.FromIdAsync(dis[0].Id);
            }
            catch (Exception ex)
            {
                connectionError = ex.Message;
            }

            if (UartPort != null)
            {
                // The display's serial format is 9600 8N1.
                UartPort.BaudRate = 9600;
                UartPort.DataBits = 8;
                UartPort.Parity = SerialParity.None;
                UartPort.StopBits = SerialStopBitCount.One;
                UartPort.Handshake = SerialHandshake.None;
            }
        }
    }
}

/*
 * Reads a pressure sensor over SPI and a temperature and humidity sensor over I2C, shows the
 * readings in the window and sends them to Azure IoT Hub. The constructor starts a background
 * thread running SensorSetup. That method reports each sensor's status in txtStatus, registers the
 * device through the Device Provisioning Service with a symmetric key and model ID, then loops
 * every five seconds to read, display and publish. Every UI change goes through the dispatcher
 * because this work runs off the UI thread.
 */
using Ixnorel.MPL115A1;
using Ixnorel.SHTC3;
using Microsoft.Azure.Devices.Client;
using Microsoft.Azure.Devices.Provisioning.Client;
using Microsoft.Azure.Devices.Provisioning.Client.Transport;
using Microsoft.Azure.Devices.Shared;
using System;
using System.Text;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;

namespace Weather1
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Both sensor fields stay null until SensorSetup assigns them on the background thread.
        /// </summary>
        private MPL115A1? myPressureSensor;
        private SHTC3? myTempHumidity;
        /// <summary>
        /// The endpoint, ID scope, device ID and key below are the provisioning settings used to
        /// create the provisioning client and to authenticate to the assigned hub.
        /// </summary>
        private string IOTHUB_DEVICE_DPS_ENDPOINT = "global.azure-devices-provisioning.net";
        private string IOTHUB_DEVICE_DPS_ID_SCOPE = "<your-id-scope>";
        private string IOTHUB_DEVICE_DPS_DEVICE_ID = "WeatherStation1";
        private string IOTHUB_DEVICE_DPS_DEVICE_KEY = "<your-device-key>";
        /// <summary>
        /// The model ID goes both into the registration JSON and into the client options.
        /// </summary>
        private const string ModelId = "dtmi:weather:WeatherStation_5yd;1";
        private DeviceClient? deviceClient;

        public MainWindow()
        {
            InitializeComponent();
            // A separate thread lets the constructor return, so the sensor pauses and network
            // calls do not block the window.
            System.Threading.Thread thread = new System.Threading.Thread(SensorSetup);
            thread.Start();
        }
        private async void SensorSetup()
        {
            myPressureSensor = new MPL115A1("SPI2", 8000000, 0, false);
            System.Threading.Thread.Sleep(1000);
            if (myPressureSensor.MPL115A1Status())
            {
                Application.Current.Dispatcher.Invoke(() => { this.txtStatus.Content = "Preasure Sensor is Ready"; });
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() => { this.txtStatus.Content = ("Preasure Sensor is NOT Ready: " + myPressureSensor.connectionError); });
            }
            myTempHumidity = new SHTC3("I2C1", false);
            System.Threading.Thread.Sleep(1100);
            if (myTempHumidity.HTU21DStatus())
            {
                Application.Current.Dispatcher.Invoke(() => {
                    // Appends to the pressure message so the label shows both sensors; if Content
                    // is null, ?. yields null, which concatenates as an empty string.
                    this.txtStatus.Content = this.txtStatus.Content?.ToString() + " and Humidity Sensor is Ready";
                });
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() => {
                    this.txtStatus.Content = this.txtStatus.Content?.ToString() + " and Humidity Sensor is NOT Ready: " + myTempHumidity.connectionError;
                });
            }
            var security = new SecurityProviderSymmetricKey(IOTHUB_DEVICE_DPS_DEVICE_ID, IOTHUB_DEVICE_DPS_DEVICE_KEY, null);
            var transport = new ProvisioningTransportHandlerMqtt();
            var provClient = ProvisioningDeviceClient.Create(IOTHUB_DEVICE_DPS_ENDPOINT, IOTHUB_DEVICE_DPS_ID_SCOPE, security, transport);

            var additionalData = new ProvisioningRegistrationAdditionalData
            {
                JsonData = $"{{ \"modelId\": \"{ModelId}\" }}"
            };

            // The registration result supplies the assigned hub and device ID, which build the
            // device client below.
            DeviceRegistrationResult result = await provClient.RegisterAsync(additionalData);

            // The same symmetric key used for provisioning authenticates the device to the hub.
            var auth = new DeviceAuthenticationWithRegistrySymmetricKey(result.DeviceId, IOTHUB_DEVICE_DPS_DEVICE_KEY);

            var options = new ClientOptions
            {
                ModelId = ModelId,
            };

            deviceClient = DeviceClient.Create(result.AssignedHub, auth, TransportType.Mqtt, options);

            while (true)
            {
                var _temprature = myTempHumidity.ReadTempC();
                var _humidity = myTempHumidity.ReadHumidity();
                var _pressure = myPressureSensor.ReadPressure_kPa();
                Application.Current.Dispatcher.Invoke(() => { this.txtTemp.Text = _temprature.ToString(); });
                Application.Current.Dispatcher.Invoke(() => { this.txtHumidity.Text = _humidity.ToString(); });
                Application.Current.Dispatcher.Invoke(() => { this.txtPressure.Text = _pressure.ToString(); });
                // The anonymous type's property names become the JSON keys, so a reading
                // serializes like {"temprature":21.5,"humidity":40,"pressure":101.3}.
                var payload = new
                {
                    temprature = _temprature,
                    humidity = _humidity,
                    pressure = _pressure,
                };
                string json = JsonSerializer.Serialize(payload);
                var message = new Message(Encoding.ASCII.GetBytes(json));
                await deviceClient.SendEventAsync(message);
                System.Threading.Thread.Sleep(5000);

            }
        }
    }

}

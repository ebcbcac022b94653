// Stand-in for the Azure IoT device SDK (Microsoft.Azure.Devices.Client, .Provisioning.Client
// and .Shared), which NuGet here does not serve; the provisioning service and the IoT hub are
// cloud servers. It holds only what 022_Weather1 calls: registration assigns the device its
// registration id on the endpoint it was given, and each sent event is one line on standard
// output.
using System;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Azure.Devices.Provisioning.Client.Transport;
using Microsoft.Azure.Devices.Shared;

namespace Microsoft.Azure.Devices.Shared
{
    public class SecurityProviderSymmetricKey
    {
        internal string RegistrationId { get; }

        /// <summary>
        /// Both keys are dropped; only the registration id is kept.
        /// </summary>
        public SecurityProviderSymmetricKey(string registrationId, string primaryKey, string secondaryKey)
        {
            RegistrationId = registrationId;
        }
    }
}

namespace Microsoft.Azure.Devices.Provisioning.Client.Transport
{
    public class ProvisioningTransportHandlerMqtt
    {
    }
}

namespace Microsoft.Azure.Devices.Provisioning.Client
{
    public class ProvisioningRegistrationAdditionalData
    {
        public string JsonData { get; set; }
    }

    public class DeviceRegistrationResult
    {
        public string DeviceId { get; init; }
        public string AssignedHub { get; init; }
    }

    public class ProvisioningDeviceClient
    {
        private readonly string endpoint;
        private readonly SecurityProviderSymmetricKey security;

        private ProvisioningDeviceClient(string endpoint, SecurityProviderSymmetricKey security)
        {
            this.endpoint = endpoint;
            this.security = security;
        }

        public static ProvisioningDeviceClient Create(string globalDeviceEndpoint, string idScope,
            SecurityProviderSymmetricKey securityProvider, ProvisioningTransportHandlerMqtt transport)
        {
            // idScope and transport are ignored.
            return new ProvisioningDeviceClient(globalDeviceEndpoint, securityProvider);
        }

        public Task<DeviceRegistrationResult> RegisterAsync(ProvisioningRegistrationAdditionalData data)
        {
            // Returns at once with the registration id as device id and the global endpoint as
            // hub; the real call registers with the provisioning service and returns the hub and
            // device id it assigns.
            return Task.FromResult(new DeviceRegistrationResult { DeviceId = security.RegistrationId, AssignedHub = endpoint });
        }
    }
}

namespace Microsoft.Azure.Devices.Client
{
    public enum TransportType { Mqtt }

    public class DeviceAuthenticationWithRegistrySymmetricKey
    {
        internal string DeviceId { get; }

        public DeviceAuthenticationWithRegistrySymmetricKey(string deviceId, string key)
        {
            // The key is not kept.
            DeviceId = deviceId;
        }
    }

    public class ClientOptions
    {
        public string ModelId { get; set; }
    }

    public class Message
    {
        internal byte[] Body { get; }

        public Message(byte[] byteArray)
        {
            Body = byteArray;
        }
    }

    public class DeviceClient
    {
        private readonly string hub;
        private readonly string deviceId;

        private DeviceClient(string hub, string deviceId)
        {
            this.hub = hub;
            this.deviceId = deviceId;
        }

        public static DeviceClient Create(string hostname, DeviceAuthenticationWithRegistrySymmetricKey authenticationMethod,
            TransportType transportType, ClientOptions options)
        {
            return new DeviceClient(hostname, authenticationMethod.DeviceId);
        }

        public Task SendEventAsync(Message message)
        {
            Console.WriteLine(hub + " " + deviceId + " " + Encoding.UTF8.GetString(message.Body));
            return Task.CompletedTask;
        }
    }
}

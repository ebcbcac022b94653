// Stand-in for Windows.Foundation and Windows.Devices.Enumeration (Windows device API); see
// Board.cs. A controller is found when anything is wired to it.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);
}

namespace Windows.Devices.Enumeration
{
    public class DeviceInformation
    {
        public string Id { get; }

        private DeviceInformation(string id)
        {
            Id = id;
        }

        /// <summary>
        /// The selector is the controller's name, as the GetDeviceSelector methods give it.
        /// </summary>
        public static Task<DeviceInformationCollection> FindAllAsync(string selector)
        {
            var found = new DeviceInformationCollection();
            if (Board.IsWired(selector))
            {
                found.Add(new DeviceInformation(selector));
            }
            return Task.FromResult(found);
        }
    }

    public class DeviceInformationCollection : List<DeviceInformation>
    {
    }
}

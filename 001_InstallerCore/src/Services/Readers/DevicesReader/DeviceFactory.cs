/*
 * Turns a DeviceInfo into a populated device model. The class GUID is looked up in
 * DeviceSetupClassesDefinitions to get a setup class, and that setup class is looked up in
 * DeviceCreationDefinitions to get a constructor. GeneralDevice is the fallback when either lookup
 * misses. The new object gets its DeviceInfo and is then passed to the injected IDeviceLoader to
 * fill its properties. Errors are logged and reach the caller as a null device, never as an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceManagerApi;
using Installer.Core.Services.Readers.DevicesReader.DeviceLoader;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.DevicesReader
{
    public class DeviceFactory : IDeviceFactory
    {
        private readonly IDeviceLoader _deviceLoader;

        public DeviceFactory(IDeviceLoader deviceLoader)
        {
            _deviceLoader = deviceLoader;
        }

        /// <summary>
        /// Returns null on any failure, including a null deviceInfo. In that case the lookup logs
        /// and yields a null function, which becomes the InvalidOperationException below and is
        /// logged a second time here.
        /// </summary>
        public async Task<IDevice> CreateDeviceAsync(DeviceInfo deviceInfo)
        {
            try
            {
                // The table lookup runs on a thread-pool task, and ConfigureAwait(false) lets the
                // rest of the method continue without the captured synchronization context.
                var deviceCreationFunc = await Task.Run(() => GetDeviceCreationFunc(deviceInfo)).ConfigureAwait(false);
                if (deviceCreationFunc == null)
                {
                    throw new InvalidOperationException("The creation function is NULL.");
                }

                var device = deviceCreationFunc.Invoke();

                // Set before loading because loaders read the device's DeviceInfo; for example,
                // MediaCompatibleIdsLoader passes it to the property getter.
                device.DeviceInfo = deviceInfo;

                // Loader exceptions are logged and rethrown by DeviceLoader, then caught below, so
                // the caller gets null.
                _deviceLoader.Load(device);

                return device;
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, $"Something went wrong while creating device. Guid = \"{deviceInfo?.ClassGuid.ToString() ?? "NULL"}\".");
            }

            return null;
        }

        private static Func<IDevice> GetDeviceCreationFunc(DeviceInfo deviceInfo)
        {
            try
            {
                if (deviceInfo == null)
                {
                    throw new ArgumentNullException(nameof(deviceInfo));
                }

                var classGuid = deviceInfo.ClassGuid;
                // A GUID missing from the first table gets a GeneralDevice without a warning. A
                // GUID whose setup class has no constructor, such as the Extension or USBDevice
                // entries, logs a warning and also gets a GeneralDevice.
                if (!DeviceSetupClassesDefinitions.ContainsKey(classGuid))
                {
                    return DefaultCreationFunc;
                }

                var deviceSetupClassType = DeviceSetupClassesDefinitions[classGuid];

                if (!DeviceCreationDefinitions.ContainsKey(deviceSetupClassType))
                {
                    Logger.Warning($"The specified device is not supported by the installer. Guid = \"{deviceInfo.ClassGuid.ToString() ?? "NULL"}\".");
                    return DefaultCreationFunc;
                }

                return DeviceCreationDefinitions[deviceSetupClassType];
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
            }

            return null;
        }

        public static readonly IDictionary<Guid, DeviceSetupClassType> DeviceSetupClassesDefinitions = new Dictionary<Guid, DeviceSetupClassType>
        {
            { Guid.Empty,                                   DeviceSetupClassType.Unknown },
            { new Guid("{4d36e968-e325-11ce-bfc1-08002be10318}"), DeviceSetupClassType.Display },
            { new Guid("{e2f84ce7-8efa-411c-aa69-97454ca4cb57}"), DeviceSetupClassType.Extension },
            { new Guid("{4d36e96c-e325-11ce-bfc1-08002be10318}"), DeviceSetupClassType.Media },
            { new Guid("{5c4c3332-344d-483c-8739-259e934c9cc8}"), DeviceSetupClassType.SoftwareComponent },
            { new Guid("{4d36e97d-e325-11ce-bfc1-08002be10318}"), DeviceSetupClassType.System },
            { new Guid("{88BAE032-5A81-49f0-BC3D-A4FF138216D6}"), DeviceSetupClassType.USBDevice }
        };

        /// <summary>
        /// Only Display, Unknown and Media have dedicated types, and Guid.Empty maps to Unknown, so
        /// it yields an UnknownDevice.
        /// </summary>
        private static readonly IDictionary<DeviceSetupClassType, Func<IDevice>> DeviceCreationDefinitions = new Dictionary<DeviceSetupClassType, Func<IDevice>>
        {
            { DeviceSetupClassType.Display,     () => new DisplayDevice() },
            { DeviceSetupClassType.Unknown,  () => new UnknownDevice() },
            { DeviceSetupClassType.Media,       () => new MediaDevice() }
        };

        private static readonly Func<IDevice> DefaultCreationFunc = () => new GeneralDevice();
    }
}

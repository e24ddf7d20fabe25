/*
 * Passes startup unless MUP mode is enabled and BitLocker reports a protection status other than
 * PROTECTION_OFF. The status comes from WMI: each encryptable volume in the BitLocker namespace is
 * enumerated in turn, and GetProtectionStatus is invoked on it until one returns a value defined
 * in ProtectionStatus. If no volume gives such a value, or the query fails and is logged,
 * PROTECTION_UNKNOWN is stored and returned, and that fails the check.
 */
using System;
using System.Linq;
using System.Management;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using Installer.Models;
using Installer.Services.ApplicationServices.AppExitCodeSelector;

namespace Installer.Services.ApplicationServices.AppStartupPreparer.SecurityOperations
{
    public sealed class BitLockerSecurer : IAppStartupSecurer
    {
        private readonly IMupModeEnableChecker _mupModeEnableChecker;
        /// <summary>
        /// Only the PROTECTION_UNKNOWN fallback is stored here. A status read from a volume is
        /// returned without being cached, so a later read queries WMI again.
        /// </summary>
        private ProtectionStatus? _bitLockerProtectionStatus;

        public BitLockerSecurer(IMupModeEnableChecker mupModeEnableChecker)
        {
	        _mupModeEnableChecker = mupModeEnableChecker ?? throw new ArgumentNullException(nameof(mupModeEnableChecker));
		}

		public AppStartupSecurerType AppStartupSecurerType => AppStartupSecurerType.Bitlocker;

        public bool CanUseLogger => true;

        public bool ShutdownAfterFailed => false;

        public string MessageWhenSecurerBroken => "The application cannot be started. Bitlocker cannot be enabled.";
        
        public HandledStartupErrorModel? ErrorModel => new HandledStartupErrorModel
		{
			Header = Lang.AppStartupProtector_BitLockerHeader,
			Description = Lang.AppStartupProtector_BitLockerInfo
		};

		public int OperationExecutionOrder => 6;

		private ProtectionStatus? BitLockerProtectionStatus
        {
            get
            {
                try
                {
                    if (_bitLockerProtectionStatus is { })
                        return _bitLockerProtectionStatus;

                    using var encryptableVolumesCollection = new ManagementObjectSearcher(@"root\cimv2\Security\MicrosoftVolumeEncryption",
                                                                                          "SELECT * FROM Win32_EncryptableVolume");

                    using var encryptableVolumes = encryptableVolumesCollection.Get();

                    // Volumes are tried in the order WMI returns them, and only the first with a
                    // defined status counts. For example, if the first volume's status is not a
                    // defined enum value, the next volume decides.
                    foreach (ManagementObject encryptableVolumeInstance in encryptableVolumes.OfType<ManagementObject>())
                    {
                        try
                        {
                            // The using declaration disposes each enumerated instance at the end
                            // of its iteration, including when continue or return leaves the loop.
                            using var encryptableVolume = encryptableVolumeInstance;

                            // Each volume is opened by its DeviceID key so that
                            // GetProtectionStatus can be invoked on that instance. The backslashes
                            // of the DeviceID are escaped, as a WMI object path needs.
                            using var managementObject = new ManagementObject(@"root\cimv2\Security\MicrosoftVolumeEncryption",
                                                                              "Win32_EncryptableVolume.DeviceID='" + encryptableVolumeInstance["DeviceID"]?.ToString()?.Replace(@"\", @"\\") + "'",
                                                                              null);

                            using ManagementBaseObject returnValueObject = managementObject.InvokeMethod("GetProtectionStatus", null, null);

                            // A null result object or a missing ProtectionStatus value moves on to
                            // the next volume.
                            if (returnValueObject?["ProtectionStatus"] is null)
                            {
                                continue;
                            }

                            // The value is parsed from its string form and checked with
                            // Enum.IsDefined, so an unexpected number is never cast into the enum.
                            if (int.TryParse(returnValueObject["ProtectionStatus"].ToString(), out int ps) && Enum.IsDefined(typeof(ProtectionStatus), ps))
                            {
                                return (ProtectionStatus)ps;
                            }
                        }
                        catch (Exception)
                        {
                            //ignore comparison error; fall through to end
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (!Logger.IsLoggerPrepared)
                    {
                        throw;
                    }

                    Logger.Exception(ex, "Something went wrong while checking if bitlocker is enabled.");
                }

                return _bitLockerProtectionStatus = ProtectionStatus.PROTECTION_UNKNOWN;
            }
        }

        public bool Execute()
        {
            // MUP mode is checked first, and a null answer counts as disabled. BitLocker is
            // therefore queried only when MUP mode is reported enabled.
            return !_mupModeEnableChecker.IsEnabled().GetValueOrDefault() || BitLockerProtectionStatus == ProtectionStatus.PROTECTION_OFF;
        }
    }
}

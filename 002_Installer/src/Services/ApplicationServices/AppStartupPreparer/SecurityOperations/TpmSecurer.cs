/*
 * Passes startup unless MUP mode is enabled and the TPM reports itself enabled. The status is read
 * from the Win32_Tpm WMI class and cached in _tpmProtectionStatus. An IsEnabled_InitialValue of
 * true gives PROTECTION_ON, false gives PROTECTION_OFF, and no readable value gives
 * PROTECTION_UNKNOWN. Unlike in BitLockerSecurer, an unknown status passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using Installer.Models;
using Installer.Services.ApplicationServices.AppExitCodeSelector;

namespace Installer.Services.ApplicationServices.AppStartupPreparer.SecurityOperations
{
    public sealed class TpmSecurer : IAppStartupSecurer
    {
        private readonly IMupModeEnableChecker _mupModeEnableChecker;
        private ProtectionStatus? _tpmProtectionStatus;

        public TpmSecurer(IMupModeEnableChecker mupModeEnableChecker)
        {
	        _mupModeEnableChecker = mupModeEnableChecker ?? throw new ArgumentNullException(nameof(mupModeEnableChecker));
        }

	    public AppStartupSecurerType AppStartupSecurerType => AppStartupSecurerType.TrustedPlatformModule;

        public bool CanUseLogger => true;

        public bool ShutdownAfterFailed => false;

        public string MessageWhenSecurerBroken => "The application cannot be started. Trusted Platform Module cannot be enabled.";

        public HandledStartupErrorModel? ErrorModel => new HandledStartupErrorModel
		{
			Header = Lang.AppStartupProtector_TpmHeader,
			Description = Lang.AppStartupProtector_TpmInfo
		};

		public int OperationExecutionOrder => 7;

		private ProtectionStatus? TpmProtectionStatus
        {
            get
            {
	            // Once the getter has completed, the field holds a value, so later reads skip WMI
	            // entirely.
	            if (_tpmProtectionStatus is { })
                {
                    return _tpmProtectionStatus;
                }

                try
                {
                    using ManagementObjectCollection win32TpmCollect = GetWin32TpmCollection();

                    // Errors raised while enumerating the objects are swallowed here, and any
                    // status already set is kept. The outer catch handles failures from building
                    // the scope, query and collection.
                    try
                    {
                        IEnumerable<ManagementObject>? win32TpmObjects = win32TpmCollect.OfType<ManagementObject>();
                        
                        foreach (ManagementObject? mo in win32TpmObjects ?? new List<ManagementObject>())
                        {
                            // Every object with a boolean value overwrites the field, so when
                            // there are several Win32_Tpm objects the last one decides.
                            if (mo["IsEnabled_InitialValue"] is bool isTpmEnabled)
                            {
                                _tpmProtectionStatus = isTpmEnabled ? ProtectionStatus.PROTECTION_ON : ProtectionStatus.PROTECTION_OFF;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        //ignore comparison error; fall through to end
                    }
                }
                catch (Exception ex)
                {
	                if (!Logger.IsLoggerPrepared)
	                {
		                throw;
	                }

	                Logger.Exception(ex, "Something went wrong while checking if Trusted Platform Module is enabled.");
                }

	            return _tpmProtectionStatus ??= ProtectionStatus.PROTECTION_UNKNOWN;
            }
        }

        public bool Execute()
        {
	        bool? isMupEnabled = _mupModeEnableChecker.IsEnabled();
	        // Example: with MUP enabled and one TPM object whose IsEnabled_InitialValue is true,
	        // the status is PROTECTION_ON. Both later comparisons then fail, and Execute returns
	        // false.
	        return isMupEnabled.GetValueOrDefault() is false
                   || TpmProtectionStatus == ProtectionStatus.PROTECTION_OFF
                   || TpmProtectionStatus == ProtectionStatus.PROTECTION_UNKNOWN;
        }

        private static ManagementObjectCollection GetWin32TpmCollection()
        {
            // The \\.\ prefix targets the local machine's MicrosoftTpm namespace.
            var managementScope = new ManagementScope(@"\\.\ROOT\CIMV2\Security\MicrosoftTpm");
            var objectQuery = new ObjectQuery("SELECT * FROM Win32_Tpm");

            // The searcher is disposed on return, while the caller owns the returned collection
            // and disposes it.
            using var tpmObjectSearcher = new ManagementObjectSearcher(managementScope, objectQuery);

            return tpmObjectSearcher.Get();
        }
    }
}

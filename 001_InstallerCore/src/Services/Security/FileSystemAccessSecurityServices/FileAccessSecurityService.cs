/*
 * Locks down a single file's permissions. It makes the built-in Administrators group the owner,
 * then replaces the file's explicit access rules with full control for Administrators and read
 * access for built-in Users, and cuts off inheritance from the parent folder. Each step reads the
 * file's security descriptor fresh and writes it back.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Security.FileSystemAccessSecurityServices
{
    public class FileAccessSecurityService : IFileAccessSecurityService
    {
        private static readonly IdentityReference AdministratorIdentifier =
            new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
        private static readonly IdentityReference AllUsersIdentifier =
            new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
        private static readonly FileSystemAccessRule FullControlAdminRuleAllow = new FileSystemAccessRule(
            AdministratorIdentifier,
            FileSystemRights.FullControl,
            AccessControlType.Allow);
        private static readonly FileSystemAccessRule UsersReadRuleAllow = new FileSystemAccessRule(
            AllUsersIdentifier,
            FileSystemRights.Read,
            AccessControlType.Allow);

        public void SetSafeRuleForFile(string fileName)
        {
            try
            {
                var fileInfo = new FileInfo(fileName);
                SetFileOwnershipForAdmin(fileInfo);
                SetSafeAccessRules(fileInfo);
            }
            catch (Exception ex)
            {
                // Before the logger is ready the error propagates to the caller; afterwards it is
                // logged, and the file keeps whatever changes were applied so far.
                if (!Logger.IsLoggerPrepared)
                {
                    throw;
                }
                Logger.Exception(
                    ex,
                    $"Something went wrong while setting readonly rule on file. Path = {fileName ?? "NULL"}.");
            }
        }

        private static void SetFileOwnershipForAdmin(FileInfo fileInfo)
        {
            var fileSecurity = fileInfo.GetAccessControl();
            var ownerReference = fileSecurity.GetOwner(typeof(SecurityIdentifier));

            // Writes only when the current owner differs, so files already owned by Administrators
            // are not rewritten.
            if (ownerReference != AdministratorIdentifier)
            {
                fileSecurity.SetOwner(AdministratorIdentifier);
                fileInfo.SetAccessControl(fileSecurity);
            }
        }

        private static void SetSafeAccessRules(FileInfo fileInfo)
        {
            var fileSecurity = fileInfo.GetAccessControl();

            foreach (FileSystemAccessRule rule in
                fileSecurity.GetAccessRules(true, false, typeof(SecurityIdentifier)))
            {
                fileSecurity.RemoveAccessRule(rule);
            }

            fileSecurity.AddAccessRule(FullControlAdminRuleAllow);
            fileSecurity.AddAccessRule(UsersReadRuleAllow);

            // Protection blocks inherited rules, and false discards the ones already inherited
            // instead of copying them in as explicit rules.
            fileSecurity.SetAccessRuleProtection(true, false);

            fileInfo.SetAccessControl(fileSecurity);
        }
    }
}

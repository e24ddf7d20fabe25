namespace Installer.Core.Models.Enums
{
    /// <summary>
    ///     Reboot type indicates what needs to be done when driver operation is executed successfully
    /// </summary>
    public enum RebootType
    {
        /// <summary>
        /// NoReboot has value 0, so a result that never sets Reboot requests none.
        /// </summary>
        NoReboot,
        FinalReboot,
        BeforeContinuationReboot,
        ScheduledByMicrosoft
    }
}

namespace Installer.Core.Models.Results
{
    public class DriverResult : GeneralResult
    {
        /// <summary>
        /// The raw last Windows error of a failed driver operation; SetupAPI codes arrive negative.
        /// </summary>
        public int? WinApiReturnCode { get; set; }
    }
}

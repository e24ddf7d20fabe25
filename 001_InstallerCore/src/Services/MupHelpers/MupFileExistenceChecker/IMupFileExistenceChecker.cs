namespace Installer.Core.Services.MupHelpers.MupFileExistenceChecker
{
    /// <summary>
    /// Used to locate MUP file(s) and determine whether it's there.
    /// </summary>
    public interface IMupFileExistenceChecker
    {
        /// <summary>
        /// Returns a value determining whether MUP file exists
        /// </summary>
        public bool MupFileExists { get; }
    }
}

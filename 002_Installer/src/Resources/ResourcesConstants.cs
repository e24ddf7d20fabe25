namespace Installer.Resources
{
    using System;

    /// <summary>
    /// Constants for locate in main resource files.
    /// </summary>
    public static class ResourcesConstants
    {
        /// <summary>
        /// Gets link to Intel icon img file.
        /// </summary>
        public static Uri IntelIcon => new Uri("pack://application:,,,/Resources/Images/Icons/intelIcon.ico", UriKind.Absolute);

        /// <summary>
        /// Gets link to checkbox white_V img file.
        /// </summary>
        public static Uri CheckboxCheckedImg => new Uri("pack://application:,,,/Resources/Images/Checkbox.png", UriKind.Absolute);

        /// <summary>
        /// Gets link to white_X_cross_icon img file.
        /// </summary>
        public static Uri CloseWhiteCrossImg => new Uri("pack://application:,,,/Resources/Images/WhiteCrossIcon.png", UriKind.Absolute);

        /// <summary>
        /// Gets link to red_x_cross_icon img file.
        /// </summary>
        public static Uri RedCrossImg => new Uri("pack://application:,,,/Resources/Images/RedCrossIcon.png", UriKind.Absolute);

        /// <summary>
        /// Gets link to logo-energyblue-white-92x36px img file.
        /// </summary>
        public static Uri SmallIntelLogoImg => new Uri("pack://application:,,,/Resources/Images/logo-energyblue-white-92x36px.png", UriKind.Absolute);

        /// <summary>
        /// Gets link to unboxed_energyblue_175px img file.
        /// </summary>
        public static Uri BigIntelLogoImg => new Uri("pack://application:,,,/Resources/Images/unboxed_energyblue_white_175px.png", UriKind.Absolute);

        /// <summary>
        /// Gets link to Smoke_background_1920x1080 img file.
        /// </summary>
        public static Uri StaticBackgroundImg => new Uri("pack://application:,,,/Resources/Images/Smoke.png", UriKind.Absolute);

        /// <summary>
        /// Gets link to SmokeV3 video mp4 file.
        /// Use only for background!
        /// </summary>
        public static Uri BackgroundVideo => new Uri("pack://siteoforigin:,,,/Resources/Images/SmokeV3.mp4", UriKind.Absolute);
    }
}

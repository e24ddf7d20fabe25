using Autofac;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Models.Multilingualism;
using Installer.Resources;
using Installer.Services.ApplicationServices.AppStartupPreparer.OtherOperations;
using Installer.Services.UserInterfaceServices.Helpers;
using Installer.Utilities;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static Installer.Core.Helpers.SystemHelpers;
using static Installer.Models.Multilingualism.LanguageResources;

namespace Installer.ViewModels
{
    /// <summary>
    /// Shared view model for the language-driven fonts and flow direction, the background video and
    /// the images. Images and the font family are built on first read and kept for the life of the
    /// instance.
    /// </summary>
    public class GeneralViewModel : SingletonBase<GeneralViewModel>, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>The default font family</summary>
        private FontFamily _defaultFontFamily;


        /// <summary>Installer's main window background media player</summary>
        private MediaPlayer _bgMediaPlayer;


        /// <summary>Installer icon</summary>
        private BitmapImage _installerIcon;


        /// <summary>Image of check board</summary>
        private BitmapImage _checkBoxCheckedImg;


        /// <summary>Static image background</summary>
        private BitmapImage _staticBackgroundImg;


        /// <summary>Closing window icon img</summary>
        private BitmapImage _closeWhiteCrossIcon;


        /// <summary>Error window icon img</summary>
        private BitmapImage _redCrossIcon;


        /// <summary>Logo of intel big size</summary>
        private BitmapImage _bigIntelLogo;


        /// <summary>Logo of intel small size</summary>
        private BitmapImage _smallIntelLogo;


        /// <summary>Indicates if the static background image needs to be printed instead of video</summary>
        private bool? _forceStaticBackground;


        /// <summary>Font family reader</summary>
        private readonly IFontFamilyReader? _fontFamilyReader = ContainerConfig.Container.Resolve<IFontFamilyReader?>();


        /// <summary>Command line arg's parser service</summary>
        private readonly IArgsParserService? _argsParserService = ContainerConfig.Container.Resolve<IArgsParserService?>();

        #endregion


        #region Constructors

        /// <summary>Constructor of class</summary>
        public GeneralViewModel()
        {
            // Re-raises change notifications for the language-driven properties whenever the
            // culture resources are swapped.
            ResourceProvider.DataChanged += ResourceProvider_DataChanged;
        }

        #endregion


        #region Properties

        /// <summary>Gets flow direction represented by boolean</summary>
        public bool IsRightToLeft
        {
            get
            {
                // A missing value falls back to the default direction.
                if (string.IsNullOrEmpty(Lang.Properties_IsRightToLeft))
                    return Constants.DefaultIsRightToLeft;

                // Only "0" and "1" are accepted. Any other text, such as "true" or "2", also falls
                // back to the default instead of being interpreted.
                if (Lang.Properties_IsRightToLeft != "0" && Lang.Properties_IsRightToLeft != "1")
                    return Constants.DefaultIsRightToLeft;

                // "1" gives true (right-to-left) and "0" gives false.
                return Lang.Properties_IsRightToLeft != "0";
            }
        }


        /// <summary>Gets the font size of the control</summary>
        public double ComponentsListFontSize => string.IsNullOrEmpty(Lang.Properties_ComponentsListFontSize) || !double.TryParse(Lang.Properties_ComponentsListFontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out var fontSize) ? Constants.DefaultComponentsListFontSize : fontSize;


        /// <summary>Gets the font size of the control</summary>
        public double LoadingStepFontSize => string.IsNullOrEmpty(Lang.Properties_LoadingStepFontSize) || !double.TryParse(Lang.Properties_LoadingStepFontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out var fontSize) ? Constants.DefaultLoadingStepFontSize : fontSize;


        /// <summary>Gets the font size of the control</summary>
        public double ControlsFontSize => string.IsNullOrEmpty(Lang.Properties_ControlsFontSize) || !double.TryParse(Lang.Properties_ControlsFontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out var fontSize) ? Constants.DefaultControlsFontSize : fontSize;


        /// <summary>Gets the font size of the text block</summary>
        public double DescriptionFontSize => string.IsNullOrEmpty(Lang.Properties_DescriptionFontSize) || !double.TryParse(Lang.Properties_DescriptionFontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out var fontSize) ? Constants.DefaultDescriptionFontSize : fontSize;


        /// <summary>Gets the font size of the text block</summary>
        public double HeaderFontSize => string.IsNullOrEmpty(Lang.Properties_HeaderFontSize) || !double.TryParse(Lang.Properties_HeaderFontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out var fontSize) ? Constants.DefaultHeaderFontSize : fontSize;


        /// <summary>Gets the font size of the control</summary>
        public double InstallerNameFontSize => string.IsNullOrEmpty(Lang.Properties_InstallerNameFontSize) || !double.TryParse(Lang.Properties_InstallerNameFontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out var fontSize) ? Constants.DefaultInstallerNameFontSize : fontSize;


        /// <summary>Gets the font size of the dialog text block</summary>
        public double DialogInstallerNameFontSize => string.IsNullOrEmpty(Lang.Properties_UniversalDialogBox_CaptionFontSize) || !double.TryParse(Lang.Properties_UniversalDialogBox_CaptionFontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out var fontSize) ? Constants.DefaultUniversalDialogBoxCaptionFontSize : fontSize;


        /// <summary>Gets the font size of the dialog text block</summary>
        public double DialogBoxHeaderFontSize => string.IsNullOrEmpty(Lang.Properties_UniversalDialogBox_HeaderFontSize) || !double.TryParse(Lang.Properties_UniversalDialogBox_HeaderFontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out var fontSize) ? Constants.DefaultUniversalDialogBoxHeaderFontSize : fontSize;


        /// <summary>Gets the font size of the dialog text block</summary>
        public double DialogBoxDescriptionFontSize => string.IsNullOrEmpty(Lang.Properties_UniversalDialogBox_DescriptionFontSize) || !double.TryParse(Lang.Properties_UniversalDialogBox_DescriptionFontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out var fontSize) ? Constants.DefaultUniversalDialogBoxDescriptionFontSize : fontSize;


        /// <summary>Gets the font size of the text block</summary>
        public double DialogBoxControlsFontSize => string.IsNullOrEmpty(Lang.Properties_UniversalDialogBox_ControlsFontSize) || !double.TryParse(Lang.Properties_UniversalDialogBox_ControlsFontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out var fontSize) ? Constants.DefaultUniversalDialogBoxControlsFontSize : fontSize;


        /// <summary>Gets the font size of the text block</summary>
        public double TermsAndConditionsFontSize => string.IsNullOrEmpty(Lang.Properties_TermsAndConditionsFontSize) || !double.TryParse(Lang.Properties_TermsAndConditionsFontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out var fontSize) ? Constants.DefaultTermsAndConditionsFontSize : fontSize;


        /// <summary>Gets the font size of the consent text block</summary>
        public double ConsentHeaderFontSize => string.IsNullOrEmpty(Lang.Properties_ConsentHeaderFontSize) || !double.TryParse(Lang.Properties_ConsentHeaderFontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out var fontSize) ? Constants.DefaultConsentHeaderFontSize : fontSize;


        /// <summary>Gets the font size of the text block</summary>
        public double ConsentDescriptionFontSize => string.IsNullOrEmpty(Lang.Properties_ConsentDescriptionFontSize) || !double.TryParse(Lang.Properties_ConsentDescriptionFontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out var fontSize) ? Constants.DefaultConsentDescriptionFontSize : fontSize;


        /// <summary>Gets a value indicating whether the static background image needs to be printed instead of video</summary>
        public bool ForceStaticBackground
        {
            get
            {
                // Worked out once on first read and cached. Later changes to the switch, the
                // benchmark or the media player are not seen.
                if (!_forceStaticBackground.HasValue)
                {
                    var benchmarkResult = PerformanceCounter.BenchmarkTestResult;
                    // The benchmark result is a duration. A result longer than the threshold turns
                    // on the static background.
                    var hasPoorPerformance = benchmarkResult > TimeSpan.FromMilliseconds(Constants.MaxBenchmarkMillisecondsToDisplayVideoOnBackground);
                    // The null-forgiving operator assumes the container resolved the parser.
                    var hasForceStaticBackgroundSwitch = _argsParserService!.ParsedSwitches.ForceStaticBackground;
                    // Without a media player the video cannot play, so the still image is used.
                    var isMediaPlayerMissing = !MediaPlayerExists();

                    // Any one of the three conditions is enough to use the static image.
                    _forceStaticBackground = hasPoorPerformance || hasForceStaticBackgroundSwitch || isMediaPlayerMissing;
                }

                return _forceStaticBackground.Value;
            }
        }


        /// <summary>Gets default installer main window font family</summary>
        public FontFamily? DefaultFontFamily => _defaultFontFamily ??= _fontFamilyReader!.GetCurrentCultureFontFamily(Lang.Properties_FontFamilyCode) ?? new FontFamily(Constants.DefaultFontFamilyName);


        /// <summary>Gets or sets installer's main window background media player</summary>
        public MediaPlayer? MediaPlayerOfBackground
        {
            get => _bgMediaPlayer;
            set
            {
                _bgMediaPlayer = value;
                // Notifies bindings so the video surface picks up a newly created player,
                // including one rebuilt after a media failure.
                OnPropertyChanged(nameof(MediaPlayerOfBackground));
            }
        }


        /// <summary>Gets installer icon</summary>
        public BitmapImage? InstallerIcon => _installerIcon ??= new BitmapImage(ResourcesConstants.IntelIcon);


        /// <summary>Gets image of check board</summary>
        public BitmapImage? CheckBoxCheckedImg => _checkBoxCheckedImg ??= new BitmapImage(ResourcesConstants.CheckboxCheckedImg);


        /// <summary>Gets static image background</summary>
        public BitmapImage? StaticBackgroundImg => _staticBackgroundImg ??= new BitmapImage(ResourcesConstants.StaticBackgroundImg);


        /// <summary>Gets closing window icon img</summary>
        public BitmapImage? CloseWhiteCrossIcon => _closeWhiteCrossIcon ??= new BitmapImage(ResourcesConstants.CloseWhiteCrossImg);


        /// <summary>Gets error window icon img</summary>
        public BitmapImage? RedCrossIcon => _redCrossIcon ??= new BitmapImage(ResourcesConstants.RedCrossImg);


        /// <summary>Gets logo of intel of big size</summary>
        public BitmapImage? BigIntelLogoImg => _bigIntelLogo ??= new BitmapImage(ResourcesConstants.BigIntelLogoImg);


        /// <summary>Gets logo of intel of small size</summary>
        public BitmapImage? SmallIntelLogoImg => _smallIntelLogo ??= new BitmapImage(ResourcesConstants.SmallIntelLogoImg);


        #endregion


        #region Methods

        /// <summary>Initializes installer's main window background media player</summary>
        public void InitializeMediaPlayer()
        {
            // Each call creates a fresh player and raises the property change. The player is only
            // opened here; callers start playback.
            MediaPlayerOfBackground = new MediaPlayer();
            MediaPlayerOfBackground.Open(ResourcesConstants.BackgroundVideo);

            // These handlers loop the video and rebuild the player after a failure.
            MediaPlayerOfBackground.MediaEnded += MediaPlayer_MediaEnded;
            MediaPlayerOfBackground.MediaFailed += MediaPlayer_MediaFailed;
        }

        #endregion


        #region EventHandlers

        /// <summary>Is engaged when resource provider's data has changed.
        /// <para>Use <see cref="LanguageResources.ChangeCulture(string)"/> to make resources such as this switch working</para></summary>
        private void ResourceProvider_DataChanged(object? sender, EventArgs e)
        {
            // A language-driven property must be listed here for its bindings to refresh after a
            // culture change. DefaultFontFamily stays cached in its field and is not recomputed by
            // a culture change.
            OnPropertyChanged(nameof(InstallerNameFontSize));
            OnPropertyChanged(nameof(IsRightToLeft));
            OnPropertyChanged(nameof(ComponentsListFontSize));
            OnPropertyChanged(nameof(LoadingStepFontSize));
            OnPropertyChanged(nameof(ControlsFontSize));
            OnPropertyChanged(nameof(DescriptionFontSize));
            OnPropertyChanged(nameof(HeaderFontSize));
            OnPropertyChanged(nameof(DialogBoxControlsFontSize));
            OnPropertyChanged(nameof(DialogBoxDescriptionFontSize));
            OnPropertyChanged(nameof(DialogBoxHeaderFontSize));
            OnPropertyChanged(nameof(DialogInstallerNameFontSize));
            OnPropertyChanged(nameof(TermsAndConditionsFontSize));
            OnPropertyChanged(nameof(ConsentHeaderFontSize));
            OnPropertyChanged(nameof(ConsentDescriptionFontSize));
        }


        /// <summary>Is called when media player is gone to the end</summary>
        private void MediaPlayer_MediaEnded(object? sender, EventArgs e)
        {
            if (MediaPlayerOfBackground != null)
            {
                // Rewinds to the start and plays again, so the background video loops for as long
                // as the player exists.
                MediaPlayerOfBackground.Position = new TimeSpan(0);
                MediaPlayerOfBackground.Play();
            }
        }


        /// <summary>Is called when media player has failed</summary>
        private void MediaPlayer_MediaFailed(object? sender, EventArgs e)
        {
            // Builds a new player and retries playback. A source that fails every time is retried
            // on each failure event.
            InitializeMediaPlayer();
            MediaPlayerOfBackground?.Play();
        }


        #region Events, that are engaged when property changed

        /// <inheritdoc cref="INotifyPropertyChanged.PropertyChanged"/>
        public event PropertyChangedEventHandler? PropertyChanged;


        /// <summary>Engages <see cref="PropertyChanged"/> event with the needed functional</summary>
        /// <param name="propertyName">Property that has changed</param>
        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        #endregion

        #endregion
    }
}

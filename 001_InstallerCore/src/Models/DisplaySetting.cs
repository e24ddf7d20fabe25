namespace Installer.Core.Models
{
    public class DisplaySetting
    {
        /// <summary>
        /// Reads a resolution code "widthxheightxbitsxfrequency", for example "1920x1080x32x60". A
        /// code that is not four numbers gives zeros, which no display mode has.
        /// </summary>
        public DisplaySetting(string resCode)
        {
            var parts = resCode?.ToLowerInvariant().Split('x') ?? new string[0];
            Width = ReadPart(parts, 0);
            Height = ReadPart(parts, 1);
            BitsPerPel = ReadPart(parts, 2);
            Frequency = ReadPart(parts, 3);
        }

        public int Width { get; }

        public int Height { get; }

        public int BitsPerPel { get; }

        public int Frequency { get; }

        private static int ReadPart(string[] parts, int index)
            => parts.Length == 4 && int.TryParse(parts[index], out var value) ? value : 0;
    }
}

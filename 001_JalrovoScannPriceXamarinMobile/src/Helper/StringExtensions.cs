using System.Globalization;
using System.Linq;
using System.Text;
using Octane.Xam.VideoPlayer;

namespace Jalrovo.ScannPriceXamarin.Mobile.Helper
{
    /// <summary>
    /// Conversions of texts the pages compare or play.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Drops the accents, so that "Cafe" finds "Café".
        /// </summary>
        public static string RemoveDiacritics(this string text)
        {
            var letters = text.Normalize(NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark);
            return new string(letters.ToArray()).Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// A YouTube video id as the video player's source.
        /// </summary>
        public static VideoSource Convert(this string youtubeVideoId)
        {
            return VideoSource.FromUri("https://www.youtube.com/watch?v=" + youtubeVideoId);
        }
    }
}

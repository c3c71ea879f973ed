// Stand-in for the Plugin.Share plug-in: the CrossShare.Current the recipe page shares a link with.
// Written from the app's calls; it holds what it was last given (readable by a host or a test) and
// draws nothing (the share sheet is a platform's).
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share.Abstractions
{
    /// <summary>
    /// Shares a link through the device.
    /// </summary>
    public interface IShare
    {
        Task ShareLink(string url, string message = null, string title = null);
    }
}

namespace Plugin.Share
{
    /// <summary>
    /// The app's way to the sharer.
    /// </summary>
    public static class CrossShare
    {
        public static IShare Current { get; } = new Share();
    }

    /// <summary>
    /// Keeps the last link shared instead of showing a share sheet.
    /// </summary>
    public class Share : IShare
    {
        public string Url { get; private set; }

        public string Message { get; private set; }

        public string Title { get; private set; }

        public Task ShareLink(string url, string message = null, string title = null)
        {
            Url = url;
            Message = message;
            Title = title;
            return Task.CompletedTask;
        }
    }
}

// Stand-in for the Plugin.Toasts plug-in: the toast notificator the app gets from DependencyService
// and the kinds of toast it shows. Written from the app's calls; only the contract is here, the
// implementation is a platform's (it registers one with DependencyService).
using System;
using System.Threading.Tasks;

namespace Plugin.Toasts
{
    /// <summary>
    /// The kind of a toast, which sets how it looks.
    /// </summary>
    public enum ToastNotificationType
    {
        Info,
        Success,
        Warning,
        Error
    }

    /// <summary>
    /// Shows short messages over the app and hides them.
    /// </summary>
    public interface IToastNotificator
    {
        /// <summary>
        /// Shows a toast for the given time; the app only awaits it.
        /// </summary>
        Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration, object context = null, bool clickable = true);

        /// <summary>
        /// Hides every toast on screen.
        /// </summary>
        void HideAll();
    }
}

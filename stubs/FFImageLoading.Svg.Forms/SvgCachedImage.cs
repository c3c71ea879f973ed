// Stand-in for the FFImageLoading.Svg.Forms plug-in: the SvgCachedImage that View/PermissionGif.xaml
// shows (Source, Aspect, GestureRecognizers). Written from that XAML; it is a plain Xamarin.Forms
// Image, which holds those and leaves drawing to a platform.
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    /// <summary>
    /// An image control; everything it holds comes from <see cref="Image"/>.
    /// </summary>
    public class SvgCachedImage : Image
    {
    }
}

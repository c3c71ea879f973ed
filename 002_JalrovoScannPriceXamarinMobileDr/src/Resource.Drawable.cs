#pragma warning disable 1591

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid
{
	public partial class Resource
	{

		/// <summary>
		/// The drawables of Resources/drawable that the code names: the notifications' small icon
		/// and the poll's two answer buttons.
		/// </summary>
		public class Drawable
		{

			public const int opcaoA = 2130837504;

			public const int opcaoB = 2130837505;

			public const int smallIcon = 2130837506;

			private Drawable()
			{
			}
		}
	}
}
#pragma warning restore 1591

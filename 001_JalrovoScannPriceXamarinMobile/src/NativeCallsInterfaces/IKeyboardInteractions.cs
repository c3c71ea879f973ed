namespace Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces
{
    /// <summary>
    /// Closes the on-screen keyboard.
    /// </summary>
    public interface IKeyboardInteractions
    {
        void HideKeyboard();
    }
}

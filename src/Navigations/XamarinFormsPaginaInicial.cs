using Xamarin.Forms;

namespace Solribex.Presentation.View.XamarinForms.Navigations
{
    /// <summary>
    /// The first page of a <see cref="XamarinFormsNavigationControllerWithSync"/>, shown until a
    /// presenter is pushed.
    /// </summary>
    public sealed class XamarinFormsPaginaInicial : ContentPage
    {
    }
}

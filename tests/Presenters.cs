/*
 * Test presenters: a string-in, string-out model, and a page and a popup that each own one model
 * and forward RunAsync unchanged to it, so tests can read what the presenter received.
 */
using System.Threading;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Solribex.Presentation.View;
using Xamarin.Forms;

namespace Solribex.Presentation.View.XamarinForms.Tests
{
    public sealed class TextModel : PresentationModelBase<string, string>
    {
        /// <summary>
        /// Public read-only views of the base class's Input and Context, for assertions.
        /// </summary>
        public string RunInput => this.Input;

        public PresentationExecutionContext RunContext => this.Context;
    }

    public sealed class TextPage : ContentPage, PresenterBase<TextModel, string, string>
    {
        public TextPage(string title) => this.Title = title;

        /// <summary>
        /// One model per presenter, created with it; every RunAsync call goes to this same
        /// instance.
        /// </summary>
        public TextModel Model { get; } = new TextModel();

        public Task<string> RunAsync(string input, PresentationExecutionContext context, CancellationToken cancellationToken)
            => this.Model.RunAsync(input, context, cancellationToken);
    }

    public sealed class TextPopup : PopupPage, PresenterBase<TextModel, string, string>
    {
        /// <summary>
        /// Unlike TextPage, the popup takes no title.
        /// </summary>
        public TextModel Model { get; } = new TextModel();

        public Task<string> RunAsync(string input, PresentationExecutionContext context, CancellationToken cancellationToken)
            => this.Model.RunAsync(input, context, cancellationToken);
    }
}

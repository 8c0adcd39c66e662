using System;
using System.Threading;
using System.Threading.Tasks;

using Solribex.Framework;
using Solribex.Infraestrutura.Dependency;

using Xamarin.Forms;

namespace Solribex.Presentation.View.XamarinForms
{
    /// <summary>
    /// Permite exibir um diálogo de mensagem no Xamarin Forms.
    /// </summary>
    public sealed class XamarinFormsMessageDialog : MessageDialog
    {
        /// <summary>
        /// Página atual.
        /// </summary>
        private readonly Page currentPage;

        /// <summary>
        /// Contexto para sincronização.
        /// </summary>
        private readonly SynchronizationContext synchronizationContext;

        /// <summary>
        /// Inicializa a classe <see cref="XamarinFormsMessageDialog"/>.
        /// </summary>
        /// <param name="currentPage">página atual.</param>
        /// <param name="synchronizationContext">contexto para sincroniação.</param>
        public XamarinFormsMessageDialog(Page currentPage, SynchronizationContext synchronizationContext)
        {
            this.currentPage = currentPage;
            this.synchronizationContext = synchronizationContext;
        }

        /// <summary>
        /// Inicializa a classe <see cref="XamarinFormsMessageDialog"/>.
        /// </summary>
        /// <param name="synchronizationContext">contexto para sincroniação.</param>
        [Injectable]
        public XamarinFormsMessageDialog(SynchronizationContext synchronizationContext)
        {
            // With no page given, every call resolves Application.Current.MainPage at show time,
            // so dialogs follow whatever page is the main page then.
            currentPage = null;
            this.synchronizationContext = synchronizationContext;
        }

        /// <summary>
        /// Retorna a página atual.
        /// </summary>
        private Page CurrentPage => currentPage ?? Application.Current.MainPage;

        /// <summary>
        /// Exibe uma caixa de mensagem.
        /// </summary>
        /// <param name="message">mensagem a ser exibida.</param>
        /// <param name="title">título da caixa de mensagem.</param>
        /// <param name="severity">categoria da mensagem.</param>
        /// <param name="defaultResult">resultado padrão.</param>
        /// <returns>um <see cref="Task"/> contendo a operação em execução.</returns>
        public async Task<MessageDialogResult> ShowAsync(
            string message,
            string title = null,
            EventLevel severity = EventLevel.Information,
            MessageDialogResult defaultResult = MessageDialogResult.None)
        {
            // The severity caption always leads the title; with an empty title it is the whole
            // title, e.g. Warning with "Save" gives the Warning caption, then ": Save".
            title = string.IsNullOrEmpty(title)
                ? GetEventLevelText(severity)
                : GetEventLevelText(severity) + ": " + title;

            // The synchronization context field is not used here; WithSync decides where the
            // continuation resumes.
            await CurrentPage
                .DisplayAlert(title, message, Messages.ButtonOk)
                .WithSync();

            // The alert has only one button, so the result is always Ok whatever defaultResult
            // says.
            return MessageDialogResult.Ok;
        }

        /// <summary>
        /// Exibe uma caixa de mensagem contendo uma questão que poderá ser respondida.
        /// </summary>
        /// <param name="message">mensagem a ser exibida.</param>
        /// <param name="title">título da caixa de mensagem.</param>
        /// <param name="defaultResult">resultado padrão.</param>
        /// <returns>um <see cref="Task"/> contendo a operação em execução.</returns>
        public async Task<MessageDialogResult> ShowQuestionAsync(
            string message,
            string title = null,
            MessageDialogResult defaultResult = MessageDialogResult.None)
        {
            // No severity caption is added here, so a null title is passed through unchanged to
            // DisplayAlert.
            var isAccepted = await CurrentPage
                .DisplayAlert(title, message, Messages.ButtonYes, Messages.ButtonNo)
                .WithSync();

            // DisplayAlert yields true for the accept (Yes) button and false otherwise, so
            // dismissing the alert maps to No.
            return isAccepted
                ? MessageDialogResult.Yes
                : MessageDialogResult.No;
        }

        /// <summary>
        /// Exibe uma caixa de mensagem contendo uma questão que poderá ser respondida.
        /// </summary>
        /// <param name="message">mensagem a ser exibida.</param>
        /// <param name="title">título da caixa de mensagem.</param>
        /// <param name="defaultResult">resultado padrão.</param>
        /// <returns>um <see cref="Task"/> contendo a operação em execução.</returns>
        public Task<MessageDialogResult> ShowCancelableQuestionAsync(
            string message,
            string title = null,
            MessageDialogResult defaultResult = MessageDialogResult.None)
        {
            // There is no cancel button; this only ever yields Yes or No.
            return ShowQuestionAsync(message, title, defaultResult);
        }

        /// <summary>
        /// Retorna o texto de acordo com o nível de severidade
        /// </summary>
        /// <param name="value">nível de severidade.</param>
        /// <returns>retorna o texto do nível de severidade.</returns>
        static string GetEventLevelText(EventLevel value)
        {
            switch (value)
            {
                case EventLevel.Trace:
                    return Messages.EventLevelTrace;
                case EventLevel.Debug:
                    return Messages.EventLevelDebug;
                case EventLevel.Information:
                    return Messages.EventLevelInformation;
                case EventLevel.Warning:
                    return Messages.EventLevelWarning;
                case EventLevel.Error:
                    return Messages.EventLevelError;
                case EventLevel.Fatal:
                    return Messages.EventLevelFatal;
                default:
                    // An EventLevel value not listed above makes ShowAsync throw before any alert
                    // is shown.
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }
    }
}

/*
 * Runs the same checks on both message dialogs, the one built with a SynchronizationContext and
 * the one with sync. An alert prints its title, its message and its buttons, and the typed line
 * picks the button.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ConsolePlatform;
using Solribex.Presentation.View.XamarinForms.Navigations;
using Xamarin.Forms;
using Xunit;

namespace Solribex.Presentation.View.XamarinForms.Tests
{
    public class MessageDialogTests
    {
        private static MessageDialog Dialog(bool withSync)
        {
            // Alerts need an application with a main page, and Forms.Start platform-enables that
            // page, so its alerts are shown instead of queued.
            Forms.Start<Application>().MainPage = new ContentPage();

            return withSync
                ? (MessageDialog)new XamarinFormsMessageDialogWithSync()
                : new XamarinFormsMessageDialog(new SynchronizationContext());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task ShowAsyncLeadsWithTheSeverity(bool withSync)
        {
            var dialog = Dialog(withSync);

            var output = Terminal.Type("\n");
            // The single [OK] line means the alert has only a cancel button, so any typed line,
            // even an empty one, yields Ok.
            Assert.Equal(MessageDialogResult.Ok, await dialog.ShowAsync("Saved.", "Save", EventLevel.Warning));
            // The severity leads the title, as in "Warning: Save"; with no title, the first line
            // is the severity alone.
            Assert.Equal(new[] { "Warning: Save", "Saved.", "[OK]" }, output.Lines()[..3]);

            output = Terminal.Type("\n");
            Assert.Equal(MessageDialogResult.Ok, await dialog.ShowAsync("Failed.", severity: EventLevel.Error));
            Assert.Equal("Error", output.Lines()[0]);

            // A severity outside the enum, such as 99, faults the task with
            // ArgumentOutOfRangeException.
            await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => dialog.ShowAsync("Lost.", "Save", (EventLevel)99));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task QuestionsYieldYesOnlyForTheYesButton(bool withSync)
        {
            var dialog = Dialog(withSync);

            // The buttons read Sim and Nr., and only an exact match of the accept text gives Yes,
            // so "sim" gives No.
            var output = Terminal.Type("Sim\n");
            Assert.Equal(MessageDialogResult.Yes, await dialog.ShowQuestionAsync("Go on?", "Import"));
            Assert.Equal(new[] { "Import", "Go on?", "[Sim] [Nr.]" }, output.Lines()[..3]);

            Terminal.Type("Nr.\n");
            Assert.Equal(MessageDialogResult.No, await dialog.ShowQuestionAsync("Go on?"));

            Terminal.Type("Sim\n");
            Assert.Equal(MessageDialogResult.Yes, await dialog.ShowCancelableQuestionAsync("Go on?"));

            Terminal.Type("sim\n");
            Assert.Equal(MessageDialogResult.No, await dialog.ShowCancelableQuestionAsync("Go on?"));
        }
    }
}

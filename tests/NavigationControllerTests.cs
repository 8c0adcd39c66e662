/*
 * Tests the navigation controllers on the console platform. Pages go on the Xamarin.Forms
 * navigation stack and popups on PopupNavigation's stack. Each push starts the presenter's run
 * with its input and a context, and a pop completes the pushed task with the output. The tests
 * also cover replacing the root, popping to the root, presenters that cannot be shown, pops with a
 * model the stack does not hold, disposal, the async factory and the controller with a first page.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ConsolePlatform;
using Rg.Plugins.Popup.Services;
using Solribex.Framework.Infraestrutura;
using Solribex.Presentation.View.XamarinForms.Navigations;
using Xamarin.Forms;
using Xunit;

namespace Solribex.Presentation.View.XamarinForms.Tests
{
    public class NavigationControllerTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a fresh application whose
        /// MainPage the controller takes.
        /// </summary>
        private readonly Application application = Forms.Start<Application>();

        private static XamarinFormsNavigationControllerFactory Factory()
            => new XamarinFormsNavigationControllerFactory(new ApplicationMetadata("App"), new SynchronizationContext());

        [Fact]
        public async Task PushAndPopAPage()
        {
            var controller = (XamarinFormsNavigationController)Factory().Create();
            var page = new TextPage("Edit");

            // Not awaited, because the task completes only when the page's model is popped.
            var pushed = controller.PushAsync(page, "input");

            // The controller itself becomes the main page, and its title follows the top
            // presenter.
            Assert.Same(controller, this.application.MainPage);
            Assert.Equal("Edit", controller.Title);
            Assert.Equal("input", page.Model.RunInput);
            // The context handed to the run carries a working message dialog.
            Terminal.Type("Sim\n");
            Assert.Equal(MessageDialogResult.Yes, await page.Model.RunContext.MessageDialog.ShowQuestionAsync("Save?"));

            Assert.True(await controller.PopAsync(page.Model, "output"));
            Assert.Equal("output", await pushed);
            // With no presenter left, the title falls back to the name from ApplicationMetadata.
            Assert.Equal("App", controller.Title);
        }

        [Fact]
        public async Task APopupGoesOnThePopupStack()
        {
            var controller = (XamarinFormsNavigationController)Factory().Create();
            var popup = new TextPopup();

            var pushed = controller.PushAsync(popup, "input");

            // PopupNavigation.Instance is static, so this holds only because every test here
            // leaves the popup stack empty.
            Assert.Equal(new[] { popup }, PopupNavigation.Instance.PopupStack);
            Assert.Empty(controller.Navigation.NavigationStack);

            Assert.True(await controller.PopAsync(popup.Model, "output"));
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.Equal("output", await pushed);
        }

        [Fact]
        public void RootAsyncLeavesTheNewRootAlone()
        {
            var controller = (XamarinFormsNavigationController)Factory().Create();
            _ = controller.PushAsync(new TextPage("First"), "a");
            _ = controller.PushAsync(new TextPage("Second"), "b");
            _ = controller.PushAsync(new TextPopup(), "c");
            var root = new TextPage("Root");

            // Removes both pages and the popup. The task stays pending, since nothing ends the
            // root's run.
            var rooted = controller.RootAsync(root, "r");

            Assert.Equal(new Page[] { root }, controller.Navigation.NavigationStack);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            // Counts presenters, so the single root gives 1.
            Assert.Equal(1, controller.NavigationStackCount);
            Assert.Equal("Root", controller.Title);
            Assert.Equal("r", root.Model.RunInput);
            Assert.False(rooted.IsCompleted);
        }

        [Fact]
        public async Task PopToRootAsyncKeepsOnlyTheBottomPresenter()
        {
            var controller = (XamarinFormsNavigationController)Factory().Create();
            var bottom = new TextPage("Bottom");
            _ = controller.PushAsync(bottom, "a");
            _ = controller.PushAsync(new TextPage("Second"), "b");
            _ = controller.PushAsync(new TextPopup(), "c");

            // Pops the second page and the popup and keeps the first pushed page, whose run stays
            // open.
            await controller.PopToRootAsync();

            Assert.Equal(new Page[] { bottom }, controller.Navigation.NavigationStack);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.Same(bottom, controller.CurrentPresenter);
            Assert.Equal("Bottom", controller.Title);

            var empty = Factory().Create();
            // With nothing pushed, the controller faults with exactly this message.
            var error = await Assert.ThrowsAsync<InvalidOperationException>(() => empty.PopToRootAsync());
            Assert.Equal("The navigation controller stack is empty.", error.Message);
        }

        /// <summary>
        /// A presenter that is not a Page, so the controller has nothing to show for it.
        /// </summary>
        private sealed class Headless : PresenterBase<TextModel, string, string>
        {
            public string Title => "Headless";

            public Task<string> RunAsync(string input, PresentationExecutionContext context, CancellationToken cancellationToken)
                => Task.FromResult(input);
        }

        [Fact]
        public async Task PresentersThatCannotBeShownAreRefused()
        {
            var controller = (XamarinFormsNavigationController)Factory().Create();

            // Push refuses it with InvalidOperationException and root with ArgumentException, and
            // neither leaves a presenter counted.
            await Assert.ThrowsAsync<InvalidOperationException>(() => controller.PushAsync(new Headless(), "input"));
            await Assert.ThrowsAsync<ArgumentException>(() => controller.RootAsync(new Headless(), "input"));
            Assert.Equal(0, controller.NavigationStackCount);
        }

        /// <summary>
        /// A model whose input and output types differ from the pushed page's; it is never run.
        /// </summary>
        private sealed class NumberModel : PresentationModelBase<int, int>
        {
        }

        [Fact]
        public async Task PopAsyncOfAnotherShapePopsNothing()
        {
            var controller = (XamarinFormsNavigationController)Factory().Create();
            var page = new TextPage("Edit");
            var pushed = controller.PushAsync(page, "input");

            // Popping with a model that the stack does not hold returns false and leaves the page
            // and its pending task as they were.
            Assert.False(await controller.PopAsync(new NumberModel(), 1));

            Assert.Same(page, controller.CurrentPresenter);
            Assert.False(pushed.IsCompleted);
        }

        [Fact]
        public void DisposePutsBackThePreviousMainPage()
        {
            var previous = new ContentPage();
            this.application.MainPage = previous;
            var controller = (XamarinFormsNavigationController)Factory().Create();
            _ = controller.PushAsync(new TextPage("Edit"), "input");
            Assert.Same(controller, this.application.MainPage);

            // Restores the main page that was set before the controller was created, and empties
            // its presenter stack.
            controller.Dispose();

            Assert.Same(previous, this.application.MainPage);
            Assert.Equal(0, controller.NavigationStackCount);
        }

        [Fact]
        public async Task CreateAsyncGivesAControllerThatPushesAndPops()
        {
            // The controller made asynchronously pushes and pops like one from Create.
            var controller = await Factory().CreateAsync();
            var page = new TextPage("Edit");

            var pushed = controller.PushAsync(page, "input");

            Assert.True(await controller.PopAsync(page.Model, "output"));
            Assert.Equal("output", await pushed);
        }

        [Fact]
        public async Task TheControllerWithSyncPushesAboveItsFirstPage()
        {
            var first = new XamarinFormsPaginaInicial();
            // This controller starts with the given first page at the bottom of its navigation
            // stack, and pushed pages go above it.
            var controller = new XamarinFormsNavigationControllerWithSync(new ApplicationMetadata("App"), new SynchronizationContext(), first);
            var page = new TextPage("Edit");

            _ = controller.PushAsync(page, "input");
            Assert.Equal(new Page[] { first, page }, controller.Navigation.NavigationStack);
            Assert.Equal("Edit", controller.Title);

            var root = new TextPage("Root");
            var rooted = controller.RootAsync(root, "r");
            // Root replaces the first page too, leaving only the new root.
            Assert.Equal(new Page[] { root }, controller.Navigation.NavigationStack);

            Assert.True(await controller.PopAsync(root.Model, "output"));
            Assert.Equal("output", await rooted);
            Assert.Equal("App", controller.Title);
        }

        [Fact]
        public async Task TheControllerWithSyncPopsToItsFirstPage()
        {
            var first = new XamarinFormsPaginaInicial();
            var controller = new XamarinFormsNavigationControllerWithSync(new ApplicationMetadata("App"), new SynchronizationContext(), first);
            _ = controller.PushAsync(new TextPage("First"), "a");
            _ = controller.PushAsync(new TextPage("Second"), "b");

            await controller.PopToRootAsync();

            // Pops down to the first page, which is not counted as a presenter, so the count is 0.
            // The plain controller instead keeps its bottom presenter.
            Assert.Equal(new Page[] { first }, controller.Navigation.NavigationStack);
            Assert.Equal(0, controller.NavigationStackCount);
            Assert.Equal("App", controller.Title);
        }
    }
}

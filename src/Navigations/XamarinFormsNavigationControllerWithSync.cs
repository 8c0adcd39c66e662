/*
 * A Xamarin.Forms NavigationPage that keeps its own stack of presenter handles beside the page
 * stack. Each push or pop goes to Rg.Plugins.Popup when the presenter is a PopupPage, and to the
 * NavigationPage otherwise. The Push and Root overloads put the presenter on screen and then await
 * its lifecycle RunAsync, so the task they return ends with the presenter's output. The Pop
 * overloads remove the top entry and then call Finish on the model. The first push makes this
 * controller the application's MainPage, and Dispose restores the page it replaced.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Solribex.Presentation.View.UseCase;
using Solribex.Validation;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Page = Xamarin.Forms.Page;
using Solribex.Framework.Infraestrutura;
using Rg.Plugins.Popup.Pages;

namespace Solribex.Presentation.View.XamarinForms.Navigations
{
    public sealed class XamarinFormsNavigationControllerWithSync : NavigationPage, NavigationController, IDisposable
    {
        #region Campos 'readonly'

        /// <summary>
        /// Created with this controller and handed to every context that CreateContext builds.
        /// </summary>
        private readonly XamarinFormsMessageDialogWithSync messageDialog;

        /// <summary>
        /// The application name, used as the title whenever the stack is empty or the top presenter
        /// has no title.
        /// </summary>
        private readonly string baseTitle;

        /// <summary>
        /// Stored as given, without a null check, and passed into each execution context.
        /// </summary>
        private readonly SynchronizationContext synchronizationContext;

        /// <summary>
        /// Holds presenters pushed through this controller, popups and pages alike, with the
        /// topmost last. The page given to the constructor never gets an entry.
        /// </summary>
        private readonly Stack<PresenterHandle> navigationStack;

        #endregion

        #region Campos

        /// <summary>
        /// Null until EnsureInitialized runs; Dispose restores it only when it was set.
        /// </summary>
        private Page previousPage;
        
        /// <summary>
        /// Set once by EnsureInitialized and never cleared, so the MainPage swap happens at most
        /// once per instance.
        /// </summary>
        private bool isInitialized;

        #endregion

        #region Métodos de Construção de Instâncias de 'XamarinFormsNavigationControllerWithSync'

        /// <summary>
        /// The initial page becomes the NavigationPage root but gets no entry on navigationStack,
        /// so CurrentPresenter stays null until the first push. Only applicationMetadata is checked
        /// for null.
        /// </summary>
        public XamarinFormsNavigationControllerWithSync(ApplicationMetadata applicationMetadata,
                                                        SynchronizationContext synchronizationContext,
                                                        XamarinFormsPaginaInicial page)

            : base(page)
        {
            if (applicationMetadata is null) throw new ArgumentNullException(nameof(applicationMetadata));
            
            this.synchronizationContext = synchronizationContext;
            this.baseTitle = applicationMetadata.Name;
            base.Title = this.baseTitle;
            this.messageDialog = new XamarinFormsMessageDialogWithSync(this);
            this.navigationStack = new Stack<PresenterHandle>();
        }

        #endregion

        #region Propriedades de Instâncias de 'XamarinFormsNavigationControllerWithSync'

        /// <summary>
        /// Returns null on an empty stack instead of throwing as Peek would.
        /// </summary>
        public PresenterHandle CurrentPresenter
        {
            get => this.navigationStack.TryPeek(out var peek) ? peek : null;
        }

        /// <summary>
        /// Counts popup entries as well as page entries.
        /// </summary>
        public int NavigationStackCount
        {
            get => this.navigationStack.Count;
        }

        #endregion

        /// <summary>
        /// Only the local stack is cleared; pages already on the NavigationPage are left in place.
        /// </summary>
        public void Dispose()
        {
            this.navigationStack.Clear();

            if (!(this.previousPage is null))
            {
                Application.Current.MainPage = this.previousPage;
            }
        }
        
        /// <summary>
        /// Each call builds a new context, but all contexts share the same dialog and
        /// synchronization context.
        /// </summary>
        public PresentationExecutionContext CreateContext()
        {
            return new PresentationExecutionContext(this.messageDialog, this.synchronizationContext);
        }
        
        /// <summary>
        /// Stack.Pop throws InvalidOperationException when the stack is empty. The entry is removed
        /// before the screen is popped, so the kind of presenter decides which navigation service
        /// does the pop.
        /// </summary>
        public async Task InternalPopAsync()
        {
            var currentPresenter = this.navigationStack.Pop();

            switch (currentPresenter)
            {
                // PopupPage derives from Page, so this case must come before the Page case.
                // Otherwise a popup would be popped off the NavigationPage instead of the popup
                // stack.
                case PopupPage _:
                    await this.Navigation.PopPopupAsync(animate: true).WithSync();
                    break;
                case Page _:
                    await this.PopAsync(animated: true).WithSync();
                    break;
                // This path leaves the title unchanged.
                default:
                    Solribex.Throws.IncompleteMatches(currentPresenter);
                    return;
            }

            this.UpdateTitle();
        }
        
        /// <summary>
        /// Throws when no presenter has been pushed. Open popups are dismissed first, because the
        /// page pop below does not touch them.
        /// </summary>
        public async Task PopToRootAsync()
        {
            if (this.NavigationStackCount > 0)
            {
                var popupsOnStackCount = PopupNavigation.Instance.PopupStack.Count;

                if (popupsOnStackCount > 0)
                {
                    await this.Navigation.PopAllPopupAsync(true).WithSync();
                }

                // Entries are popped until the page that PopToRootAsync keeps is on top, so the
                // local stack matches the page stack; the initial page has no entry, so presenters
                // pushed above it are all popped.
                while (this.NavigationStackCount > 0 &&
                       !object.ReferenceEquals(this.CurrentPresenter, this.Navigation.NavigationStack[0]))
                {
                    this.navigationStack.Pop(); 
                }

                // The base call is needed because this class declares its own parameterless
                // PopToRootAsync; without it the method would call itself.
                await base.PopToRootAsync().WithSync();
                
                this.UpdateTitle();
            }
            else
            {
                throw new InvalidOperationException(Messages.NavigationControllerStackIsEmpty);
            }
        }

        /// <summary>
        /// The Pop overloads act only when the top presenter's lifecycle types match the model's
        /// input and output types. Otherwise they return false and leave both stacks untouched. The
        /// presenter is popped before Finish runs, and the bool returned is Finish's result.
        /// </summary>
        public async Task<bool> PopAsync(PresentationModelBase<Void, Void> modelo)
        {
            Requires.NotNull(modelo, nameof(modelo));

            if (this.CurrentPresenter is LifecycleStep<Void, Void>)
            {
                await this.InternalPopAsync().WithSync();
                return await modelo.Finish(Void.Value).WithSync();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same as the Void-only overload, with Finish given Void.Value.
        /// </summary>
        public async Task<bool> PopAsync<TInput>(PresentationModelBase<TInput, Void> modelo)
        {
            Requires.NotNull(modelo, nameof(modelo));

            if (this.CurrentPresenter is LifecycleStep<TInput, Void>)
            {
                await this.InternalPopAsync().WithSync();
                return await modelo.Finish(Void.Value).WithSync();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The output is passed to Finish only after the pop has finished.
        /// </summary>
        public async Task<bool> PopAsync<TOutput>(PresentationModelBase<Void, TOutput> modelo, TOutput output)
        {
            Requires.NotNull(modelo, nameof(modelo));

            if (this.CurrentPresenter is LifecycleStep<Void, TOutput>)
            {
                await this.InternalPopAsync().WithSync();
                return await modelo.Finish(output).WithSync();
            }
            else
            {
                return false;
            }
        }

        public async Task<bool> PopAsync<TInput, TOutput>(PresentationModelBase<TInput, TOutput> modelo, TOutput output)
        {
            Requires.NotNull(modelo, nameof(modelo));

            if (this.CurrentPresenter is LifecycleStep<TInput, TOutput>)
            {
                await this.InternalPopAsync().WithSync();
                return await modelo.Finish(output).WithSync();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The Push overloads push first and then run the presenter. The cast throws
        /// InvalidCastException if the presenter does not implement LifecycleStep with the same
        /// type arguments. CancellationToken.None means the run cannot be cancelled through this
        /// call.
        /// </summary>
        public async Task<Void> PushAsync<TModelo>(PresenterBase<TModelo, Void, Void> presenter)
            where TModelo : PresentationModelBase<Void, Void>
        {
            Requires.NotNull(presenter, nameof(presenter));

            await this.InternalPushAsync(presenter).WithSync();

            return await ((LifecycleStep<Void, Void>)presenter).RunAsync(Void.Value, this.CreateContext(), CancellationToken.None).WithSync();
        }

        public async Task<TOutput> PushAsync<TModelo, TOutput>(PresenterBase<TModelo, Void, TOutput> presenter)
            where TModelo : PresentationModelBase<Void, TOutput>
        {
            Requires.NotNull(presenter, nameof(presenter));

            await this.InternalPushAsync(presenter).WithSync();

            return await ((LifecycleStep<Void, TOutput>)presenter).RunAsync(Void.Value, this.CreateContext(), CancellationToken.None).WithSync();
        }

        public async Task<Void> PushAsync<TModelo, TInput>(PresenterBase<TModelo, TInput, Void> presenter, TInput input)
            where TModelo : PresentationModelBase<TInput, Void>
        {
            Requires.NotNull(presenter, nameof(presenter));

            await this.InternalPushAsync(presenter).WithSync();

            return await ((LifecycleStep<TInput, Void>)presenter).RunAsync(input, this.CreateContext(), CancellationToken.None).WithSync();
        }

        public async Task<TOutput> PushAsync<TModelo, TInput, TOutput>(PresenterBase<TModelo, TInput, TOutput> presenter, TInput input)
            where TModelo : PresentationModelBase<TInput, TOutput>
        {
            Requires.NotNull(presenter, nameof(presenter));

            await this.InternalPushAsync(presenter).WithSync();

            return await ((LifecycleStep<TInput, TOutput>)presenter).RunAsync(input, this.CreateContext(), CancellationToken.None).WithSync();
        }

        /// <summary>
        /// Like PushAsync, except that this presenter replaces everything on screen and on the
        /// local stack before it runs.
        /// </summary>
        public async Task<Void> RootAsync<TModelo>(PresenterBase<TModelo, Void, Void> presenter)
            where TModelo : PresentationModelBase<Void, Void>
        {
            Requires.NotNull(presenter, nameof(presenter));

            await this.InternalRootAsync(presenter).WithSync();

            return await ((LifecycleStep<Void, Void>)presenter).RunAsync(Void.Value, this.CreateContext(), CancellationToken.None).WithSync();
        }

        public async Task<TOutput> RootAsync<TModelo, TOutput>(PresenterBase<TModelo, Void, TOutput> presenter)
            where TModelo : PresentationModelBase<Void, TOutput>
        {
            Requires.NotNull(presenter, nameof(presenter));

            await this.InternalRootAsync(presenter).WithSync();

            return await ((LifecycleStep<Void, TOutput>)presenter).RunAsync(Void.Value, this.CreateContext(), CancellationToken.None).WithSync();
        }

        public async Task<Void> RootAsync<TModelo, TInput>(PresenterBase<TModelo, TInput, Void> presenter, TInput input)
            where TModelo : PresentationModelBase<TInput, Void>
        {
            Requires.NotNull(presenter, nameof(presenter));

            await this.InternalRootAsync(presenter).WithSync();

            return await ((LifecycleStep<TInput, Void>)presenter).RunAsync(input, this.CreateContext(), CancellationToken.None).WithSync();
        }

        public async Task<TOutput> RootAsync<TModelo, TInput, TOutput>(PresenterBase<TModelo, TInput, TOutput> presenter, TInput input)
            where TModelo : PresentationModelBase<TInput, TOutput>
        {
            Requires.NotNull(presenter, nameof(presenter));

            await this.InternalRootAsync(presenter).WithSync();

            return await ((LifecycleStep<TInput, TOutput>)presenter).RunAsync(input, this.CreateContext(), CancellationToken.None).WithSync();
        }

        /// <summary>
        /// The entry is pushed only after the push on screen completes, and only for PopupPage or
        /// Page presenters. EnsureInitialized runs after that, so the first page is already on the
        /// stack when this controller becomes MainPage.
        /// </summary>
        internal async Task InternalPushAsync(PresenterHandle presenter)
        {
            switch (presenter)
            {
                case PopupPage popup:
                    await this.Navigation.PushPopupAsync(popup, animate: true).WithSync();
                    break;
                case Page page:
                    await this.PushAsync(page, animated: true).WithSync();
                    break;
                default:
                    Solribex.Throws.IncompleteMatches(presenter);
                    return;
            }

            this.navigationStack.Push(presenter);

            this.EnsureInitialized();

            this.UpdateTitle();
        }

        /// <summary>
        /// The presenter must be a Page. Because PopupPage derives from Page, a popup presenter
        /// also passes this check.
        /// </summary>
        internal async Task InternalRootAsync(PresenterHandle presenter)
        {
            Requires.Argument(presenter is Page, nameof(presenter), null);

            // Pages are counted as local entries minus the popups shown by the popup service. For
            // example, 3 entries with 1 popup showing gives 2 pages, which leads to the insert
            // branch.
            var popupsOnStackCount = PopupNavigation.Instance.PopupStack.Count;
            var pagesOnStackCount = this.navigationStack.Count - popupsOnStackCount;

            if (popupsOnStackCount > 0)
            {
                await this.Navigation.PopAllPopupAsync(true).WithSync();
            }

            // The stack is cleared before the new presenter goes in, so the new presenter ends up
            // as the only entry.
            this.navigationStack.Clear();

            if (pagesOnStackCount == 0)
            {
                // With no page pushed yet, a plain push is used, and EnsureInitialized runs as
                // part of it.
                await this.InternalPushAsync(presenter).WithSync();
            }
            else
            {
                    // The new page is inserted under the current root, and PopToRootAsync then
                    // removes the rest. For example, the stack [Initial, A, B] becomes [X,
                    // Initial, A, B] and then [X]. Unlike the constructor's page, this root has an
                    // entry on the local stack.
                    this.Navigation.InsertPageBefore((Page) presenter, this.Navigation.NavigationStack[0]);

                    await base.PopToRootAsync().WithSync();

                    this.navigationStack.Push(presenter);

                    this.UpdateTitle();
            }
        }

        /// <summary>
        /// The first call stores the current MainPage and puts this controller in its place; later
        /// calls return at once.
        /// </summary>
        private void EnsureInitialized()
        {
            if (this.isInitialized) return;

            var application = Application.Current;

            this.previousPage = application.MainPage;

            application.MainPage = this;

            this.isInitialized = true;
        }

        /// <summary>
        /// Takes the top presenter's title when it is not null or empty, and uses the application
        /// name otherwise, including when the stack is empty.
        /// </summary>
        private void UpdateTitle()
        {
            var currentPresenter = this.CurrentPresenter;

            base.Title = (currentPresenter is null || string.IsNullOrEmpty(currentPresenter.Title))
                            ? this.baseTitle
                            : currentPresenter.Title;
        }
    }
}

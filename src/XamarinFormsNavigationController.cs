/*
 * Presents screens through a Xamarin.Forms navigation page, showing each presenter as an ordinary
 * page or as an Rg popup page, and keeps its own stack of presenter handles alongside the
 * platform's page and popup stacks. Push and root methods show a presenter, record it, and then
 * return the task of the presenter's RunAsync, called with a fresh execution context. Pop methods
 * check the top presenter's input/output types, remove it, then call Finish on the model. The
 * first push makes this page the application's main page and remembers the old one so Dispose can
 * restore it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Solribex.Framework;
using Solribex.Framework.Infraestrutura;
using Solribex.Presentation.View.UseCase;
using Solribex.Validation;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;

namespace Solribex.Presentation.View.XamarinForms
{
  public sealed class XamarinFormsNavigationController : NavigationPage, NavigationController, IDisposable
  {
    #region Fields

    /// <summary>
    /// Bound to this page and the synchronization context, and shared by every context that
    /// CreateContext builds.
    /// </summary>
    private readonly XamarinFormsMessageDialog messageDialog;
    private readonly string baseTitle;
    private readonly SynchronizationContext synchronizationContext;
    /// <summary>
    /// Holds one entry per page or popup shown through this controller, with the current presenter
    /// on top; InternalRootAsync derives the page count from it by subtracting the popup count.
    /// </summary>
    private readonly Stack<PresenterHandle> navigationStack;

    /// <summary>
    /// Stays null until EnsureInitialized runs on the first push.
    /// </summary>
    private Page previousPage;
    private bool isInitialized;

    #endregion Fields

    #region Construtores

    public XamarinFormsNavigationController(
                                  ApplicationMetadata applicationMetadata,
                                  SynchronizationContext synchronizationContext)
    {
      // Only the metadata is checked; synchronizationContext is passed on as given, even when
      // null.
      if (applicationMetadata is null)
        throw new ArgumentNullException(nameof(applicationMetadata));

      this.synchronizationContext = synchronizationContext;
      this.baseTitle = applicationMetadata.Name;

      Title = baseTitle;

      messageDialog = new XamarinFormsMessageDialog(this, synchronizationContext);
      navigationStack = new Stack<PresenterHandle>();
    }

    #endregion Construtores

    #region Propriedades

    /// <summary>
    /// Yields null on an empty stack, and UpdateTitle then falls back to the base title.
    /// </summary>
    public PresenterHandle CurrentPresenter
      => navigationStack.TryPeek(out var current) ? current : null;

    public int NavigationStackCount => navigationStack.Count;

    #endregion Propriedades

    #region IDisposable

    /// <summary>
    /// Only the handle stack is cleared; platform pages are not popped. The main page is restored
    /// only if a push ever installed this controller.
    /// </summary>
    public void Dispose()
    {
      navigationStack.Clear();

      if (previousPage != null)
        Xamarin.Forms.Application.Current.MainPage = previousPage;
    }

    #endregion IDisposable

    #region NavigationController

    public PresentationExecutionContext CreateContext()
      => new PresentationExecutionContext(messageDialog, synchronizationContext);

    /// <summary>
    /// Stack.Pop throws InvalidOperationException when the stack is empty. The handle is removed
    /// before the platform pop. PopupPage is matched before Page because a popup page is also a
    /// Page.
    /// </summary>
    public async Task InternalPopAsync()
    {
      var currentPresenter = navigationStack.Pop();

      switch (currentPresenter)
      {
        case PopupPage popup:
          await Navigation.PopPopupAsync().WithSync();
          break;

        case Page page:
          await PopAsync().WithSync();
          break;

        default:
          Throws.IncompleteMatches(currentPresenter);
          return;
      }

      UpdateTitle();
    }

    /// <summary>
    /// Keeps only the bottom handle. For example, with four entries, one of them a popup, the
    /// popups are closed, three handles are popped, and the base class pops pages down to the root.
    /// </summary>
    public async Task PopToRootAsync()
    {
      if (NavigationStackCount > 0)
      {
        // This counts the global popup service's stack, not navigationStack.
        var popupsOnStackCount = PopupNavigation.Instance.PopupStack.Count;

        if (popupsOnStackCount > 0)
          await Navigation.PopAllPopupAsync().WithSync();

        while (NavigationStackCount > 1)
          navigationStack.Pop();

        await base.PopToRootAsync().WithSync();
        UpdateTitle();
      }
      else
      {
        throw new InvalidOperationException(Messages.NavigationControllerStackIsEmpty);
      }
    }

    public async Task<bool> PopAsync(PresentationModelBase<Void, Void> modelo)
    {
      Requires.NotNull(modelo, nameof(modelo));

      // Only the top presenter is checked. On a type mismatch nothing is popped and the caller
      // gets false.
      if (!(CurrentPresenter is LifecycleStep<Void, Void> _))
        return false;

      // The pop finishes before Finish runs, so the model's result is delivered after its screen
      // is gone.
      await InternalPopAsync().WithSync();
      return await modelo.Finish(Void.Value).WithSync();
    }

    public async Task<bool> PopAsync<TInput>(PresentationModelBase<TInput, Void> modelo)
    {
      Requires.NotNull(modelo, nameof(modelo));

      if (!(CurrentPresenter is LifecycleStep<TInput, Void> _))
        return false;

      await InternalPopAsync().WithSync();
      return await modelo.Finish(Void.Value).WithSync();
    }

    public async Task<bool> PopAsync<TOutput>(PresentationModelBase<Void, TOutput> modelo, TOutput output)
    {
      Requires.NotNull(modelo, nameof(modelo));

      if (!(CurrentPresenter is LifecycleStep<Void, TOutput> _))
        return false;

      await InternalPopAsync().WithSync();
      return await modelo.Finish(output).WithSync();
    }

    public async Task<bool> PopAsync<TInput, TOutput>(PresentationModelBase<TInput, TOutput> modelo, TOutput output)
    {
      Requires.NotNull(modelo, nameof(modelo));

      if (!(CurrentPresenter is LifecycleStep<TInput, TOutput> _))
        return false;

      await InternalPopAsync().WithSync();
      return await modelo.Finish(output).WithSync();
    }

    /// <summary>
    /// Each push overload shows and records the presenter before the cast and RunAsync. The
    /// returned task is RunAsync's, so it carries the presenter's output.
    /// </summary>
    public async Task<Void> PushAsync<TModelo>(PresenterBase<TModelo, Void, Void> presenter)
      where TModelo : PresentationModelBase<Void, Void>
    {
      Requires.NotNull(presenter, nameof(presenter));

      await InternalPushAsync(presenter).WithSync();
      // CancellationToken.None means this run cannot be cancelled through this controller.
      return await ((LifecycleStep<Void, Void>)presenter).RunAsync(Void.Value, CreateContext(), CancellationToken.None).WithSync();
    }

    public async Task<TOutput> PushAsync<TModelo, TOutput>(PresenterBase<TModelo, Void, TOutput> presenter)
      where TModelo : PresentationModelBase<Void, TOutput>
    {
      Requires.NotNull(presenter, nameof(presenter));

      await InternalPushAsync(presenter).WithSync();
      return await ((LifecycleStep<Void, TOutput>)presenter).RunAsync(Void.Value, CreateContext(), CancellationToken.None).WithSync();
    }

    public async Task<Void> PushAsync<TModelo, TInput>(PresenterBase<TModelo, TInput, Void> presenter, TInput input)
      where TModelo : PresentationModelBase<TInput, Void>
    {
      Requires.NotNull(presenter, nameof(presenter));

      await InternalPushAsync(presenter).WithSync();
      return await ((LifecycleStep<TInput, Void>)presenter).RunAsync(input, CreateContext(), CancellationToken.None).WithSync();
    }

    public async Task<TOutput> PushAsync<TModelo, TInput, TOutput>(PresenterBase<TModelo, TInput, TOutput> presenter, TInput input)
      where TModelo : PresentationModelBase<TInput, TOutput>
    {
      Requires.NotNull(presenter, nameof(presenter));

      await InternalPushAsync(presenter).WithSync();
      return await ((LifecycleStep<TInput, TOutput>)presenter).RunAsync(input, CreateContext(), CancellationToken.None).WithSync();
    }

    /// <summary>
    /// Each root overload replaces the whole stack with the presenter before running it, in the
    /// same way the push overloads do.
    /// </summary>
    public async Task<Void> RootAsync<TModelo>(PresenterBase<TModelo, Void, Void> presenter)
      where TModelo : PresentationModelBase<Void, Void>
    {
      Requires.NotNull(presenter, nameof(presenter));

      await InternalRootAsync(presenter).WithSync();
      return await ((LifecycleStep<Void, Void>)presenter).RunAsync(Void.Value, CreateContext(), CancellationToken.None).WithSync();
    }

    public async Task<TOutput> RootAsync<TModelo, TOutput>(PresenterBase<TModelo, Void, TOutput> presenter)
      where TModelo : PresentationModelBase<Void, TOutput>
    {
      Requires.NotNull(presenter, nameof(presenter));

      await InternalRootAsync(presenter).WithSync();
      return await ((LifecycleStep<Void, TOutput>)presenter).RunAsync(Void.Value, CreateContext(), CancellationToken.None).WithSync();
    }

    public async Task<Void> RootAsync<TModelo, TInput>(PresenterBase<TModelo, TInput, Void> presenter, TInput input)
      where TModelo : PresentationModelBase<TInput, Void>
    {
      Requires.NotNull(presenter, nameof(presenter));

      await InternalRootAsync(presenter).WithSync();
      return await ((LifecycleStep<TInput, Void>)presenter).RunAsync(input, CreateContext(), CancellationToken.None).WithSync();
    }

    public async Task<TOutput> RootAsync<TModelo, TInput, TOutput>(PresenterBase<TModelo, TInput, TOutput> presenter, TInput input)
      where TModelo : PresentationModelBase<TInput, TOutput>
    {
      Requires.NotNull(presenter, nameof(presenter));

      await InternalRootAsync(presenter).WithSync();
      return await ((LifecycleStep<TInput, TOutput>)presenter).RunAsync(input, CreateContext(), CancellationToken.None).WithSync();
    }
    #endregion NavigationController

    /// <summary>
    /// The handle is recorded only after the platform push completes. A handle that is neither a
    /// popup nor a page goes to Throws.IncompleteMatches and is never recorded.
    /// </summary>
    internal async Task InternalPushAsync(PresenterHandle presenter)
    {
      switch (presenter)
      {
        case PopupPage popup:
          await Navigation.PushPopupAsync(popup).WithSync();
          break;

        case Page page:
          await PushAsync(page).WithSync();
          break;

        default:
          Throws.IncompleteMatches(presenter);
          return;
      }

      navigationStack.Push(presenter);

      // Runs after the push, so the first presenter is already on this page when it becomes the
      // main page.
      EnsureInitialized();
      UpdateTitle();
    }

    internal async Task InternalRootAsync(PresenterHandle presenter)
    {
      // Only ordinary pages can become the root; popups are rejected here.
      Requires.Argument(presenter is Page, nameof(presenter), null);

      var popupsOnStackCount = PopupNavigation.Instance.PopupStack.Count;
      // For example, three handles with one popup showing gives two pages.
      var pagesOnStackCount = navigationStack.Count - popupsOnStackCount;

      // Popups are closed first so that the page operations below act on the page stack alone.
      if (popupsOnStackCount > 0)
        await Navigation.PopAllPopupAsync().WithSync();

      navigationStack.Clear();

      // With no pages yet, rooting is a plain push, which also installs this controller as the
      // main page.
      if (pagesOnStackCount == 0)
      {
        await InternalPushAsync(presenter).WithSync();
      }
      else
      {
        // The new page goes below the current bottom page, so PopToRootAsync removes every other
        // page. For example, with pages A and B, inserting R gives R, A, B, which then collapses
        // to R.
        Navigation.InsertPageBefore((Page)presenter, Navigation.NavigationStack[0]);
        await base.PopToRootAsync().WithSync();
        // The stack was cleared above, so the new presenter is now the only entry.
        navigationStack.Push(presenter);
        UpdateTitle();
      }
    }

    /// <summary>
    /// Sets up only once; later calls return at once.
    /// </summary>
    private void EnsureInitialized()
    {
      if (isInitialized)
        return;

      var app = Xamarin.Forms.Application.Current;

      previousPage = app.MainPage;
      app.MainPage = this;

      isInitialized = true;
    }

    private void UpdateTitle()
    {
      var current = CurrentPresenter;
      // A null presenter, or a null or empty presenter title, shows the application name instead.
      Title = current != null && !String.IsNullOrEmpty(current.Title) ? current.Title : baseTitle;
    }
  }
}

// Stand-in for the phone and its renderers: Xamarin.Forms runs in a console, where pages are
// enabled as a renderer would enable them and alerts are asked at standard input.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ConsolePlatform
{
    public static class Forms
    {
        static Forms()
        {
            Device.PlatformServices = new ConsolePlatformServices();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new ConsoleSystemResourcesProvider());
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName, (page, arguments) => ShowAlert(arguments));
        }

        /// <summary>
        /// Starts the platform and the application that runs on it.
        /// </summary>
        public static TApplication Start<TApplication>() where TApplication : Application, new()
        {
            var application = new TApplication();

            // A page that is not platform-enabled queues its alerts and never shows them.
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage) && application.MainPage != null)
                {
                    Enable(application.MainPage);
                    foreach (var element in application.MainPage.Descendants())
                        Enable(element);
                }
            };
            application.DescendantAdded += (sender, e) => Enable(e.Element);

            return application;
        }

        private static void Enable(Element element)
        {
            if (element is VisualElement visualElement)
                visualElement.IsPlatformEnabled = true;
        }

        private static void ShowAlert(AlertArguments arguments)
        {
            Console.WriteLine(arguments.Title);
            Console.WriteLine(arguments.Message);
            Console.WriteLine(arguments.Accept is null ? $"[{arguments.Cancel}]" : $"[{arguments.Accept}] [{arguments.Cancel}]");

            var answer = Console.ReadLine();
            arguments.SetResult(answer != null && answer == arguments.Accept);
        }
    }
}

/*
 * Starts Xamarin.Forms on the console and creates a navigation controller. It then pushes a page
 * whose model asks a yes/no question and pops itself with the answer. Last, it picks files and a
 * shapefile by path and prints each one's name and size.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ConsolePlatform;
using Solribex.Framework.Infraestrutura;
using Solribex.Presentation.View;
using Solribex.Presentation.View.XamarinForms;
using Xamarin.Forms;

// 1. The platform, the application and its navigation controller.
Forms.Start<Application>();
var factory = new XamarinFormsNavigationControllerFactory(new ApplicationMetadata("Example"), new SynchronizationContext());
var controller = factory.Create();

// 2. A page whose use case asks a question and pops itself with the answer.
var answer = await controller.PushAsync(new QuestionPage(new QuestionModel(controller)), "Do you want to open files?");
Console.WriteLine($"PushAsync returned {answer}.");

// 3. Files, then a shapefile's .shp and .dbf, picked by path.
foreach (var file in await new XamarinFormsOpenFileDialog().OpenAsync(true, null))
    Print(file.Value);

var (shpStream, dbfStream) = await new XamarinFormsOpenShapeFileDialog().OpenShapeFileAsync();
if (shpStream != null)
{
    Print(shpStream);
    Print(dbfStream);
}

// Disposes each stream after printing it; the cast throws InvalidCastException for a stream that
// is not a FileStream.
static void Print(Stream stream)
{
    using (stream)
        Console.WriteLine($"{((FileStream)stream).Name}: {stream.Length} bytes");
}

/// <summary>
/// The run that RunAsync starts stays pending until AskAsync pops this model with the answer, and
/// that pop completes the task that PushAsync returned.
/// </summary>
sealed class QuestionModel : PresentationModelBase<string, MessageDialogResult>
{
    private readonly NavigationController controller;

    public QuestionModel(NavigationController controller) => this.controller = controller;

    public async Task AskAsync()
    {
        var answer = await this.Context.MessageDialog.ShowQuestionAsync(this.Input, "Example");
        await this.controller.PopAsync(this, answer);
    }
}

sealed class QuestionPage : ContentPage, PresenterBase<QuestionModel, string, MessageDialogResult>
{
    private readonly QuestionModel model;

    public QuestionPage(QuestionModel model)
    {
        this.model = model;
        this.Title = "Question";
    }

    /// <summary>
    /// Starts the run first, so that Input and Context are set and a run waits for the pop. It then
    /// starts the question without awaiting it.
    /// </summary>
    public Task<MessageDialogResult> RunAsync(string input, PresentationExecutionContext context, CancellationToken cancellationToken)
    {
        var run = this.model.RunAsync(input, context, cancellationToken);
        _ = this.model.AskAsync();
        return run;
    }
}

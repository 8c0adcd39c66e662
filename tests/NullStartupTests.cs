/*
 * Checks that the null lifecycle and null initial navigation hand back tasks that have already
 * completed successfully, with Finish called between the two.
 */
using System.Threading;
using Solribex.Presentation.View.XamarinForms.Navigations;
using Xunit;

namespace Solribex.Presentation.View.XamarinForms.Tests
{
    public class NullStartupTests
    {
        [Fact]
        public void TheNullStartupObjectsCompleteAtOnce()
        {
            var lifecycle = new LifecycleApplicationXamarinFormsNull();

            // IsCompletedSuccessfully is read without awaiting, so the task must already be done
            // when Run returns.
            Assert.True(lifecycle.Run(CancellationToken.None).IsCompletedSuccessfully);
            lifecycle.Finish();
            Assert.True(new NavigationInicialXamarinFormsNull().Inicializacao(CancellationToken.None).IsCompletedSuccessfully);
        }
    }
}

/*
 * Tests SetBindableProperty against a string bindable property that defaults to "old": it stores
 * the value and returns true only when the value differs from the stored one. Equality is the
 * default check, or a supplied comparer.
 */
using System;
using Solribex.Framework;
using Xamarin.Forms;
using Xunit;

namespace Solribex.Presentation.View.XamarinForms.Tests
{
    public class PropertyChangedDispatcherExtensionsTests
    {
        private sealed class Holder : BindableObject
        {
            public static readonly BindableProperty TextProperty
                = BindableProperty.Create(nameof(Text), typeof(string), typeof(Holder), "old");

            public string Text => (string)this.GetValue(TextProperty);
        }

        private readonly PropertyChangedDispatcher dispatcher = new PropertyChangedDispatcher();
        private readonly Holder holder = new Holder();

        [Fact]
        public void SetsOnlyANewValue()
        {
            Assert.False(this.dispatcher.SetBindableProperty(this.holder, Holder.TextProperty, this.holder.Text));
            // A separate string instance with the same characters is rejected, so the default
            // check compares by value.
            Assert.False(this.dispatcher.SetBindableProperty(this.holder, Holder.TextProperty, new string("old".ToCharArray())));
            Assert.Equal("old", this.holder.Text);

            Assert.True(this.dispatcher.SetBindableProperty(this.holder, Holder.TextProperty, "new"));
            Assert.Equal("new", this.holder.Text);

            // Null counts as a value: it replaces "new" once, then a second null is unchanged.
            Assert.True(this.dispatcher.SetBindableProperty<string>(this.holder, Holder.TextProperty, null));
            Assert.Null(this.holder.Text);
            Assert.False(this.dispatcher.SetBindableProperty<string>(this.holder, Holder.TextProperty, null));
        }

        [Fact]
        public void SetsWhenTheComparerSaysTheValuesDiffer()
        {
            // The comparer gets the stored value first; "new" has the same length, 3, as "old", so
            // it is rejected, while "newer", 5, is stored.
            Func<string, string, bool> sameLength = (stored, value) => stored.Length == value.Length;

            Assert.False(this.dispatcher.SetBindableProperty(this.holder, Holder.TextProperty, "new", sameLength));
            Assert.Equal("old", this.holder.Text);

            Assert.True(this.dispatcher.SetBindableProperty(this.holder, Holder.TextProperty, "newer", sameLength));
            Assert.Equal("newer", this.holder.Text);
        }
    }
}

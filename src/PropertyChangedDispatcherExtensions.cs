using System;
using System.Runtime.CompilerServices;

using Solribex.Framework;

using Xamarin.Forms;

namespace Solribex.Presentation.View.XamarinForms
{
    /// <summary>
    /// Extensões para a classe <see cref="PropertyChangedDispatcher"/>.
    /// </summary>
    public static class PropertyChangedDispatcherExtensions
    {
        /// <summary>
        /// Define o valor da propriedade.
        /// </summary>
        /// <typeparam name="T">tipo da propriedade.</typeparam>
        /// <param name="source">propriedade estendida.</param>
        /// <param name="dependencyObject">dependency object.</param>
        /// <param name="property">bindable property.</param>
        /// <param name="value">valor da propriedade.</param>
        /// <param name="propertyName">nome da propriedade.</param>
        /// <returns>retorna verdadeiro se as propriedades são diferentes, caso contrário retorna falso.</returns>
        public static bool SetBindableProperty<T>(this PropertyChangedDispatcher source,
            BindableObject dependencyObject,
            BindableProperty property,
            T value,
            [CallerMemberName] string propertyName = null) where T : IEquatable<T>
        {
            Validation.Requires.NotNull(dependencyObject, "dependencyObject");
            Validation.Requires.NotNull(property, "property");

            // The cast unboxes the stored object, so a property whose stored value is not a T
            // throws InvalidCastException; when the stored value is null and T is a value type the
            // cast also throws.
            var backingField = (T)dependencyObject?.GetValue(property);

            // Same instance, or both null, counts as unchanged and skips the setter.
            if (object.ReferenceEquals(backingField, value))
            {
                return false;
            }

            // A null value differs here from the stored value, so it is written and clears the
            // property; value.Equals is only reached with a non-null value, and backingField may
            // be null there.
            if (value != null &&
                value.Equals(backingField))
            {
                return false;
            }

            // Only reached when the value really differs, so the change notification fires once
            // per real change.
            dependencyObject.SetValue(property, value);
            return true;
        }

        /// <summary>
        /// Define o valor da propriedade.
        /// </summary>
        /// <typeparam name="T">tipo da propriedade.</typeparam>
        /// <param name="source">propriedade estendida.</param>
        /// <param name="dependencyObject">dependency object.</param>
        /// <param name="property">bindable property.</param>
        /// <param name="value">valor da propriedade.</param>
        /// <param name="isEqualComparer">equal comparer.</param>
        /// <param name="propertyName">nome da propriedade.</param>
        /// <returns>retorna verdadeiro se as propriedades são diferentes, caso contrário retorna falso.</returns>
        public static bool SetBindableProperty<T>(this PropertyChangedDispatcher source,
            BindableObject dependencyObject,
            BindableProperty property,
            T value,
            Func<T, T, bool> isEqualComparer,
            [CallerMemberName] string propertyName = null)
        {
            Validation.Requires.NotNull(dependencyObject, "dependencyObject");
            Validation.Requires.NotNull(property, "property");
            Validation.Requires.NotNull(isEqualComparer, "isEqualComparer");

            // The cast runs before the comparer is called, so a stored value that is not a T
            // throws here.
            var backingField = (T)dependencyObject?.GetValue(property);

            if (isEqualComparer == null)
            {
                throw new ArgumentNullException(nameof(isEqualComparer));
            }

            // The comparer gets the stored value first and the new value second; returning true
            // leaves the property untouched and yields false.
            if (isEqualComparer(backingField, value))
                return false;

            // The source and propertyName arguments are not used by either overload.
            dependencyObject.SetValue(property, value);
            return true;
        }
    }
}

/*
 * Defines an ItemsControl whose clear-all button text, style, command and command parameter are
 * dependency properties, so they can be set in XAML, bound or styled. Each CLR property only
 * forwards to GetValue or SetValue, and bindings and styles write the dependency property directly
 * without calling these wrappers. Any logic added to a setter would therefore be skipped; it
 * belongs in property metadata callbacks instead.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MultOptionDataFilter.Controls
{
    public class MultiSelectionFilter : ItemsControl
    {
        /// <summary>
        ///     Gets or sets a value indicating the customized "Clear all" button text.
        ///     The default value is "Clear all"
        /// </summary>
        public string ClearAllBttonText
        {
            get { return (string) GetValue(ClearAllBttonTextProperty); }
            set { SetValue(ClearAllBttonTextProperty, value); }
        }

        /// <summary>
        /// Null by default, since its metadata supplies no style.
        /// </summary>
        public Style ClearAllButtonStyle
        {
            get { return (Style) GetValue (ClearAllButtonStyleProperty); }
            set { SetValue (ClearAllButtonStyleProperty, value); }
        }

        public ICommand ClearAllCommand
        {
            // Registration as ICommand makes SetValue reject other types, so this cast sees only
            // an ICommand or null.
            get { return (ICommand) GetValue (ClearAllCommandProperty); }
            set { SetValue (ClearAllCommandProperty, value); }
        }

        public object ClearAllCommandParameter
        {
            // Returned uncast because the property is registered as object, so any value,
            // including null, passes through.
            get { return GetValue (ClearAllCommandParameterProperty); }
            set { SetValue (ClearAllCommandParameterProperty, value); }
        }
        
        /// <summary>
        ///     Identifies the <see cref="ClearAllBttonText" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty ClearAllBttonTextProperty =
                DependencyProperty.Register("ClearAllBttonText", typeof (string), typeof (MultiSelectionFilter), new PropertyMetadata("Clear all"));

        public static readonly DependencyProperty ClearAllButtonStyleProperty =
                DependencyProperty.Register("ClearAllButtonStyle", typeof (Style), typeof(MultiSelectionFilter), new PropertyMetadata(null));

        public static readonly DependencyProperty ClearAllCommandParameterProperty =
             DependencyProperty.Register("ClearAllCommandParameter", typeof(object), typeof(MultiSelectionFilter), new PropertyMetadata(null));

        public static readonly DependencyProperty ClearAllCommandProperty =
             DependencyProperty.Register("ClearAllCommand", typeof(ICommand), typeof(MultiSelectionFilter), new PropertyMetadata(null));

        public MultiSelectionFilter()
        {
            // Without this key WPF finds no default template and the control renders
            // nothing.
            DefaultStyleKey = typeof (MultiSelectionFilter);
        }
    }
}

// Stand-in for the NumericUpDown control of the MaterialDesignThemes package, which the registry
// here does not serve. It holds only what the windows call: a text box whose text is the number.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    public class NumericUpDown : TextBox
    {
        /// <summary>
        /// The number the user typed, or 0 while the text is no whole number.
        /// </summary>
        public int Value
        {
            get { return int.TryParse(Text, out var value) ? value : 0; }
            set { Text = value.ToString(); }
        }
    }
}

/*
 * Code-behind for a MAUI resource dictionary filled from its paired XAML.
 */
using Microsoft.Maui.Controls;

namespace MauiServices.Styles {
    public partial class CommonStyles : global::Microsoft.Maui.Controls.ResourceDictionary {
        public CommonStyles() {
            // Loads the XAML-declared resources; without it the dictionary stays empty.
            InitializeComponent();
        }
    }
}

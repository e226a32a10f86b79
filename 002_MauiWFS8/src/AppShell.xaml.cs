/*
 * Shell page whose structure comes from its XAML, loaded by InitializeComponent.
 */
using MauiWFS8.Views;

namespace MauiWFS8;
public partial class AppShell : Microsoft.Maui.Controls.Shell
	{
	public AppShell()
		{
		InitializeComponent();
		}
	}

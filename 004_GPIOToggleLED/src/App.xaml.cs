using System.Windows;

namespace GPIO_ToggleLED;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
}

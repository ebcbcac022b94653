using System.Windows;

namespace SPIADC2;
/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
}

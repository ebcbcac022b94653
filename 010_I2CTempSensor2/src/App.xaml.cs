using System.Windows;
using Ixnorel.TMP102;

namespace I2CTempSensor2
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}

using System.Windows;

namespace SPIADC
{
    public partial class App : Application
    {
    }
}

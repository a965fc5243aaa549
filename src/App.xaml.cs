using System.Windows;
using System.Windows.Threading;

namespace BelvaRa
{
    public partial class App : Application
    {
        /// <summary>
        /// Bound by Exit in App.xaml; renaming or removing it breaks the build.
        /// </summary>
        void Application_Exit(object sender, ExitEventArgs e)
        {

        }
    }
}

using System.Windows;
using System.Windows.Threading;

namespace BelvaRa
{
    public partial class App : Application
    {
        /// <summary>
        /// The Ethernet send and receive windows use the Windows code pages 1250 to 1257, which
        /// .NET provides only once this provider is registered. MsComms relies on it too: it decodes
        /// USB replies with code page 0, which is the system code page only with the provider.
        /// </summary>
        public App()
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Bound by Exit in App.xaml; renaming or removing it breaks the build.
        /// </summary>
        void Application_Exit(object sender, ExitEventArgs e)
        {

        }
    }
}

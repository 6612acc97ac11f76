namespace TELRARA900ShutdownMonitor
{
    public partial class App : System.Windows.Application
    {
    }
}

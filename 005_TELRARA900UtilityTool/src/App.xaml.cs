using System.Windows;
using TELRARA900UtilityTool.Utility.CodecUnit;

namespace TELRARA900UtilityTool
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
    }
}

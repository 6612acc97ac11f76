/*
 * Shows or hides the maintenance page's settings and data-delete tabs according to two application
 * settings, selecting whichever tab stays visible.
 */
using System.Windows;

namespace TELRARA900UtilityTool.Page
{
    /// <summary>
    /// MaintenancePage.xaml の相互作用ロジック
    /// </summary>
    public partial class MaintenancePage
    {
        public MaintenancePage()
        {
            InitializeComponent();
            // タブの表示設定
            InitializeTabPage();
        }

        private void InitializeTabPage()
        {
            // When both settings are false only this first branch runs, so the settings tab is
            // hidden and the delete tab stays visible and selected.
            if (!Properties.Settings.Default.TAB_MAINTE_PARAMETER)
            {
                this.TabSettingData.Visibility = Visibility.Collapsed;
                this.TabSettingData.IsSelected = false;
                this.TabFaceDataDelete.IsSelected = true;
            }
            else if (!Properties.Settings.Default.TAB_MAINTE_DATAINIT)
            {
                this.TabFaceDataDelete.Visibility = Visibility.Collapsed;
                this.TabFaceDataDelete.IsSelected = false;
                this.TabSettingData.IsSelected = true;
            }
            else
            {
                // When both are enabled, both tab headers are shown; the first tab stays selected
                // by default.
                this.TabSettingData.Visibility = Visibility.Visible;
                this.TabFaceDataDelete.Visibility = Visibility.Visible;
            }
        }
    }
}

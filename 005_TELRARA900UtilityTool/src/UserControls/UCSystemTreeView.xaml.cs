/*
 * Turns the tree view's selection changes and two button clicks into three bubbling routed events,
 * TreeViewSelect, TreeViewMake and TreeViewCheck, so an enclosing window can react without
 * reaching into the control. Each handler raises its event with bare RoutedEventArgs, so listeners
 * get no selected item or button data and must read what they need from the control itself.
 */
using System.Windows;
using System.Windows.Controls;
using TELRARA900UtilityTool.Utility;

namespace TELRARA900UtilityTool.UserControls
{
    /// <summary>
    /// UCSystemTreeView.xaml の相互作用ロジック
    /// </summary>
    public partial class UCSystemTreeView : UserControl
    {
        // TreeView Event
        public static readonly RoutedEvent TreeViewSelectEvent = EventManager.RegisterRoutedEvent("TreeViewSelect", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCSystemTreeView));
        public static readonly RoutedEvent TreeViewMakeEvent = EventManager.RegisterRoutedEvent("TreeViewMake", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCSystemTreeView));
        public static readonly RoutedEvent TreeViewCheckEvent = EventManager.RegisterRoutedEvent("TreeViewCheck", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCSystemTreeView));

        /// <summary>
        /// Each wrapper forwards to AddHandler and RemoveHandler, so because the events bubble,
        /// handlers can be attached on this control or on any ancestor of it.
        /// </summary>
        public event RoutedEventHandler TreeViewSelect { add { this.AddHandler(TreeViewSelectEvent, value); } remove { this.RemoveHandler(TreeViewSelectEvent, value); } }
        public event RoutedEventHandler TreeViewMake { add { this.AddHandler(TreeViewMakeEvent, value); } remove { this.RemoveHandler(TreeViewMakeEvent, value); } }
        public event RoutedEventHandler TreeViewCheck { add { this.AddHandler(TreeViewCheckEvent, value); } remove { this.RemoveHandler(TreeViewCheckEvent, value); } }

        private string brokerHeader = Properties.Resources.msg0300;
        private string facematchHeader = Properties.Resources.msg0301;
        private string cameraHeader = Properties.Resources.msg0302;
        private string noCameraHeader = Properties.Resources.msg0303;

        public UCSystemTreeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fires on every change of the selected item; RaiseEvent sets this control as the source,
        /// so handlers see the user control rather than the inner tree.
        /// </summary>
        private void TreeSystemView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Sendする人のFunctionを含むRoutedEventArgsを作る
            RoutedEventArgs args = new RoutedEventArgs(UCSystemTreeView.TreeViewSelectEvent);
            this.RaiseEvent(args);
        }

        // Buttonがクリックされたときの動作
        // Sendする人
        private void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            // Sendする人のFunctionを含むRoutedEventArgsを作る
            RoutedEventArgs args = new RoutedEventArgs(UCSystemTreeView.TreeViewMakeEvent);
            // Listeners tell the two buttons apart only by which routed event arrives, since no
            // button reference travels with the args.
            this.RaiseEvent(args);
        }

        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            // Sendする人のFunctionを含むRoutedEventArgsを作る
            RoutedEventArgs args = new RoutedEventArgs(UCSystemTreeView.TreeViewCheckEvent);
            this.RaiseEvent(args);
        }
    }
}

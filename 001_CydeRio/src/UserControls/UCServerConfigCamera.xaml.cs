/*
 * A WPF user control that turns a click on its edit button into a bubbling CameraEdit routed
 * event, so an ancestor element can react without referencing this control. The CameraEdit wrapper
 * only forwards handlers to the routed event registration.
 */
using System.Data.Common;
using System.Windows;
using System.Windows.Controls;

namespace CydeRio.UserControls
{
    /// <summary>
    /// UCServerConfigCamera.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UCServerConfigCamera : UserControl
    {
        #region Event
        /// <summary>
        /// Bubble routing sends the event upward from this control through its ancestors until a
        /// handler marks it handled.
        /// </summary>
        public static readonly RoutedEvent CameraEditEvent =
               EventManager.RegisterRoutedEvent(
                  "CameraEdit", RoutingStrategy.Bubble,
                  typeof(RoutedEventHandler), typeof(UCServerConfigCamera));

        public event RoutedEventHandler CameraEdit
        {
            add
            {
                this.AddHandler(CameraEditEvent, value);
            }
            remove
            {
                this.RemoveHandler(CameraEditEvent, value);
            }
        }

        #endregion Event

        public UCServerConfigCamera()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 카메라 정보 편집 버튼 클릭 이벤트 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // RaiseEvent sets Source to this instance, so one shared ancestor handler can tell
            // which control was clicked.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(UCServerConfigCamera.CameraEditEvent);
            RaiseEvent(newEventArgs);
        }
    }
}

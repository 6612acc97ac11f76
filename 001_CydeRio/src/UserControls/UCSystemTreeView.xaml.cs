using System.Windows;
using System.Windows.Controls;
using CydeRio.Utilities;

namespace CydeRio.UserControls
{
    /// <summary>
    /// UCSystemTreeView.xaml 
    /// UCSystemTreeView.xaml에 대한 상호 작용 논리
    ///     
    /// 좌측 시스템트리.
    /// </summary>
    public partial class UCSystemTreeView : UserControl
    {
        #region [전역변수]        

        /// <summary>
        /// Header texts come from the resource file so the tree labels follow the UI language;
        /// these fields are only read here, never changed.
        /// </summary>
        string brokerHeader = Properties.Resources.msg0300; //브로커
        string facematchHeader = Properties.Resources.msg0301; //페이스매치서버
        string cameraHeader = Properties.Resources.msg0302; //카메라
        string noCameraHeader = Properties.Resources.msg0303; //무카메라
        string terminalHeader = Properties.Resources.msg0304; //안면인증단말        
        string clientHeader = Properties.Resources.msg0305; //안면인증클라이언트

        #endregion
                

        #region [초기화]
        /// <summary>
        /// 초기화
        /// </summary>
        public UCSystemTreeView()
        {
            InitializeComponent();
        }

        #endregion


        /// <summary>
        /// 트리노드 선택시 (이벤트처리,사용안함)
        /// </summary>
        private void TreeSystemView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
        }


        #region [등록버튼]
        /// <summary>
        /// TreeViewSelect is registered but nothing in this control raises it; a host that
        /// subscribes gets no calls from this class.
        /// </summary>
        public static readonly RoutedEvent TreeViewSelectEvent = EventManager.RegisterRoutedEvent("TreeViewSelect", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCSystemTreeView));
        public event RoutedEventHandler TreeViewSelect
        {
            add
            {
                AddHandler(TreeViewSelectEvent, value);
            }
            remove
            {
                RemoveHandler(TreeViewSelectEvent, value);
            }
        }
        


		/// <summary>
		/// The control does not add anything itself: it only bubbles TreeViewAdd so the host window
		/// decides what to create for the selected node.
		/// </summary>
		private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(UCSystemTreeView.TreeViewAddEvent);
            RaiseEvent(args);
        }

        #endregion

        #region [등록버튼 이벤트처리]

        /// <summary>
        /// Bubble routing lets any ancestor, such as the host window, catch the event with
        /// AddHandler without holding a reference to this control.
        /// </summary>
        public static readonly RoutedEvent TreeViewAddEvent = EventManager.RegisterRoutedEvent("TreeViewAdd", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCSystemTreeView));
        public event RoutedEventHandler TreeViewAdd
        {
            add
            {
                AddHandler(TreeViewAddEvent, value);
            }
            remove
            {
                RemoveHandler(TreeViewAddEvent, value);
            }
        }

        #endregion



        #region [삭제버튼]
        /// <summary>
        /// Event names given to RegisterRoutedEvent must be unique per owner type; registering the
        /// same name twice on UCSystemTreeView throws at type load.
        /// </summary>
        public static readonly RoutedEvent TreeViewDeleteEvent = EventManager.RegisterRoutedEvent("TreeViewDelete", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCSystemTreeView));
        public event RoutedEventHandler TreeViewDelete
        {
            add
            {
                AddHandler(TreeViewDeleteEvent, value);
            }
            remove
            {
                RemoveHandler(TreeViewDeleteEvent, value);
            }
        }

        /// <summary>
        /// The deletion itself is left to the host that handles TreeViewDelete.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(UCSystemTreeView.TreeViewDeleteEvent);
            RaiseEvent(args);
        }

        #endregion


    }
}

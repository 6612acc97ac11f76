/*
 * Builds one node of a device tree from a kind code, IP address, alive-space ID and MAC address.
 * Besides storing those values in read-only dependency properties, the constructor uses the kind
 * code to pick the node's icon from images packed with the application. For some kinds it also
 * picks a context menu label from the localized resource class. Kinds 0 to 4 stand for broker,
 * video analyzer, camera, GSM/MD and monitoring terminal, and any other kind gets neither icon nor
 * label.
 */
using System;
using System.Windows;

namespace CydeRio.MapView
{
    /// <summary>
    /// ノードツリーの項目クラスです。
    /// </summary>
    class MappingNodeTreeItem : DependencyObject
    {
        /// <summary>
        /// ノード種別を保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey NodeKindPropertyKey = DependencyProperty.RegisterReadOnly("NodeKind", typeof(int), typeof(MappingNodeTreeItem), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// 生存空間IDを保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey NodeAliveIdPropertyKey = DependencyProperty.RegisterReadOnly("NodeAliveId", typeof(string), typeof(MappingNodeTreeItem), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// IPアドレスを保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey NodeIPAPropertyKey = DependencyProperty.RegisterReadOnly("NodeIPA", typeof(string), typeof(MappingNodeTreeItem), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// ポート番号を保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey NodePortPropertyKey = DependencyProperty.RegisterReadOnly("NodePort", typeof(string), typeof(MappingNodeTreeItem), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// 接続装置種別を保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey NodeTypePropertyKey = DependencyProperty.RegisterReadOnly("NodeType", typeof(string), typeof(MappingNodeTreeItem), new PropertyMetadata()); // メタデータ(既定値等)
        
        /// <summary>
        /// 装置番号を保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey NodeNoPropertyKey = DependencyProperty.RegisterReadOnly("NodeNo", typeof(string), typeof(MappingNodeTreeItem), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// 冗長運転対象のプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey NodeRedunPropertyKey = DependencyProperty.RegisterReadOnly("NodeRedundancy", typeof(string), typeof(MappingNodeTreeItem), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// ノードツリーのアイコンを保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey IconPropertyKey = DependencyProperty.RegisterReadOnly("Icon", typeof(System.Windows.Media.ImageSource), typeof(MappingNodeTreeItem), new PropertyMetadata(null)); // メタデータ(既定値等)

        /// <summary>
        /// コンテキストメニューを保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey ContextMenuPropertyKey = DependencyProperty.RegisterReadOnly("ContextMenu", typeof(string), typeof(MappingNodeTreeItem), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// MACアドレスを保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey NodeMacPropertyKey = DependencyProperty.RegisterReadOnly("NodeMac", typeof(string), typeof(MappingNodeTreeItem), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// ノード種別のプロパティ
        /// </summary>
        public int NodeKind
        {
            // Returns the raw kind code as passed, including values outside 0 to 4 that the
            // constructor's switch does not handle.
            get { return (int)GetValue(NodeKindPropertyKey.DependencyProperty); }
            private set { SetValue(NodeKindPropertyKey, value); }
        }

        /// <summary>
        /// 生存空間IDのプロパティ
        /// </summary>
        public string NodeAliveId
        {
            get { return (string)GetValue(NodeAliveIdPropertyKey.DependencyProperty); }
            private set { SetValue(NodeAliveIdPropertyKey, value); }
        }

        /// <summary>
        /// IPアドレスのプロパティ
        /// </summary>
        public string NodeIPA
        {
            get { return (string)GetValue(NodeIPAPropertyKey.DependencyProperty); }
            private set { SetValue(NodeIPAPropertyKey, value); }
        }

        /// <summary>
        /// ポート番号のプロパティ
        /// </summary>
        public string NodePort
        {
            get { return (string)GetValue(NodePortPropertyKey.DependencyProperty); }
            private set { SetValue(NodePortPropertyKey, value); }
        }

        /// <summary>
        /// 接続装置種別のプロパティ
        /// </summary>
        public string NodeType
        {
            get { return (string)GetValue(NodeTypePropertyKey.DependencyProperty); }
            private set { SetValue(NodeTypePropertyKey, value); }
        }

        /// <summary>
        /// 装置番号のプロパティ
        /// </summary>
        public string NodeNo
        {
            get { return (string)GetValue(NodeNoPropertyKey.DependencyProperty); }
            private set { SetValue(NodeNoPropertyKey, value); }
        }

        /// <summary>
        /// 冗長運転対象のプロパティ
        /// </summary>
        public string NodeRedundancy
        {
            get { return (string)GetValue(NodeRedunPropertyKey.DependencyProperty); }
            private set { SetValue(NodeRedunPropertyKey, value); }
        }

        /// <summary>
        /// ノードツリーのアイコンのプロパティ
        /// </summary>
        public System.Windows.Media.ImageSource Icon
        {
            // This is null until the constructor's switch sets it. Kinds outside 0 to 4 keep the
            // null default registered with the key.
            get { return (System.Windows.Media.ImageSource)GetValue(IconPropertyKey.DependencyProperty); }
            private set { SetValue(IconPropertyKey, value); }
        }

        /// <summary>
        /// コンテキストメニューのプロパティ
        /// </summary>
        public string ContextMenu
        {
            // Holds a resource string, not a menu object. For kinds 2 and 4 and for unknown kinds
            // it stays null, so a view bound to it sees no value.
            get { return (string)GetValue(ContextMenuPropertyKey.DependencyProperty); }
            private set { SetValue(ContextMenuPropertyKey, value); }
        }

        /// <summary>
        /// MACアドレスのプロパティ
        /// </summary>
        public string NodeMac
        {
            // The constructor sets this property from its mac argument.
            get { return (string)GetValue(NodeMacPropertyKey.DependencyProperty); }
            private set { SetValue(NodeMacPropertyKey, value); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="kind">ノード種別</param>
        /// <param name="ipa">IPアドレス</param>
        /// <param name="aliveid">生存空間ID</param>
        /// <param name="mac">MACアドレス</param>
        public MappingNodeTreeItem(int kind, string ipa, string aliveid, string mac)
        {
            // The plain values are stored first. The switch below only adds the icon and menu text
            // derived from kind.
            NodeKind = kind;
            NodeAliveId = aliveid;
            NodeIPA = ipa;
            NodeMac = mac;

            // For example, kind 2 (camera) gets t_camera_01.png and no menu text, while kind 3
            // gets terminal.png plus cmsg1003.
            switch (kind)
            {
                // ブローカ
                case 0:
                    // Each node creates its own BitmapImage from a pack URI, so nodes never share
                    // image objects, and the image must be built into the application for the URI
                    // to resolve.
                    Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,/Images/icon_broker.png"));
                    // The label is read with the current Resources.Culture and then kept, so it
                    // does not follow a later culture change on this node.
                    ContextMenu = CydeRio.Properties.Resources.cmsg1001;
                    break;

                // 映像分析装置
                case 1:
                    Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,/Images/icon_fm.png"));
                    ContextMenu = CydeRio.Properties.Resources.cmsg1002;
                    break;

                // カメラ
                case 2:
                    // Cameras get an icon but no context menu label.
                    Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,/Images/t_camera_01.png"));
                    break;

                // GSM/MD
                case 3:
                    // Kinds 3 and 4 share terminal.png, but only kind 3 gets a context menu label.
                    Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,/Images/terminal.png"));
                    ContextMenu = CydeRio.Properties.Resources.cmsg1003;
                    break;

                // 監視端末
                case 4:
                    Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,/Images/terminal.png"));
                    break;

                default:
                    break;
            }
        }
    }
}

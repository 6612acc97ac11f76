/*
 * Describes one connected device for a grid in the connection-device settings dialog: sequence,
 * alive-space ID, IP address, port, device type, device number and redundancy entry. Every field
 * is a string in a read-only dependency property, so numeric values such as the sequence or port
 * reach the view as text already formatted by the caller. The seven-argument constructor is the
 * only writer and copies each argument into its property in signature order.
 */
using System.Windows;

namespace CydeRio.MapView
{
    /// <summary>
    /// TELRARA900接続装置情報ダイアログのデータグリッドビューの項目クラスです。
    /// </summary>
    class MappingItemNode : DependencyObject
    {
        /// <summary>
        /// ノード情報SEQを保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey NodeSeqPropertyKey = DependencyProperty.RegisterReadOnly("NodeSeq", typeof(string), typeof(MappingItemNode), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// 生存空間IDを保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey NodeAliveIdPropertyKey = DependencyProperty.RegisterReadOnly("NodeAliveId", typeof(string), typeof(MappingItemNode), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// IPアドレスを保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey NodeIPAPropertyKey = DependencyProperty.RegisterReadOnly("NodeIPA", typeof(string), typeof(MappingItemNode), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// ポート番号を保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey NodePortPropertyKey = DependencyProperty.RegisterReadOnly("NodePort", typeof(string), typeof(MappingItemNode), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// 接続装置種別を保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey NodeTypePropertyKey = DependencyProperty.RegisterReadOnly("NodeType", typeof(string), typeof(MappingItemNode), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// 装置番号を保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey NodeNoPropertyKey = DependencyProperty.RegisterReadOnly("NodeNo", typeof(string), typeof(MappingItemNode), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// 冗長運転対象の情報を保持するプロパティ
        /// </summary>
        private static readonly DependencyPropertyKey NodeRedunPropertyKey = DependencyProperty.RegisterReadOnly("NodeRedundancy", typeof(string), typeof(MappingItemNode), new PropertyMetadata()); // メタデータ(既定値等)

        /// <summary>
        /// ノード情報SEQのプロパティ
        /// </summary>
        public string NodeSeq
        {
            // This is a string, not a number, so any text sort on the column puts "10" before "9".
            get { return (string)GetValue(NodeSeqPropertyKey.DependencyProperty); }
            private set { SetValue(NodeSeqPropertyKey, value); }
        }

        /// <summary>
        /// 生存空間IDのプロパティ
        /// </summary>
        public string NodeAliveId
        {
            // The ID is stored and shown as the caller's text. No parsing or validation happens
            // here.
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
            // The port is kept as text with no range check, so values outside 0 to 65535 or
            // non-numeric strings are stored as they arrive.
            get { return (string)GetValue(NodePortPropertyKey.DependencyProperty); }
            private set { SetValue(NodePortPropertyKey, value); }
        }

        /// <summary>
        /// 接続装置種別のプロパティ
        /// </summary>
        public string NodeType
        {
            // Holds whatever text the caller passes. No mapping from codes to labels happens here,
            // unlike the notification destination row.
            get { return (string)GetValue(NodeTypePropertyKey.DependencyProperty); }
            private set { SetValue(NodeTypePropertyKey, value); }
        }

        /// <summary>
        /// 装置番号のプロパティ
        /// </summary>
        public string NodeNo
        {
            // The device number is text too, so any padding or numbering format is up to the
            // caller.
            get { return (string)GetValue(NodeNoPropertyKey.DependencyProperty); }
            private set { SetValue(NodeNoPropertyKey, value); }
        }

        /// <summary>
        /// 冗長運転対象の情報
        /// </summary>
        public string NodeRedundancy
        {
            // Bindings use the name NodeRedundancy, which is the name the key registers. The
            // shorter field name is only used inside the class.
            get { return (string)GetValue(NodeRedunPropertyKey.DependencyProperty); }
            private set { SetValue(NodeRedunPropertyKey, value); }
        }

        /// <summary>
        /// 接続装置情報設定ダイアログのDataGridに表示するデータのコンストラクタ
        /// </summary>
        /// <param name="seq">ノード情報SEQ</param>
        /// <param name="aliveid">生存空間ID</param>
        /// <param name="ipa">IPアドレス</param>
        /// <param name="port">ポート番号</param>
        /// <param name="nodetype">接続装置種別</param>
        /// <param name="nodeno">装置番号</param>
        /// <param name="redun">冗長運転対象</param>
        public MappingItemNode(string seq, string aliveid, string ipa, string port, string nodetype, string nodeno, string redun)
        {
            // All seven parameters are strings, so swapping two arguments at a call site still
            // compiles but fills the wrong columns. Callers must keep the signature order: seq,
            // aliveid, ipa, port, nodetype, nodeno, redun.
            NodeSeq = seq;
            NodeAliveId = aliveid;
            NodeIPA = ipa;
            NodePort = port;
            NodeType = nodetype;
            NodeNo = nodeno;
            NodeRedundancy = redun;
        }
    }
}

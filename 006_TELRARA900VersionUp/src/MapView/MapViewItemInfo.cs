/*
 * Defines four read-only WPF data records: camera settings, node, notification destination and
 * terminal. Each is a DependencyObject whose properties are registered with RegisterReadOnly, and
 * each class keeps its DependencyPropertyKey fields private. Only code inside the class can write
 * the values, so after the constructor copies its arguments, outside code and bindings can only
 * read them. The values then stay as the constructor left them, because nothing else in these
 * classes calls the private setters.
 */
using System.Windows;
using TELRARA900VersionUp;
using TELRARA900VersionUp.Properties;

namespace TELRARA900VersionUp.MapView
{
    /// <summary>
    /// カメラ設定情報
    /// </summary>
    class MappingItemCamSetting : DependencyObject
    {
        /// <summary>
        /// Each key is private and registered with PropertyMetadata that has no default, so a
        /// string property reads as null until it is set. Readers go through
        /// key.DependencyProperty, and writers need the key itself.
        /// </summary>
        private static readonly DependencyPropertyKey CamNoPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "CamNo", typeof(string), typeof(MappingItemCamSetting), new PropertyMetadata());

        private static readonly DependencyPropertyKey CamIpaPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "CamIpa", typeof(string), typeof(MappingItemCamSetting), new PropertyMetadata());

        private static readonly DependencyPropertyKey CamMacPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "CamMac", typeof(string), typeof(MappingItemCamSetting), new PropertyMetadata());

        private static readonly DependencyPropertyKey CamGuidPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "CamGuid", typeof(string), typeof(MappingItemCamSetting), new PropertyMetadata());

        private static readonly DependencyPropertyKey CamStatusPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "CamStatus", typeof(string), typeof(MappingItemCamSetting), new PropertyMetadata());

        public string CamNo
        {
            // GetValue takes the public DependencyProperty from the key, but SetValue must be
            // given the key. Passing the key is what allows writing a property registered as
            // read-only.
            get { return (string)this.GetValue(CamNoPropertyKey.DependencyProperty); }
            private set { this.SetValue(CamNoPropertyKey, value); }
        }

        public string CamIpa
        {
            get { return (string)this.GetValue(CamIpaPropertyKey.DependencyProperty); }
            private set { this.SetValue(CamIpaPropertyKey, value); }
        }

        public string CamMac
        {
            get { return (string)this.GetValue(CamMacPropertyKey.DependencyProperty); }
            private set { this.SetValue(CamMacPropertyKey, value); }
        }

        public string CamGuid
        {
            get { return (string)this.GetValue(CamGuidPropertyKey.DependencyProperty); }
            private set { this.SetValue(CamGuidPropertyKey, value); }
        }

        public string CamStatus
        {
            get { return (string)this.GetValue(CamStatusPropertyKey.DependencyProperty); }
            private set { this.SetValue(CamStatusPropertyKey, value); }
        }

        /// <summary>
        /// The camera number arrives as a short and is stored as text. The other four arguments are
        /// stored as given, with no checks.
        /// </summary>
        public MappingItemCamSetting(short no, string ipa, string mac, string guid, string status)
        {
            // D3 pads the number to at least three digits: 7 gives "007" and 42 gives "042". The
            // value 1234 stays "1234", and -5 gives "-005".
            this.CamNo = string.Format("{0:D3}", no);
            this.CamIpa = ipa;
            this.CamMac = mac;
            this.CamGuid = guid;
            this.CamStatus = status;

        }
    }


    /// <summary>
    /// Node情報
    /// </summary>
    class MappingItemNode : DependencyObject
    {
        /// <summary>
        /// These keys follow the same pattern as the camera keys. Every value is a string,
        /// including the port and node number, so they are shown as passed in and never parsed.
        /// </summary>
        private static readonly DependencyPropertyKey NodeAliveIdPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "NodeAliveId", typeof(string), typeof(MappingItemNode), new PropertyMetadata());

        private static readonly DependencyPropertyKey NodeIPAPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "NodeIPA", typeof(string), typeof(MappingItemNode), new PropertyMetadata());

        private static readonly DependencyPropertyKey NodePortPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "NodePort", typeof(string), typeof(MappingItemNode), new PropertyMetadata());

        private static readonly DependencyPropertyKey NodeTypePropertyKey
            = DependencyProperty.RegisterReadOnly(
                "NodeType", typeof(string), typeof(MappingItemNode), new PropertyMetadata());

        private static readonly DependencyPropertyKey NodeNoPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "NodeNo", typeof(string), typeof(MappingItemNode), new PropertyMetadata());

        /// <summary>
        /// The property is registered under the name "NodeRedundancy", which matches its wrapper
        /// property. Code that looks the property up by its registered name must use that name, not
        /// the field name.
        /// </summary>
        private static readonly DependencyPropertyKey NodeRedunPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "NodeRedundancy", typeof(string), typeof(MappingItemNode), new PropertyMetadata());

        private static readonly DependencyPropertyKey NodeMacPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "NodeMac", typeof(string), typeof(MappingItemNode), new PropertyMetadata());

        public string NodeAliveId
        {
            get { return (string)this.GetValue(NodeAliveIdPropertyKey.DependencyProperty); }
            private set { this.SetValue(NodeAliveIdPropertyKey, value); }
        }

        public string NodeIPA
        {
            get { return (string)this.GetValue(NodeIPAPropertyKey.DependencyProperty); }
            private set { this.SetValue(NodeIPAPropertyKey, value); }
        }

        public string NodePort
        {
            get { return (string)this.GetValue(NodePortPropertyKey.DependencyProperty); }
            private set { this.SetValue(NodePortPropertyKey, value); }
        }

        public string NodeType
        {
            get { return (string)this.GetValue(NodeTypePropertyKey.DependencyProperty); }
            private set { this.SetValue(NodeTypePropertyKey, value); }
        }

        public string NodeNo
        {
            get { return (string)this.GetValue(NodeNoPropertyKey.DependencyProperty); }
            private set { this.SetValue(NodeNoPropertyKey, value); }
        }

        public string NodeRedundancy
        {
            get { return (string)this.GetValue(NodeRedunPropertyKey.DependencyProperty); }
            private set { this.SetValue(NodeRedunPropertyKey, value); }
        }

        public string NodeMac
        {
            get { return (string)this.GetValue(NodeMacPropertyKey.DependencyProperty); }
            private set { this.SetValue(NodeMacPropertyKey, value); }
        }

        /// <summary>
        /// All arguments are strings, copied in order into the matching read-only properties.
        /// </summary>
        public MappingItemNode(string aliveid, string ipa, string port , string nodetype, string nodeno, string mac)
        {
            this.NodeAliveId = aliveid;
            this.NodeIPA = ipa;
            this.NodePort = port;
            this.NodeType = nodetype;
            this.NodeNo = nodeno;
            this.NodeMac = mac;
        }
    }


    /// <summary>
    /// 通知先情報
    /// </summary>
    class MappingItemNotificationDst : DependencyObject
    {
        /// <summary>
        /// The metadata gives no default, so the property system uses the type's default of 0 for
        /// this long. The unboxing cast in the DestinationId getter therefore succeeds even before
        /// a value is set.
        /// </summary>
        private static readonly DependencyPropertyKey DestinationIdPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "DestinationId", typeof(long), typeof(MappingItemNotificationDst), new PropertyMetadata());

        private static readonly DependencyPropertyKey NoticeKindPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "NoticeKind", typeof(string), typeof(MappingItemNotificationDst), new PropertyMetadata());

        private static readonly DependencyPropertyKey MethodIdPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "MethodId", typeof(string), typeof(MappingItemNotificationDst), new PropertyMetadata());

        private static readonly DependencyPropertyKey HostPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "Host", typeof(string), typeof(MappingItemNotificationDst), new PropertyMetadata());

        private static readonly DependencyPropertyKey PortPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "Port", typeof(string), typeof(MappingItemNotificationDst), new PropertyMetadata());

        private static readonly DependencyPropertyKey NoticeDestPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "NoticeDest", typeof(string), typeof(MappingItemNotificationDst), new PropertyMetadata());

        public long DestinationId
        {
            // The getter unboxes the stored object to long. This works because only a long ever
            // reaches this property, either through the constructor or as the registered default.
            get { return (long)GetValue(DestinationIdPropertyKey.DependencyProperty); }
            private set { this.SetValue(DestinationIdPropertyKey, value); }
        }

        public string NoticeKind
        {
            get { return (string)GetValue(NoticeKindPropertyKey.DependencyProperty); }
            private set { this.SetValue(NoticeKindPropertyKey, value); }
        }

        public string MethodId
        {
            get { return (string)GetValue(MethodIdPropertyKey.DependencyProperty); }
            private set { this.SetValue(MethodIdPropertyKey, value); }
        }

        public string Host
        {
            get { return (string)GetValue(HostPropertyKey.DependencyProperty); }
            private set { this.SetValue(HostPropertyKey, value); }
        }

        public string Port
        {
            get { return (string)GetValue(PortPropertyKey.DependencyProperty); }
            private set { this.SetValue(PortPropertyKey, value); }
        }

        public string NoticeDest
        {
            get { return (string)GetValue(NoticeDestPropertyKey.DependencyProperty); }
            private set { this.SetValue(NoticeDestPropertyKey, value); }
        }

        /// <summary>
        /// The id, host and port are the only values set here. Port stays a string as passed, and
        /// the other properties keep their registered defaults.
        /// </summary>
        public MappingItemNotificationDst(long id, string host, string port)
        {
            this.DestinationId = id;
            this.Host = host;
            this.Port = port;
        }
    }

    /// <summary>
    /// 端末情報
    /// </summary>
    class MappingItemTerminalInfo : DependencyObject
    {
        /// <summary>
        /// The registered name "seq" differs in case from the wrapper property Seq. Any lookup by
        /// registered name must use "seq", and because this property is a long, it reads as 0 until
        /// it is set.
        /// </summary>
        private static readonly DependencyPropertyKey SeqPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "seq", typeof(long), typeof(MappingItemTerminalInfo), new PropertyMetadata());

        /// <summary>
        /// The property is registered as "Mac", while its wrapper property is named MacAddress. The
        /// registered name is the one the property system knows, so a lookup by that name must use
        /// "Mac".
        /// </summary>
        private static readonly DependencyPropertyKey MacPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "Mac", typeof(string), typeof(MappingItemTerminalInfo), new PropertyMetadata());

        private static readonly DependencyPropertyKey RemarksPropertyKey
            = DependencyProperty.RegisterReadOnly(
                "Remarks", typeof(string), typeof(MappingItemTerminalInfo), new PropertyMetadata());

        public long Seq
        {
            get { return (long)GetValue(SeqPropertyKey.DependencyProperty); }
            private set { this.SetValue(SeqPropertyKey, value); }
        }

        public string MacAddress
        {
            get { return (string)GetValue(MacPropertyKey.DependencyProperty); }
            private set { this.SetValue(MacPropertyKey, value); }
        }

        public string Remarks
        {
            get { return (string)GetValue(RemarksPropertyKey.DependencyProperty); }
            private set { this.SetValue(RemarksPropertyKey, value); }
        }

        /// <summary>
        /// The sequence number, MAC text and remarks are copied unchanged into the three read-only
        /// properties.
        /// </summary>
        public MappingItemTerminalInfo(long seq, string mac, string remarks)
        {
            this.Seq = seq;
            this.MacAddress = mac;
            this.Remarks = remarks;
        }


    }







}

/*
 * Holds one node row of a bound ListView as read-only dependency properties that the constructor
 * sets once. Every argument is stored as given, with no parsing, formatting or error handling, so
 * null or empty strings pass straight through to the bound columns.
 */
using System.Windows;
using TELRARA900UtilityTool.Utility;


namespace TELRARA900UtilityTool.Mapping
{
    /// <summary>
    /// ListView united with NodeViewItem.
    /// </summary>
    class nodeMappingItem : DependencyObject
    {
        // Declare the Node ListViewItem
        public string NodeAliveId
        {
            // GetValue returns the null default from the empty PropertyMetadata until the
            // constructor sets a value.
            get { return (string)GetValue(NodeAliveIdPropertyKey.DependencyProperty); }
            private set { SetValue(NodeAliveIdPropertyKey, value); }
        }
        /// <summary>
        /// RegisterReadOnly keeps the key private to this class, so outside code cannot write the
        /// value; only the private setter, which holds the key, can.
        /// </summary>
        static readonly DependencyPropertyKey NodeAliveIdPropertyKey =
            DependencyProperty.RegisterReadOnly("NodeAliveId", typeof(string), typeof(nodeMappingItem),
                new PropertyMetadata());

        public string NodeIPA
        {
            get { return (string)GetValue(NodeIPAPropertyKey.DependencyProperty); }
            private set { SetValue(NodeIPAPropertyKey, value); }
        }
        static readonly DependencyPropertyKey NodeIPAPropertyKey =
            DependencyProperty.RegisterReadOnly("NodeIPA", typeof(string), typeof(nodeMappingItem),
                new PropertyMetadata());

        public string NodePort
        {
            get { return (string)GetValue(NodePortPropertyKey.DependencyProperty); }
            private set { SetValue(NodePortPropertyKey, value); }
        }
        static readonly DependencyPropertyKey NodePortPropertyKey =
            DependencyProperty.RegisterReadOnly("NodePort", typeof(string), typeof(nodeMappingItem),
               new PropertyMetadata());

        public string NodeType
        {
            get { return (string)GetValue(NodeTypePropertyKey.DependencyProperty); }
            private set { SetValue(NodeTypePropertyKey, value); }
        }
        static readonly DependencyPropertyKey NodeTypePropertyKey =
            DependencyProperty.RegisterReadOnly("NodeType", typeof(string), typeof(nodeMappingItem),
                  new PropertyMetadata());

        public string NodeNo
        {
            get { return (string)GetValue(NodeNoPropertyKey.DependencyProperty); }
            private set { SetValue(NodeNoPropertyKey, value); }
        }
        static readonly DependencyPropertyKey NodeNoPropertyKey =
            DependencyProperty.RegisterReadOnly("NodeNo", typeof(string), typeof(nodeMappingItem),
                  new PropertyMetadata());

        /// <summary>
        /// Bindings use the registered name "NodeRedundancy", not the key field's shorter name. The
        /// constructor has no parameter for this property, so it keeps its null default.
        /// </summary>
        public string NodeRedundancy
        {
            get { return (string)GetValue(NodeRedunPropertyKey.DependencyProperty); }
            private set { SetValue(NodeRedunPropertyKey, value); }
        }
        static readonly DependencyPropertyKey NodeRedunPropertyKey =
            DependencyProperty.RegisterReadOnly("NodeRedundancy", typeof(string), typeof(nodeMappingItem),
                  new PropertyMetadata());

        public string NodeMac
        {
            get { return (string)GetValue(NodeMacPropertyKey.DependencyProperty); }
            private set { SetValue(NodeMacPropertyKey, value); }
        }
        static readonly DependencyPropertyKey NodeMacPropertyKey =
            DependencyProperty.RegisterReadOnly("NodeMac", typeof(string), typeof(nodeMappingItem),
                  new PropertyMetadata());

        /// <summary>
        /// Holds status exactly as passed; no mapping from codes to text happens here.
        /// </summary>
        public string NodeStatus
        {
            get { return (string)GetValue(NodeStatusPropertyKey.DependencyProperty); }
            private set { SetValue(NodeStatusPropertyKey, value); }
        }
        static readonly DependencyPropertyKey NodeStatusPropertyKey =
            DependencyProperty.RegisterReadOnly("NodeStatus", typeof(string), typeof(nodeMappingItem),
                  new PropertyMetadata());



        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="aliveid"></param>
        /// <param name="ipa"></param>
        /// <param name="port"></param>
        /// <param name="nodetype"></param>
        /// <param name="nodeno"></param>
        /// <param name="mac"></param>
        /// <param name="status"></param>
        public nodeMappingItem(string aliveid, string ipa, string port, string nodetype, string nodeno, string mac, string status)
        {
            // Each assignment goes through a private setter, and so through SetValue with the
            // read-only key. The seven parameters map one to one, in order, onto the seven other
            // properties.
            NodeAliveId = aliveid;
            NodeIPA = ipa;
            NodePort = port;
            NodeType = nodetype;
            NodeNo = nodeno;
            // mac is the sixth argument, after nodeno, so callers must pass values in this order.
            // All parameters are strings, so swapping two still compiles without error.
            NodeMac = mac;
            NodeStatus = status;
        }
    }
}

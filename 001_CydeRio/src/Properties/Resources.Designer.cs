namespace CydeRio.Properties {
    /// <summary>
    ///   厳密に型付けされたリソース クラスです。文字列の検索などを行います。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスを使って
    // ResGen または Visual Studio のようなツールで自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定して
    // ResGen を実行し直すか、または VS プロジェクトをビルドしなおしてください。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CydeRio.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての資源検索に対し現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string cmsg0001 {
            get {
                return ResourceManager.GetString("cmsg0001", resourceCulture);
            }
        }
        
        public static string cmsg1001 {
            get {
                return ResourceManager.GetString("cmsg1001", resourceCulture);
            }
        }
        
        public static string cmsg1002 {
            get {
                return ResourceManager.GetString("cmsg1002", resourceCulture);
            }
        }
        
        public static string cmsg1003 {
            get {
                return ResourceManager.GetString("cmsg1003", resourceCulture);
            }
        }
        
        public static string dmsg0010 {
            get {
                return ResourceManager.GetString("dmsg0010", resourceCulture);
            }
        }
        
        public static string dmsg0020 {
            get {
                return ResourceManager.GetString("dmsg0020", resourceCulture);
            }
        }
        
        public static string dmsg0030 {
            get {
                return ResourceManager.GetString("dmsg0030", resourceCulture);
            }
        }
        
        public static string dmsg0040 {
            get {
                return ResourceManager.GetString("dmsg0040", resourceCulture);
            }
        }
        
        public static string dmsg0100 {
            get {
                return ResourceManager.GetString("dmsg0100", resourceCulture);
            }
        }
        
        public static string dmsg0101 {
            get {
                return ResourceManager.GetString("dmsg0101", resourceCulture);
            }
        }
        
        public static string dmsg0102 {
            get {
                return ResourceManager.GetString("dmsg0102", resourceCulture);
            }
        }
        
        public static string dmsg0103 {
            get {
                return ResourceManager.GetString("dmsg0103", resourceCulture);
            }
        }
        
        public static string dmsg0104 {
            get {
                return ResourceManager.GetString("dmsg0104", resourceCulture);
            }
        }
        
        public static string dmsg0105 {
            get {
                return ResourceManager.GetString("dmsg0105", resourceCulture);
            }
        }
        
        public static string dmsg0106 {
            get {
                return ResourceManager.GetString("dmsg0106", resourceCulture);
            }
        }
        
        public static string dmsg0107 {
            get {
                return ResourceManager.GetString("dmsg0107", resourceCulture);
            }
        }
        
        public static string dmsg0142 {
            get {
                return ResourceManager.GetString("dmsg0142", resourceCulture);
            }
        }
        
        public static string dmsg0200 {
            get {
                return ResourceManager.GetString("dmsg0200", resourceCulture);
            }
        }
        
        public static string dmsg0201 {
            get {
                return ResourceManager.GetString("dmsg0201", resourceCulture);
            }
        }
        
        public static string dmsg0202 {
            get {
                return ResourceManager.GetString("dmsg0202", resourceCulture);
            }
        }
        
        public static string dmsg0203 {
            get {
                return ResourceManager.GetString("dmsg0203", resourceCulture);
            }
        }
        
        public static string dmsg0204 {
            get {
                return ResourceManager.GetString("dmsg0204", resourceCulture);
            }
        }
        
        public static string dmsg0205 {
            get {
                return ResourceManager.GetString("dmsg0205", resourceCulture);
            }
        }
        
        public static string dmsg0301 {
            get {
                return ResourceManager.GetString("dmsg0301", resourceCulture);
            }
        }
        
        public static string dmsg0302 {
            get {
                return ResourceManager.GetString("dmsg0302", resourceCulture);
            }
        }
        
        public static string dmsg0303 {
            get {
                return ResourceManager.GetString("dmsg0303", resourceCulture);
            }
        }
        
        public static string dmsg0304 {
            get {
                return ResourceManager.GetString("dmsg0304", resourceCulture);
            }
        }
        
        public static string dmsg0401 {
            get {
                return ResourceManager.GetString("dmsg0401", resourceCulture);
            }
        }
        
        public static string dmsg0402 {
            get {
                return ResourceManager.GetString("dmsg0402", resourceCulture);
            }
        }
        
        public static string dmsg1001 {
            get {
                return ResourceManager.GetString("dmsg1001", resourceCulture);
            }
        }
        
        public static string dmsg1002 {
            get {
                return ResourceManager.GetString("dmsg1002", resourceCulture);
            }
        }
        
        public static string dmsg1003 {
            get {
                return ResourceManager.GetString("dmsg1003", resourceCulture);
            }
        }
        
        public static string dmsg1004 {
            get {
                return ResourceManager.GetString("dmsg1004", resourceCulture);
            }
        }
        
        public static string dmsg1005 {
            get {
                return ResourceManager.GetString("dmsg1005", resourceCulture);
            }
        }
        
        public static string dmsg1006 {
            get {
                return ResourceManager.GetString("dmsg1006", resourceCulture);
            }
        }
        
        public static string dmsg1007 {
            get {
                return ResourceManager.GetString("dmsg1007", resourceCulture);
            }
        }
        
        public static string dmsg1008 {
            get {
                return ResourceManager.GetString("dmsg1008", resourceCulture);
            }
        }
        
        public static string dmsg2002 {
            get {
                return ResourceManager.GetString("dmsg2002", resourceCulture);
            }
        }
        
        public static string dmsg2003 {
            get {
                return ResourceManager.GetString("dmsg2003", resourceCulture);
            }
        }
        
        public static string dmsg2004 {
            get {
                return ResourceManager.GetString("dmsg2004", resourceCulture);
            }
        }
        
        public static string dmsg3001 {
            get {
                return ResourceManager.GetString("dmsg3001", resourceCulture);
            }
        }
        
        public static string dmsg3002 {
            get {
                return ResourceManager.GetString("dmsg3002", resourceCulture);
            }
        }
        
        public static string dmsg3003 {
            get {
                return ResourceManager.GetString("dmsg3003", resourceCulture);
            }
        }
        
        public static string dmsg3201 {
            get {
                return ResourceManager.GetString("dmsg3201", resourceCulture);
            }
        }
        
        public static string dmsg3202 {
            get {
                return ResourceManager.GetString("dmsg3202", resourceCulture);
            }
        }
        
        public static string dmsg3203 {
            get {
                return ResourceManager.GetString("dmsg3203", resourceCulture);
            }
        }
        
        public static string dmsg3204 {
            get {
                return ResourceManager.GetString("dmsg3204", resourceCulture);
            }
        }
        
        public static string dmsg3205 {
            get {
                return ResourceManager.GetString("dmsg3205", resourceCulture);
            }
        }
        
        public static string dmsg3206 {
            get {
                return ResourceManager.GetString("dmsg3206", resourceCulture);
            }
        }
        
        public static string dmsg3207 {
            get {
                return ResourceManager.GetString("dmsg3207", resourceCulture);
            }
        }
        
        public static string dmsg3208 {
            get {
                return ResourceManager.GetString("dmsg3208", resourceCulture);
            }
        }
        
        public static string dmsg3209 {
            get {
                return ResourceManager.GetString("dmsg3209", resourceCulture);
            }
        }
        
        public static string dmsg3210 {
            get {
                return ResourceManager.GetString("dmsg3210", resourceCulture);
            }
        }
        
        public static string dmsg3217 {
            get {
                return ResourceManager.GetString("dmsg3217", resourceCulture);
            }
        }
        
        public static string dmsg3218 {
            get {
                return ResourceManager.GetString("dmsg3218", resourceCulture);
            }
        }
        
        public static string dmsg3219 {
            get {
                return ResourceManager.GetString("dmsg3219", resourceCulture);
            }
        }
        
        public static string dmsg3301 {
            get {
                return ResourceManager.GetString("dmsg3301", resourceCulture);
            }
        }
        
        public static string dmsg3401 {
            get {
                return ResourceManager.GetString("dmsg3401", resourceCulture);
            }
        }
        
        public static string dmsg3402 {
            get {
                return ResourceManager.GetString("dmsg3402", resourceCulture);
            }
        }
        
        public static string dmsg3403 {
            get {
                return ResourceManager.GetString("dmsg3403", resourceCulture);
            }
        }
        
        public static string dmsg3404 {
            get {
                return ResourceManager.GetString("dmsg3404", resourceCulture);
            }
        }
        
        public static string dmsg3405 {
            get {
                return ResourceManager.GetString("dmsg3405", resourceCulture);
            }
        }
        
        public static string dmsg4001 {
            get {
                return ResourceManager.GetString("dmsg4001", resourceCulture);
            }
        }
        
        public static string dmsg4002 {
            get {
                return ResourceManager.GetString("dmsg4002", resourceCulture);
            }
        }
        
        public static string dmsg4003 {
            get {
                return ResourceManager.GetString("dmsg4003", resourceCulture);
            }
        }
        
        public static string dmsg4004 {
            get {
                return ResourceManager.GetString("dmsg4004", resourceCulture);
            }
        }
        
        public static string dmsg4201 {
            get {
                return ResourceManager.GetString("dmsg4201", resourceCulture);
            }
        }
        
        public static string dmsg4202 {
            get {
                return ResourceManager.GetString("dmsg4202", resourceCulture);
            }
        }
        
        public static string dmsg4203 {
            get {
                return ResourceManager.GetString("dmsg4203", resourceCulture);
            }
        }
        
        public static string dmsg4204 {
            get {
                return ResourceManager.GetString("dmsg4204", resourceCulture);
            }
        }
        
        public static string dmsg4205 {
            get {
                return ResourceManager.GetString("dmsg4205", resourceCulture);
            }
        }
        
        public static string dmsg4206 {
            get {
                return ResourceManager.GetString("dmsg4206", resourceCulture);
            }
        }
        
        public static string dmsg4207 {
            get {
                return ResourceManager.GetString("dmsg4207", resourceCulture);
            }
        }
        
        public static string dmsg4208 {
            get {
                return ResourceManager.GetString("dmsg4208", resourceCulture);
            }
        }
        
        public static string dmsg4209 {
            get {
                return ResourceManager.GetString("dmsg4209", resourceCulture);
            }
        }
        
        public static string dmsg4210 {
            get {
                return ResourceManager.GetString("dmsg4210", resourceCulture);
            }
        }
        
        public static string dmsg4211 {
            get {
                return ResourceManager.GetString("dmsg4211", resourceCulture);
            }
        }
        
        public static string dmsg4212 {
            get {
                return ResourceManager.GetString("dmsg4212", resourceCulture);
            }
        }
        
        public static string dmsg4213 {
            get {
                return ResourceManager.GetString("dmsg4213", resourceCulture);
            }
        }
        
        public static string dmsg4214 {
            get {
                return ResourceManager.GetString("dmsg4214", resourceCulture);
            }
        }
        
        public static string dmsg4215 {
            get {
                return ResourceManager.GetString("dmsg4215", resourceCulture);
            }
        }
        
        public static string dmsg4216 {
            get {
                return ResourceManager.GetString("dmsg4216", resourceCulture);
            }
        }
        
        public static string dmsg4217 {
            get {
                return ResourceManager.GetString("dmsg4217", resourceCulture);
            }
        }
        
        public static string dmsg4218 {
            get {
                return ResourceManager.GetString("dmsg4218", resourceCulture);
            }
        }
        
        public static string dmsg4219 {
            get {
                return ResourceManager.GetString("dmsg4219", resourceCulture);
            }
        }
        
        public static string dmsg4220 {
            get {
                return ResourceManager.GetString("dmsg4220", resourceCulture);
            }
        }
        
        public static string dmsg4221 {
            get {
                return ResourceManager.GetString("dmsg4221", resourceCulture);
            }
        }
        
        public static string dmsg4222 {
            get {
                return ResourceManager.GetString("dmsg4222", resourceCulture);
            }
        }
        
        public static string dmsg4223 {
            get {
                return ResourceManager.GetString("dmsg4223", resourceCulture);
            }
        }
        
        public static string dmsg4224 {
            get {
                return ResourceManager.GetString("dmsg4224", resourceCulture);
            }
        }
        
        public static string dmsg4225 {
            get {
                return ResourceManager.GetString("dmsg4225", resourceCulture);
            }
        }
        
        public static string dmsg4226 {
            get {
                return ResourceManager.GetString("dmsg4226", resourceCulture);
            }
        }
        
        public static string dmsg4227 {
            get {
                return ResourceManager.GetString("dmsg4227", resourceCulture);
            }
        }
        
        public static string dmsg4228 {
            get {
                return ResourceManager.GetString("dmsg4228", resourceCulture);
            }
        }
        
        public static string dmsg4229 {
            get {
                return ResourceManager.GetString("dmsg4229", resourceCulture);
            }
        }
        
        public static string dmsg5001 {
            get {
                return ResourceManager.GetString("dmsg5001", resourceCulture);
            }
        }
        
        public static string dmsg5002 {
            get {
                return ResourceManager.GetString("dmsg5002", resourceCulture);
            }
        }
        
        public static string dmsg5004 {
            get {
                return ResourceManager.GetString("dmsg5004", resourceCulture);
            }
        }
        
        public static string dmsg5005 {
            get {
                return ResourceManager.GetString("dmsg5005", resourceCulture);
            }
        }
        
        public static string dmsg5006 {
            get {
                return ResourceManager.GetString("dmsg5006", resourceCulture);
            }
        }
        
        public static string dmsg5007 {
            get {
                return ResourceManager.GetString("dmsg5007", resourceCulture);
            }
        }
        
        public static string dmsg6001 {
            get {
                return ResourceManager.GetString("dmsg6001", resourceCulture);
            }
        }
        
        public static string dmsg6002 {
            get {
                return ResourceManager.GetString("dmsg6002", resourceCulture);
            }
        }
        
        public static string dmsg6003 {
            get {
                return ResourceManager.GetString("dmsg6003", resourceCulture);
            }
        }
        
        public static string dmsg6004 {
            get {
                return ResourceManager.GetString("dmsg6004", resourceCulture);
            }
        }
        
        public static string dmsg6005 {
            get {
                return ResourceManager.GetString("dmsg6005", resourceCulture);
            }
        }
        
        public static string dmsg6006 {
            get {
                return ResourceManager.GetString("dmsg6006", resourceCulture);
            }
        }
        
        public static string dmsg6007 {
            get {
                return ResourceManager.GetString("dmsg6007", resourceCulture);
            }
        }
        
        public static string dmsg6008 {
            get {
                return ResourceManager.GetString("dmsg6008", resourceCulture);
            }
        }
        
        public static string dmsg6009 {
            get {
                return ResourceManager.GetString("dmsg6009", resourceCulture);
            }
        }
        
        public static string dmsg6010 {
            get {
                return ResourceManager.GetString("dmsg6010", resourceCulture);
            }
        }
        
        public static string dmsg6011 {
            get {
                return ResourceManager.GetString("dmsg6011", resourceCulture);
            }
        }
        
        public static string dmsg6012 {
            get {
                return ResourceManager.GetString("dmsg6012", resourceCulture);
            }
        }
        
        public static string dmsg6013 {
            get {
                return ResourceManager.GetString("dmsg6013", resourceCulture);
            }
        }
        
        public static string dmsg6014 {
            get {
                return ResourceManager.GetString("dmsg6014", resourceCulture);
            }
        }
        
        public static string dmsg6015 {
            get {
                return ResourceManager.GetString("dmsg6015", resourceCulture);
            }
        }
        
        public static string dmsg6016 {
            get {
                return ResourceManager.GetString("dmsg6016", resourceCulture);
            }
        }
        
        public static string dmsg6017 {
            get {
                return ResourceManager.GetString("dmsg6017", resourceCulture);
            }
        }
        
        public static string dmsg6018 {
            get {
                return ResourceManager.GetString("dmsg6018", resourceCulture);
            }
        }
        
        public static string dmsg6019 {
            get {
                return ResourceManager.GetString("dmsg6019", resourceCulture);
            }
        }
        
        public static string dmsg6020 {
            get {
                return ResourceManager.GetString("dmsg6020", resourceCulture);
            }
        }
        
        public static string dmsg6021 {
            get {
                return ResourceManager.GetString("dmsg6021", resourceCulture);
            }
        }
        
        public static string dmsg6022 {
            get {
                return ResourceManager.GetString("dmsg6022", resourceCulture);
            }
        }
        
        public static string dmsg6101 {
            get {
                return ResourceManager.GetString("dmsg6101", resourceCulture);
            }
        }
        
        public static string dmsg6102 {
            get {
                return ResourceManager.GetString("dmsg6102", resourceCulture);
            }
        }
        
        public static string dmsg6103 {
            get {
                return ResourceManager.GetString("dmsg6103", resourceCulture);
            }
        }
        
        public static string dmsg6104 {
            get {
                return ResourceManager.GetString("dmsg6104", resourceCulture);
            }
        }
        
        public static string dmsg6105 {
            get {
                return ResourceManager.GetString("dmsg6105", resourceCulture);
            }
        }
        
        public static string dmsg6106 {
            get {
                return ResourceManager.GetString("dmsg6106", resourceCulture);
            }
        }
        
        public static string dmsg6107 {
            get {
                return ResourceManager.GetString("dmsg6107", resourceCulture);
            }
        }
        
        public static string dmsg6108 {
            get {
                return ResourceManager.GetString("dmsg6108", resourceCulture);
            }
        }
        
        public static string dmsg6109 {
            get {
                return ResourceManager.GetString("dmsg6109", resourceCulture);
            }
        }
        
        public static string dmsg6110 {
            get {
                return ResourceManager.GetString("dmsg6110", resourceCulture);
            }
        }
        
        public static string dmsg6111 {
            get {
                return ResourceManager.GetString("dmsg6111", resourceCulture);
            }
        }
        
        public static string dmsg6112 {
            get {
                return ResourceManager.GetString("dmsg6112", resourceCulture);
            }
        }
        
        public static string dmsg9101 {
            get {
                return ResourceManager.GetString("dmsg9101", resourceCulture);
            }
        }
        
        public static string dmsg9102 {
            get {
                return ResourceManager.GetString("dmsg9102", resourceCulture);
            }
        }
        
        public static string dmsg9201 {
            get {
                return ResourceManager.GetString("dmsg9201", resourceCulture);
            }
        }
        
        public static string dmsg9202 {
            get {
                return ResourceManager.GetString("dmsg9202", resourceCulture);
            }
        }
        
        public static string msg0000 {
            get {
                return ResourceManager.GetString("msg0000", resourceCulture);
            }
        }
        
        public static string msg0001 {
            get {
                return ResourceManager.GetString("msg0001", resourceCulture);
            }
        }
        
        public static string msg0002 {
            get {
                return ResourceManager.GetString("msg0002", resourceCulture);
            }
        }
        
        public static string msg0003 {
            get {
                return ResourceManager.GetString("msg0003", resourceCulture);
            }
        }
        
        public static string msg0004 {
            get {
                return ResourceManager.GetString("msg0004", resourceCulture);
            }
        }
        
        public static string msg0101 {
            get {
                return ResourceManager.GetString("msg0101", resourceCulture);
            }
        }
        
        public static string msg0102 {
            get {
                return ResourceManager.GetString("msg0102", resourceCulture);
            }
        }
        
        public static string msg0103 {
            get {
                return ResourceManager.GetString("msg0103", resourceCulture);
            }
        }
        
        public static string msg0104 {
            get {
                return ResourceManager.GetString("msg0104", resourceCulture);
            }
        }
        
        public static string msg0105 {
            get {
                return ResourceManager.GetString("msg0105", resourceCulture);
            }
        }
        
        public static string msg0106 {
            get {
                return ResourceManager.GetString("msg0106", resourceCulture);
            }
        }
        
        public static string msg0107 {
            get {
                return ResourceManager.GetString("msg0107", resourceCulture);
            }
        }
        
        public static string msg0108 {
            get {
                return ResourceManager.GetString("msg0108", resourceCulture);
            }
        }
        
        public static string msg0109 {
            get {
                return ResourceManager.GetString("msg0109", resourceCulture);
            }
        }
        
        public static string msg0110 {
            get {
                return ResourceManager.GetString("msg0110", resourceCulture);
            }
        }
        
        public static string msg0111 {
            get {
                return ResourceManager.GetString("msg0111", resourceCulture);
            }
        }
        
        public static string msg0112 {
            get {
                return ResourceManager.GetString("msg0112", resourceCulture);
            }
        }
        
        public static string msg0113 {
            get {
                return ResourceManager.GetString("msg0113", resourceCulture);
            }
        }
        
        public static string msg0114 {
            get {
                return ResourceManager.GetString("msg0114", resourceCulture);
            }
        }
        
        public static string msg0115 {
            get {
                return ResourceManager.GetString("msg0115", resourceCulture);
            }
        }
        
        public static string msg0116 {
            get {
                return ResourceManager.GetString("msg0116", resourceCulture);
            }
        }
        
        public static string msg0117 {
            get {
                return ResourceManager.GetString("msg0117", resourceCulture);
            }
        }
        
        public static string msg0118 {
            get {
                return ResourceManager.GetString("msg0118", resourceCulture);
            }
        }
        
        public static string msg0119 {
            get {
                return ResourceManager.GetString("msg0119", resourceCulture);
            }
        }
        
        public static string msg0120 {
            get {
                return ResourceManager.GetString("msg0120", resourceCulture);
            }
        }
        
        public static string msg0121 {
            get {
                return ResourceManager.GetString("msg0121", resourceCulture);
            }
        }
        
        public static string msg0122 {
            get {
                return ResourceManager.GetString("msg0122", resourceCulture);
            }
        }
        
        public static string msg0123 {
            get {
                return ResourceManager.GetString("msg0123", resourceCulture);
            }
        }
        
        public static string msg0124 {
            get {
                return ResourceManager.GetString("msg0124", resourceCulture);
            }
        }
        
        public static string msg0125 {
            get {
                return ResourceManager.GetString("msg0125", resourceCulture);
            }
        }
        
        public static string msg0126 {
            get {
                return ResourceManager.GetString("msg0126", resourceCulture);
            }
        }
        
        public static string msg0127 {
            get {
                return ResourceManager.GetString("msg0127", resourceCulture);
            }
        }
        
        public static string msg0128 {
            get {
                return ResourceManager.GetString("msg0128", resourceCulture);
            }
        }
        
        public static string msg0129 {
            get {
                return ResourceManager.GetString("msg0129", resourceCulture);
            }
        }
        
        public static string msg0130 {
            get {
                return ResourceManager.GetString("msg0130", resourceCulture);
            }
        }
        
        public static string msg0131 {
            get {
                return ResourceManager.GetString("msg0131", resourceCulture);
            }
        }
        
        public static string msg0132 {
            get {
                return ResourceManager.GetString("msg0132", resourceCulture);
            }
        }
        
        public static string msg0133 {
            get {
                return ResourceManager.GetString("msg0133", resourceCulture);
            }
        }
        
        public static string msg0134 {
            get {
                return ResourceManager.GetString("msg0134", resourceCulture);
            }
        }
        
        public static string msg0135 {
            get {
                return ResourceManager.GetString("msg0135", resourceCulture);
            }
        }
        
        public static string msg0136 {
            get {
                return ResourceManager.GetString("msg0136", resourceCulture);
            }
        }
        
        public static string msg0137 {
            get {
                return ResourceManager.GetString("msg0137", resourceCulture);
            }
        }
        
        public static string msg0138 {
            get {
                return ResourceManager.GetString("msg0138", resourceCulture);
            }
        }
        
        public static string msg0139 {
            get {
                return ResourceManager.GetString("msg0139", resourceCulture);
            }
        }
        
        public static string msg0140 {
            get {
                return ResourceManager.GetString("msg0140", resourceCulture);
            }
        }
        
        public static string msg0141 {
            get {
                return ResourceManager.GetString("msg0141", resourceCulture);
            }
        }
        
        public static string msg0142 {
            get {
                return ResourceManager.GetString("msg0142", resourceCulture);
            }
        }
        
        public static string msg0143 {
            get {
                return ResourceManager.GetString("msg0143", resourceCulture);
            }
        }
        
        public static string msg0144 {
            get {
                return ResourceManager.GetString("msg0144", resourceCulture);
            }
        }
        
        public static string msg0145 {
            get {
                return ResourceManager.GetString("msg0145", resourceCulture);
            }
        }
        
        public static string msg0146 {
            get {
                return ResourceManager.GetString("msg0146", resourceCulture);
            }
        }
        
        public static string msg0147 {
            get {
                return ResourceManager.GetString("msg0147", resourceCulture);
            }
        }
        
        public static string msg0148 {
            get {
                return ResourceManager.GetString("msg0148", resourceCulture);
            }
        }
        
        public static string msg0149 {
            get {
                return ResourceManager.GetString("msg0149", resourceCulture);
            }
        }
        
        public static string msg0150 {
            get {
                return ResourceManager.GetString("msg0150", resourceCulture);
            }
        }
        
        public static string msg0151 {
            get {
                return ResourceManager.GetString("msg0151", resourceCulture);
            }
        }
        
        public static string msg0152 {
            get {
                return ResourceManager.GetString("msg0152", resourceCulture);
            }
        }
        
        public static string msg0153 {
            get {
                return ResourceManager.GetString("msg0153", resourceCulture);
            }
        }
        
        public static string msg0154 {
            get {
                return ResourceManager.GetString("msg0154", resourceCulture);
            }
        }
        
        public static string msg0155 {
            get {
                return ResourceManager.GetString("msg0155", resourceCulture);
            }
        }
        
        public static string msg0156 {
            get {
                return ResourceManager.GetString("msg0156", resourceCulture);
            }
        }
        
        public static string msg0157 {
            get {
                return ResourceManager.GetString("msg0157", resourceCulture);
            }
        }
        
        public static string msg0158 {
            get {
                return ResourceManager.GetString("msg0158", resourceCulture);
            }
        }
        
        public static string msg0159 {
            get {
                return ResourceManager.GetString("msg0159", resourceCulture);
            }
        }
        
        public static string msg0160 {
            get {
                return ResourceManager.GetString("msg0160", resourceCulture);
            }
        }
        
        public static string msg0161 {
            get {
                return ResourceManager.GetString("msg0161", resourceCulture);
            }
        }
        
        public static string msg0162 {
            get {
                return ResourceManager.GetString("msg0162", resourceCulture);
            }
        }
        
        public static string msg0163 {
            get {
                return ResourceManager.GetString("msg0163", resourceCulture);
            }
        }
        
        public static string msg0164 {
            get {
                return ResourceManager.GetString("msg0164", resourceCulture);
            }
        }
        
        public static string msg0165 {
            get {
                return ResourceManager.GetString("msg0165", resourceCulture);
            }
        }
        
        public static string msg0166 {
            get {
                return ResourceManager.GetString("msg0166", resourceCulture);
            }
        }
        
        public static string msg0200 {
            get {
                return ResourceManager.GetString("msg0200", resourceCulture);
            }
        }
        
        public static string msg0201 {
            get {
                return ResourceManager.GetString("msg0201", resourceCulture);
            }
        }
        
        public static string msg0202 {
            get {
                return ResourceManager.GetString("msg0202", resourceCulture);
            }
        }
        
        public static string msg0203 {
            get {
                return ResourceManager.GetString("msg0203", resourceCulture);
            }
        }
        
        public static string msg0210 {
            get {
                return ResourceManager.GetString("msg0210", resourceCulture);
            }
        }
        
        public static string msg0300 {
            get {
                return ResourceManager.GetString("msg0300", resourceCulture);
            }
        }
        
        public static string msg0301 {
            get {
                return ResourceManager.GetString("msg0301", resourceCulture);
            }
        }
        
        public static string msg0302 {
            get {
                return ResourceManager.GetString("msg0302", resourceCulture);
            }
        }
        
        public static string msg0303 {
            get {
                return ResourceManager.GetString("msg0303", resourceCulture);
            }
        }
        
        public static string msg0304 {
            get {
                return ResourceManager.GetString("msg0304", resourceCulture);
            }
        }
        
        public static string msg0305 {
            get {
                return ResourceManager.GetString("msg0305", resourceCulture);
            }
        }
        
        public static string msg0700 {
            get {
                return ResourceManager.GetString("msg0700", resourceCulture);
            }
        }
        
        public static string msg0701 {
            get {
                return ResourceManager.GetString("msg0701", resourceCulture);
            }
        }
        
        public static string msg0702 {
            get {
                return ResourceManager.GetString("msg0702", resourceCulture);
            }
        }
        
        public static string msg0800 {
            get {
                return ResourceManager.GetString("msg0800", resourceCulture);
            }
        }
        
        public static string msg0801 {
            get {
                return ResourceManager.GetString("msg0801", resourceCulture);
            }
        }
        
        public static string msg0802 {
            get {
                return ResourceManager.GetString("msg0802", resourceCulture);
            }
        }
        
        public static string msg0803 {
            get {
                return ResourceManager.GetString("msg0803", resourceCulture);
            }
        }
        
        public static string msg0810 {
            get {
                return ResourceManager.GetString("msg0810", resourceCulture);
            }
        }
        
        public static string msg0811 {
            get {
                return ResourceManager.GetString("msg0811", resourceCulture);
            }
        }
        
        public static string msg0812 {
            get {
                return ResourceManager.GetString("msg0812", resourceCulture);
            }
        }
        
        public static string msg0813 {
            get {
                return ResourceManager.GetString("msg0813", resourceCulture);
            }
        }
        
        public static string msg0900 {
            get {
                return ResourceManager.GetString("msg0900", resourceCulture);
            }
        }
        
        public static string msg0901 {
            get {
                return ResourceManager.GetString("msg0901", resourceCulture);
            }
        }
        
        public static string msg0902 {
            get {
                return ResourceManager.GetString("msg0902", resourceCulture);
            }
        }
        
        public static string msg0903 {
            get {
                return ResourceManager.GetString("msg0903", resourceCulture);
            }
        }
        
        public static string msg0904 {
            get {
                return ResourceManager.GetString("msg0904", resourceCulture);
            }
        }
        
        public static string msg0905 {
            get {
                return ResourceManager.GetString("msg0905", resourceCulture);
            }
        }
        
        public static string msg0906 {
            get {
                return ResourceManager.GetString("msg0906", resourceCulture);
            }
        }
        
        public static string msg0907 {
            get {
                return ResourceManager.GetString("msg0907", resourceCulture);
            }
        }
        
        public static string msg0908 {
            get {
                return ResourceManager.GetString("msg0908", resourceCulture);
            }
        }
        
        public static string msg0909 {
            get {
                return ResourceManager.GetString("msg0909", resourceCulture);
            }
        }
        
        public static string msg0990 {
            get {
                return ResourceManager.GetString("msg0990", resourceCulture);
            }
        }
        
        public static string msg0997 {
            get {
                return ResourceManager.GetString("msg0997", resourceCulture);
            }
        }
        
        public static string msg0998 {
            get {
                return ResourceManager.GetString("msg0998", resourceCulture);
            }
        }
        
        public static string msg0999 {
            get {
                return ResourceManager.GetString("msg0999", resourceCulture);
            }
        }
        
        public static string msg1000 {
            get {
                return ResourceManager.GetString("msg1000", resourceCulture);
            }
        }
        
        public static string msg1001 {
            get {
                return ResourceManager.GetString("msg1001", resourceCulture);
            }
        }
        
        public static string msg1002 {
            get {
                return ResourceManager.GetString("msg1002", resourceCulture);
            }
        }
        
        public static string msg1003 {
            get {
                return ResourceManager.GetString("msg1003", resourceCulture);
            }
        }
        
        public static string msg1004 {
            get {
                return ResourceManager.GetString("msg1004", resourceCulture);
            }
        }
        
        public static string msg1005 {
            get {
                return ResourceManager.GetString("msg1005", resourceCulture);
            }
        }
        
        public static string msg1006 {
            get {
                return ResourceManager.GetString("msg1006", resourceCulture);
            }
        }
        
        public static string msg1007 {
            get {
                return ResourceManager.GetString("msg1007", resourceCulture);
            }
        }
        
        public static string msg1008 {
            get {
                return ResourceManager.GetString("msg1008", resourceCulture);
            }
        }
        
        public static string msg2000 {
            get {
                return ResourceManager.GetString("msg2000", resourceCulture);
            }
        }
        
        public static string msg2001 {
            get {
                return ResourceManager.GetString("msg2001", resourceCulture);
            }
        }
        
        public static string msg2002 {
            get {
                return ResourceManager.GetString("msg2002", resourceCulture);
            }
        }
        
        public static string msg2003 {
            get {
                return ResourceManager.GetString("msg2003", resourceCulture);
            }
        }
        
        public static string msg2004 {
            get {
                return ResourceManager.GetString("msg2004", resourceCulture);
            }
        }
        
        public static string msg2005 {
            get {
                return ResourceManager.GetString("msg2005", resourceCulture);
            }
        }
        
        public static string msg2006 {
            get {
                return ResourceManager.GetString("msg2006", resourceCulture);
            }
        }
        
        public static string msg2007 {
            get {
                return ResourceManager.GetString("msg2007", resourceCulture);
            }
        }
        
        public static string msg2008 {
            get {
                return ResourceManager.GetString("msg2008", resourceCulture);
            }
        }
        
        public static string msg2009 {
            get {
                return ResourceManager.GetString("msg2009", resourceCulture);
            }
        }
        
        public static string msg2010 {
            get {
                return ResourceManager.GetString("msg2010", resourceCulture);
            }
        }
        
        public static string msg2011 {
            get {
                return ResourceManager.GetString("msg2011", resourceCulture);
            }
        }
        
        public static string msg2012 {
            get {
                return ResourceManager.GetString("msg2012", resourceCulture);
            }
        }
        
        public static string msg2013 {
            get {
                return ResourceManager.GetString("msg2013", resourceCulture);
            }
        }
        
        public static string msg3000 {
            get {
                return ResourceManager.GetString("msg3000", resourceCulture);
            }
        }
        
        public static string msg3001 {
            get {
                return ResourceManager.GetString("msg3001", resourceCulture);
            }
        }
        
        public static string msg3002 {
            get {
                return ResourceManager.GetString("msg3002", resourceCulture);
            }
        }
        
        public static string msg3003 {
            get {
                return ResourceManager.GetString("msg3003", resourceCulture);
            }
        }
        
        public static string msg3004 {
            get {
                return ResourceManager.GetString("msg3004", resourceCulture);
            }
        }
        
        public static string msg3005 {
            get {
                return ResourceManager.GetString("msg3005", resourceCulture);
            }
        }
        
        public static string msg3006 {
            get {
                return ResourceManager.GetString("msg3006", resourceCulture);
            }
        }
        
        public static string msg3007 {
            get {
                return ResourceManager.GetString("msg3007", resourceCulture);
            }
        }
        
        public static string msg3008 {
            get {
                return ResourceManager.GetString("msg3008", resourceCulture);
            }
        }
        
        public static string msg3009 {
            get {
                return ResourceManager.GetString("msg3009", resourceCulture);
            }
        }
        
        public static string msg3010 {
            get {
                return ResourceManager.GetString("msg3010", resourceCulture);
            }
        }
        
        public static string msg3011 {
            get {
                return ResourceManager.GetString("msg3011", resourceCulture);
            }
        }
        
        public static string msg3012 {
            get {
                return ResourceManager.GetString("msg3012", resourceCulture);
            }
        }
        
        public static string msg4000 {
            get {
                return ResourceManager.GetString("msg4000", resourceCulture);
            }
        }
        
        public static string msg4001 {
            get {
                return ResourceManager.GetString("msg4001", resourceCulture);
            }
        }
        
        public static string msg4002 {
            get {
                return ResourceManager.GetString("msg4002", resourceCulture);
            }
        }
        
        public static string msg4003 {
            get {
                return ResourceManager.GetString("msg4003", resourceCulture);
            }
        }
        
        public static string msg4004 {
            get {
                return ResourceManager.GetString("msg4004", resourceCulture);
            }
        }
        
        public static string msg4005 {
            get {
                return ResourceManager.GetString("msg4005", resourceCulture);
            }
        }
        
        public static string msg4006 {
            get {
                return ResourceManager.GetString("msg4006", resourceCulture);
            }
        }
        
        public static string msg4007 {
            get {
                return ResourceManager.GetString("msg4007", resourceCulture);
            }
        }
        
        public static string msg4008 {
            get {
                return ResourceManager.GetString("msg4008", resourceCulture);
            }
        }
        
        public static string msg4009 {
            get {
                return ResourceManager.GetString("msg4009", resourceCulture);
            }
        }
        
        public static string msg4010 {
            get {
                return ResourceManager.GetString("msg4010", resourceCulture);
            }
        }
        
        public static string msg4011 {
            get {
                return ResourceManager.GetString("msg4011", resourceCulture);
            }
        }
        
        public static string msg4012 {
            get {
                return ResourceManager.GetString("msg4012", resourceCulture);
            }
        }
        
        public static string msg4013 {
            get {
                return ResourceManager.GetString("msg4013", resourceCulture);
            }
        }
        
        public static string msg4014 {
            get {
                return ResourceManager.GetString("msg4014", resourceCulture);
            }
        }
        
        public static string msg4015 {
            get {
                return ResourceManager.GetString("msg4015", resourceCulture);
            }
        }
        
        public static string msg4016 {
            get {
                return ResourceManager.GetString("msg4016", resourceCulture);
            }
        }
        
        public static string msg4017 {
            get {
                return ResourceManager.GetString("msg4017", resourceCulture);
            }
        }
        
        public static string msg4018 {
            get {
                return ResourceManager.GetString("msg4018", resourceCulture);
            }
        }
        
        public static string msg4019 {
            get {
                return ResourceManager.GetString("msg4019", resourceCulture);
            }
        }
        
        public static string msg4020 {
            get {
                return ResourceManager.GetString("msg4020", resourceCulture);
            }
        }
        
        public static string msg4021 {
            get {
                return ResourceManager.GetString("msg4021", resourceCulture);
            }
        }
        
        public static string msg4022 {
            get {
                return ResourceManager.GetString("msg4022", resourceCulture);
            }
        }
        
        public static string msg4023 {
            get {
                return ResourceManager.GetString("msg4023", resourceCulture);
            }
        }
        
        public static string msg5000 {
            get {
                return ResourceManager.GetString("msg5000", resourceCulture);
            }
        }
        
        public static string msg5001 {
            get {
                return ResourceManager.GetString("msg5001", resourceCulture);
            }
        }
        
        public static string msg5002 {
            get {
                return ResourceManager.GetString("msg5002", resourceCulture);
            }
        }
        
        public static string msg5003 {
            get {
                return ResourceManager.GetString("msg5003", resourceCulture);
            }
        }
        
        public static string msg5004 {
            get {
                return ResourceManager.GetString("msg5004", resourceCulture);
            }
        }
        
        public static string msg5005 {
            get {
                return ResourceManager.GetString("msg5005", resourceCulture);
            }
        }
        
        public static string msg5006 {
            get {
                return ResourceManager.GetString("msg5006", resourceCulture);
            }
        }
        
        public static string msg5007 {
            get {
                return ResourceManager.GetString("msg5007", resourceCulture);
            }
        }
        
        public static string msg5008 {
            get {
                return ResourceManager.GetString("msg5008", resourceCulture);
            }
        }
        
        public static string msg5009 {
            get {
                return ResourceManager.GetString("msg5009", resourceCulture);
            }
        }
        
        public static string msg5010 {
            get {
                return ResourceManager.GetString("msg5010", resourceCulture);
            }
        }
        
        public static string msg5011 {
            get {
                return ResourceManager.GetString("msg5011", resourceCulture);
            }
        }
        
        public static string msg5012 {
            get {
                return ResourceManager.GetString("msg5012", resourceCulture);
            }
        }
        
        public static string msg5013 {
            get {
                return ResourceManager.GetString("msg5013", resourceCulture);
            }
        }
        
        public static string msg5014 {
            get {
                return ResourceManager.GetString("msg5014", resourceCulture);
            }
        }
        
        public static string msg5015 {
            get {
                return ResourceManager.GetString("msg5015", resourceCulture);
            }
        }
        
        public static string msg5016 {
            get {
                return ResourceManager.GetString("msg5016", resourceCulture);
            }
        }
        
        public static string msg5017 {
            get {
                return ResourceManager.GetString("msg5017", resourceCulture);
            }
        }
        
        public static string msg5023 {
            get {
                return ResourceManager.GetString("msg5023", resourceCulture);
            }
        }
        
        public static string msg5024 {
            get {
                return ResourceManager.GetString("msg5024", resourceCulture);
            }
        }
        
        public static string msg5025 {
            get {
                return ResourceManager.GetString("msg5025", resourceCulture);
            }
        }
        
        public static string msg5026 {
            get {
                return ResourceManager.GetString("msg5026", resourceCulture);
            }
        }
        
        public static string msg5030 {
            get {
                return ResourceManager.GetString("msg5030", resourceCulture);
            }
        }
        
        public static string msg5031 {
            get {
                return ResourceManager.GetString("msg5031", resourceCulture);
            }
        }
        
        public static string msg6000 {
            get {
                return ResourceManager.GetString("msg6000", resourceCulture);
            }
        }
        
        public static string msg6001 {
            get {
                return ResourceManager.GetString("msg6001", resourceCulture);
            }
        }
        
        public static string msg6002 {
            get {
                return ResourceManager.GetString("msg6002", resourceCulture);
            }
        }
        
        public static string msg6003 {
            get {
                return ResourceManager.GetString("msg6003", resourceCulture);
            }
        }
        
        public static string msg6004 {
            get {
                return ResourceManager.GetString("msg6004", resourceCulture);
            }
        }
        
        public static string msg6005 {
            get {
                return ResourceManager.GetString("msg6005", resourceCulture);
            }
        }
        
        public static string msg6006 {
            get {
                return ResourceManager.GetString("msg6006", resourceCulture);
            }
        }
        
        public static string msg6007 {
            get {
                return ResourceManager.GetString("msg6007", resourceCulture);
            }
        }
        
        public static string msg6008 {
            get {
                return ResourceManager.GetString("msg6008", resourceCulture);
            }
        }
        
        public static string msg6009 {
            get {
                return ResourceManager.GetString("msg6009", resourceCulture);
            }
        }
        
        public static string msg6010 {
            get {
                return ResourceManager.GetString("msg6010", resourceCulture);
            }
        }
        
        public static string msg6011 {
            get {
                return ResourceManager.GetString("msg6011", resourceCulture);
            }
        }
        
        public static string msg6012 {
            get {
                return ResourceManager.GetString("msg6012", resourceCulture);
            }
        }
        
        public static string msg6013 {
            get {
                return ResourceManager.GetString("msg6013", resourceCulture);
            }
        }
        
        public static string msg6014 {
            get {
                return ResourceManager.GetString("msg6014", resourceCulture);
            }
        }
        
        public static string msg6015 {
            get {
                return ResourceManager.GetString("msg6015", resourceCulture);
            }
        }
        
        public static string msg6016 {
            get {
                return ResourceManager.GetString("msg6016", resourceCulture);
            }
        }
        
        public static string msg6017 {
            get {
                return ResourceManager.GetString("msg6017", resourceCulture);
            }
        }
        
        public static string msg6018 {
            get {
                return ResourceManager.GetString("msg6018", resourceCulture);
            }
        }
        
        public static string msg6019 {
            get {
                return ResourceManager.GetString("msg6019", resourceCulture);
            }
        }
        
        public static string msg6020 {
            get {
                return ResourceManager.GetString("msg6020", resourceCulture);
            }
        }
        
        public static string msg6021 {
            get {
                return ResourceManager.GetString("msg6021", resourceCulture);
            }
        }
        
        public static string msg6022 {
            get {
                return ResourceManager.GetString("msg6022", resourceCulture);
            }
        }
        
        public static string msg6023 {
            get {
                return ResourceManager.GetString("msg6023", resourceCulture);
            }
        }
        
        public static string msg6024 {
            get {
                return ResourceManager.GetString("msg6024", resourceCulture);
            }
        }
        
        public static string msg6102 {
            get {
                return ResourceManager.GetString("msg6102", resourceCulture);
            }
        }
        
        public static string msg6103 {
            get {
                return ResourceManager.GetString("msg6103", resourceCulture);
            }
        }
        
        public static string msg6104 {
            get {
                return ResourceManager.GetString("msg6104", resourceCulture);
            }
        }
        
        public static string msg6105 {
            get {
                return ResourceManager.GetString("msg6105", resourceCulture);
            }
        }
        
        public static string msg6106 {
            get {
                return ResourceManager.GetString("msg6106", resourceCulture);
            }
        }
        
        public static string msg6107 {
            get {
                return ResourceManager.GetString("msg6107", resourceCulture);
            }
        }
        
        public static string msg6108 {
            get {
                return ResourceManager.GetString("msg6108", resourceCulture);
            }
        }
        
        public static string msg6109 {
            get {
                return ResourceManager.GetString("msg6109", resourceCulture);
            }
        }
        
        public static string msg7000 {
            get {
                return ResourceManager.GetString("msg7000", resourceCulture);
            }
        }
        
        public static string msg7001 {
            get {
                return ResourceManager.GetString("msg7001", resourceCulture);
            }
        }
        
        public static string msg7002 {
            get {
                return ResourceManager.GetString("msg7002", resourceCulture);
            }
        }
        
        public static string msg7003 {
            get {
                return ResourceManager.GetString("msg7003", resourceCulture);
            }
        }
        
        public static string msg7004 {
            get {
                return ResourceManager.GetString("msg7004", resourceCulture);
            }
        }
        
        public static string msg9000 {
            get {
                return ResourceManager.GetString("msg9000", resourceCulture);
            }
        }
        
        public static string msg9001 {
            get {
                return ResourceManager.GetString("msg9001", resourceCulture);
            }
        }
        
        public static string msg9002 {
            get {
                return ResourceManager.GetString("msg9002", resourceCulture);
            }
        }
        
        public static string msg9003 {
            get {
                return ResourceManager.GetString("msg9003", resourceCulture);
            }
        }
        
        public static string msg9004 {
            get {
                return ResourceManager.GetString("msg9004", resourceCulture);
            }
        }
        
        public static string msg9005 {
            get {
                return ResourceManager.GetString("msg9005", resourceCulture);
            }
        }
        
        public static string msg9006 {
            get {
                return ResourceManager.GetString("msg9006", resourceCulture);
            }
        }
        
        public static string msg9007 {
            get {
                return ResourceManager.GetString("msg9007", resourceCulture);
            }
        }
        
        public static string msg9008 {
            get {
                return ResourceManager.GetString("msg9008", resourceCulture);
            }
        }
        
        public static string msg9009 {
            get {
                return ResourceManager.GetString("msg9009", resourceCulture);
            }
        }
        
        public static string msg9010 {
            get {
                return ResourceManager.GetString("msg9010", resourceCulture);
            }
        }
        
        public static string msg9011 {
            get {
                return ResourceManager.GetString("msg9011", resourceCulture);
            }
        }
        
        public static string msg9012 {
            get {
                return ResourceManager.GetString("msg9012", resourceCulture);
            }
        }
        
        public static string msg9013 {
            get {
                return ResourceManager.GetString("msg9013", resourceCulture);
            }
        }
        
        public static string msg9014 {
            get {
                return ResourceManager.GetString("msg9014", resourceCulture);
            }
        }
        
        public static string msg9015 {
            get {
                return ResourceManager.GetString("msg9015", resourceCulture);
            }
        }
        
        public static string msg9016 {
            get {
                return ResourceManager.GetString("msg9016", resourceCulture);
            }
        }
        
        public static string msg9103 {
            get {
                return ResourceManager.GetString("msg9103", resourceCulture);
            }
        }
        
        public static string msg9200 {
            get {
                return ResourceManager.GetString("msg9200", resourceCulture);
            }
        }
        
        public static string msg9201 {
            get {
                return ResourceManager.GetString("msg9201", resourceCulture);
            }
        }
        
        public static string msg9202 {
            get {
                return ResourceManager.GetString("msg9202", resourceCulture);
            }
        }
        
        public static string msg9203 {
            get {
                return ResourceManager.GetString("msg9203", resourceCulture);
            }
        }
        
        public static string msg9204 {
            get {
                return ResourceManager.GetString("msg9204", resourceCulture);
            }
        }
        
        public static string msg9205 {
            get {
                return ResourceManager.GetString("msg9205", resourceCulture);
            }
        }
        
        public static string msg9206 {
            get {
                return ResourceManager.GetString("msg9206", resourceCulture);
            }
        }
        
        public static string msg9207 {
            get {
                return ResourceManager.GetString("msg9207", resourceCulture);
            }
        }
    }
}

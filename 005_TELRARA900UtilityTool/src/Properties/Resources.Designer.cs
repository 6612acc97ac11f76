namespace TELRARA900UtilityTool.Properties
{
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または移去するには、.ResX ファイルを編集し、/str オプションを指定して
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TELRARA900UtilityTool.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースに対し、
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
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
        
        /// <summary>
        ///   &quot;{0}&quot; に変更しますか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg0030 {
            get {
                return ResourceManager.GetString("dmsg0030", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;{0}&quot; に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg0040 {
            get {
                return ResourceManager.GetString("dmsg0040", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;{0}&quot; をオープンできませんでした。読み出し専用でオープンしますか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg0201 {
            get {
                return ResourceManager.GetString("dmsg0201", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;読み込み専用&quot; でオープンしますか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg0202 {
            get {
                return ResourceManager.GetString("dmsg0202", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;{0}&quot; を保存できませんでした。上書き保存しますか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg0203 {
            get {
                return ResourceManager.GetString("dmsg0203", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;別名で保存&quot; しますか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg0204 {
            get {
                return ResourceManager.GetString("dmsg0204", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg0205 {
            get {
                return ResourceManager.GetString("dmsg0205", resourceCulture);
            }
        }
        
        /// <summary>
        ///   このパスが見つかりません。ネットワーク ドライブの場合は、このコンピューターでの割り当て方が他のコンピューターでの割り当て方と異なっていたり、コンピュータが接続されていない可能性があります。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg4203 {
            get {
                return ResourceManager.GetString("dmsg4203", resourceCulture);
            }
        }
        
        /// <summary>
        ///   起動メ モ リ の設計情報ファイルを読み込んでいみせす。しばらくお待ちください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg4204 {
            get {
                return ResourceManager.GetString("dmsg4204", resourceCulture);
            }
        }
        
        /// <summary>
        ///   起動情報ファイル の書き込みをしていいみせす。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg4205 {
            get {
                return ResourceManager.GetString("dmsg4205", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フォルダ &quot;{0}&quot; にある XML ファイルの読み込みに失敗しました。 詳細情報を確認しますか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg4206 {
            get {
                return ResourceManager.GetString("dmsg4206", resourceCulture);
            }
        }
        
        /// <summary>
        ///   こて表示画面は Ver4.0.5.2 以降で使用できます。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg4216 {
            get {
                return ResourceManager.GetString("dmsg4216", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ログ出力予定ディレクトリが存在します。このファイルを上書きして良いですか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg4223 {
            get {
                return ResourceManager.GetString("dmsg4223", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出力完了しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg4224 {
            get {
                return ResourceManager.GetString("dmsg4224", resourceCulture);
            }
        }
        
        /// <summary>
        ///   一部のログデータ生成に失敗しました。念のために出力されたログを確認してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg4228 {
            get {
                return ResourceManager.GetString("dmsg4228", resourceCulture);
            }
        }
        
        /// <summary>
        ///   net pause redencia-baeue に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg6013 {
            get {
                return ResourceManager.GetString("dmsg6013", resourceCulture);
            }
        }
        
        /// <summary>
        ///   net continue redencia-baeue に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg6021 {
            get {
                return ResourceManager.GetString("dmsg6021", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在の動作状態： {0} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string dmsg6103 {
            get {
                return ResourceManager.GetString("dmsg6103", resourceCulture);
            }
        }
        
        /// <summary>
        ///   設計データはありません。ローカルに設計データファイルを置いてから、再度操作してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg0001 {
            get {
                return ResourceManager.GetString("msg0001", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データ (Settings.xml) に間違いがあります。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg0104 {
            get {
                return ResourceManager.GetString("msg0104", resourceCulture);
            }
        }
        
        /// <summary>
        ///   異常を検知しています。メッセージを確認の上、入力データを修正してプログラムを再起動してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg0105 {
            get {
                return ResourceManager.GetString("msg0105", resourceCulture);
            }
        }
        
        /// <summary>
        ///   設計データにエラーがあります。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg0134 {
            get {
                return ResourceManager.GetString("msg0134", resourceCulture);
            }
        }
        
        /// <summary>
        ///   グループ名を入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg0200 {
            get {
                return ResourceManager.GetString("msg0200", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FaceMatch カメラ受信情報データ を TSV (タブ区切り)  形式で出力しています。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg0300 {
            get {
                return ResourceManager.GetString("msg0300", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FM サーバ ファイル を TSV (タブ区切り)  形式で入力しています。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg0301 {
            get {
                return ResourceManager.GetString("msg0301", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出力完了しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg0302 {
            get {
                return ResourceManager.GetString("msg0302", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力完了しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg0303 {
            get {
                return ResourceManager.GetString("msg0303", resourceCulture);
            }
        }
        
        /// <summary>
        ///   読込対象のファイルは存在しません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg0304 {
            get {
                return ResourceManager.GetString("msg0304", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出力先のファイルがありません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg0305 {
            get {
                return ResourceManager.GetString("msg0305", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザまたはパスワードが間違っています。パスワードを入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg4014 {
            get {
                return ResourceManager.GetString("msg4014", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;{0}&quot; を保存しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg6015 {
            get {
                return ResourceManager.GetString("msg6015", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;{0}&quot; の保存に失敗しました。&quot;別名で保存&quot; しますか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg6016 {
            get {
                return ResourceManager.GetString("msg6016", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プロセスの起動に失敗しました。ローカル設計情報を記述したファイルを配置してから再起動してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg6021 {
            get {
                return ResourceManager.GetString("msg6021", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プロセスの起動に失敗しました。このまま続行するには、グローバル設計のファイルが破損しているが、&quot;デフォルトの設計情報&quot;  での起動を続けるため 続行、  デフォルトの設計情報で起動しないを取りやめる場合 取り消しを終了 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg6022 {
            get {
                return ResourceManager.GetString("msg6022", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択したノードで2日間更新がないカメラを削除します。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg9200 {
            get {
                return ResourceManager.GetString("msg9200", resourceCulture);
            }
        }
        
        /// <summary>
        ///   この操作はできません。・検索以外の操作をやめ、その後選択した検索条件を確認の上、再度検索を行ってください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg9201 {
            get {
                return ResourceManager.GetString("msg9201", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ノードが選択されていません。・ブロードキャスト以外の場合は必ずノードを１つ以上選択してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg9202 {
            get {
                return ResourceManager.GetString("msg9202", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除するノードの秘密鍵を入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg9203 {
            get {
                return ResourceManager.GetString("msg9203", resourceCulture);
            }
        }
        
        /// <summary>
        ///   存在しない場所を入力しています。正しい場所を入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg9204 {
            get {
                return ResourceManager.GetString("msg9204", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力されていない場所があります。正しい場所を入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg9205 {
            get {
                return ResourceManager.GetString("msg9205", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新するデータはありません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg9206 {
            get {
                return ResourceManager.GetString("msg9206", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MAC Address は使用できない文字が入っています。再度入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string msg9207 {
            get {
                return ResourceManager.GetString("msg9207", resourceCulture);
            }
        }
    }
}

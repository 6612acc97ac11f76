/*
 * Reads an application-list JSON reply from an HTTP response and returns the installId of the
 * application whose funcId matches the one requested. DataContractJsonSerializer maps the JSON
 * onto the nested DataContract classes below, from AplicationListInfo down through AppList and
 * AppInfo. An empty string comes back when no entry matches.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace TELRARA900UtilityTool.Utility.ProtocolUnit
{
    class JsonForS2Camera
    {
        #region シングルトン
        static JsonForS2Camera instance = null;

        public static JsonForS2Camera Instance
        {
            get
            {
                if ( instance == null )
                {
                    instance = new JsonForS2Camera();
                }
                return instance;
            }
        }
        #endregion

        #region カメラ有効化拡張IDデータ にアクセスして fid から拡張ID取得

        // ［カメラ有効化拡張IDデータ］
        //      レスポンスのJSONからアプリケーション一覧を取得し、
        //      funcId が一致するアプリケーションの installId を返す
        // ------------------------------------------------------------
        public string jsonAnalyzeExtAplication( HttpWebResponse response, string funcId ) {
            string strRet = string.Empty;

            // Both using blocks dispose the response that was passed in, so the caller must not
            // read it after this call.
            using( HttpWebResponse webRes = response ) {
                using( Stream webStream = webRes.GetResponseStream() ) {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer( typeof( AplicationListInfo ) );
                    // Malformed JSON makes ReadObject throw, and nothing in this method catches
                    // it.
                    AplicationListInfo app_info = ( AplicationListInfo )ser.ReadObject( webStream ); // Jsonをデシリアライズし、AplicationListInfoのインスタンスに格納
                    // If the reply has no appList key, the list stays null and this foreach throws
                    // NullReferenceException.
                    foreach( AppList objAppList in app_info.appList ) {
                        // The comparison is exact and case-sensitive, and the first matching entry
                        // wins. A match whose appInfo object is absent would throw on the next
                        // line.
                        if( objAppList.funcId == funcId ) {
                            strRet = objAppList.appInfo.installId;
                            break;
                        }
                    }
                }
            }
            return strRet;
        }
        #endregion

        #region AplicationListInfo[!ADVANCE]

        /// <summary>
        /// Property names must match the JSON keys exactly, because no DataMember sets a Name. Keys
        /// that are missing from the reply leave the property null.
        /// </summary>
        [DataContract]
        public class ProcInfo
        {
            [DataMember] public string processId { get; set; }
        }

        [DataContract]
        public class AppName
        {
            [DataMember] public string langId { get; set; }
            [DataMember] public string name { get; set; }
        }
        #endregion

        #region AplicationListInfo[!ADVANCE]
        [DataContract]
        public class AppInfo
        {
            /// <summary>
            /// installId is the one field this class reads back; the other members only give the
            /// JSON somewhere to land.
            /// </summary>
            [DataMember] public string installId { get; set; }
            [DataMember] public string version { get; set; }
            [DataMember] public string romSize { get; set; }
            [DataMember] public string ramSize { get; set; }
            [DataMember] public string langCount { get; set; }
            [DataMember] public string installTime { get; set; }
            [DataMember] public string lastUpdateTime { get; set; }
            [DataMember] public string remainTrialTime { get; set; }
            [DataMember] public List<ProcInfo> processInfoList { get; set; }
            [DataMember] public List<AppName> appNameList { get; set; }
        }

        [DataContract]
        public class AppList
        {
            [DataMember] public string funcId { get; set; }
            [DataMember] public AppInfo appInfo { get; set; }
        }

        [DataContract]
        public class AplicationListInfo
        {
            /// <summary>
            /// appCount is read as text and plays no part in the lookup, which walks appList
            /// directly.
            /// </summary>
            [DataMember] public string appCount { get; set; }
            [DataMember] public List<AppList> appList { get; set; }
        }
        #endregion
    }
}

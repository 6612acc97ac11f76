/*
 * Parses the JSON reply from a camera's external-application CGI and finds the install ID of the
 * application with a given function ID. The nested DataContract classes mirror the reply: a top
 * object with appCount and appList, where each entry holds funcId and an appInfo. installId is the
 * only appInfo field read here. jsonAnalyzeExtAplication deserializes the response stream into
 * that tree and searches appList in order.
 */
namespace CydeRio.Utilities.ProtocolUnit
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Runtime.Serialization.Json;

    /// <summary>
    /// Json解析クラス（uniS2用）
    /// </summary>
    class JsonForS2Camera
    {
        /// <summary>
        /// JSONのProcessIdデータ
        /// </summary>
        [System.Runtime.Serialization.DataContract]
            public class ProcInfo
        {
            [System.Runtime.Serialization.DataMember]
            public string processId { get; set; }
        }
        /// <summary>
        /// JSONのアプリケーション名データ
        /// </summary>
        [System.Runtime.Serialization.DataContract]
            public class AppName
        {
            [System.Runtime.Serialization.DataMember]
            public string langId { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string name { get; set; }
        }
        /// <summary>
        /// JSONのアプリケーション情報データ
        /// </summary>
        [System.Runtime.Serialization.DataContract]
            public class AppInfo
        {
            [System.Runtime.Serialization.DataMember]
            public string installId { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string version { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string romSize { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string ramSize { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string langCount { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string installTime { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string lastUpdateTime { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string remainTrialTime { get; set; }
            [System.Runtime.Serialization.DataMember]
            public List<ProcInfo> processInfoList { get; set; }
            [System.Runtime.Serialization.DataMember]
            public List<AppName> appNameList { get; set; }
        }
        /// <summary>
        /// アプリケーションリストデータ
        /// </summary>
        [System.Runtime.Serialization.DataContract]
            public class AppList
        {
            [System.Runtime.Serialization.DataMember]
            public string funcId { get; set; }
            [System.Runtime.Serialization.DataMember]
            public AppInfo appInfo { get; set; }
        }
        /// <summary>
        /// アプリケーションリスト情報
        /// </summary>
        [System.Runtime.Serialization.DataContract]
            public class AplicationListInfo
        {
            /// <summary>
            /// DataMember without a Name maps each property to the JSON key spelled exactly like
            /// it, case included. Renaming a property therefore changes which key it reads.
            /// </summary>
            [System.Runtime.Serialization.DataMember]
            public string appCount { get; set; }
            [System.Runtime.Serialization.DataMember]
            public List<AppList> appList { get; set; }
        }

        /// <summary>
        /// JSON解析クラスインスタンスの取得
        /// </summary>
        /// <value>クラスインスタンス</value>
        private static JsonForS2Camera instance;
        /// <summary>
        /// Created on first access and reused; the instance carries no state of its own.
        /// </summary>
        public static JsonForS2Camera Instance
        {
            get
            {
                if (instance == null)
                {
                    /// <summary>クラスのインスタンス取得処理</summary>
                    instance = new JsonForS2Camera();
                }
                return instance;
            }
        }

        /// <summary>
        /// 外部アプリケーションCGIの応答JSON解析
        /// </summary>
        /// <param name="response">応答</param>
        /// <param name="funcId">検索する機能ID</param>
        /// <returns>インストールID</returns>
        public string jsonAnalyzeExtAplication(HttpWebResponse response, string funcId)
        {
            string strMeta = string.Empty;
            string strSearchId = funcId;
            // The response is wrapped in using, so the caller's HttpWebResponse is disposed when
            // this method returns and cannot be read again.
            using (HttpWebResponse res = response)
            using (Stream stream = res.GetResponseStream())
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(AplicationListInfo));
                // ReadObject builds the whole AplicationListInfo tree. The reply must include
                // appList, because the loop below enumerates it directly. appCount is only written
                // to the console.
                AplicationListInfo aInfo = (AplicationListInfo)serializer.ReadObject(stream);

                Console.WriteLine("appCount: " + aInfo.appCount);
                foreach (AppList al in aInfo.appList)
                {
                    // funcId is matched by ordinal string equality and the first matching entry
                    // wins. When none matches, the empty string in strMeta is returned.
                    if (al.funcId == strSearchId)
                    {
                        strMeta = al.appInfo.installId;
                        break;
                    }
                }
            }
            return strMeta;
        }
    }
}

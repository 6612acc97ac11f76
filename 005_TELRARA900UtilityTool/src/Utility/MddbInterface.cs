/*
 * Calls the index routines of the mddb class to check, recover and read the state of an MDDB
 * index, and records outcomes in the DtCheckResult table and the log. Each public method turns the
 * index name and directory name into sbyte arrays, passes a 64-byte result buffer filled with
 * spaces, and decodes the buffer afterwards. MddbIndexCheck reads seven availability flags from
 * the first bytes. MddbIndexRecovery and MddbIndexInfo decode the first 36 bytes through
 * mddbInfoDataSet into data and index IDs. Only MddbIndexInfo keeps the decoded IDs, in fields
 * that the read-only properties expose.
 */
using System;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Linq;
using MddbLib;

namespace TELRARA900UtilityTool.Utility
{
    class MddbInterface
    {
        /// <summary>
        /// Decoded form of the first 36 bytes of a recovery or info result buffer: three 64-bit
        /// data IDs followed by three 32-bit index IDs.
        /// </summary>
        private struct tMddbIndexInfo
        {
            public UInt64 topDataID;
            public UInt64 lastDataID;
            public UInt64 topDataIDMem;
            public uint topIdxID;
            public uint lastIdxID;
            public uint topIdxIDMem;
        }
        /// <summary>
        /// One entry per availability flag byte from mddbCheckIndex, kept as the byte's character
        /// code; 0 is treated as not available.
        /// </summary>
        private struct tMddbCheckResult
        {
            public int attrAvailable;
            public int relAvailable;
            public int multiIndexAvailable;
            public int curIndexAvailable;
            public int mdxAvailable;
            public int cacheAvailable;
            public int fvAvailable;
        };


        #region Constant definition
        private const Int16 IDX_NAME_LENGTH = 512;
        /// <summary>
        /// Item names under which results are stored through DtCheckResult.
        /// </summary>
        private const string MDDBIF_ATTRIBUTE = "Attribute";
        private const string MDDBIF_RELATION = "Relation";
        private const string MDDBIF_MULTI_INDEX = "MultiIndex";
        private const string MDDBIF_CURRENT_INDEX = "CurrentIndex";
        private const string MDDBIF_MDX ="Mdx";
        private const string MDDBIF_CACHE = "Cache";
        private const string MDDBIF_FV = "Fv";
        private const string MDDBIF_TOPDATA_ID = "TopDataId";
        private const string MDDBIF_LASTDATA_ID = "LastDataId";
        private const string MDDBIF_TMEMDATA_ID = "topDataIDMem";

        /// <summary>
        /// Codes compared with the native return values; only MDDBIF_RESULT_OK counts as success.
        /// </summary>
        private const Int32 MDDBIF_RESULT_NOT = (-1);
        private const Int32 MDDBIF_RESULT_OK = 0;
        private const Int32 MDDBIF_RESULT_NG = 1;
        #endregion

        #region Instance
        private static MddbInterface instance;
        public static MddbInterface Instance{
            get {
                if(instance == null)
                {
                    instance = new MddbInterface();
                }
                return instance;
            }
        }
        #endregion

        #region Parameter
        /// <summary>
        /// Filled only by a successful MddbIndexInfo call; a failed call leaves the values from the
        /// previous success, or zero before any success.
        /// </summary>
        private UInt64 _topDataID, _lastDataID, _topDataIDMem;
        private UInt32 _topIdxID, _lastIdxID, _topIdxIDMem;

        public UInt64 topDataId
        {
            get
            {
                return this._topDataID;
            }
        }

        public UInt64 lastDataID
        {
            get
            {
                return this._lastDataID;
            }
        }

        public UInt64 topDataIDMem
        {
            get
            {
                return this._topDataIDMem;
            }
        }

        public UInt32 topIdxID
        {
            get
            {
                return this._topIdxID;
            }
        }

        public UInt32 lastIdxID
        {
            get
            {
                return this._lastIdxID;
            }
        }

        public UInt32 topIdxIDMem
        {
            get
            {
                return this._topIdxIDMem;
            }
        }
        #endregion

        #region Function
        public bool MddbIndexCheck(string index_name, string file_name)
        {
            bool checkres = false;
            Int32 res = MDDBIF_RESULT_NOT;
            tMddbCheckResult result = new tMddbCheckResult();
            
            res = MDDBIF_RESULT_NG;

            char[] wIdxName = index_name.ToArray();
            char[] wIdxDirName = file_name.ToCharArray();
            char[] wResult = new char[64];

            // Each char is cast to sbyte, so only its low 8 bits reach the native call.
            sbyte[] p_name = new sbyte[index_name.Length];
            for(int i=0; i < index_name.Length; i++)
            {
                p_name[i] = (sbyte)wIdxName[i];
            }

            sbyte[] p_fname = new sbyte[file_name.Length];
            for (int i = 0; i < file_name.Length; i++)
            {
                p_fname[i] = (sbyte)wIdxDirName[i];
            }

            // Pre-filled with 32 (space), so a flag byte the native call leaves untouched reads as
            // 32, which is not 0 and is not logged as NG.
            sbyte[] p_result = new sbyte[64];
            for(int i =0; i < 64; i++)
            {
                p_result[i] = 32;
            }
            
            res = mddb.mddbCheckIndex(p_name, p_fname, p_result);

            for(int i=0; i < 64; i++)
            {
                wResult[i] = (char)p_result[i];
            }

            // Bytes 0 to 6 of the buffer hold the seven flags in this order; bytes 7 to 63 are not
            // read.
            result.attrAvailable          = wResult[0];
            result.relAvailable           = wResult[1];
            result.multiIndexAvailable    = wResult[2];
            result.curIndexAvailable      = wResult[3];
            result.mdxAvailable           = wResult[4];
            result.cacheAvailable         = wResult[5];
            result.fvAvailable            = wResult[6];

            Int32 checkresflag = 0;
            // Per-file flags are stored and logged only when the native call does not return 0; on
            // success, just the checked mark with 0 is written.
            if (res != MDDBIF_RESULT_OK)
            {
                DtCheckResult.Instance.CheckResultTableUpdate(index_name, file_name, MDDBIF_ATTRIBUTE, result.attrAvailable);
                DtCheckResult.Instance.CheckResultTableUpdate(index_name, file_name, MDDBIF_RELATION, result.relAvailable);
                DtCheckResult.Instance.CheckResultTableUpdate(index_name, file_name, MDDBIF_MULTI_INDEX, result.multiIndexAvailable);
                DtCheckResult.Instance.CheckResultTableUpdate(index_name, file_name, MDDBIF_CURRENT_INDEX, result.curIndexAvailable);
                DtCheckResult.Instance.CheckResultTableUpdate(index_name, file_name, MDDBIF_MDX, result.mdxAvailable);
                DtCheckResult.Instance.CheckResultTableUpdate(index_name, file_name, MDDBIF_CACHE, result.cacheAvailable);
                DtCheckResult.Instance.CheckResultTableUpdate(index_name, file_name, MDDBIF_FV, result.fvAvailable);

                checkresflag = 1;
                if(result.attrAvailable == 0)
                {
                    logFileWrite(" -- Attribute Index file NG");
                }
                if(result.relAvailable == 0)
                {
                    logFileWrite(" -- Relation file NG");
                }
                if(result.multiIndexAvailable == 0)
                {
                    logFileWrite(" -- Multi Index file NG");
                }
                if(result.curIndexAvailable == 0)
                {
                    logFileWrite(" -- Current Write Index file NG");
                }
                if(result.mdxAvailable == 0)
                {
                    logFileWrite(" -- Write MDX file NG");
                }
                if(result.cacheAvailable == 0)
                {
                    logFileWrite(" -- Write Cache file NG");
                }
                if(result.fvAvailable == 0)
                {
                    logFileWrite(" -- Write FV file NG");
                }
            }
            // The check is always recorded, with 1 meaning it failed, and the method returns true
            // only for 0.
            DtCheckResult.Instance.CheckResultTableChecked(index_name, file_name, checkresflag);

            if (checkresflag == 0)
            {
                checkres = true;
            } 

            return checkres;
        }

        /// <summary>
        /// Copies six fields out of indata: 8-byte values at offsets 0, 8 and 16 and 4-byte values
        /// at 24, 28 and 32, each with its byte order reversed before DataConv converts it. For
        /// example, topIdxID[0] takes indata[27] and topIdxID[3] takes indata[24], so indata needs
        /// at least 36 bytes.
        /// </summary>
        void mddbInfoDataSet(byte[] indata, ref tMddbIndexInfo mddb_info)
        {
            byte[] topDataID = new byte[8];
            byte[] lastDataID = new byte[8];
            byte[] topDataIDMem = new byte[8];
            byte[] topIdxID = new byte[4];
            byte[] lastIdxID = new byte[4];
            byte[] topIdxIDMem = new byte[4];

            for (int i = 0; i < 8; i++)
            {
                topDataID[i] = indata[7 - i];
            }

            for (int i = 0; i < 8; i++)
            {
                lastDataID[i] = indata[15-i];
            }

            for (int i = 0; i < 8; i++)
            {
                topDataIDMem[i] = indata[23-i];
            }

            for (int i = 0; i < 4; i++)
            {
                topIdxID[i] = indata[27-i];
            }

            for (int i = 0; i < 4; i++)
            {
                lastIdxID[i] = indata[31-i];
            }

            for (int i = 0; i < 4; i++)
            {
                topIdxIDMem[i] = indata[35-i];
            }

            mddb_info.topDataID     = DataConv.Instance.ConvToUInt64(topDataID);
            mddb_info.lastDataID    = DataConv.Instance.ConvToUInt64(lastDataID);
            mddb_info.topDataIDMem  = DataConv.Instance.ConvToUInt64(topDataIDMem);
            mddb_info.topIdxID      = DataConv.Instance.ConvToUInt32(topIdxID);
            mddb_info.lastIdxID     = DataConv.Instance.ConvToUInt32(lastIdxID);
            mddb_info.topIdxIDMem   = DataConv.Instance.ConvToUInt32(topIdxIDMem);
        }

        public bool MddbIndexRecovery(string index_name, string file_name)
        {
            bool checkres = false;
            Int32 res = MDDBIF_RESULT_NOT;
            tMddbIndexInfo mddb_info = new tMddbIndexInfo();

            char[] wIdxName = index_name.ToArray();
            char[] wIdxDirName = file_name.ToCharArray();
            sbyte[] index = new sbyte[index_name.Length];
            sbyte[] indexDir = new sbyte[file_name.Length];
            byte[] result = new byte[64];

            for (int i = 0; i < index_name.Length; i++)
            {
                index[i] = (sbyte)wIdxName[i];
            }

            for (int i = 0; i < file_name.Length; i++)
            {
                indexDir[i] = (sbyte)wIdxDirName[i];
            }

            for (int i = 0; i < 64; i++)
            {
                result[i] = 32;
            }

            // The buffer is decoded even when the call fails, but the decoded IDs are stored only
            // on success.
            res = mddb.mddbRecoveryIndex(index, indexDir, result);
            mddbInfoDataSet(result, ref mddb_info);
            //res = 0,     -1 : failed
            if (res == 0)
            {
                // Any nonzero return counts as failure; on success, the top and last data IDs are
                // written under TopDataId and LastDataId.
                DtCheckResult.Instance.CheckResultTableUpdate64(index_name, file_name, MDDBIF_TOPDATA_ID, mddb_info.topDataID);
                DtCheckResult.Instance.CheckResultTableUpdate64(index_name, file_name, MDDBIF_LASTDATA_ID, mddb_info.lastDataID);

                logFileWrite(" -- Recover Success...");
                checkres = true;
            }
            else
            {
                logFileWrite(" -- Recover failed...");
            }
            // The raw native return value is recorded whether or not recovery succeeded.
            DtCheckResult.Instance.CheckResultTableRecovered(index_name, file_name, res);

            return checkres;
        }

        public bool MddbIndexInfo(string index_name, string file_name)
        {
            bool checkres = false;
            Int32 res = MDDBIF_RESULT_NOT;
            tMddbIndexInfo mddb_info = new tMddbIndexInfo();

            char[] wIdxName = index_name.ToArray();
            char[] wIdxDirName = file_name.ToCharArray();
            sbyte[] index = new sbyte[index_name.Length];
            sbyte[] indexDir = new sbyte[file_name.Length];
            byte[] result = new byte[64];

            for (int i = 0; i < index_name.Length; i++)
            {
                index[i] = (sbyte)wIdxName[i];
            }

            for (int i = 0; i < file_name.Length; i++)
            {
                indexDir[i] = (sbyte)wIdxDirName[i];
            }

            for (int i = 0; i < 64; i++)
            {
                result[i] = 32;
            }

            res = mddb.mddbGetIndexInfo(index, indexDir, result);
            mddbInfoDataSet(result, ref mddb_info);

            // On success, the IDs are copied to the fields behind the public properties and each
            // is logged on its own line; only topDataIDMem is written to the result table.
            if (res == MDDBIF_RESULT_OK)
            {
                _topDataID = mddb_info.topDataID;
                _lastDataID = mddb_info.lastDataID;
                _topDataIDMem = mddb_info.topDataIDMem;
                _topIdxID = mddb_info.topIdxID;
                _lastIdxID = mddb_info.lastIdxID;
                _topIdxIDMem = mddb_info.topIdxIDMem;

                string msg = " -- Index Data ---";
                logFileWrite(msg);
                msg = "      topDataID:    " + mddb_info.topDataID.ToString();
                logFileWrite(msg);
                msg = "      lastDataID:   " + mddb_info.lastDataID.ToString();
                logFileWrite(msg);
                msg = "      topDataIDMem: " + mddb_info.topDataIDMem.ToString();
                logFileWrite(msg);
                msg = "      topIdxID:     " + mddb_info.topIdxID.ToString();
                logFileWrite(msg);
                msg = "      lastIdxID:    " + mddb_info.lastIdxID.ToString();
                logFileWrite(msg);
                msg = "      topIdxIDMem:  " + mddb_info.topIdxIDMem.ToString();
                logFileWrite(msg);
                DtCheckResult.Instance.CheckResultTableUpdate64(index_name, file_name, MDDBIF_TMEMDATA_ID, mddb_info.topDataIDMem);
                checkres = true;
            }

            return checkres;
 
        }

        private void logFileWrite(string msg)
        {
            LogWrite.Instance.LogWriteData(msg);
        }
        #endregion
    }
}

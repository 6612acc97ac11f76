// Stand-in for the face-index engine MddbLib (a native library that cannot be had). It has only
// the three calls that 005's MddbInterface makes and answers them from the folders it is given:
//   name   the index folder (mddb_info.mddb_path, e.g. C:\TELRARA900\mddb\01_face\face);
//   dir    the index's config file (mddb_info.config_file_path).
// An index component counts as present when the index folder holds a file whose name starts with
// the component's name (Attribute, Relation, MultiIndex, CurrentIndex, Mdx, Cache, Fv). The data
// ids the index holds are the numbers listed one per line in its Fv files.
// 010_part/src/mddb.cs (two request structs of the same library) is built beside this file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MddbLib
{
    public static class mddb
    {
        private static readonly string[] COMPONENTS = { "Attribute", "Relation", "MultiIndex", "CurrentIndex", "Mdx", "Cache", "Fv" };
        private const ulong NOT_USED = UInt64.MaxValue;

        /// <summary>
        /// Writes one flag per component into result (1 present, 0 missing). Returns 0 when the
        /// config file and every component are there, 1 when a component is missing, -1 when the
        /// config file is missing.
        /// </summary>
        public static int mddbCheckIndex(sbyte[] name, sbyte[] dir, sbyte[] result)
        {
            string[] files = indexFiles(text(name));
            bool all = true;
            for (int i = 0; i < COMPONENTS.Length; i++)
            {
                bool present = files.Any(f => f.StartsWith(COMPONENTS[i], StringComparison.OrdinalIgnoreCase));
                result[i] = (sbyte)(present ? 1 : 0);
                all &= present;
            }
            if (!File.Exists(text(dir))) return -1;
            return all ? 0 : 1;
        }

        /// <summary>
        /// Creates the missing component files of an existing index folder (an empty Fv holds no
        /// data), then writes the index info into result. -1 when the folder or config is missing.
        /// </summary>
        public static int mddbRecoveryIndex(sbyte[] name, sbyte[] dir, byte[] result)
        {
            string index = text(name);
            if (!Directory.Exists(index) || !File.Exists(text(dir))) return -1;
            string[] files = indexFiles(index);
            foreach (string c in COMPONENTS)
            {
                if (!files.Any(f => f.StartsWith(c, StringComparison.OrdinalIgnoreCase)))
                {
                    File.WriteAllText(Path.Combine(index, c), string.Empty);
                }
            }
            return mddbGetIndexInfo(name, dir, result);
        }

        /// <summary>
        /// Writes the index info, little-endian: 0-7 first data id, 8-15 last data id, 16-23 first
        /// data id in memory, 24-27 first index no, 28-31 last index no, 32-35 first index no in
        /// memory. An index with no data gives UInt64.MaxValue for the data ids. -1 when the index
        /// folder or config file is missing.
        /// </summary>
        public static int mddbGetIndexInfo(sbyte[] name, sbyte[] dir, byte[] result)
        {
            string index = text(name);
            if (!Directory.Exists(index) || !File.Exists(text(dir))) return -1;
            List<ulong> ids = new List<ulong>();
            foreach (string f in Directory.GetFiles(index, "Fv*"))
            {
                foreach (string line in File.ReadAllLines(f))
                {
                    ulong id;
                    if (UInt64.TryParse(line.Trim(), out id)) ids.Add(id);
                }
            }
            ulong top = ids.Count > 0 ? ids.Min() : NOT_USED;
            ulong last = ids.Count > 0 ? ids.Max() : NOT_USED;
            put(result, 0, top, 8);
            put(result, 8, last, 8);
            put(result, 16, top, 8);
            put(result, 24, ids.Count > 0 ? 1UL : 0UL, 4);
            put(result, 28, (ulong)ids.Count, 4);
            put(result, 32, ids.Count > 0 ? 1UL : 0UL, 4);
            return 0;
        }

        private static string text(sbyte[] s)
        {
            return new string(s.TakeWhile(c => c != 0).Select(c => (char)(byte)c).ToArray());
        }

        private static string[] indexFiles(string index)
        {
            try
            {
                return Directory.GetFiles(index).Select(Path.GetFileName).ToArray();
            }
            catch (IOException)
            {
                return new string[0];
            }
        }

        private static void put(byte[] buf, int at, ulong value, int size)
        {
            for (int i = 0; i < size; i++)
            {
                buf[at + i] = (byte)(value >> (8 * i));
            }
        }
    }
}

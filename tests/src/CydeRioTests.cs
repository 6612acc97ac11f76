using System;
using System.Data;
using System.Linq;
using System.Reflection;
using Npgsql;
using Xunit;
using static TELRARA900.Tests.TestEnv;

namespace TELRARA900.Tests
{
    // 001's dialogs are WPF windows; these reach the non-UI classes they call, by reflection as the
    // dialogs reach their singletons. The DB classes that name MessageBox (alive_monitoring_info
    // writes, parameter_info updates) cannot run under Mono and are not called here.
    public class CydeRioTests
    {
        static object Instance(string type)
        {
            // throwOnError is true so that a renamed type fails here and not as a null reference
            // later; Instance is static, hence GetValue(null).
            return Type.GetType("CydeRio." + type + ", CydeRio", true).GetProperty("Instance").GetValue(null);
        }

        static string Res(string key)
        {
            // The expected messages are read from the assembly's own resources, so they follow its
            // text rather than a copy.
            return (string)Type.GetType("CydeRio.Properties.Resources, CydeRio", true).GetProperty(key).GetValue(null);
        }

        static object Scalar(string sql)
        {
            using (var conn = new NpgsqlConnection("Server=127.0.0.1;Port=5432;User Id=BRK_USER;Database=BRK;"))
            {
                conn.Open();
                using (var cmd = new NpgsqlCommand(sql, conn)) return cmd.ExecuteScalar();
            }
        }

        // The connection CameraAdd and TerminalAdd open on the broker.
        static NpgsqlConnection Brk()
        {
            // a[2] starts null; ConnectPostgre hands the connection back through it, and the
            // caller disposes it.
            object[] a = { "127.0.0.1", "BRK", null, true };
            Assert.True((bool)Call(Instance("Utilities.DataBaseUnit.DbConnect"), "ConnectPostgre", a));
            return (NpgsqlConnection)a[2];
        }

        [Fact]
        public void Camera_registration_writes_camera_info_and_its_link_to_the_face_match_server()
        {
            TestEnv.Sql("BRK", "DELETE FROM camera_info; DELETE FROM server_linked_camera_info; DELETE FROM alive_monitoring_info; " +
                "INSERT INTO alive_monitoring_info (ip_address, port, node_type, node_no, delete_flg) VALUES ('127.0.0.1', '80', 1, 1, 0)");
            // The id is made by the table, so it is read back.
            long aid = (long)Scalar("SELECT alive_monitoring_info_id FROM alive_monitoring_info");
            using (NpgsqlConnection conn = Brk())
            {
                // cam[8] starts at -1 and receives the new camera_info_id, which the link insert
                // below uses; cam[9] receives the error text.
                object[] cam = { conn, 0L, "{B0000000-0000-0000-0000-001A2B3C4D5E}", "001A2B3C4D5E", "127.0.0.1", "80", "admin", "pw", -1L, "" };
                Assert.True((bool)Call(Instance("Utilities.DataBaseUnit.DbCameraInfo"), "cameraInfoInsert", cam), (string)cam[9]);
                object[] link = { conn, aid, cam[8], "" };
                Assert.True((bool)Call(Instance("Utilities.DataBaseUnit.DbCameraInfoLink"), "cameraInfoLinkInsert", link), (string)link[3]);
            }
            // camera_id = camera_info_id shows the insert set both columns to the same value.
            Assert.Equal("001A2B3C4D5E|127.0.0.1|true", Scalar("SELECT mac_address || '|' || ip_address || '|' || (camera_id = camera_info_id) FROM camera_info WHERE delete_flg = 0"));
            // The join refuses a link row that points at no camera.
            Assert.Equal(1L, Scalar("SELECT count(*) FROM server_linked_camera_info s JOIN camera_info c USING (camera_info_id) " +
                "WHERE s.alive_monitoring_info_id = " + aid + " AND s.delete_flg = 0"));
        }

        [Fact]
        public void Terminal_registration_stores_the_MAC_or_the_host_as_its_type_needs()
        {
            TestEnv.Sql("BRK", "DELETE FROM terminal_info");
            object db = Instance("Utilities.DataBaseUnit.DbTerminalInfo");
            using (NpgsqlConnection conn = Brk())
            {
                // desk terminal (ASM970 V1.1): by MAC; center terminal (ASC970): by host and port
                Assert.True((bool)Call(db, "terminalInfoInsert", new object[] { conn, "970110000", "001A2B3C4D5E", "desk's", "", "", "0", "0", "" }));
                Assert.True((bool)Call(db, "terminalInfoInsert", new object[] { conn, "970110001", "", "center", "127.0.0.1", "1818", "1", "0", "" }));
            }
            // The desk row ends in ',' only if its host or port is stored as NULL; empty strings
            // would give ':'.
            Assert.Equal("970110000,001A2B3C4D5E,desk's,;970110001,,center,127.0.0.1:1818", Scalar(
                "SELECT string_agg(type || ',' || coalesce(mac_address, '') || ',' || remarks || ',' || coalesce(host || ':' || port, ''), ';' ORDER BY type) " +
                "FROM terminal_info WHERE delete_flg = 0"));
        }

        // FaceMatchAdd deletes the node it has just added when the new server's parameter_info
        // cannot be written; the open failure is the part of that write that runs under Mono.
        [Fact]
        public void Face_match_server_parameter_write_reports_a_server_it_cannot_reach()
        {
            // a[8] receives the error text, which must begin with dmsg0201 and a newline.
            object[] a = { "", "127.0.0.1", "001A2B3C4D5E", 1L, "127.0.0.1", "001A2B3C4D5F", 2L, (short)1, "" };
            Assert.False((bool)Call(Instance("Utilities.DataBaseUnit.DbParameterInfo"), "parameterInfoUpdateForFaceMatch", a));
            Assert.StartsWith(Res("dmsg0201") + Environment.NewLine, (string)a[8]);
        }

        // The limits CameraAdd's server rests on: 200 cameras in all, 20 on one face-match server.
        [Fact]
        public void Camera_count_limit_refuses_the_201st_camera_and_the_21st_on_one_server()
        {
            var nodes = new DataTable();
            nodes.Columns.Add("IPA", typeof(string));
            nodes.Columns.Add("AliveID", typeof(long));
            nodes.Columns.Add("NodeType", typeof(short));
            // Both nodes share one IP; only AliveID 2, node type 1, is a face-match server.
            nodes.Rows.Add("127.0.0.1", 1L, (short)0);
            nodes.Rows.Add("127.0.0.1", 2L, (short)1);
            var cams = new DataTable();
            cams.Columns.Add("AliveID", typeof(long));
            object check = Instance("Utilities.KMSUnit.ServerCheck");
            Func<string, object[]> args = ip => new object[] { nodes, cams, null, ip, "" };
            // 19 cameras on server 2, so a 20th is still allowed.
            for (int i = 0; i < 19; i++) cams.Rows.Add(2L);
            Assert.True((bool)Call(check, "RegistCameraNumberCheck", args("127.0.0.1")));
            // An IP that matches no node is refused with both messages.
            object[] a = args("127.0.0.9");
            Assert.False((bool)Call(check, "RegistCameraNumberCheck", a));
            Assert.Equal(Res("dmsg4228") + Environment.NewLine + Res("dmsg6021"), a[4]);
            // 20 on server 2, so the 21st is refused.
            cams.Rows.Add(2L);
            Assert.False((bool)Call(check, "RegistCameraNumberCheck", args("127.0.0.1")));
            // Back to 19 on server 2, plus 181 on server 3, makes 200 in all: the per-server limit
            // passes and only the total refuses, with dmsg4228 alone.
            cams.Rows.RemoveAt(0);
            for (int i = 0; i < 181; i++) cams.Rows.Add(3L);
            a = args("127.0.0.1");
            Assert.False((bool)Call(check, "RegistCameraNumberCheck", a));
            Assert.Equal(Res("dmsg4228"), a[4]);
        }

        [Fact]
        public void Dialog_checks_refuse_a_bad_IP_a_bad_MAC_and_an_empty_field()
        {
            object cam = Instance("Utilities.ProtocolUnit.camInterface");
            // A .255 address is refused; the message is not checked.
            object[] a = { "192.168.0.255", "80", "admin", "pw", "" };
            Assert.False((bool)Call(cam, "cameraConnectParameterCheck", a));
            a = new object[] { "192.168.0.10", "80", "", "pw", "" };
            Assert.False((bool)Call(cam, "cameraConnectParameterCheck", a));
            Assert.Equal(Res("dmsg4203"), a[4]);
            a = new object[] { "192.168.0.10", "80", "admin", "", "" };
            Assert.False((bool)Call(cam, "cameraConnectParameterCheck", a));
            Assert.Equal(Res("dmsg4204"), a[4]);
            Assert.True((bool)Call(cam, "cameraConnectParameterCheck", new object[] { "192.168.0.10", "80", "admin", "pw", "" }));

            // the MAC check of CameraAdd and MacGet: six ':'-separated hex bytes
            object util = Type.GetType("TELRARA900UtilityTool.Utility.Utility, CydeRio", true).GetProperty("Instance").GetValue(null);
            Assert.True((bool)Call(util, "macAddressCheck", new object[] { "00:80:45:1A:2B:FF", ":", false }));
            // Five bytes are refused, as is a byte with a non-hex digit.
            Assert.False((bool)Call(util, "macAddressCheck", new object[] { "00:80:45:1A:2B", ":", false }));
            Assert.False((bool)Call(util, "macAddressCheck", new object[] { "00:80:45:1A:2B:3G", ":", false }));
        }

        [Fact]
        public void Licence_confirmation_refuses_a_key_failing_its_checksum_and_any_key_not_made_for_this_PC()
        {
            object kms = Instance("Utilities.KMSUnit.LicenseKeyManage");
            // digits 8-9 are less than the sum of the last six
            Assert.False((bool)Call(kms, "GetCheckRegistKeyInfo", new object[] { "1234567801999999", "", "", "", "" }));
            // Eight digits are too short.
            Assert.False((bool)Call(kms, "GetCheckRegistKeyInfo", new object[] { "12345678", "", "", "", "" }));
            // 99 is not less than 0, so the checksum passes; a[2] and a[4] receive the parts the
            // integrity check needs, and that check refuses a key not made for this PC.
            object[] a = { "1234567899000000", "", "", "", "" };
            Assert.True((bool)Call(kms, "GetCheckRegistKeyInfo", a));
            Assert.False((bool)Call(kms, "CheckRegistKeyIntegrity", new object[] { a[2], a[4], false, 0, "" }));
        }

        // The server-configuration page's tables from BRK, which the tree and the dialogs read.
        [Fact]
        public void System_tables_read_from_BRK_put_each_camera_under_its_server()
        {
            // Ids are given so the rows below can be matched; node 3, camera 12 and the link (2,
            // 11) carry delete_flg 1.
            TestEnv.Sql("BRK", "DELETE FROM camera_info; DELETE FROM server_linked_camera_info; DELETE FROM alive_monitoring_info; DELETE FROM terminal_info; " +
                "INSERT INTO alive_monitoring_info (alive_monitoring_info_id, ip_address, port, node_type, node_no, delete_flg) " +
                "VALUES (1, '127.0.0.1', '80', 0, 0, 0), (2, '127.0.0.2', '80', 1, 1, 0), (3, '127.0.0.3', '80', 1, 2, 1); " +
                "INSERT INTO camera_info (camera_info_id, guid, mac_address, ip_address, port, camera_user, camera_password, delete_flg) " +
                "VALUES (10, 'a', '001A2B3C4D5E', '127.0.0.10', '80', 'u', 'p', 0), (11, 'b', '001A2B3C4D5F', '127.0.0.11', '80', 'u', 'p', 0), (12, 'c', '', '', '', '', '', 1); " +
                "INSERT INTO server_linked_camera_info (alive_monitoring_info_id, camera_info_id, delete_flg) VALUES (2, 10, 0), (2, 11, 1); " +
                "INSERT INTO terminal_info (type, host, port, remarks) VALUES ('970110001', '127.0.0.20', '1818', 'center'); " +
                "UPDATE parameter_info SET value = '001A2B3C4D60' WHERE key1 = 'server' AND key2 = 'mac_address'");
            DataTable node = new DataTable(), cam = new DataTable(), term = new DataTable();
            object tables = Instance("Utilities.DataTableUnit.DtSystemTable");
            // Registration defines the columns and must come before systemTableLoad.
            Call(tables, "systemTableRegist", new object[] { node, cam, term });
            object[] a = { "127.0.0.1", node, cam, term, "", "" };
            Assert.True((bool)Call(tables, "systemTableLoad", a), (string)a[5]);
            // Node 3 is left out as deleted.
            Assert.Equal("1:0,2:1", string.Join(",", node.Rows.Cast<DataRow>().Select(r => r["AliveID"] + ":" + r["NodeType"])));
            // Camera 11's only link is deleted, so it has AliveId -1; camera 12 is left out.
            Assert.Equal("10:2,11:-1", string.Join(",", cam.Rows.Cast<DataRow>().Select(r => r["CamInfoId"] + ":" + r["AliveId"])));
            // A MAC never inserted reads back as an empty Mac.
            Assert.Equal("970110001|127.0.0.20||center", string.Join("|", term.Rows[0]["Type"], term.Rows[0]["Host"], term.Rows[0]["Mac"], term.Rows[0]["Remarks"]));
            // a[4] receives the server MAC written to parameter_info above.
            Assert.Equal("001A2B3C4D60", a[4]);
        }

        // The tree's Delete on a terminal, as the page calls it with the row it read: by MAC, or by
        // host for a kind stored without one. Neither row comes back, the other terminal stays.
        [Fact]
        public void Terminals_deleted_from_the_tree_no_longer_come_back_from_BRK()
        {
            TestEnv.Sql("BRK", "DELETE FROM terminal_info; INSERT INTO terminal_info (type, mac_address, host, port, remarks, delete_flg) VALUES " +
                "('970110000', '001A2B3C4D5E', '', '', 'desk', 0), ('970110001', NULL, '127.0.0.20', '1818', 'center', 0), ('970110001', NULL, '127.0.0.21', '1818', 'other', 0)");
            DataTable node = new DataTable(), cam = new DataTable(), term = new DataTable();
            object tables = Instance("Utilities.DataTableUnit.DtSystemTable");
            object db = Instance("Utilities.DataBaseUnit.DbTerminalInfo");
            Call(tables, "systemTableRegist", new object[] { node, cam, term });
            object[] load = { "127.0.0.1", node, cam, term, "", "" };
            Assert.True((bool)Call(tables, "systemTableLoad", load), (string)load[5]);
            using (NpgsqlConnection conn = Brk())
            {
                foreach (DataRow t in term.Select("Remarks <> 'other'"))
                {
                    // An empty Mac selects deletion by host; both center rows share type and port,
                    // so only the host keeps 127.0.0.21.
                    object[] a = ((string)t["Mac"] == "") ? new object[] { conn, t["Type"], t["Host"], "" } : new object[] { conn, t["Type"], t["Mac"], "" };
                    Assert.True((bool)Call(db, ((string)t["Mac"] == "") ? "terminalInfoDeleteByIp" : "terminalInfoDelete", a), (string)a[3]);
                }
            }
            // The same tables are loaded again, so this load must replace the first load's rows,
            // not add to them.
            Assert.True((bool)Call(tables, "systemTableLoad", load), (string)load[5]);
            Assert.Equal("other", string.Join(",", term.Rows.Cast<DataRow>().Select(r => r["Remarks"])));
        }

        // BrokerUpdate and FaceMatchAdd record the nodes they failed to update in a clone of the
        // page's error table.
        [Fact]
        public void Node_error_table_registered_for_the_dialogs_records_a_failed_node()
        {
            var errors = new DataTable();
            object err = Instance("Utilities.DataTableUnit.DtNodeErrorTable");
            Call(err, "nodeErrorTableRegist", new object[] { errors });
            // Clone copies the columns and no rows, as the dialogs' copies do.
            DataTable clone = errors.Clone();
            Assert.True((bool)Call(err, "nodeErrorTableAdd", new object[] { clone, 5L }));
            Assert.True((bool)Call(err, "nodeErrorCheck", new object[] { clone, 5L }));
        }
    }
}

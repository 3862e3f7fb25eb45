/*
 * Exercises the library's helpers through their results. The AES, DES and string ciphers
 * round-trip text and answer empty for foreign input; serialization covers XML and JSON; SQL
 * comments are appended or refused; IPs are classified; and XML files feed the server list and the
 * per-database settings. The two tests that change process-wide state, the SqlComment flag and the
 * current directory, restore it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Xunit;

namespace Ant.Common.Tests
{
    public class LibraryTests
    {
        private static string TempFile(string text)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void AesDecodesItsOwnCipherOnly()
        {
            string cipher = EncodeEncrypt.Encode("你好, Ant");
            Assert.NotEqual("你好, Ant", cipher);
            Assert.Equal("你好, Ant", DecodeEncrypt.Decode(cipher));
            // Text that is not a cipher of this class decodes to an empty string rather than
            // throwing.
            Assert.Equal("", DecodeEncrypt.Decode("not a cipher"));
        }

        [Fact]
        public void DesDecodesItsOwnCipherOnly()
        {
            string cipher = EncodeEncrypt.DESEncode("你好, Ant");
            Assert.Equal("你好, Ant", DecodeEncrypt.DESDecode(cipher));
            Assert.Equal("", DecodeEncrypt.DESDecode("not a cipher"));
        }

        [Fact]
        public void DesHexUsesThePassword()
        {
            string cipher = EncodeEncrypt.Encrypt("你好, Ant");
            // Encrypt gives upper-case hexadecimal, and another password gives another cipher that
            // decrypts with that same password.
            Assert.Matches("^[0-9A-F]+$", cipher);
            Assert.Equal("你好, Ant", DecodeEncrypt.Decrypt(cipher));
            string own = EncodeEncrypt.Encrypt("你好, Ant", "own password");
            Assert.NotEqual(cipher, own);
            Assert.Equal("你好, Ant", DecodeEncrypt.Decrypt(own, "own password"));
        }

        [Fact]
        public void StringEncryptRoundTripsAndAnswersEmptyForNothing()
        {
            string code = StringEncrypt.EnCode("Server=db1;密码");
            Assert.NotEqual("Server=db1;密码", code);
            Assert.Equal("Server=db1;密码", StringEncrypt.DeCode(code));
            // Null input to EnCode and empty input to DeCode both give an empty string.
            Assert.Equal("", StringEncrypt.EnCode(null));
            Assert.Equal("", StringEncrypt.DeCode(""));
        }

        [Fact]
        public void SerializesToXmlAndJsonAndBack()
        {
            AppSettings settings = new AppSettings { DatabaseName = "Shop", ReadData = "r<&>" };
            foreach (Format format in new[] { Format.Xml, Format.Json })
            {
                string text = SerializationHelper.Serialize(settings, format);
                AppSettings back = SerializationHelper.Deserialize<AppSettings>(text, format);
                Assert.Equal("Shop", back.DatabaseName);
                Assert.Equal("r<&>", back.ReadData);
            }
            Assert.StartsWith("{", SerializationHelper.Serialize(settings, Format.Json));
            // Malformed XML gives null from XmlDeserialize instead of an exception.
            Assert.Null(SerializationHelper.XmlDeserialize<AppSettings>("<DatabaseName>Shop"));
            // stringToJson escapes slash, quote, newline and tab, and doubles a lone backslash.
            Assert.Equal("a\\/b\\\"c\\n\\t", SerializationHelper.stringToJson("a/b\"c\n\t"));
            Assert.Equal("C:\\\\b", SerializationHelper.stringToJson("C:\\b"));
        }

        [Fact]
        public void SqlCommentIsAppendedUnlessTesting()
        {
            StringExtension.SqlComment comment = new StringExtension.SqlComment { Author = "ant", ForUse = "list", FileName = "UserDal.cs", FunName = "GetList", ProjectName = "Shop" };
            // The comment follows CRLF and sixteen spaces as --Flat: with the project, then
            // Author, For, File and Fun, each separated by a slash.
            Assert.Equal("select 1\r\n                --Flat:Shop/Author:ant/For:list/File:UserDal.cs/Fun:GetList", "select 1".AppendComment(comment));
            // IsTest is static, so finally resets it, and later tests see comments appended again;
            // while it is set, even an empty SqlComment passes unchecked.
            StringExtension.SqlComment.IsTest = true;
            try
            {
                Assert.Equal("select 1", "select 1".AppendComment(new StringExtension.SqlComment()));
            }
            finally
            {
                StringExtension.SqlComment.IsTest = false;
            }
        }

        [Fact]
        public void SqlCommentNeedsForUseFileAndFunction()
        {
            // An empty ForUse, a missing FileName or an empty FunName each throw
            // ArgumentNullException, so empty counts as missing.
            Assert.Throws<ArgumentNullException>(() => "s".AppendComment(new StringExtension.SqlComment { Author = "a", ForUse = "", FileName = "f", FunName = "g" }));
            Assert.Throws<ArgumentNullException>(() => "s".AppendComment(new StringExtension.SqlComment { Author = "a", ForUse = "u", FunName = "g" }));
            Assert.Throws<ArgumentNullException>(() => "s".AppendComment(new StringExtension.SqlComment { Author = "a", ForUse = "u", FileName = "f", FunName = "" }));
        }

        [Fact]
        public void InnerAddressesAreTheThreePrivateRangesAndLoopback()
        {
            foreach (string inner in new[] { "10.0.0.1", "172.16.0.0", "172.31.255.255", "192.168.1.20", "127.0.0.1" })
            {
                Assert.True(GlobalFileHelper.IsInnerIP(inner), inner);
            }
            // Three-part, non-numeric, empty and null input are all answered false rather than
            // throwing.
            foreach (string outer in new[] { "172.15.255.255", "172.32.0.0", "203.0.113.7", "127.0.0.2", "10.0.0", "a.b.c.d", "", null })
            {
                Assert.False(GlobalFileHelper.IsInnerIP(outer), outer);
            }
            Assert.True(GlobalFileHelper.IsIPAddress("203.0.113.7"));
            Assert.False(GlobalFileHelper.IsIPAddress("203.0.113"));
        }

        [Fact]
        public void XmlFileIsReadByXPath()
        {
            XmlDocument doc = LoadXmlHelper.XmlLoading(TempFile("<site><name>Ant</name></site>"));
            Assert.Equal("Ant", LoadXmlHelper.GetXmlValue(doc, "/site/name"));
            Assert.Null(LoadXmlHelper.GetXmlValue(doc, "/site/title"));
            // A missing file and an empty path each give an empty XmlDocument whose
            // DocumentElement is null, not an exception; a missing node gives null.
            Assert.Null(LoadXmlHelper.XmlLoading(Path.Combine(Path.GetTempPath(), "missing.xml")).DocumentElement);
            Assert.Null(LoadXmlHelper.XmlLoading("").DocumentElement);
        }

        [Fact]
        public void DatabaseServerListKeepsTheFirstOfEachAddress()
        {
            string line = "<db address=\"{0}\" account=\"{1}\" password=\"{2}\" authentication=\"{3}\" dataBaseType=\"{4}\" login=\"{5}\" />";
            // Every attribute is stored encoded with StringEncrypt.EnCode, so GetList must decode
            // each one to give the plain values asserted below.
            Func<string[], string> server = values => string.Format(line, Array.ConvertAll(values, value => (object)StringEncrypt.EnCode(value)));
            string path = TempFile("<servers>"
                + server(new[] { "db1.local", "sa", "pw", "1", "2", "2026-01-02 03:04:05" })
                + server(new[] { "db1.local", "other", "pw", "1", "2", "2026-01-02 03:04:05" })
                + server(new[] { "db2.local", "", "", "0", "1", "2026-01-02 03:04:05" }) + "</servers>");

            // db1.local appears twice; the count of two and the user id=sa below show that the
            // first entry is kept and the second ignored.
            Dictionary<string, DataBaseXmlObject> list = DataBaseXmlObject.GetList(path);

            Assert.Equal(2, list.Count);
            Assert.Equal(2, list["db1.local"].DataBaseType);
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), list["db1.local"].LoginTime);
            Assert.Equal("user id=sa;password=pw;DataBase=Shop;server=db1.local;", list["db1.local"].GetConnectionString("Shop"));
            // An authentication of 1 yields a SQL login string with the decoded account and
            // password, while 0 yields Integrated Security.
            Assert.Equal("Data Source=db2.local;Initial Catalog=Shop;Integrated Security=True;", list["db2.local"].GetConnectionString("Shop"));
            // A missing file gives null, not an empty list.
            Assert.Null(DataBaseXmlObject.GetList(path + ".missing"));
        }

        /// <summary>
        /// Two AppSettings elements, keyed by DatabaseName; the second has only WriteData besides
        /// its name.
        /// </summary>
        private const string DataConfigFile = "<configuration><AppSettings><DatabaseName>{0}</DatabaseName><DatabaseType>SqlServer</DatabaseType>"
            + "<ReadData>read {0}</ReadData></AppSettings><AppSettings><DatabaseName>{1}</DatabaseName><WriteData>write {1}</WriteData></AppSettings></configuration>";

        [Fact]
        public void DataConfigReadsEachAppSettingsByDatabaseName()
        {
            Dictionary<string, AppSettings> list = DataConfig.GetDataConfig(TempFile(string.Format(DataConfigFile, "PathMain", "PathLog")));
            Assert.Equal("read PathMain", list["PathMain"].ReadData);
            Assert.Equal("SqlServer", list["PathMain"].DatabaseType);
            Assert.Equal("write PathLog", list["PathLog"].WriteData);
        }

        [Fact]
        public void DataConfigOfAWinFormIsUnderTheCurrentFolder()
        {
            // Without an argument, GetDataConfig reads App_Data/DataConfig.config under the
            // current directory, so the test builds that layout in a fresh temp folder.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(folder, "App_Data"));
            File.WriteAllText(Path.Combine(folder, "App_Data", "DataConfig.config"), string.Format(DataConfigFile, "WinMain", "WinLog"));
            string current = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(folder);
            try
            {
                Assert.Equal("read WinMain", DataConfig.GetDataConfig()["WinMain"].ReadData);
            }
            finally
            {
                // The current directory is process-wide, so it is put back even when the assertion
                // fails.
                Directory.SetCurrentDirectory(current);
            }
        }
    }
}

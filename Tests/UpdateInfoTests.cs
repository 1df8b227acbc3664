/*
 * Unit tests for UpdateInfo.LoadXml. Each test writes an XML string to a temp file made in SetUp
 * and deleted in TearDown, then checks the parsed items, their paired accessories, and the
 * information lines.
 */
using System;
using System.IO;
using System.Xml;
using NUnit.Framework;

namespace DorriRel.Tests
{
    [TestFixture]
    public class UpdateInfoTests
    {
        private string _file;

        [SetUp]
        public void SetUp()
        {
            // Creates an empty uniquely named file, which Load then overwrites.
            _file = Path.GetTempFileName();
        }

        [TearDown]
        public void TearDown()
        {
            File.Delete(_file);
        }

        private UpdateInfo[] Load(string xml, out string[] information)
        {
            File.WriteAllText(_file, xml);
            return UpdateInfo.LoadXml(_file, out information);
        }

        [Test]
        public void ItemsKeepTheirAccessoriesPairedAndTheInfoLines()
        {
            string[] information;
            // The first item has two accessories and an empty rename; the second has no
            // accessories.
            UpdateInfo[] infos = Load(
                "<update>" +
                "<item version='1.1.0.0' download='http://h/a.exe' rename=''>" +
                "<accessory download='http://h/b.txt' rename='b.cfg'/>" +
                "<accessory download='http://h/c.txt'/>" +
                "</item>" +
                "<item version='2.0.0.0' download='http://h/d.dll' rename='e.dll'/>" +
                "<information><info>first</info><info>second</info></information>" +
                "</update>", out information);

            Assert.AreEqual(2, infos.Length);
            Assert.AreEqual("1.1.0.0", infos[0].FileVersion);
            Assert.AreEqual("http://h/a.exe", infos[0].DownloadLink);
            Assert.AreEqual(new[] { "http://h/b.txt", "http://h/c.txt" }, infos[0].AccessoryDownloadLink);
            // An accessory without rename gives "" at its index, so both accessory arrays stay
            // parallel.
            Assert.AreEqual(new[] { "b.cfg", "" }, infos[0].AccessoryRename);
            Assert.AreEqual("e.dll", infos[1].Rename);
            Assert.AreEqual(0, infos[1].AccessoryDownloadLink.Length);
            Assert.AreEqual(new[] { "first", "second" }, information);
        }

        [Test]
        public void NoInformationElementGivesAnEmptyArray()
        {
            string[] information;
            Load("<update><item version='1.0.0.0' download='http://h/a.exe'/></update>", out information);
            // A missing information element yields an empty array, not null.
            Assert.IsNotNull(information);
            Assert.AreEqual(0, information.Length);
        }

        [Test]
        public void MalformedFileThrows()
        {
            string[] information;
            // Unclosed elements make LoadXml throw XmlException.
            Assert.Throws<XmlException>(() => Load("<update><item>", out information));
        }
    }
}

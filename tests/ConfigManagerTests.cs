/*
 * xUnit tests that pin down how ConfigManager maps an AbstractConfigElement subclass to XML. The
 * type's attributes name the section and element, and only [ConfigProperty] members are read or
 * written. Most tests create their own file through TempFile and check the result by loading it
 * with XmlDocument. The application-config test instead writes the AppDomain's configuration file,
 * then restores or deletes it.
 */
using System;
using System.IO;
using System.Xml;
using PRIRONOR.Framework.Configuration;
using Xunit;

namespace PRIRONOR.Tests
{
    /// <summary>
    /// These attributes place the element at configuration/TestSection/Server, which is the path
    /// the XPath queries below look up.
    /// </summary>
    [ConfigSectionName("TestSection")]
    [ConfigElementName("Server")]
    public class ServerConfig : AbstractConfigElement
    {
        [ConfigProperty]
        public string Host { get; set; }

        [ConfigProperty]
        public int Port { get; set; }

        [ConfigProperty]
        public bool Secure { get; set; }

        /// <summary>
        /// Without [ConfigProperty], Note is expected to be neither read nor written.
        /// </summary>
        public string Note { get; set; }
    }

    public class ConfigManagerTests
    {
        /// <summary>
        /// Returns a unique path in the temp folder; with null xml no file is created, which gives
        /// a path to a missing file.
        /// </summary>
        private static string TempFile(string xml)
        {
            var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            if (xml != null)
            {
                File.WriteAllText(fileName, xml);
            }
            return fileName;
        }

        [Fact]
        public void ReadFillsConfigPropertiesFromNamedFile()
        {
            var fileName = TempFile("<configuration><TestSection><Server><Host>example.org</Host><Port>8080</Port>"
                + "<Secure>true</Secure><Note>skipped</Note></Server></TestSection></configuration>");

            var config = ConfigManager.ReadConfig<ServerConfig>(fileName);

            Assert.Equal("TestSection", config.SectionName);
            Assert.Equal("Server", config.ElementName);
            Assert.Equal("example.org", config.Host);
            Assert.Equal(8080, config.Port);
            Assert.True(config.Secure);
            // Note appears in the XML but is unmarked, so it must stay null.
            Assert.Null(config.Note);
        }

        [Fact]
        public void WriteCreatesMissingFile()
        {
            var fileName = TempFile(null);

            ConfigManager.WriteConfig(fileName, new ServerConfig { Host = "a", Port = 1, Secure = true, Note = "n" });

            var doc = new XmlDocument();
            doc.Load(fileName);
            var server = doc.SelectSingleNode("configuration/TestSection/Server");
            // The expected inner XML fixes both the property order and the "True" casing that
            // bool.ToString produces; Note must not appear.
            Assert.Equal("<Host>a</Host><Port>1</Port><Secure>True</Secure>", server.InnerXml);
            // The section declaration block must come first under the root element.
            Assert.Equal("configSections", doc.DocumentElement.FirstChild.Name);
            Assert.NotNull(doc.SelectSingleNode("configuration/configSections/section[@name='TestSection']"));
        }

        [Fact]
        public void WriteThrowsAndKeepsFileThatDoesNotLoad()
        {
            // The unclosed <broken> element makes the file fail to load; the write must throw and
            // leave the text unchanged.
            const string xml = "<configuration><appSettings/><broken>";
            var fileName = TempFile(xml);

            Assert.Throws<XmlException>(() => ConfigManager.WriteConfig(fileName, new ServerConfig { Host = "a" }));
            Assert.Equal(xml, File.ReadAllText(fileName));
        }

        [Fact]
        public void WriteReplacesElementKeepsOtherSectionsAndDeclaresSectionOnce()
        {
            // The existing configSections holds only a comment. Writing twice must add exactly one
            // declaration, keep the Other section, and replace the Server element rather than
            // append a second one.
            var fileName = TempFile("<configuration><configSections><!-- c --></configSections><Other><Keep>1</Keep></Other></configuration>");

            ConfigManager.WriteConfig(fileName, new ServerConfig { Host = "first", Port = 1 });
            ConfigManager.WriteConfig(fileName, new ServerConfig { Host = "second", Port = 2 });

            var doc = new XmlDocument();
            doc.Load(fileName);
            var declarations = doc.SelectNodes("configuration/configSections/section");
            Assert.Equal(1, declarations.Count);
            Assert.Equal("TestSection", ((XmlElement)declarations[0]).GetAttribute("name"));
            Assert.Equal("System.Configuration.IgnoreSectionHandler", ((XmlElement)declarations[0]).GetAttribute("type"));
            Assert.Equal("1", doc.SelectSingleNode("configuration/Other/Keep").InnerText);
            var servers = doc.SelectNodes("configuration/TestSection/Server");
            Assert.Equal(1, servers.Count);
            Assert.Equal("second", servers[0].SelectSingleNode("Host").InnerText);
        }

        [Fact]
        public void WriteAndReadApplicationConfigFile()
        {
            // The parameterless overloads target this file. Its prior text is saved so the finally
            // block can put it back, or delete the file if it did not exist.
            var fileName = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            var original = File.Exists(fileName) ? File.ReadAllText(fileName) : null;
            try
            {
                ConfigManager.WriteConfig(new ServerConfig { Host = "app", Port = 42 });

                var config = ConfigManager.ReadConfig<ServerConfig>();

                Assert.Equal("app", config.Host);
                Assert.Equal(42, config.Port);
            }
            finally
            {
                if (original == null)
                {
                    File.Delete(fileName);
                }
                else
                {
                    File.WriteAllText(fileName, original);
                }
            }
        }

        [Fact]
        public void ReadLeavesDefaultsForMissingFileSectionOrBadValue()
        {
            // A missing file and a missing section both yield an object with default values
            // instead of an exception.
            var missingFile = ConfigManager.ReadConfig<ServerConfig>(TempFile(null));
            Assert.Null(missingFile.Host);

            var missingSection = ConfigManager.ReadConfig<ServerConfig>(TempFile("<configuration><Other/></configuration>"));
            Assert.Null(missingSection.Host);

            // Port "abc" cannot be converted, so Port is expected to stay 0 while Host and Secure
            // still load.
            var badValue = ConfigManager.ReadConfig<ServerConfig>(TempFile(
                "<configuration><TestSection><Server><Host>h</Host><Port>abc</Port><Secure>true</Secure></Server></TestSection></configuration>"));
            Assert.Equal(0, badValue.Port);
            Assert.Equal("h", badValue.Host);
            Assert.True(badValue.Secure);
        }
    }
}

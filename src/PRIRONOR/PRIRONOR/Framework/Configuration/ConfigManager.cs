/*
 * Maps IConfigElement objects to and from an XML config file, storing each one at
 * configuration/SectionName/ElementName. Each property marked ConfigPropertyAttribute becomes one
 * child node whose text is its value. Reading creates a fresh T and copies matching node text into
 * its properties. Writing rebuilds the element node from the current property values. It also
 * registers the section in configSections with IgnoreSectionHandler, then saves the file. The
 * overloads without a file name use the current AppDomain's configuration file.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace PRIRONOR.Framework.Configuration
{
    public class ConfigManager
    {
        public static T ReadConfig<T>() where T:IConfigElement, new()
        {
            string fileName = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            return ReadConfig<T>(fileName);
        }

        public static T ReadConfig<T>(string fileName) where T : IConfigElement, new()
        {
            T element = new T();

            // Empty names skip parsing and return the new instance with its defaults. Null names
            // from a missing attribute pass this check.
            if (element.ElementName != "" && element.SectionName != "")
            {
                // Errors while loading or navigating the file are swallowed, so the caller gets T
                // with whatever the properties held before the failure.
                try
                {
                    var xmlDoc = new XmlDocument();
                    xmlDoc.Load(fileName);

                    // A missing configuration or section node makes this chain throw into the
                    // outer catch. A missing element node makes each property lookup below fail
                    // inside the inner catch.
                    var xmlElement = xmlDoc.SelectSingleNode("configuration").SelectSingleNode(element.SectionName).SelectSingleNode(element.ElementName);

                    foreach (var property in element.GetType().GetProperties())
                    {
                        try
                        {
                            var propertyNode = xmlElement.SelectSingleNode(property.Name);

                            // Only marked properties with a child node of the same name are set.
                            // All others keep their constructor values.
                            if (property.GetCustomAttributes(typeof(ConfigPropertyAttribute), true).Length > 0 && propertyNode != null)
                            {
                                // Conversion uses the current culture. For example, text "30" into
                                // an int property gives 30, and text that fails to convert leaves
                                // only this property unchanged.
                                property.SetValue(element, Convert.ChangeType(propertyNode.InnerText, property.PropertyType), null);
                            }
                        }
                        catch (Exception){}
                    }
                }
                catch (Exception) { }
            }

            return element;
        }

        public static void WriteConfig<T>(T configElement) where T:IConfigElement, new()
        {
            var fileName = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            WriteConfig(fileName, configElement);
        }

        public static void WriteConfig<T>(string fileName, T configElement) where T : IConfigElement, new()
        {
            var xmlDoc = new XmlDocument();

            // Skeleton document used when the file is missing or its root is not configuration.
            const string configXml = "<?xml version=\"1.0\" encoding=\"utf-8\" ?><configuration></configuration>";

            try
            {
                // Only a missing file is handled here. Other load errors, such as malformed XML,
                // reach the caller.
                xmlDoc.Load(fileName);

                XmlNode cfgNode = xmlDoc.SelectSingleNode("configuration");
                // A root with another name causes the whole loaded content to be replaced by the
                // skeleton.
                if (cfgNode == null)
                {
                    xmlDoc.LoadXml(configXml);

                    cfgNode = xmlDoc.SelectSingleNode("configuration");
                }//end if
            }
            catch (FileNotFoundException)
            {
                xmlDoc.LoadXml(configXml);
            }

            var configuration = xmlDoc.SelectSingleNode("configuration");
            // 为配置文件（或App.config）添加configSection元素
            try
            {
                var configSections = configuration.SelectSingleNode("configSections");
                if (configSections == null)
                {
                    // configSections is prepended so that it becomes the first child of
                    // configuration.
                    configSections = configuration.PrependChild(xmlDoc.CreateElement("configSections"));
                }//end if
                var elements = configSections.ChildNodes.OfType<XmlElement>().Where(xe => xe.GetAttribute("name") == configElement.SectionName);
                // The section entry is added only if none with this name exists. An existing entry
                // is kept whatever its type.
                if (elements.Count() == 0)
                {
                    var section = xmlDoc.CreateElement("section");
                    section.SetAttribute("name", configElement.SectionName);
                    section.SetAttribute("type", "System.Configuration.IgnoreSectionHandler");
                    configSections.AppendChild(section);
                }//end if
            }
            catch (Exception) { }
            // 写自定义配置信息
            var configSection = configuration.SelectSingleNode(configElement.SectionName);
            if (configSection == null)
            {
                configSection = xmlDoc.CreateElement(configElement.SectionName);
                configuration.AppendChild(configSection);
            }//end if
            var elementNode = configSection.SelectSingleNode(configElement.ElementName);
            // The old node is removed and rebuilt, so unmarked properties and unknown children
            // under it are lost.
            if (elementNode != null)
            {
                configSection.RemoveChild(elementNode);
            }//end if
            elementNode = xmlDoc.CreateElement(configElement.ElementName);
            // 使用反射，将配置类的所有属性，依次序写入xml文件中
            foreach (var elementProperty in configElement.GetType().GetProperties())
            {
                try
                {
                    if (elementProperty.GetCustomAttributes(typeof(ConfigPropertyAttribute), true).Length > 0)
                    {
                        var propertyNode = xmlDoc.CreateElement(elementProperty.Name);
                        // A null value throws on ToString, and that property is left out of the
                        // file.
                        propertyNode.InnerText = elementProperty.GetValue(configElement, null).ToString();

                        elementNode.AppendChild(propertyNode);
                    }
                }
                catch (Exception) { }

            }//end forach
            // The rebuilt element is appended, so it moves after any sibling elements in the
            // section.
            configSection.AppendChild(elementNode);

            xmlDoc.Save(fileName);
        }
    }
}

/*
 * Base class that fills ElementName and SectionName from ConfigElementNameAttribute and
 * ConfigSectionNameAttribute on the concrete subclass when it is constructed. Inherited attributes
 * are included, so ConfigManager can use the names as soon as it creates an instance.
 */
namespace PRIRONOR.Framework.Configuration
{
    public abstract class AbstractConfigElement : IConfigElement
    {
        public AbstractConfigElement()
        {
            // 获取节点名，赋给ElementName
            var elementAttributes = GetType().GetCustomAttributes(typeof(ConfigElementNameAttribute), true) as ConfigElementNameAttribute[];
            if (elementAttributes != null)
            {
                // If several attributes come back, the last one enumerated wins. With none, the
                // name stays null.
                foreach (var attribute in elementAttributes)
                {
                    ElementName = attribute.Name;
                }//end foreach
            }//end if
            // 获取节点段落名，赋给SectionName
            var sectionAttributes = GetType().GetCustomAttributes(typeof(ConfigSectionNameAttribute), true) as ConfigSectionNameAttribute[];
            if (sectionAttributes != null)
            {
                foreach (var attribute in sectionAttributes)
                {
                    SectionName = attribute.Name;
                }//end foreach
            }//end if
        }
        #region IConfigElement 成员

        public string SectionName
        {
            // The setter is private, so only this constructor assigns the names.
            get; private set;
        }

        public string ElementName
        {
            get; private set;
        }

        #endregion

    }
}

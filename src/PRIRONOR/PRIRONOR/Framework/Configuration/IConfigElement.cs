/*
 * Contract for the section and element node names under which ConfigManager stores an object.
 */
namespace PRIRONOR.Framework.Configuration
{
    public interface IConfigElement
    {
        string SectionName { get; }//Section节点名
        string ElementName { get; }//标签名
    }
}

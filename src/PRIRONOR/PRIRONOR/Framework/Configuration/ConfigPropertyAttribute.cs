/*
 * Marker attribute choosing which properties ConfigManager reads and writes as XML.
 */
using System;

namespace PRIRONOR.Framework.Configuration
{
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class ConfigPropertyAttribute : Attribute
    {/*ConfigPropertyAttribute*/
    }
}

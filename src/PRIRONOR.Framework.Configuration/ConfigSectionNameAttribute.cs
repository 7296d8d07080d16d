/*
 * Tags a class with a single name that derived classes don't inherit.
 */
using System;

namespace PRIRONOR.Framework.Configuration
{
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class ConfigSectionNameAttribute : Attribute
    {
		public ConfigSectionNameAttribute(string name)
		{
			// There is no validation, so null or empty names pass through.
			Name = name;
		}

		public string Name { get; private set; }
    }
}

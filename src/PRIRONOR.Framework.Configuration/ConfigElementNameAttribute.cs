/*
 * Marks a class with one name string, which subclasses don't inherit.
 */
using System;

namespace PRIRONOR.Framework.Configuration
{
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class ConfigElementNameAttribute : Attribute
	{
		public ConfigElementNameAttribute(string name)
		{
			// Stored as given, with no check, so null is accepted.
			Name = name;
		}

		public string Name { get; private set; }
	}
}

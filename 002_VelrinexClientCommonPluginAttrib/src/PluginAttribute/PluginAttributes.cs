using System;

namespace PluginAttribute
{
	/// <summary>
	/// Names the type a plugin interface member returns.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false)]
	public class ReturnTypeAttribute : Attribute
	{
		public ReturnTypeAttribute(Type type)
		{
			Type = type;
		}

		public Type Type { get; }
	}

	/// <summary>
	/// Marks an interface method that a plugin imports as it stands.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public class ImportInterfaceMethodAttribute : Attribute
	{
	}

	/// <summary>
	/// Keeps the name of a parameter when a plugin imports the method.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
	public class ForceImportNameAttribute : Attribute
	{
		public ForceImportNameAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}
}

using System;

namespace cz.ralnoria.telvator.pkcs11.configuration
{
	/// <summary>
	/// Kind of file a driver parameter names, for the file chooser of the module editor.
	/// </summary>
	public enum DriverParamFieldSelectFileType
	{
		None,
		DynamicLibrary
	}

	/// <summary>
	/// Marks a public string field of a driver's parameter class as a parameter the user edits;
	/// the label is a resource key.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class DriverParamFieldAttribute : Attribute
	{
		public readonly string LabelKey;
		public bool Mandatory;
		public DriverParamFieldSelectFileType SelectFile;

		public DriverParamFieldAttribute(string labelKey)
		{
			this.LabelKey = labelKey;
		}
	}
}

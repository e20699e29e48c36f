using System;
using cz.ralnoria.telvator.pkcs11.gemaltonet;
using cz.ralnoria.telvator.pkcs11.okpkcs11;

namespace cz.ralnoria.telvator.pkcs11.configuration
{
	/// <summary>
	/// A kind of PKCS#11 module: the class that loads it and the class of its parameters.
	/// </summary>
	public class Pkcs11Driver
	{
		public readonly string Name;
		/// <summary>
		/// False for the product's own driver: its module is built in, so it is neither added,
		/// edited nor removed.
		/// </summary>
		public readonly bool CanBeAddedOrRemoved;
		/// <summary>
		/// Class whose [DriverParamField] fields are the parameters; null when there are none.
		/// </summary>
		internal readonly Type ParamsType;
		private readonly Func<object, Pkcs11Module> create;

		internal Pkcs11Driver (string name, bool canBeAddedOrRemoved, Type paramsType, Func<object, Pkcs11Module> create)
		{
			this.Name = name;
			this.CanBeAddedOrRemoved = canBeAddedOrRemoved;
			this.ParamsType = paramsType;
			this.create = create;
		}

		/// <summary>
		/// Loads and initializes the module.
		/// </summary>
		internal Pkcs11Module CreateModule (object driverParams)
		{
			return create (driverParams);
		}
	}

	/// <summary>
	/// The drivers the module configuration may name.
	/// </summary>
	public static class Pkcs11Drivers
	{
		public const string OK = "OKpkcs11";

		internal static readonly Pkcs11Driver[] All = {
			new Pkcs11Driver (OK, false, null, p => new OKPkcs11 ()),
			new Pkcs11Driver ("PKCS#11", true, typeof(GenericPkcs11DriverParams), p => new GenericPkcs11Module ((GenericPkcs11DriverParams)p)),
			new Pkcs11Driver ("Gemalto .NET", true, typeof(GenericPkcs11DriverParams), p => new GemaltoNETPkcs11 ((GenericPkcs11DriverParams)p))
		};

		/// <summary>
		/// Null for a name no driver has.
		/// </summary>
		public static Pkcs11Driver Get (string driverName)
		{
			return Array.Find (All, d => d.Name == driverName);
		}
	}
}

using System;
using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.disk
{
	/// <summary>Exceptions thrown by <c>TelvaTorDisk</c> library.</summary>
	public class OKdiskException : ApplicationException
	{
		private Type _type;
		public Type type { get { return _type; } }
		
		public enum Type {
			INTERNAL,
			/// <summary>invalid driver installation</summary>
			DRIVER,
			/// <summary>driver version not compatible with handler</summary>
			DRIVER_VERSION,
			/// <summary>unspecified I/O operation error</summary>
			FILE,
			/// <summary>encrypted file is corrupted or invalid</summary>
			FILE_FORMAT,
			/// <summary>problem with handling of OS Registry entries</summary>
			REGISTRY,
			/// <summary>specified crypto algorithm is not supported</summary>
			UNSUPPORTED_ALGORITHM,
			/// <summary>used by encryption/decryption routines (wrong block size, padding problem)</summary>
			CRYPTO,
			/// <summary>pkcs#11, smart card interface problems (use message)</summary>
			CARD,
			/// <summary>entered password is not valid</summary>
			INVALID_PASSWORD,
			/// <summary>error occured during legacy (v0) file unlocking</summary>
			LEGACY_UNLOCK_ERROR
		}

		/// <summary>
		/// The base message is null because Message is built from the type and any inner exception.
		/// </summary>
		public OKdiskException(Type type) : base(null) {
			_type = type;
		}
		
		public OKdiskException(Type type, System.Exception e) : base(null, e) {
			_type = type;
		}

		/// <summary>Wraps <code>Pkcs11Exception</code> into a new type.</summary>
		public OKdiskException(Pkcs11Exception e) : base(null, e) {
			_type = Type.CARD;
		}

		/// <summary>Returns suitable message for every exception type.</summary>
		/// <remarks>Type <c>PKCS#11</c> does not have any meaningful default message.</remarks>
		public override String Message {
			get {
				String msg;
				String innerMsg = null;
				if (InnerException != null) innerMsg = InnerException.Message;

				switch (_type) {
				case Type.DRIVER:
					msg = Properties.Resources.errDriver;
					break;
				case Type.DRIVER_VERSION:
					msg =  Properties.Resources.errDriverVersion;
					break;
				case Type.FILE:
					msg = Properties.Resources.errFile;
					break;
				case Type.FILE_FORMAT:
					msg = Properties.Resources.errFileFormat;
					break;
				case Type.REGISTRY:
					msg = Properties.Resources.errRegistry;
					break;
				case Type.UNSUPPORTED_ALGORITHM:
					msg = Properties.Resources.errUnsupportedAlgorithm;
					break;
				case Type.CRYPTO:
					msg = Properties.Resources.errCrypto;
					break;
				case Type.INVALID_PASSWORD:
					msg = Properties.Resources.errInvalidPassword;
					break;
				case Type.LEGACY_UNLOCK_ERROR:
					msg = Properties.Resources.errLegacyUnlockError;
					break;
				case Type.CARD:
					// CARD shows only the inner message with no prefix, and gives null if there is
					// no inner exception.
					return innerMsg; // default for CARD
				case Type.INTERNAL:
				// INTERNAL and any unlisted value share the generic internal error text.
				default:
					msg = Properties.Resources.errInternal;
					break;
				}

				// The inner exception is appended through the errDetail format: its kind, then its
				// message.
				if (innerMsg != null) {
					msg += string.Format(Properties.Resources.errDetail, InnerException.GetType().Name, innerMsg);
				}
				return msg;
			}
		}
	}
}

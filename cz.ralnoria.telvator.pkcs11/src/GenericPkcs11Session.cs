/*
 * Session for a plain PKCS #11 module that uses every base behaviour unchanged.
 */
namespace cz.ralnoria.telvator.pkcs11
{
    internal class GenericPkcs11Session : Session
    {
        internal GenericPkcs11Session(Pkcs11Module pkcs11, uint Handle, uint Flags)
            : base(pkcs11, Handle, Flags)
        {
        }
    }
}

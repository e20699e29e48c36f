namespace cz.ralnoria.telvator.file.crypto
{
	/// <summary>
	/// Available encryption algorithms.
	/// </summary>
	public enum CmsEncryptionAlgorithm
	{
        /// <summary>
        /// Specifies the RC2 block encryption algorithm.
        /// </summary>
        ALG_RC2,
        /// <summary>
        /// Specifies the DES block encryption algorithm.
        /// </summary>
        ALG_DES,
        /// <summary>
        /// Triple DES, listed between DES and AES; the position sets its underlying enum value, so
        /// reordering changes stored values.
        /// </summary>
        ALG_3DES,
        /// <summary>
        /// Specifies the AES block encryption algorithm.
        /// </summary>
        ALG_AES
	}

}

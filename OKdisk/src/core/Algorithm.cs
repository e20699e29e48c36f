using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace cz.ralnoria.telvator.disk.core
{
    /// <summary>
    /// An algorithm used for encryption of volumes
    /// </summary>
    public class Algorithm
    {
        #region "Statics"

        /// <summary>
        /// A lock for algorithms array
        /// </summary>
        private static Object algLock = new object();
        /// <summary>
        /// An array of supported algorthms
        /// </summary>
        private static Algorithm[] algorithms = null;

        /// <summary>
        /// Gets an algorithm identified by id
        /// </summary>
        /// <param name="algId">The id of the algorithm</param>
        /// <returns>The algorithm</returns>
        public static Algorithm get(byte algId)
        {
            // Both accessors need init to have run first; before that they throw INTERNAL instead
            // of returning an empty list.
            lock (algLock)
            {
                if (algorithms == null)
                {
                    throw new OKdiskException(OKdiskException.Type.INTERNAL);
                }

                // Linear search; if two entries share an id, the first one wins.
                foreach (Algorithm alg in algorithms)
                {
                    if (alg._id == algId)
                    {
                        return alg;
                    }
                }

                // An id not reported by the driver is treated as an unsupported algorithm.
                throw new OKdiskException(OKdiskException.Type.UNSUPPORTED_ALGORITHM);
            }
        }

        /// <summary>
        /// Gets the list of supported algorithms
        /// </summary>
        public static IEnumerable<Algorithm> items
        {
            get
            {
                lock (algLock)
                {
                    if (algorithms == null)
                    {
                        throw new OKdiskException(OKdiskException.Type.INTERNAL);
                    }

                    // The array itself is returned, so callers iterate it outside the lock.
                    return algorithms;
                }
            }
        }

        #endregion

        #region "Fields"

        /// <summary>
        /// The name of the algorithm
        /// </summary>
        private string _name;
        /// <summary>
        /// The id of the algorithm
        /// </summary>
        private byte _id;
        /// <summary>
        /// The length of volume key
        /// </summary>
        private int _keyLen;
        /// <summary>
        /// The length of key data
        /// </summary>
        private int _keyDataLen;
        /// <summary>
        /// The length of random data for key data generation
        /// </summary>
        private int _genMatLen;
        /// <summary>
        /// Whether the algorithm is considered recommended
        /// </summary>
        private bool _recommended;

        #endregion
        #region "Properties"

        /// <summary>
        /// The name of the algorithm
        /// </summary>
        public string name { get { return _name; } }
        /// <summary>
        /// The id of the algorithm
        /// </summary>
        public byte id { get { return _id; } }
        /// <summary>
        /// The length of volume key
        /// </summary>
        public int keyLen { get { return _keyLen; } }
        /// <summary>
        /// Whether this algorithm is recommended
        /// </summary>
        public bool isRecommended { get { return _recommended; } }

        #endregion
        #region "Methods"

        /// <summary>
        /// Returns a string representation of the algorithm : its name
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Generates random key data for this algorithm
        /// </summary>
        /// <returns>The random key data</returns>
        public byte[] generateKeyData()
        {
            // The driver turns _genMatLen random bytes into _keyDataLen bytes of key data; both
            // lengths come from the driver info.
            byte[] material = new byte[_genMatLen];
            
            try {
                using (RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider())
                {
                    rngCsp.GetBytes(material);
                }
            }
            catch (CryptographicException ex)
            {
                throw new OKdiskException(OKdiskException.Type.CRYPTO, ex);
            }

            // Any error from the driver is not caught here and passes straight to the caller.
            return Driver.instance.generateKeyData(_id, material, _keyDataLen);
        }

        #endregion
        #region "Constructors"

        /// <summary>
        /// Initializes the static class
        /// </summary>
        /// <param name="ais">Information about supported algorithms</param>
        internal static void init(Driver.AlgorithmInfo[] ais)
        {
            // Replaces the whole list each call, so a repeated init discards the previous
            // Algorithm objects.
            lock (algLock) {
                algorithms = new Algorithm[ais.Length];
                
                int i = 0;
                foreach (Driver.AlgorithmInfo ai in ais)
                {
                    algorithms[i++] = new Algorithm(ai);
                }
            }
        }

        /// <summary>
        /// Constructs an Algorihm object
        /// </summary>
        /// <param name="ai">An information about the algorithm</param>
        private Algorithm(Driver.AlgorithmInfo ai)
        {
            _name = ai.name;
            _id = ai.algId;
            _keyLen = ai.keyLen;
            _keyDataLen = ai.keyDataLen;
            _genMatLen = ai.genMatLen;
            // The driver reports recommended as a number; any nonzero value means true.
            _recommended = ai.recommended != 0;
        }

        #endregion
    }
}

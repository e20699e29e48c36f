using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.disk.core
{
    /// <summary>
    /// A volume image file registered for a drive letter
    /// </summary>
    public class Volume
    {
        #region "Fields"

        private char _drive;
        private string _fileName;
        /// <summary>
        /// The loaded image; null until loaded or when loading failed
        /// </summary>
        private Image _image;
        private bool _error;

        #endregion
        #region "Properties"

        public char drive { get { return _drive; } }
        /// <summary>
        /// The absolute path of the image file
        /// </summary>
        public string fileName { get { return _fileName; } }
        /// <summary>
        /// The size of the body in bytes
        /// </summary>
        public long size { get { return _image.size; } }
        public Algorithm algorithm { get { return _image.algorithm; } }
        public Image image { get { return _image; } }
        /// <summary>
        /// Whether the last load of the image failed
        /// </summary>
        public bool error { get { return _error; } }
        public bool mounted { get { return Driver.instance.isMounted(_drive); } }
        public bool unlocked { get { return _image != null && _image.unlocked; } }
        /// <summary>
        /// Whether the volume is of the legacy version, to be converted to the current one
        /// </summary>
        public bool convertible { get { return _image is ImageV1; } }
        public bool hasPassword { get { return _image.hasPassword; } }
        public bool hasCard { get { return _image.cardKeyProtectors.Length > 0; } }
        public bool editable { get { return _image.editable; } }
        public bool unlockableWithPublicKey { get { return _image.unlockableWithPublicKey; } }
        public CardKeyProtector[] cardKeyProtectors { get { return _image.cardKeyProtectors; } }
        public CardRemovalAction cardRemovalAction
        {
            get { return _image.cardRemovalAction; }
            set { _image.cardRemovalAction = value; }
        }

        public bool fileIsReadOnly
        {
            get
            {
                try
                {
                    return (File.GetAttributes(_fileName) & FileAttributes.ReadOnly) != 0;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        #endregion
        #region "Constructors"

        /// <summary>
        /// A registered volume; its image is read by <see cref="reload"/>
        /// </summary>
        public Volume(char drive, string fileName)
        {
            _drive = drive;
            _fileName = fileName;
        }

        /// <summary>
        /// A new unlocked volume of the current version with fresh key data. The image file must
        /// exist, 1024 bytes longer than the body, before <see cref="save"/> writes the header and
        /// trailer into it.
        /// </summary>
        public Volume(char drive, string fileName, long size, Algorithm algorithm)
            : this(drive, fileName)
        {
            _image = Image.create(size, algorithm);
        }

        #endregion
        #region "Methods"

        /// <summary>
        /// (Re)reads the image, through the driver while mounted
        /// </summary>
        public void reload()
        {
            _error = true;
            if (_image != null)
            {
                _image.clearKeyData();
            }
            _image = null;
            using (ImageInput iis = mounted ? (ImageInput)new MountedImageInput(_drive) : new FileImageInput(_fileName))
            {
                _image = Image.load(iis);
            }
            _error = false;
        }

        /// <summary>
        /// Writes the header and the trailer, through the driver while mounted
        /// </summary>
        public void save()
        {
            using (ImageOutput ios = mounted ? (ImageOutput)new MountedImageOutput(_drive) : new FileImageOutput(_fileName))
            {
                _image.write(ios);
            }
        }

        public void unlock(string password)
        {
            _image.unlock(password);
        }

        public void unlock(PrivateKeyObject key, CardKeyProtector protector)
        {
            _image.unlock(key, protector);
        }

        /// <summary>
        /// Wipes the key data; a mounted volume keeps working, the driver has its own copy
        /// </summary>
        public void lockVolume()
        {
            if (_image != null)
            {
                _image.clearKeyData();
            }
        }

        public void setPassword(string password)
        {
            _image.setPassword(password);
        }

        public void removePassword()
        {
            _image.removePassword();
        }

        public void addCertificate(X509Certificate2 certificate)
        {
            _image.addCertificate(certificate);
        }

        public void removeCertificate(X509Certificate2 certificate)
        {
            _image.removeCertificate(certificate);
        }

        /// <summary>
        /// Mounts the unlocked volume on its drive
        /// </summary>
        public void mount(bool readOnly)
        {
            if (!unlocked)
            {
                throw new OKdiskException(OKdiskException.Type.INTERNAL);
            }
            Driver.instance.mount(_drive, _fileName, _image.size, _image.algorithm.id, _image.keyData, readOnly || fileIsReadOnly);
        }

        /// <summary>
        /// Unmounts the volume
        /// </summary>
        /// <param name="force">unmount even when the drive is in use</param>
        /// <returns>false when the drive is in use and force is not set</returns>
        public bool unmount(bool force)
        {
            return Driver.instance.unmount(_drive, force);
        }

        /// <summary>
        /// Starts copying the body of this unlocked volume into the unlocked volume dst
        /// </summary>
        public Convertor startConversion(Volume dst)
        {
            Driver.instance.convertStart(_fileName, _image.algorithm.id, _image.keyData,
                dst._fileName, dst._image.algorithm.id, dst._image.keyData, size);
            return new Convertor();
        }

        #endregion
    }
}

using System;
using System.Runtime.InteropServices;
using System.Text;

namespace cz.ralnoria.telvator.pkcs11
{
    /// <summary>
    /// Represents a PKCS-11 session.
    /// It Disposes automatically.
    /// </summary>
    public abstract class Session : IDisposable
    {
        public const int DATA_OBJECT_SIZE_UNLIMITED = int.MaxValue;

        /// <summary>
        /// Module that created and holds this instance.
        /// </summary>
        protected Pkcs11Module pkcs11;
        protected uint _Handle;
        public ulong Handle { get { return _Handle; } }
        public readonly ulong Flags;

        internal Session(Pkcs11Module pkcs11, uint Handle,
            uint Flags)
        {
            this.pkcs11 = pkcs11;
            this._Handle = Handle;
            this.Flags = Flags;
        }

        #region Dispose-related stuff
        /// <summary>
        /// Closes only the session handle; any close failure is ignored because the return value is
        /// not checked.
        /// </summary>
        public void Dispose()
        {
            pkcs11.functions.C_CloseSession(_Handle);
        }
        #endregion Dispose-related stuff


        /// <summary>
        /// Maximum size of a Data object generically (!).
        /// It is not limited, returns DATA_OBJECT_SIZE_UNLIMITED.
        /// </summary>
        public virtual int DataObjectMaxSize
        {
            get
            {
                return DATA_OBJECT_SIZE_UNLIMITED;
            }
        }

        #region Status Checks

        /// <summary>
        /// Treats "already logged in" as success, so repeating a login does not throw; userType
        /// lets the exception reflect whose PIN failed.
        /// </summary>
        protected void CheckOK(uint rv, uint userType)
        {
            if (rv == P11.CKR_OK)
                return;
            if (rv == P11.CKR_USER_ALREADY_LOGGED_IN)
                return;
            throw Pkcs11Exception.Create(rv, userType, this.pkcs11);
        }

        protected void CheckOK(uint rv)
        {
            if (rv == P11.CKR_OK)
                return;
            if (rv == P11.CKR_USER_ALREADY_LOGGED_IN)
                return;
            throw Pkcs11Exception.Create(rv, this.pkcs11);
        }

        #endregion Status Checks

        #region PKCS-11 known functions
        /// <summary>
        /// A null PIN gives a null buffer and length 0, which lets the module use its own PIN path;
        /// otherwise the length is the UTF-8 byte count, not the character count.
        /// </summary>
        protected byte[] GetPinBytes(string pin, out uint length)
        {
            if (pin == null)
            {
                length = 0;
                return null;
            }
            else
            {
                byte[] bytes = Encoding.UTF8.GetBytes(pin);
                length = (uint)bytes.Length;
                return bytes;
            }
        }

        void Login(uint userType, string pin)
        {
            uint pinLen;
            byte[] pinBytes = GetPinBytes(pin, out pinLen);
            CheckOK(pkcs11.functions.C_Login(_Handle, userType, pinBytes, pinLen), userType);
        }

        public virtual void LoginUser(string pin)
        {
            Login(P11.CKU_USER, pin);
        }

        public virtual void LoginSO(string puk)
        {
            Login(P11.CKU_SO, puk);
        }

        /// <summary>
        /// "Not logged in" is ignored so Logout can run unconditionally, as in the finally block
        /// below.
        /// </summary>
        public void Logout()
        {
            uint rv = pkcs11.functions.C_Logout(_Handle);
            // library will throw this leading us to logout a function is no problem
            if (rv != P11.CKR_USER_NOT_LOGGED_IN)
                CheckOK(rv);
        }

        protected virtual void InitPIN(string newPin)
        {
            uint new_pin_len;
            byte[] new_pin = GetPinBytes(newPin, out new_pin_len);
            CheckOK(pkcs11.functions.C_InitPIN(_Handle, new_pin, new_pin_len));
        }

        // Need as separate function because it may be overriden
        public virtual void LoginSOAndInitPIN(string puk, string newPin)
        {
            LoginSO(puk);
            try
            {
                InitPIN(newPin);
            }
            finally
            {
                Logout();
            }
        }

        public virtual void SetPIN(string oldPin, string newPin, bool settingUserPin)
        {
            uint old_pin_len, new_pin_len;
            byte[] old_pin = GetPinBytes(oldPin, out old_pin_len);
            byte[] new_pin = GetPinBytes(newPin, out new_pin_len);
            // The user type chooses how a failure is reported: user PIN or SO PUK.
            CheckOK(pkcs11.functions.C_SetPIN(_Handle, old_pin, old_pin_len, new_pin, new_pin_len), (settingUserPin ? P11.CKU_USER : P11.CKU_SO));
        }
        #endregion PKCS-11 known functions

        #region Additional functions

        /// <summary>
        /// True if PUK can be set.
        /// </summary>
        public virtual bool CanSetPuk
        {
            get
            {
                // always true for ordinary PKCS-11
                return true;
            }
        }

        /// <summary>
        /// True if writing data objects with reserving
        /// some space for later extending the data is supported.
        /// Note. If this function returns false there can be other
        /// means to extend data - for example when the size changes 
        /// OKPkcs11 will use a special mechanism that will allow
        /// running out of the bound with enlargements. But
        /// in the end it is not possible to store really big objects.
        /// Therefore it is not possible to create data objects
        /// as a stream.
        /// </summary>
        public virtual bool SupportsDataObjectReservedSize
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Adds an attribute to a template (reciepe) for creating a new 
        /// Data object to reserve some space for later extending
        /// the data. Does nothing when not supported.
        /// </summary>
        /// <param name="reservedSize">Maximum size of the object.</param>
        /// <param name="t">The template</param>
        internal virtual void AddReservedSizeToTemplate(int reservedSize, AttributeTemplate t)
        {
            // no reservation supported
        }
        #endregion Additional functions

        #region PKCS #11 object-related functions

        /// <summary>
        /// Instantiates an existing object based on it's handle.
        /// </summary>
        /// <param name="cls">Object class, taken from 
        /// CKA_CLASS attribute of the object.</param>
        /// <param name="hObject">The object handle.</param>
        /// <returns>An instance of object or null if object type in unknown.</returns>
        protected virtual Pkcs11Object NewObjectInstance(uint cls, uint hObject)
        {
            // Unknown classes give null, and callers drop such objects from their results.
            switch (cls)
            {
                case P11.CKO_DATA:
                    return new DataObject(hObject, this);
                case P11.CKO_CERTIFICATE:
                    return new CertificateObject(hObject, this);
                case P11.CKO_PUBLIC_KEY:
                    return new PublicKeyObject(hObject, this);
                case P11.CKO_PRIVATE_KEY:
                    return new PrivateKeyObject(hObject, this);
                default: return null;
            }
        }

        /// <summary>
        /// Creates a token (persistent) object of given template and returns its handle.
        /// No error checking - just wraps the external call.
        /// </summary>
        /// <param name="template">Content of CKA_* attributes in the template describes
        /// intended content of the object.</param>
        /// <returns>The handle.</returns>
        internal uint DoCreateObject(AttributeTemplate template)
        {
            uint template_len;
            // The native copy must be freed in every path, success or throw.
            IntPtr c_template = template.CopyToHGlobal(out template_len);
            try
            {
                uint newObject;
                CheckOK(pkcs11.functions.C_CreateObject(_Handle, c_template, template_len, out newObject));
                return newObject;
            }
            finally
            {
                Marshal.FreeHGlobal(c_template);
            }
        }

        /// <summary>
        /// Creates a token (persistent) object of given template and returns it.
        /// No checking - just wraps the external call and instantiates object.
        /// </summary>
        /// <param name="templ">Content of CKA_* attributes in the template describes
        /// intended content of the object.</param>
        /// <returns>The instance.</returns>
        internal virtual Pkcs11Object CreateObject(AttributeTemplate templ)
        {
            // The template must contain CKA_CLASS so the right wrapper type is created for the new
            // handle.
            uint cls = templ.GetULONG(P11.CKA_CLASS);
            return NewObjectInstance(cls, DoCreateObject(templ));
        }

        internal virtual CKA_ID MakeCKA_ID(byte[] id)
        {
            return new CKA_ID(id);
        }

        protected virtual byte[] CreateRandomIdBytes()
        {
            // Sixteen random bytes for each new id.
            return Guid.NewGuid().ToByteArray();
        }

        public CKA_ID CreateRandomCKA_ID()
        {
            return MakeCKA_ID(CreateRandomIdBytes());
        }


        protected Pkcs11Object InstantiateObject(uint hObject)
        {
            // The first read gets only the class so the wrapper type can be chosen; the second
            // read fetches the attributes that type needs.
            AttributeTemplate templ = new AttributeTemplate()
                .AddULONG(P11.CKA_CLASS, 0);
            templ = GetAttributeValue(hObject, templ);

            uint cls = templ.GetULONG(P11.CKA_CLASS);
            Pkcs11Object newObj = NewObjectInstance(cls, hObject);
            if (newObj == null)
                return null;

            templ = newObj.CreateTemplateForReadingIds();
            templ = GetAttributeValue(hObject, templ);
            newObj.ReadIds(templ);

            return newObj;
        }

        // does not instantiate the found objects
        // undocumented, because useless for the common user
        protected uint[] DoFindHandles()
        {
            System.Collections.Generic.List<uint> foundHandles = new System.Collections.Generic.List<uint>();
            // Fetches one handle per call until the module returns none; this must run between
            // C_FindObjectsInit and C_FindObjectsFinal.
            while (true)
            {
                uint foundHandle, objectCount;
                CheckOK(pkcs11.functions.C_FindObjects(_Handle, out foundHandle, 1, out objectCount));
                if (objectCount != 1)
                    break;
                foundHandles.Add(foundHandle);
            }
            return foundHandles.ToArray();
        }

        // undocumented, because useless for the common user
        protected Pkcs11Object[] DoFind()
        {
            uint[] foundHandles = DoFindHandles();
            System.Collections.Generic.List<Pkcs11Object> foundObjects = new System.Collections.Generic.List<Pkcs11Object>();

            foreach (uint foundHandle in foundHandles)
            {
                // object read failures are not critical, but the objects we can't read will disappear
                Pkcs11Object newObj = InstantiateObject(foundHandle);
                if (newObj != null)
                    foundObjects.Add(newObj);
            }

            return foundObjects.ToArray();
        }

        internal Pkcs11Object[] FindByTemplate(AttributeTemplate templ)
        {
            uint templ_len;
            IntPtr c_templ = templ.CopyToHGlobal(out templ_len);
            try
            {
                // Final always runs after a successful Init, because the module allows only one
                // active search per session.
                CheckOK(pkcs11.functions.C_FindObjectsInit(_Handle, c_templ, templ_len));
                try
                {
                    return DoFind();
                }
                finally
                {
                    pkcs11.functions.C_FindObjectsFinal(_Handle);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(c_templ);
            }
        }

        public ObjectFinder CreateFinder()
        {
            return new ObjectFinder(this);
        }

        internal virtual AttributeTemplate GetAttributeValue(uint hObject, AttributeTemplate template)
        {
            uint template_len;
            IntPtr c_template = template.CopyToHGlobal(out template_len);
            try
            {
                // get necessary buffer length(s)
                uint rv = pkcs11.functions.C_GetAttributeValue(_Handle, hObject, c_template, template_len);
                if (rv != P11.CKR_OK && rv != P11.CKR_ATTRIBUTE_SENSITIVE
                    && rv != P11.CKR_ATTRIBUTE_TYPE_INVALID)
                    CheckOK(rv);

                AttributeTemplate filledTemplate = new AttributeTemplate(c_template, template_len);
                // When the template has null values, the buffers are sized from the reported
                // lengths and the call is repeated to get the data itself.
                if (template.HasNullValues)
                {
                    // The first buffer is freed before it is replaced; the finally block frees the
                    // second one.
                    Marshal.FreeHGlobal(c_template);
                    c_template = filledTemplate.CopyToHGlobal(out template_len);
                    CheckOK(pkcs11.functions.C_GetAttributeValue(_Handle, hObject, c_template, template_len));

                    filledTemplate = new AttributeTemplate(c_template, template_len);
                }
                return filledTemplate;
            }
            finally
            {
                Marshal.FreeHGlobal(c_template);
            }
        }

        internal virtual int GetLengthOfCKA_VALUE(uint hObject)
        {
            uint template_len;
            AttributeTemplate templ = new AttributeTemplate().AddNull(P11.CKA_VALUE);
            IntPtr c_template = templ.CopyToHGlobal(out template_len);
            try
            {
                CheckOK(pkcs11.functions.C_GetAttributeValue(_Handle, hObject, c_template, template_len));
                templ = new AttributeTemplate(c_template, template_len);
                // The length is taken from a full read of the value, so the whole value is
                // transferred.
                return templ.GetBytes(P11.CKA_VALUE).Length;
            }
            finally
            {
                Marshal.FreeHGlobal(c_template);
            }
        }

        internal virtual void DeleteObject(uint hObject)
        {
            CheckOK(pkcs11.functions.C_DestroyObject(_Handle, hObject));
        }

        internal void SetAttributeValue(uint hObject, AttributeTemplate templ)
        {
            uint templ_len;
            IntPtr c_templ = templ.CopyToHGlobal(out templ_len);
            try
            {
                CheckOK(pkcs11.functions.C_SetAttributeValue(_Handle, hObject, c_templ, templ_len));
            }
            finally
            {
                Marshal.FreeHGlobal(c_templ);
            }
        }
        #endregion PKCS #11 object-related functions

        internal byte[] Decrypt(uint hKey, byte[] ciphertext)
        {
            // Uses raw PKCS#1 v1.5 RSA with no mechanism parameter.
            P11.CK_MECHANISM mechanism;
            mechanism.mechanism = P11.CKM_RSA_PKCS;
            mechanism.pParameter = IntPtr.Zero;
            mechanism.ulParameterLen = 0;
            CheckOK(pkcs11.functions.C_DecryptInit(_Handle, ref mechanism, hKey));
            uint plaintextLen = 0;
            // The first call, with a null output buffer, gets the required size; the second call
            // decrypts.
            CheckOK(pkcs11.functions.C_Decrypt(_Handle, ciphertext, (uint)ciphertext.Length, null, out plaintextLen));
            byte[] plaintext = new byte[plaintextLen];
            CheckOK(pkcs11.functions.C_Decrypt(_Handle, ciphertext, (uint)ciphertext.Length, plaintext, out plaintextLen));
            // The second call may report a smaller length than the first, so the result is trimmed
            // to the actual plaintext.
            byte[] ret = new byte[plaintextLen];
            Array.Copy(plaintext, ret, ret.Length);

            return ret;
        }
    }
}

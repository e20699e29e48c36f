namespace cz.ralnoria.telvator.pkcs11.okpkcs11
{
    public class OKDataObject : DataObject
    {
        /// <summary>
        /// Maximum size (in bytes) of a Data object placed on the card
        /// in a public space.
        /// </summary>
        public const int MAX_SIZE_IN_BYTES = 32764;
    
        internal OKDataObject(uint handle, Session session)
            : base(handle, session)
        {
        }

 
        internal override AttributeTemplate CreateTemplateForReadingIds()
        {
            return base.CreateTemplateForReadingIds()
                .AddULONG(0x80000000, 0);
        }

        internal override void ReadIds(AttributeTemplate filledTemplate)
        {
            base.ReadIds(filledTemplate);
            // A ReservedSize of -1 means the object has no reservation attribute.
            if (filledTemplate.HasAttr(0x80000000))
                ReservedSize = (int)filledTemplate.GetULONG(
                    0x80000000);
            else
                ReservedSize = -1;
        }

    }
}

using System;
using cz.ralnoria.telvator.pkcs11;

namespace cz.ralnoria.telvator.manager.card
{
    /// <summary>
    /// Datovy objekt karty. Info je vyrovnavaci pamet pro zobrazeni, plni ji LoadInfo.
    /// </summary>
    public class CardDataObject : CardP11Object
    {
        public readonly DataObject DataObj;

        public DataObjectBasicInfo Info;

        public CardDataObject(CardInfoFull card, DataObject dataObj) : base(card)
        {
            DataObj = dataObj;
        }

        public void LoadInfo()
        {
            Info = DataObj.Info;
        }

        // [P14 manager-ops] (issue 15) writes the operations below, which change the card or
        // write its data out.

        public void BackupData(CardManagerPanel managerPanel)
        {
            throw new NotImplementedException();
        }

        public void ExportData(CardManagerPanel managerPanel)
        {
            throw new NotImplementedException();
        }

        public void Delete(CardManagerPanel managerPanel)
        {
            throw new NotImplementedException();
        }

        public void ChangeLabel(CardManagerPanel managerPanel)
        {
            throw new NotImplementedException();
        }
    }
}

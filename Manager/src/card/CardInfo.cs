/*
 * Builds a snapshot of the card in one reader slot. LoadGeneralInfo gathers descriptive fields
 * from up to four sources: the token info, an ATR lookup, the applet version and the issuer/holder
 * data. Each source sits in its own try block, so a failure in one leaves the fields already
 * filled and lets the rest still run. ReadCard then opens a session and returns a CardInfoFull. If
 * anything throws, it returns a plain CardInfo holding whatever general info exists plus the
 * exception. Later sources overwrite earlier ones; for example, the ATR card name replaces the
 * token model as Name.
 */
using System;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.manager.dialogs;
using cz.ralnoria.telvator.utils.card;
using cz.ralnoria.telvator.utils.gui;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.manager.card
{
    public class CardInfo
    {
        public readonly Slot slot;

        protected CardGeneralInfo generalInfo;

        public CardGeneralInfo GeneralInfo
        {
            get { return generalInfo; }
        }

        /// <summary>
        /// tokInfo stays null if GetTokenInfo throws, so callers must allow for a null token info.
        /// Every failure in here is swallowed, and a partly filled CardGeneralInfo is still
        /// returned.
        /// </summary>
        private static CardGeneralInfo LoadGeneralInfo(Slot slot, out TokenInfo tokInfo)
        {
            CardGeneralInfo gInfo = new CardGeneralInfo();
            tokInfo = null;

            try
            {
                tokInfo = slot.GetTokenInfo();
                // A mask test, so the flag counts as set only when that bit is present among any
                // other token flags.
                gInfo.HasProtectedAuthPath = (tokInfo.Flags & TokenInfo.CKF_PROTECTED_AUTHENTICATION_PATH) == TokenInfo.CKF_PROTECTED_AUTHENTICATION_PATH;
                gInfo.Name = tokInfo.Model;
                gInfo.Serial = tokInfo.SerialNumber;
                gInfo.Label = tokInfo.Label;
            }
            catch { }

            try
            {
                if (slot is ISlotGetATR)
                {
                    gInfo.ATR = ((ISlotGetATR)slot).ATR;
                }

                // Only an ATR with at least one byte is looked up; a missing or empty ATR keeps
                // the token-derived Name.
                if (gInfo.ATR != null && gInfo.ATR.Length > 0)
                {
                    ISCardInfo wsInfo = SCardInfoFactory.CreateWinSCardInfo(gInfo.ATR);
                    if (wsInfo != null)
                    {
                        gInfo.Csp = wsInfo.CspName;
                        gInfo.Ksp = wsInfo.KspName;
                        // Overwrites the model name set from the token info when the ATR lookup
                        // succeeds.
                        gInfo.Name = wsInfo.CardName;
                    }
                }
            }
            catch { }

            try
            {
                // Reader Verze Appletu je ulozena ve slotu
                if (slot is ISlotGetApplet)
                {
                    AppletVersion ver = ((ISlotGetApplet)slot).AppletVersion;

                    // A negative major version is treated as "no applet version", and AppVersion
                    // is left unset.
                    if (ver.Major >= 0)
                    {
                        gInfo.AppVersion = ver.ToString();
                    }
                }
            }
            catch { }

            try
            {
                if (slot is ISlotGetIssuerAndHolder)
                {
                    CardIssuerAndHolder issuerAndHolder = ((ISlotGetIssuerAndHolder)slot).IssuerAndHolder;
                    gInfo.Issuer = issuerAndHolder.Issuer;
                    gInfo.Holder = issuerAndHolder.Holder;
                }
            }
            catch { }

            return gInfo;
        }

        /// <summary>
        /// Never throws for a read failure: the error is returned inside the CardInfo via
        /// ErrorWhenReadingCard, and only the success path yields a CardInfoFull with an open
        /// session.
        /// </summary>
        public static CardInfo ReadCard(Slot slot)
        {
            CardGeneralInfo generalInfo = null;

            try
            {
                TokenInfo tokInfo;

                generalInfo = LoadGeneralInfo(slot, out tokInfo);

                Session session = slot.OpenSerialSession(true);
                return new CardInfoFull(generalInfo, tokInfo, slot, session);
            }
            catch (Exception ex)
            {
                // Guarantees GeneralInfo is never null, even when the exception came before
                // LoadGeneralInfo returned.
                if (generalInfo == null) generalInfo = new CardGeneralInfo();
                return new CardInfo(slot, generalInfo, ex);
            }
        }

        private CardInfo(Slot slot, CardGeneralInfo generalInfo, Exception errorWhenReadingCard)
        {
            this.slot = slot;
            this.generalInfo = generalInfo;
            this.ErrorWhenReadingCard = errorWhenReadingCard;
        }

        protected CardInfo(Slot slot, CardGeneralInfo generalInfo)
        {
            this.slot = slot;
            this.generalInfo = generalInfo;
            this.ErrorWhenReadingCard = null;
        }

        /// <summary>
        /// Null for every instance built through the protected constructor; set only on the failure
        /// path of ReadCard.
        /// </summary>
        public readonly Exception ErrorWhenReadingCard;
    }
}

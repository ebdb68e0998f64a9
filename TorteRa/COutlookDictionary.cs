/*
 * A keyed store built on DictionaryBase that keeps several kinds of values in one table per
 * instance: integer values under root-folder names, Outlook MAPI folders under folder names, and
 * contact or e-mail items under integer duplicate positions. Callers must read a key back with the
 * getter matching how it was stored, because the typed getters cast the stored value. The
 * eContactItems enum numbers Outlook contact fields starting at 1.
 */
namespace TorteRa
{
    using System;
    using System.Collections;
    using System.Linq;
    using Microsoft.Office.Interop.Outlook;

    public class COutlookDictionary : DictionaryBase
    {
        /// <summary>
        /// The field codes the research tool passes to SetDataToOutlook and GetDataFromOutlook.
        /// GetImportableRecords walks 1..eEntryID; the user-field codes start right after eUser4.
        /// </summary>
        public enum eContactItems
        {
            /// <summary>
            /// Each later member is one higher, so eEntryID is 70, eUser1 through eUser4 are 71 to
            /// 74, and eUserFieldsStart is 75.
            /// </summary>
            eFirstName = 1,
            eLastName,
            eMiddleName,
            eFullName,
            eNickName,
            eTitle,
            eSuffix,
            eInitials,
            eCompanyName,
            eJobTitle,
            eDepartment,
            eProfession,
            eBoss,
            eOffice,
            eAssistantName,
            eSpouse,
            eGender,
            eHobby,
            eReferredBy,
            eAccount,
            eBillingInfo,
            eGovID,
            eEmail1,
            eEmail2,
            eEmail3,
            ePersonalHomePage,
            eBusinessHomePage,
            eFTP,
            eOnlineDirectoryServer,
            eStreet,
            eCity,
            eState,
            ePostalCode,
            eCountry,
            eBusinessPOBox,
            eHomeCity,
            eHomeState,
            eHomePostalCode,
            eHomeCountry,
            eHomeStreet,
            eHomePOBox,
            eOtherStreet,
            eOtherCity,
            eOtherState,
            eOtherPostalCode,
            eOtherCountry,
            eOtherPOBox,
            ePhone1,
            ePhone2,
            ePhone3,
            ePhone4,
            eOtherPhone,
            eCompanyPhone,
            eCarPhone,
            eMobile,
            ePager,
            eAssistantPhone,
            eCallBack,
            eCallerName,
            eRadio,
            eTelex,
            eTTYTDD,
            eISDN,
            eCompanyFax,
            eHomeFax,
            eOtherFax,
            eCategory,
            eNotes,
            ePrivate,
            eEntryID,
            eUser1,
            eUser2,
            eUser3,
            eUser4,
            eUserFieldsStart,
            /// <summary>
            /// With eUserFieldsStart at 75 this is 94, giving 20 user-field codes from 75 to 94
            /// inclusive.
            /// </summary>
            eUserFieldsEnd = eUserFieldsStart + 19
        }

        public COutlookDictionary()
        {
        }

        public void SetRootFolder(string sRootFolder, int nValue)
        {
            // Add throws if the name is already a key, so each root folder can be set only once
            // per instance.
            this.Dictionary.Add(sRootFolder, nValue);
        }
        
        public int GetRootFolder(string sRootFolder)
        {
            if (this.Dictionary.Contains(sRootFolder))
            {
                // Unboxing throws InvalidCastException if this key holds a folder or item rather
                // than an int.
                return (int)this.Dictionary[sRootFolder];
            }

            // A missing name returns 0, which looks the same as a stored 0.
            return 0;
        }

        public void SetOutlookMAPIObject(string sFoldername, MAPIFolder objMAPI)
        {
            // The first folder registered under a name is kept, and later calls with the same name
            // are ignored.
            if (!this.Dictionary.Contains(sFoldername))
            {
                this.Dictionary.Add(sFoldername, objMAPI);
            }
        }

        public MAPIFolder GetOutlookMAPIObject(string sFolderName)
        {
            // An unknown name yields null from the underlying hashtable.
            return (MAPIFolder)this.Dictionary[sFolderName];
        }

        /// <summary>
        /// Any key in the table counts, so a name stored through SetOutlookMAPIObject or
        /// SetRootFolder both report true.
        /// </summary>
        public bool DoesFolderProcessed(string sFolderFullPath)
        {
            //// if folder is just processed, wrap it up
            if (this.Dictionary.Contains(sFolderFullPath))
            {
                return true;
            }

            return false;
        }

        public bool DoesRootFolderExist(string sRootFolder)
        {
            if (this.Dictionary.Contains(sRootFolder))
            {
                return true;
            }

            return false;
        }

        ////AB:Wichtig:DuplicateItems müssen bei AB immer Contact Items sein
        public void SetDuplicateContactItem(int iDuplicatePos, _ContactItem objContact)
        {
            // Duplicate positions are boxed int keys, and re-adding a position throws.
            this.Dictionary.Add(iDuplicatePos, objContact);
        }

        public _ContactItem GetDuplicateContactItem(int iDuplicatePos)
        {
            if (this.Dictionary.Contains(iDuplicatePos))
            {
                // The cast throws if this position was filled through SetDuplicateEmailItem with
                // an object that is not a _ContactItem.
                return (_ContactItem)this.Dictionary[iDuplicatePos];   
            }

            return null;
        }

        ////AB:Wichtig:DuplicateItems müssen bei NB immer Email Items sein
        public void SetDuplicateEmailItem(int iDuplicatePos, object objEmail)
        {
            // The object is stored without any type check.
            this.Dictionary.Add(iDuplicatePos, objEmail);
        }

        public object GetDuplicateEmailItem(int iDuplicatePos)
        {
            if (this.Dictionary.Contains(iDuplicatePos))
            {
                return this.Dictionary[iDuplicatePos];
            }

            return null;
        }
    }
}

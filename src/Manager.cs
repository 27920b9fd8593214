using System;

namespace DRAVEVIO.DTM500.Library
{
    /// <summary>
    /// Base of RecordManager and SequenceManager: a list of items built from the entries of one kind of the DD manager
    /// </summary>
    internal abstract class Manager
    {
        private IDDManager objDDManager;

        internal IDDManager DDInstance
        {
            get { return objDDManager; }
            set { objDDManager = value; }
        }

        internal abstract Applet AppletInstance { set; }

        internal abstract IItem this[int iIndex] { get; set; }

        internal abstract int ItemCount { get; }

        internal abstract GeneralCodes FindItem(string sItemName, out int iIndex);

        internal abstract GeneralCodes AddOneEntryToEnd(int iDdmHandle);

        internal abstract GeneralCodes SecondInit();

        internal abstract void Destroy();

        //walk all entries of the kind sEntryName and add one item for each
        internal GeneralCodes InitFromDDM(string sEntryName, Applet objApplet)
        {
            return WalkEntries(objDDManager, sEntryName, objApplet, AddOneEntryToEnd);
        }

        //call fncAddEntry for each entry of the kind sEntryName and report the progress
        internal static GeneralCodes WalkEntries(IDDManager objDDM, string sEntryName, Applet objApplet, Func<int, GeneralCodes> fncAddEntry)
        {
            int intCount = 0;
            int intHandle = 0;
            GeneralCodes enmRetVal = objDDM.NumberOfEntries(sEntryName, out intCount);
            if (enmRetVal == GeneralCodes.OK && intCount > 0)
                enmRetVal = objDDM.GetFirstEntryHandle(sEntryName, out intHandle);

            for (int intIndex = 1; intIndex <= intCount && enmRetVal == GeneralCodes.OK; intIndex++)
            {
                enmRetVal = fncAddEntry(intHandle);
                if (enmRetVal != GeneralCodes.OK)
                {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage("DTGSVApplet - Manager", Severity.Error, "Not able to add the " + sEntryName + " entry " + intHandle.ToString());
                    break;
                }
                objApplet.subNotifyProgress(sEntryName, intIndex * 100 / intCount);
                if (intIndex < intCount)
                    enmRetVal = objDDM.GetNextEntryHandle(ref intHandle);
            }
            return enmRetVal;
        }
    }
}

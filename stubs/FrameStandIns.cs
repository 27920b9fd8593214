// Stand-ins for the frame application's services that the library calls: the store of the instance
// data set (IFbInstanceData), the frame's callback (IFDTManagerCallback) and its context object (IExposed).
using System;
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.DTM500.Library;

namespace DRAVEVIO.DTM500.Stubs
{
    /// <summary>
    /// The frame's store of the instance data set: a file with one line per entry, name, a tab, then the data to the end of the line
    /// </summary>
    public class InstanceDataStore : IFbInstanceData
    {
        private readonly string strFilePath;
        private readonly Dictionary<string, string> dictData = new Dictionary<string, string>(StringComparer.Ordinal);

        /// <summary>
        /// Loads sFilePath when it exists
        /// </summary>
        public InstanceDataStore(string sFilePath)
        {
            strFilePath = sFilePath;
            if (File.Exists(strFilePath))
            {
                foreach (string strLine in File.ReadAllLines(strFilePath))
                {
                    int intTab = strLine.IndexOf('\t');
                    if (intTab >= 0)
                        dictData[strLine.Substring(0, intTab)] = strLine.Substring(intTab + 1);
                }
            }
        }

        /// <summary>
        /// Keeps the value and rewrites the file
        /// </summary>
        public GeneralCodes WriteData(string sName, string sData)
        {
            dictData[sName] = sData;
            List<string> lstLines = new List<string>();
            foreach (KeyValuePair<string, string> objEntry in dictData)
                lstLines.Add(objEntry.Key + "\t" + objEntry.Value);
            File.WriteAllLines(strFilePath, lstLines);
            return GeneralCodes.S_OK;
        }

        /// <summary>
        /// The stored text of sName; E_FAIL (and an empty text) when the name is unknown
        /// </summary>
        public GeneralCodes ReadData(string sName, out string sData)
        {
            if (dictData.TryGetValue(sName, out sData))
                return GeneralCodes.S_OK;
            sData = string.Empty;
            return GeneralCodes.E_FAIL;
        }
    }

    /// <summary>
    /// The frame's callback: its device lock and the forms it opens and closes for the library
    /// </summary>
    public class FrameCallback : IFDTManagerCallback
    {
        private const string CLOSEFORMMSG = "fncCloseForm:";

        /// <summary>
        /// The frame's device lock
        /// </summary>
        public bool IsFdtLocked { get; set; }

        /// <summary>
        /// The forms the frame has open, in the order they were opened
        /// </summary>
        public List<string> OpenForms { get; } = new List<string>();

        public GeneralCodes OpenForm(string sViewClass)
        {
            OpenForms.Add(sViewClass);
            Console.Out.WriteLine("frame: open form " + sViewClass);
            return GeneralCodes.S_OK;
        }

        /// <summary>
        /// Handles "fncCloseForm:&lt;form name&gt;"; other messages are ignored
        /// </summary>
        public GeneralCodes SendMessage(string sMessage)
        {
            if (sMessage != null && sMessage.StartsWith(CLOSEFORMMSG, StringComparison.Ordinal))
            {
                string strForm = sMessage.Substring(CLOSEFORMMSG.Length);
                OpenForms.Remove(strForm);
                Console.Out.WriteLine("frame: close form " + strForm);
            }
            return GeneralCodes.S_OK;
        }
    }

    /// <summary>
    /// The frame's context object (nothing of it is called)
    /// </summary>
    public class Exposed : IExposed
    {
    }
}

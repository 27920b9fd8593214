/*
 * Pairs a record name with a one-byte command value, both set together by the constructor.
 */
using System.Xml.Serialization;


namespace DRAVEVIO.DTM500.Library
{
    internal struct currentRecordData
    {
        internal string strRecordName;
        internal byte bytCommand;
        internal currentRecordData(string sRecordName, byte bbytCommand)
        {
            this.strRecordName = sRecordName;
            this.bytCommand = bbytCommand;
        }
    }
}

using System.Collections.Generic;
using System.Xml.Serialization;

namespace DRAVEVIO.DTM500.Library
{
    internal class ViewHelpData
    {
        internal IView objView;
        internal List<int> lstRegisteredAppletItems;
        public ViewHelpData(IView oView)
        {
            this.objView = oView;
            this.lstRegisteredAppletItems = new List<int>();
        }

    };

    public interface IItem
    {
        string ItemName { get; }
        GeneralCodes InitFromDDM(int iHandle);
        GeneralCodes SecondInit(int iIndex, int iViewHandle, Applet objApplet);

    }
}

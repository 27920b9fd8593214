/*
 * A helper that builds a complete applet session for tests and small wrappers to read items by
 * name. Session's constructor sets the dispatcher and the instance store before InitializeApplet,
 * attaches a request-counting server afterwards, and only then connects if asked. CountingServer
 * forwards every call to the device server it wraps and counts reads and writes on the way.
 * TestView records the notifications and Show/Hide/Destroy calls it receives. Tests use these
 * together: they create a Session, act through Applet or Items, and assert on item values, Server
 * counts and view records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.DTM500.Library;
using DRAVEVIO.DTM500.Stubs;

namespace DTM500.Library.Tests
{
    // one frame session as the example runs it: the sample SVD, the stand-ins of stubs/ and a device server that counts requests
    internal class Session
    {
        internal const int CONNECTED = 2;
        /// <summary>
        /// The same applet is kept as its concrete type, which exposes SequenceManagerInstance to
        /// tests, and as the IApplet interface that the rest of the session uses.
        /// </summary>
        internal Applet objApplet;
        internal IApplet Applet;
        internal FrameCallback Frame = new FrameCallback();
        internal CountingServer Server;
        /// <summary>
        /// Collects every progress event the applet raises, in the order raised.
        /// </summary>
        internal List<EventProgressEventArgs> Progress = new List<EventProgressEventArgs>();
        /// <summary>
        /// The result of InitializeApplet is kept instead of being asserted here, so a test can
        /// check it or build a session from a description meant to fail.
        /// </summary>
        internal GeneralCodes InitResult;

        /// <summary>
        /// A test may pass its own CountingServer to keep one across sessions; otherwise a new one
        /// wraps a DeviceServer reading sDeviceFile, resolved against the test base directory
        /// unless the path is absolute.
        /// </summary>
        internal Session(string sDeviceFile = "DeviceData.txt", bool bConnect = true, CountingServer objServer = null, string sSVDFile = "Sample.svd")
        {
            objApplet = new Applet(new Exposed());
            Applet = objApplet;
            objApplet.eventProgress += (sender, e) => Progress.Add(e);
            Applet.ClsTkDispatcherAccess = Frame;
            Applet.SetDBInstance(new InstanceDataStore(Path.GetTempFileName()));
            InitResult = Applet.InitializeApplet(Path.Combine(AppContext.BaseDirectory, sSVDFile), "Session.dtm", 1033, string.Empty);
            Server = objServer ?? new CountingServer(new DeviceServer(Path.Combine(AppContext.BaseDirectory, sDeviceFile)));
            Applet.SetCServer(Server);
            if (bConnect)
                Applet.Connect();
        }

        // a description with the start view and the given entries, in a file of its own
        internal static string WriteSvd(string sEntries)
        {
            // A new GUID in each name keeps descriptions written by different tests from
            // overwriting each other.
            string strSVD = Path.Combine(Path.GetTempPath(), "Test" + Guid.NewGuid().ToString("N") + ".svd");
            File.WriteAllText(strSVD, "<SVD><GENERAL name=\"StartAlwaysView\" value=\"V\"/>" + sEntries + "</SVD>");
            return strSVD;
        }

        internal AppletItemManager Items
        {
            // Casts to the concrete manager to reach the Intern and Ex read/write methods that the
            // tests call.
            get { return (AppletItemManager)Applet.AppletItemManagerInstance; }
        }

        /// <summary>
        /// The lookup's result code is ignored; the handle is whatever GetItemHandle writes.
        /// </summary>
        internal int Handle(string sName)
        {
            int intHandle;
            Applet.AppletItemManagerInstance.GetItemHandle(sName, out intHandle);
            return intHandle;
        }

        internal int UInt(string sName)
        {
            int intValue = -1;
            Applet.AppletItemManagerInstance.GetUIntValue(Handle(sName), ref intValue);
            return intValue;
        }

        internal string Text(string sName, AccessIdx enmIdx = AccessIdx.VALUE_IDX)
        {
            string strValue = string.Empty;
            Items.GetStringIntern(Handle(sName), ref strValue, enmIdx, true);
            // Fixed-length strings can come back padded with NUL characters, which are trimmed so
            // the text compares equal to the value written.
            return strValue.TrimEnd('\0');
        }

        // a view of the device's value of the item (its shadow), read by the cyclic poll every second
        internal TestView WatchCyclic(string sName, int iUserlong, ref int iHandle)
        {
            TestView objView = new TestView();
            // Registration gives the view its handle through SetAppletItemManagRef, which must
            // happen before objView.Handle is passed on below; iUserlong is handed back in each
            // NotifyChanged.
            Applet.AppletItemManagerInstance.fncRegisterView(objView);
            Applet.AppletItemManagerInstance.fncRegisterViewAtAppletItem(sName, true, objView.Handle, ref iHandle, iUserlong, 1);
            return objView;
        }

        internal int Int(string sName)
        {
            int intValue = -1;
            Applet.AppletItemManagerInstance.fncGetIntValue(Handle(sName), ref intValue);
            return intValue;
        }
    }

    // the stand-in device server, counting the requests that reach it
    internal class CountingServer : ICServerRequest
    {
        private ICServerRequest objDevice;
        /// <summary>
        /// Reads and Writes are incremented before the call is forwarded, so requests the device
        /// refuses are counted too; this is what lets a failed first read count as 1.
        /// </summary>
        internal int Reads;
        internal int Writes;

        internal CountingServer(ICServerRequest objDevice)
        {
            this.objDevice = objDevice;
        }

        public GeneralCodes AddClient(ICServerResponse objResponse, ref string[] sArrKeyParamList) { return objDevice.AddClient(objResponse, ref sArrKeyParamList); }
        public GeneralCodes RemoveClient() { return objDevice.RemoveClient(); }
        public GeneralCodes ConnectRequest(string sAddress, string[] sArrKeyParamValues) { return objDevice.ConnectRequest(sAddress, sArrKeyParamValues); }
        public GeneralCodes DisConnectRequest() { return objDevice.DisConnectRequest(); }
        public GeneralCodes FlushCServerQueue() { return objDevice.FlushCServerQueue(); }
        public GeneralCodes MenuSetBusAddr() { return objDevice.MenuSetBusAddr(); }
        public GeneralCodes ReadIORequest(ref int[] iArrTelegram, ref int iTransActionNumber) { Reads++; return objDevice.ReadIORequest(ref iArrTelegram, ref iTransActionNumber); }
        public GeneralCodes WriteIORequest(ref int[] iArrTelegram, ref int iTransActionNumber) { Writes++; return objDevice.WriteIORequest(ref iArrTelegram, ref iTransActionNumber); }
    }

    // a view of the frame that records what the library tells it
    internal class TestView : IView
    {
        internal int Handle;
        internal IAppletItemManager Items;
        /// <summary>
        /// The add is locked so that notifications arriving from different threads cannot corrupt
        /// the list.
        /// </summary>
        internal List<int> Userlongs = new List<int>();
        /// <summary>
        /// Each call appends its name and a space, so a Show then a Hide leaves "Show Hide ".
        /// </summary>
        internal string Calls = string.Empty;

        public ViewResult SetAppletItemManagRef(int lViewHandle, IAppletItemManager clsAppletIItemManager) { Handle = lViewHandle; Items = clsAppletIItemManager; return ViewResult.OK; }
        public ViewResult NotifyChanged(int lAppletItemHandle, bool bShadowValue, int lStateInfo, int lUserlong) { lock (Userlongs) Userlongs.Add(lUserlong); return ViewResult.OK; }
        public ViewResult Show() { Calls += "Show "; return ViewResult.OK; }
        public ViewResult Hide() { Calls += "Hide "; return ViewResult.OK; }
        public ViewResult Destroy() { Calls += "Destroy "; return ViewResult.OK; }
    }
}

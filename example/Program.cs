// The frame's part, and no more: creates the DTM500 applet, hands it the stand-ins of stubs/ (frame callback, instance
// data store, communication server with its device), initializes it with an SVD file and runs the jobs the library
// offers, printing each call's result and the values.
// Usage: dotnet run --project example [svd file] [device data file]
using System;
using System.IO;
using System.Threading;
using DRAVEVIO.DTM500.Library;
using DRAVEVIO.DTM500.Stubs;

namespace DRAVEVIO.DTM500.Example
{
    /// <summary>
    /// Runs one session against the DTM500 library, printing each call's GeneralCodes result: build
    /// and wire the applet, connect, run the device and database jobs only when connected, then
    /// tear everything down.
    /// </summary>
    internal static class Program
    {
        private const int CONNECTED = 2;        // value of the item &&private&&Connect when connected

        /// <summary>
        /// The exit code is 0 only when the connect state read after Connect equals CONNECTED, and
        /// 1 otherwise.
        /// </summary>
        private static int Main(string[] args)
        {
            // Without arguments, both input files are taken from the program's base directory.
            string strSVDFile = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "Sample.svd");
            string strDeviceFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "DeviceData.txt");

            Applet objApplet = new Applet(new Exposed());
            // The same object is used two ways: jobs go through the IApplet interface, while the
            // progress event and Dispose are reached on the Applet class.
            IApplet objIApplet = objApplet;
            // Events with AP_NoProgress are dropped, so only record and sequence progress is
            // printed.
            objApplet.eventProgress += (sender, e) => { if (e.Progress != AppletProgress.AP_NoProgress) Console.WriteLine("  progress " + e.Progress + " " + e.Percent + "%"); };
            objIApplet.ClsTkDispatcherAccess = new FrameCallback();
            Print("SetDBInstance", objIApplet.SetDBInstance(new InstanceDataStore(Path.Combine(AppContext.BaseDirectory, "InstanceData.txt"))));
            Print("InitializeApplet " + Path.GetFileName(strSVDFile), objIApplet.InitializeApplet(strSVDFile, "Example.dtm", 1033, string.Empty));
            Print("SetCServer " + Path.GetFileName(strDeviceFile), objIApplet.SetCServer(new DeviceServer(strDeviceFile)));
            IAppletItemManager objItems = objIApplet.AppletItemManagerInstance;

            // Connect's return code alone does not decide success; the connect state item read
            // just below decides whether the jobs run.
            GeneralCodes enmRetVal = objIApplet.Connect();
            int intConnectState = 0;
            objItems.GetUIntValue(Handle(objItems, "&&private&&Connect"), ref intConnectState);
            Print("Connect (connect state " + intConnectState + ")", enmRetVal);
            // Any state other than 2 skips every device and database job and prints the refusal
            // message instead.
            if (intConnectState == CONNECTED)
            {
                Print("MenuSetSlaveAddr", objIApplet.MenuSetSlaveAddr());
                string strAddress = string.Empty;
                objItems.fncGetStringValue(Handle(objItems, "&&private_PM&&Address"), ref strAddress);
                // Trailing NUL chars of the fixed-length string are cut off before printing.
                Console.WriteLine("  bus address " + strAddress.TrimEnd((char)0));

                //a view of the device's PV_UNIT, read every second without a sequence
                UnitView objView = new UnitView();
                // A local of interface type is needed because StartFormbyRef takes the view by
                // ref; objView stays at hand to read its fields.
                IView objIView = objView;
                Print("StartFormbyRef UnitView", objIApplet.StartFormbyRef(ref objIView, "UnitView"));
                int intUnitHandle = 0;
                // Registers with the handle that SetAppletItemManagRef stored in the view.
                Print("register UnitView at PV_UNIT, 1 s", objItems.fncRegisterViewAtAppletItem("PV_UNIT", true, objView.intViewHandle, ref intUnitHandle, 0, 1));
                // Waits at most 50 times 100 ms, that is 5 s, for the first PV_UNIT notification,
                // then goes on whether one came or not.
                for (int intWait = 0; intWait < 50 && objView.intNotifications == 0; intWait++)
                    Thread.Sleep(100);

                // The load, change, save and load again show that the new DESCRIPTOR reached the
                // device and comes back from it.
                Print("LoadFromDevice", objIApplet.LoadFromDevice());
                PrintValues(objItems);
                Print("change DESCRIPTOR", objItems.fncPutStringValue(Handle(objItems, "DESCRIPTOR"), "Boiler outlet"));
                Print("SaveToDevice", objIApplet.SaveToDevice());
                Print("LoadFromDevice", objIApplet.LoadFromDevice());
                PrintValues(objItems);

                // The comparison runs once right after a database round trip and again after an
                // offline change saved only to the database, so the two results can be set side by
                // side.
                Print("SaveToDatabase", objIApplet.SaveToDatabase(string.Empty));
                Print("LoadFromDatabase", objIApplet.LoadFromDatabase());
                Print("CompareDeviceAndInstanceDatasetStatus", objIApplet.CompareDeviceAndInstanceDatasetStatus());
                Print("change DESCRIPTOR", objItems.fncPutStringValue(Handle(objItems, "DESCRIPTOR"), "Changed offline"));
                Print("SaveToDatabase", objIApplet.SaveToDatabase(string.Empty));
                Print("CompareDeviceAndInstanceDatasetStatus", objIApplet.CompareDeviceAndInstanceDatasetStatus());

                Print("StartForm TrendForm", objIApplet.StartForm("TrendForm"));
                Print("CloseForm TrendForm", objIApplet.CloseForm("TrendForm"));
                Print("CloseForm UnitView", objIApplet.CloseForm("UnitView"));
                Print("Disconnect", objIApplet.Disconnect());
            }
            else
                Console.WriteLine("connect refused: the device's identity does not match the description");

            // Runs on both paths, so DeviceView is closed and the applet destroyed and disposed
            // even when the connection was refused.
            Print("CloseForm DeviceView", objIApplet.CloseForm("DeviceView"));
            Print("Destroy", objIApplet.Destroy());
            objApplet.Dispose();
            return intConnectState == CONNECTED ? 0 : 1;
        }

        private static void Print(string sCall, GeneralCodes enmRetVal)
        {
            Console.WriteLine(sCall + " -> " + enmRetVal);
        }

        /// <summary>
        /// Returns whatever GetItemHandle wrote to the out parameter; its return code is not looked
        /// at.
        /// </summary>
        private static int Handle(IAppletItemManager objItems, string sName)
        {
            int intHandle;
            objItems.GetItemHandle(sName, out intHandle);
            return intHandle;
        }

        /// <summary>
        /// Reads seven items of different types through their typed getters and prints them on one
        /// line.
        /// </summary>
        private static void PrintValues(IAppletItemManager objItems)
        {
            float fltPV = 0;
            int intUnit = 0;
            int intDamping = 0;
            string strDescriptor = string.Empty;
            // Empty arrays only as starting values; the getters replace them through ref.
            int[] intArrDate = new int[0];
            int[] intArrTag = new int[0];
            bool blnWriteProtect = false;
            objItems.fncGetFloatValue(Handle(objItems, "PV"), ref fltPV);
            objItems.GetUIntValue(Handle(objItems, "PV_UNIT"), ref intUnit);
            objItems.fncGetIntValue(Handle(objItems, "DAMPING"), ref intDamping);
            objItems.fncGetStringValue(Handle(objItems, "DESCRIPTOR"), ref strDescriptor);
            objItems.fncGetHartDateValue(Handle(objItems, "DATE"), ref intArrDate);
            objItems.fncGetPCAValue(Handle(objItems, "TAG"), ref intArrTag);
            objItems.fncGetBooleanValue(Handle(objItems, "WRITE_PROTECT"), ref blnWriteProtect);
            // DATE holds year minus 1900, month and day, so elements 124, 5, 7 print as 2024-5-7;
            // TAG is shown as its packed bytes in two hex digits each.
            Console.WriteLine("  PV " + fltPV + ", PV_UNIT " + intUnit + ", DAMPING " + intDamping + ", DESCRIPTOR \"" + strDescriptor.TrimEnd('\0')
                              + "\", DATE " + (intArrDate[0] + 1900) + "-" + intArrDate[1] + "-" + intArrDate[2]
                              + ", TAG (packed) " + string.Join(" ", Array.ConvertAll(intArrTag, b => b.ToString("X2"))) + ", WRITE_PROTECT " + blnWriteProtect);
        }

        // a view the frame made: prints the device's PV_UNIT when the library tells it that it changed
        private class UnitView : IView
        {
            /// <summary>
            /// Set by SetAppletItemManagRef, read by Main to register the view.
            /// </summary>
            internal int intViewHandle;
            /// <summary>
            /// Counts NotifyChanged calls; Main's wait loop ends once it is above zero.
            /// </summary>
            internal int intNotifications;
            private IAppletItemManager objItems;

            /// <summary>
            /// Keeps the handle and the item manager; NotifyChanged relies on objItems being set
            /// here first.
            /// </summary>
            ViewResult IView.SetAppletItemManagRef(int lViewHandle, IAppletItemManager clsAppletIItemManager)
            {
                intViewHandle = lViewHandle;
                objItems = clsAppletIItemManager;
                return ViewResult.OK;
            }

            ViewResult IView.NotifyChanged(int lAppletItemHandle, bool bShadowValue, int lStateInfo, int lUserlong)
            {
                int intValue = 0;
                // Reads the shadow or the current value, following the flag passed with the
                // notification.
                objItems.GetUInt(lAppletItemHandle, ref intValue, bShadowValue);
                Console.WriteLine("  UnitView: PV_UNIT on the device is " + intValue);
                intNotifications++;
                return ViewResult.OK;
            }

            ViewResult IView.Show()
            {
                Console.WriteLine("  UnitView: shown");
                return ViewResult.OK;
            }

            ViewResult IView.Hide()
            {
                Console.WriteLine("  UnitView: hidden");
                return ViewResult.OK;
            }

            ViewResult IView.Destroy()
            {
                return ViewResult.OK;
            }
        }
    }
}

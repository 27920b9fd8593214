using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using DRAVEVIO.DTM500.Library;
using DRAVEVIO.DTM500.Stubs;
using Xunit;

namespace DTM500.Library.Tests
{
    // one test a job, through IApplet (and IAppletItemManager/ISequence where the job lives there), as the example drives it
    public class JobTests
    {
        [Fact]
        public void InitializeBuildsTheDeviceFromTheSvd()
        {
            Session s = new Session(bConnect: false);

            Assert.Equal(GeneralCodes.OK, s.InitResult);
            Assert.True(s.Handle("PV") > 0 && s.Handle("&&Record_State&&READ_TAG") > 0 && s.Handle("&&Sequence_Control&&upload") > 0);
            Assert.Equal(1 + 6, s.objApplet.RecordManagerInstance.ItemCount);
            Assert.Equal(1 + 3, s.objApplet.SequenceManagerInstance.ItemCount);
            Assert.Equal("Session.dtm", s.Text("&&private_PM&&FileName"));
            Assert.Equal("Sample.svd", s.Text("&&private_PM&&SVDPath"));
            Assert.Equal(1033, s.UInt("&&private&&CountryCode"));
            Assert.Equal(new[] { "DeviceView" }, s.Frame.OpenForms);
            Assert.Contains(s.Progress, e => e.Progress == AppletProgress.AP_RecordProgress && e.Percent == 100);
            Assert.Contains(s.Progress, e => e.Progress == AppletProgress.AP_SequenceProgress && e.Percent == 100);
            // A second InitializeApplet on an initialized applet must return NO_ERROR, even with
            // arguments that name nothing real.
            Assert.Equal(GeneralCodes.NO_ERROR, s.Applet.InitializeApplet("no matter", "", 1033, ""));

            // A missing SVD file and an OBJECT of an unknown type must each make initialization
            // fail instead of throwing out of the session.
            Assert.NotEqual(GeneralCodes.OK, new Session(bConnect: false, sSVDFile: "missing.svd").InitResult);
            Assert.NotEqual(GeneralCodes.OK, new Session(bConnect: false, sSVDFile: Session.WriteSvd("<OBJECT name=\"X\" type=\"NoSuchType\"/>")).InitResult);
        }

        [Fact]
        public void ValuesAreWrittenTypedAndAsTextWithinTheirLimitsAndViewsAreTold()
        {
            Session s = new Session(bConnect: false);
            TestView objView = new TestView();
            s.Applet.AppletItemManagerInstance.fncRegisterView(objView);
            int intHandle = 0;
            // The view is registered with the user value 5. Every notification to this view must
            // carry that value, which is what Userlongs collects.
            Assert.Equal(GeneralCodes.OK, s.Applet.AppletItemManagerInstance.fncRegisterViewAtAppletItem("DAMPING", false, objView.Handle, ref intHandle, 5, 0));

            // 0 is outside DAMPING's limits, so the value stays 2 and no notification goes out.
            Assert.Equal(GeneralCodes.LIMIT_ERROR, s.Items.PutIntEx(intHandle, 0, false, false, false));
            Assert.Equal(2, s.Int("DAMPING"));
            Assert.Empty(objView.Userlongs);
            Assert.Equal(GeneralCodes.OK, s.Items.PutAsString(intHandle, "7", false, false));
            // Putting the same "7" twice gives a single notification, { 5 }, so only a change of
            // value is reported.
            Assert.Equal(GeneralCodes.OK, s.Items.PutAsString(intHandle, "7", false, false));
            Assert.Equal(7, s.Int("DAMPING"));
            Assert.Equal(new[] { 5 }, objView.Userlongs);

            Assert.NotEqual(GeneralCodes.OK, s.Items.PutFloat(s.Handle("PV"), 1.5f, false, false, false));    // PV is read only
            Assert.Equal(GeneralCodes.OK, s.Applet.AppletItemManagerInstance.fncPutStringValue(s.Handle("DESCRIPTOR"), "Boiler outlet"));
            Assert.Equal("Boiler outlet", s.Text("DESCRIPTOR"));
            // "longer than sixteen" has 19 characters and must be refused as too long, not cut to
            // fit.
            Assert.Equal(GeneralCodes.INVALID_ARGUMENT_LENGTH, s.Applet.AppletItemManagerInstance.fncPutStringValue(s.Handle("DESCRIPTOR"), "longer than sixteen"));

            int intDescriptor = s.Handle("DESCRIPTOR");
            ((AppletItem)s.Items[intDescriptor]).Protect = 1;
            Assert.NotEqual(GeneralCodes.OK, s.Applet.AppletItemManagerInstance.fncPutStringValue(intDescriptor, "protected"));
            // The state mask set here must be readable back as a bit in State.
            s.Items.SetItemStateIntern(intHandle, AppletHelper.APPLETITEM_STATE_VALUE_PROTECTED, 0, 0, false);
            Assert.NotEqual(0, ((AppletItem)s.Items[intHandle]).State & AppletHelper.APPLETITEM_STATE_VALUE_PROTECTED);

            bool blnFound = true;
            // An unknown name still returns OK. Callers must test the found flag, and the handle
            // is then -1.
            Assert.Equal(GeneralCodes.OK, s.Items.FindItemByName("NO_SUCH_ITEM", out intHandle, ref blnFound));
            Assert.False(blnFound);
            Assert.Equal(-1, intHandle);
        }

        [Fact]
        public void ConnectSetBusAddressAndDisconnect()
        {
            Session s = new Session(bConnect: false);
            Assert.Equal(GeneralCodes.S_OK, s.Applet.Connect());
            Assert.Equal(Session.CONNECTED, s.UInt("&&private&&Connect"));
            // The device id and address must be taken from the connect response. The bus-address
            // menu then moves the address from 0 to 1.
            Assert.Equal("4711", s.Text("&&private_PM&&DeviceId"));
            Assert.Equal("0", s.Text("&&private_PM&&Address"));
            Assert.Equal(GeneralCodes.S_OK, s.Applet.MenuSetSlaveAddr());
            Assert.Equal("1", s.Text("&&private_PM&&Address"));
            Assert.Equal(GeneralCodes.S_OK, s.Applet.Disconnect());
            Assert.Equal(0, s.UInt("&&private&&Connect"));

            // A session on OtherDevice.txt must end with Connect at 0.
            Session objOther = new Session("OtherDevice.txt");
            Assert.Equal(0, objOther.UInt("&&private&&Connect"));
        }

        [Fact]
        public void LoadFromDeviceGivesTheDevicesData()
        {
            Session s = new Session();
            // Load runs the upload sequence. Its three records, READ_PV, READ_TAG and
            // READ_SETTINGS, explain the three server reads counted below.
            Assert.Equal(GeneralCodes.OK, s.Applet.LoadFromDevice());

            IAppletItemManager objItems = s.Applet.AppletItemManagerInstance;
            float fltPV = 0;
            int[] intArrDate = null;
            byte[] bytArrTag = null;
            bool blnWriteProtect = true;
            objItems.fncGetFloatValue(s.Handle("PV"), ref fltPV);
            objItems.fncGetHartDateValue(s.Handle("DATE"), ref intArrDate);
            objItems.fncGetBooleanValue(s.Handle("WRITE_PROTECT"), ref blnWriteProtect);
            s.Items.GetPCAIntern(s.Handle("TAG"), ref bytArrTag, AccessIdx.VALUE_IDX, false);
            Assert.Equal(70.7f, fltPV);
            Assert.Equal(33, s.UInt("PV_UNIT"));
            Assert.Equal(5, s.Int("DAMPING"));
            // TAG is packed ASCII padded with spaces to its full length, so the two trailing
            // spaces are part of the value.
            Assert.Equal("TT-101  ", DTGHelper.ConvertPCAToString(bytArrTag));
            Assert.Equal("Boiler inlet", s.Text("DESCRIPTOR"));
            // The HART date 124, 5, 17 is 17 May 2024.
            Assert.Equal(new[] { 124, 5, 17 }, intArrDate);
            Assert.False(blnWriteProtect);
            Assert.Equal(3, s.Server.Reads);
            Assert.False(s.Applet.IsAnyActiveSequnce);
            // Once the load is done, no sequence may still be active and the upload control item
            // must be back at 0.
            Assert.Equal(0, s.UInt("&&Sequence_Control&&upload"));
        }

        [Fact]
        public void SaveToDeviceWritesTheChangedRecordUnlessTheDeviceIsLocked()
        {
            Session s = new Session();
            s.Applet.LoadFromDevice();
            s.Applet.AppletItemManagerInstance.fncPutStringValue(s.Handle("DESCRIPTOR"), "Boiler outlet");
            Assert.Equal(GeneralCodes.OK, s.Applet.SaveToDevice());
            // One write, because only the record holding DESCRIPTOR changed since the load.
            Assert.Equal(1, s.Server.Writes);

            s.Frame.IsFdtLocked = true;
            s.Items.PutAsString(s.Handle("DAMPING"), "9", false, false);
            // With the frame's device lock set, the save must refuse before sending, so the write
            // count stays 1.
            Assert.Equal(GeneralCodes.E_DEVICE_LOCKED, s.Applet.SaveToDevice());
            Assert.Equal(1, s.Server.Writes);

            // A second session on the same server sees what the device holds. The new DESCRIPTOR
            // arrived, but DAMPING is still 5, because the locked save wrote nothing.
            Session objOther = new Session(objServer: s.Server);
            objOther.Applet.LoadFromDevice();
            Assert.Equal("Boiler outlet", objOther.Text("DESCRIPTOR"));
            Assert.Equal(5, objOther.Int("DAMPING"));

            // a value the write telegram cannot hold: the write is not sent
            Session objWide = new Session(sSVDFile: Session.WriteSvd("<GENERAL name=\"DeviceId\" value=\"4711\"/><GENERAL name=\"VendorId\" value=\"26\"/>"
                + "<OBJECT name=\"TOTAL\" type=\"Unsigned\" length=\"40\" access=\"rw\"/>"
                + "<RECORD name=\"WRITE_TOTAL\" type=\"WRITE\" write=\"131\"><REQUEST><FIELD object=\"TOTAL\" byte=\"0\"/></REQUEST></RECORD>"
                + "<SEQUENCE name=\"download\" type=\"write\"><RECORD name=\"WRITE_TOTAL\"/></SEQUENCE>"));
            // The failure must come before any write is sent, as the zero write count confirms.
            Assert.NotEqual(GeneralCodes.OK, objWide.Applet.ForceSequence("download"));
            Assert.Equal(0, objWide.Server.Writes);
        }

        [Fact]
        public void NamedForcedAndAdjustSequencesReportTheirProgress()
        {
            Session s = new Session();
            s.Applet.LoadFromDevice();
            s.Progress.Clear();
            Assert.Equal(GeneralCodes.OK, s.Applet.StartSequence("measure"));
            // measure adds a single read to the three of the load.
            Assert.Equal(4, s.Server.Reads);
            Assert.Equal(AppletProgress.AP_SequenceProgress, s.Progress[s.Progress.Count - 1].Progress);
            Assert.Equal(100, s.Progress[s.Progress.Count - 1].Percent);
            // An unknown sequence name is reported with its own code, not a plain failure.
            Assert.Equal(GeneralCodes.AppletItemNotFoundInCollection, s.Applet.StartSequence("no such sequence"));

            Assert.Equal(GeneralCodes.OK, s.Applet.SaveToDevice());
            // Right after a load no record has changed, so a save writes nothing. ForceSequence
            // sends all three records of download anyway.
            Assert.Equal(0, s.Server.Writes);
            Assert.Equal(GeneralCodes.OK, s.Applet.ForceSequence("download"));
            Assert.Equal(3, s.Server.Writes);

            s.Items.PutAsString(s.Handle("PV_UNIT"), "32", false, false);
            // The adjust run re-reads measure from the device. The local 32 is overwritten with
            // the device's 33, so measure must cover PV_UNIT.
            Assert.Equal(GeneralCodes.OK, s.Applet.StartAdjust("measure"));
            Assert.Equal(33, s.UInt("PV_UNIT"));
        }

        [Fact]
        public void AViewWithAnIntervalGetsTheDevicesValueWithoutASequence()
        {
            // a delay in the settings that is not a number is not taken
            string strConfig = File.ReadAllText(DTM500Config.CONFIG_FILE_PATH);
            File.WriteAllText(DTM500Config.CONFIG_FILE_PATH, strConfig.Replace(">0<", ">soon<"));
            try
            {
                Session s = new Session();
                int intHandle = 0;
                // The view watches PV_UNIT with user value 3, and the loop below waits up to five
                // seconds for its first notification.
                TestView objView = s.WatchCyclic("PV_UNIT", 3, ref intHandle);

                for (int intWait = 0; intWait < 50 && objView.Userlongs.Count == 0; intWait++)
                    Thread.Sleep(100);
                int intUnit = 0;
                // The cyclic read must fill the copy that GetUInt returns when its last argument
                // is true, with the device's 33, and leave the item's own value at 32.
                s.Applet.AppletItemManagerInstance.GetUInt(intHandle, ref intUnit, true);
                Assert.Equal(new[] { 3 }, objView.Userlongs);
                Assert.Equal(33, intUnit);
                Assert.Equal(32, s.UInt("PV_UNIT"));

                // a second record polled before the heartbeat request exists
                TestView objDamping = s.WatchCyclic("DAMPING", 4, ref intHandle);
                for (int intWait = 0; intWait < 50 && objDamping.Userlongs.Count == 0; intWait++)
                    Thread.Sleep(100);
                Assert.Contains(4, objDamping.Userlongs);
                // The timers must stop before the settings file is put back.
                s.Applet.Destroy();
            }
            finally
            {
                // Restoring the file keeps the changed delay out of the other tests, even when an
                // assertion above fails.
                File.WriteAllText(DTM500Config.CONFIG_FILE_PATH, strConfig);
            }
        }

        [Fact]
        public void TheDataSetIsSavedLoadedAndComparedInTheInstanceData()
        {
            Session s = new Session();
            s.Applet.LoadFromDevice();
            int intHandle = s.Handle("DESCRIPTOR");
            Assert.Equal(GeneralCodes.OK, s.Applet.SaveToDatabase(""));
            // Right after saving, the instance data set equals the device data set.
            Assert.Equal(GeneralCodes.OK, s.Applet.CompareDeviceAndInstanceDatasetStatus());

            // A tab and non-ASCII letters test the escaping of stored text, which must bring them
            // back unchanged on load.
            s.Applet.AppletItemManagerInstance.fncPutStringValue(intHandle, "tab\there, Grüße");
            Assert.Equal(GeneralCodes.OK, s.Applet.SaveParameterToDatabase(intHandle));
            // Saving one changed parameter makes the stored set differ from the device, which the
            // compare reports as S_FALSE.
            Assert.Equal(GeneralCodes.S_FALSE, s.Applet.CompareDeviceAndInstanceDatasetStatus());
            s.Applet.AppletItemManagerInstance.fncPutStringValue(intHandle, "other");
            Assert.Equal(GeneralCodes.OK, s.Applet.LoadFromDatabase());
            Assert.Equal("tab\there, Grüße", s.Text("DESCRIPTOR"));

            s.Applet.AppletItemManagerInstance.fncPutStringValue(intHandle, "saved as");
            Assert.Equal(GeneralCodes.OK, s.Applet.SaveAsToDatabase());
            s.Applet.AppletItemManagerInstance.fncPutStringValue(intHandle, "other");
            Assert.Equal(GeneralCodes.OK, s.Applet.OpenFromDatabase());
            Assert.Equal("saved as", s.Text("DESCRIPTOR"));
            // After opening a saved-as data set, the file name must be empty.
            Assert.Equal(string.Empty, s.Text("&&private_PM&&FileName"));

            CultureInfo objCulture = CultureInfo.CurrentCulture;
            // Under de-DE the date must still load as 124, 5, 17, so stored values must not be
            // parsed by the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(GeneralCodes.OK, s.Applet.LoadFromDatabase());
            }
            finally
            {
                CultureInfo.CurrentCulture = objCulture;
            }
            int[] intArrDate = null;
            s.Applet.AppletItemManagerInstance.fncGetHartDateValue(s.Handle("DATE"), ref intArrDate);
            Assert.Equal(new[] { 124, 5, 17 }, intArrDate);

            s.Applet.SetDBInstance(null);
            // Without an instance data store, saving must report it with its own code instead of
            // failing later.
            Assert.Equal(GeneralCodes.APP_E_NO_DB_INSTANCE_AVAILABLE, s.Applet.SaveToDatabase(""));

            Session objOctets = new Session(bConnect: false, sSVDFile: Session.WriteSvd("<OBJECT name=\"SERIAL\" type=\"Octets\" length=\"4\" format=\"ASCII_T\" access=\"rw\"/>"));
            objOctets.Applet.FbInstanceDataInstance.WriteData("SERIAL", "AB\\zz");
            // "AB\zz" is a broken escape, so loading the octet item must fail with
            // INVALID_CONVERSION.
            Assert.Equal(GeneralCodes.INVALID_CONVERSION, objOctets.Applet.LoadFromDatabase());
        }

        [Fact]
        public void ViewsAndFormsAreStartedAndClosedThroughTheFrame()
        {
            Session s = new Session(bConnect: false);
            Assert.Equal(GeneralCodes.OK, s.Applet.StartForm("TrendForm"));
            Assert.Equal(GeneralCodes.OK, s.Applet.StartView("Diagnosis"));
            // DeviceView was opened by initialization. The frame keeps the forms in opening order.
            Assert.Equal(new[] { "DeviceView", "TrendForm", "Diagnosis" }, s.Frame.OpenForms);
            Assert.Equal(GeneralCodes.OK, s.Applet.CloseForm("TrendForm"));
            // Closing a form that is already closed gives S_FALSE instead of an error.
            Assert.Equal(GeneralCodes.S_FALSE, s.Applet.CloseForm("TrendForm"));
            Assert.Equal(new[] { "DeviceView", "Diagnosis" }, s.Frame.OpenForms);

            TestView objView = new TestView();
            IView objIView = objView;
            // StartFormbyRef takes a view the caller already built, and the view registers items
            // through its own Items.
            Assert.Equal(GeneralCodes.OK, s.Applet.StartFormbyRef(ref objIView, "ByRef"));
            int intHandle = 0;
            objView.Items.fncRegisterViewAtAppletItem("DESCRIPTOR", false, objView.Handle, ref intHandle, 1, 0);
            Assert.Equal(GeneralCodes.OK, s.Applet.CloseForm("ByRef"));
            s.Items.PutString(intHandle, "after close", false, false);
            // Closing the form must hide and destroy the view and take its registration away, so
            // the put after the close reaches no view.
            Assert.Equal("Show Hide Destroy ", objView.Calls);
            Assert.Empty(objView.Userlongs);
        }

        [Fact]
        public void ISequenceChangesTheRecordsOfASequence()
        {
            Session s = new Session();
            ISequence objSequence = s.objApplet.SequenceManagerInstance;
            List<string> lstNames;
            // The records must come back in their sequence order.
            Assert.Equal(RecSeqStatus.StatusOk, objSequence.GetAllRecordsOfSequence("upload", out lstNames));
            Assert.Equal(new[] { "READ_PV", "READ_TAG", "READ_SETTINGS" }, lstNames);

            // A write record cannot join a read sequence.
            Assert.Equal(RecSeqStatus.InvalidRecord, objSequence.AddRecordsToSequence("upload", new List<string> { "WRITE_TAG" }, SequenceType.Read));

            SequenceManager objSequences = s.objApplet.SequenceManagerInstance;
            int intIdx;
            // Assigning an element to its own index must be accepted. FindItem must give an index
            // that leads back to the same name.
            objSequences[1] = objSequences[1];
            objSequences.FindItem("measure", out intIdx);
            Assert.Equal("measure", objSequences[intIdx].ItemName);
            Assert.Equal(RecSeqStatus.StatusOk, objSequence.RemoveRecordsOfSequence("upload", new List<string> { "READ_TAG", "READ_SETTINGS" }));
            // A record added back goes to the end of the sequence.
            Assert.Equal(RecSeqStatus.StatusOk, objSequence.AddRecordsToSequence("upload", new List<string> { "READ_SETTINGS" }, SequenceType.Read));
            objSequence.GetAllRecordsOfSequence("upload", out lstNames);
            Assert.Equal(new[] { "READ_PV", "READ_SETTINGS" }, lstNames);
            Assert.Equal(RecSeqStatus.DoesnotExist, objSequence.GetAllRecordsOfSequence("nothing", out lstNames));

            s.Applet.LoadFromDevice();
            // Load uses the changed upload sequence, so only its two records are read.
            Assert.Equal(2, s.Server.Reads);
        }

        [Fact]
        public void DestroyAndDisposeLeaveNoTimerRunning()
        {
            // Disposing an applet that was never initialized must not throw.
            new Applet(new Exposed()).Dispose();
            // Destroy and Dispose are each checked on a fresh session, after the cyclic read has
            // been seen to run at least once.
            foreach (bool blnDispose in new[] { false, true })
            {
                Session s = new Session();
                int intHandle = 0;
                s.WatchCyclic("PV_UNIT", 0, ref intHandle);
                for (int intWait = 0; intWait < 50 && s.Server.Reads == 0; intWait++)
                    Thread.Sleep(100);
                Assert.True(s.Server.Reads > 0);

                if (blnDispose)
                    s.objApplet.Dispose();
                else
                    Assert.Equal(GeneralCodes.NO_ERROR, s.Applet.Destroy());
                // Reads the private timer of RecordManager by its field name, so renaming that
                // field breaks this test.
                System.Timers.Timer objTimer = (System.Timers.Timer)typeof(RecordManager).GetField("objTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s.objApplet.RecordManagerInstance);
                int intReads = s.Server.Reads;
                // 2.5 s with no new reads shows that no timer tick arrives after shutdown.
                Thread.Sleep(2500);
                Assert.True(objTimer == null || !objTimer.Enabled);
                Assert.Equal(intReads, s.Server.Reads);
            }
        }
    }
}

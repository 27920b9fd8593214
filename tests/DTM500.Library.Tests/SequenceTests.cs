/*
 * Tests for running device sequences (upload, measure) through a Session whose device server
 * answers from a text file of replies. Tests change the reply file line by line to make one read
 * fail or return a chosen value. They then check the sequence's result code, its recorded failed
 * record and state, the item values it wrote, and how many requests reached the server.
 */
using System;
using System.IO;
using DRAVEVIO.DTM500.Library;
using Xunit;

namespace DTM500.Library.Tests
{
    public class SequenceTests
    {
        /// <summary>
        /// Looks the sequence up by name in the applet's sequence manager and casts the entry at
        /// the returned index; the lookup's result code is not checked.
        /// </summary>
        private static SequenceC Sequence(Session s, string sName)
        {
            int intIdx;
            s.objApplet.SequenceManagerInstance.FindItem(sName, out intIdx);
            return (SequenceC)s.objApplet.SequenceManagerInstance[intIdx];
        }

        // a connected session whose device data are those of stubs/DeviceData.txt, edited
        private static Session SessionWithDevice(Func<string[], string[]> fncEdit)
        {
            // The edited reply lines go to a temporary file, and its absolute path makes
            // Path.Combine in Session ignore the base directory.
            string strDevice = Path.GetTempFileName();
            File.WriteAllLines(strDevice, fncEdit(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "DeviceData.txt"))));
            return new Session(strDevice);
        }

        [Fact]
        public void ADeviceErrorEndsTheSequenceWithTheFailureRecorded()
        {
            // Removing the "read 130" reply leaves one request without an answer, so the upload
            // fails at READ_SETTINGS. PV_UNIT, read before that record, still holds 33, and the
            // started flag is cleared.
            Session s = SessionWithDevice(strArrLines => Array.FindAll(strArrLines, l => !l.StartsWith("read 130")));

            Assert.Equal(GeneralCodes.FAILED, s.Applet.LoadFromDevice());
            SequenceC objUpload = Sequence(s, "upload");
            Assert.Equal("READ_SETTINGS", objUpload.strFailedRecord);
            Assert.Equal((int)SequenceHw.StateMachine.SEQUENCE_STATE_READY, objUpload.GetSequenceState());
            Assert.Equal(0, s.UInt("&&Record_State&&READ_SETTINGS"));
            Assert.Equal(33, s.UInt("PV_UNIT"));
            bool blnStarted = true;
            s.Applet.AppletItemManagerInstance.fncGetBooleanValue(s.Handle("&&private&&UploadDownloadStarted"), ref blnStarted);
            Assert.False(blnStarted);

            // The second upload runs again to the same failure, and the read count of 6 covers
            // both runs.
            Assert.Equal(GeneralCodes.FAILED, s.Applet.LoadFromDevice());
            Assert.Equal(6, s.Server.Reads);
        }

        [Fact]
        public void ANegativeIntegerReadFromTheDeviceKeepsItsSign()
        {
            // Reply bytes FF B5 form 0xFFB5, which is -75 as a 16-bit two's-complement value, so
            // DAMPING must be sign-extended instead of read as 65461.
            Session s = SessionWithDevice(strArrLines => Array.ConvertAll(strArrLines, l => l.StartsWith("read 130") ? "read 130 FF B5 00" : l));

            Assert.Equal(GeneralCodes.OK, s.Applet.LoadFromDevice());
            Assert.Equal(-75, s.Int("DAMPING"));
        }

        [Fact]
        public void ARequestTheServerRefusesEndsTheSequenceWithItsCode()
        {
            // Without Connect the server refuses the first request, so the sequence stops at its
            // first record, READ_PV, after exactly one read, and passes the server's E_FAIL on.
            Session s = new Session(bConnect: false);
            Assert.Equal(GeneralCodes.E_FAIL, s.Applet.LoadFromDevice());
            Assert.Equal(1, s.Server.Reads);
            Assert.Equal("READ_PV", Sequence(s, "upload").strFailedRecord);
        }

        [Fact]
        public void TheControlItemStartsASequence()
        {
            Session s = new Session();
            // Writing 1 to the sequence's control item runs "measure". By the time PutUInt
            // returns, one read has been made, the control item is back at 0 and the value has
            // been stored.
            Assert.Equal(GeneralCodes.OK, s.Items.PutUInt(s.Handle("&&Sequence_Control&&measure"), 1, false, false, false));
            Assert.Equal(1, s.Server.Reads);
            Assert.Equal(0, s.UInt("&&Sequence_Control&&measure"));
            Assert.Equal(33, s.UInt("PV_UNIT"));
        }
    }
}

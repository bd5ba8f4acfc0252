/*
 * Drives the controller's debug data operations and its material check through WCF client channels
 * that the shared fixture opens, and checks the return codes, where 0 means success. The edict
 * test first lists the VLIW and VLCW field descriptors and looks up indexes by field name. It then
 * sets a float edict and polls the status field until the value appears, and polls again until
 * clearing brings it back to zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Xunit;

namespace SoloController.Tests
{
    /// <summary>
    /// The client side of the controller's IDebug contract for the data jobs.
    /// </summary>
    [ServiceContract(Name = "IDebug", CallbackContract = typeof(IDebugCallback))]
    public interface IDebugDataClient
    {
        [OperationContract] int EdictFloat(int index, float value);
        [OperationContract] int ClearEdict(int index);
        [OperationContract] int GetVLIWFieldsList(out VLIWFieldInfo[] vliwFields);
        /// <summary>
        /// Edict values come back widened to double, so the float 3.25 set below compares equal to
        /// the double 3.25, a value both types hold exactly.
        /// </summary>
        [OperationContract] int GetEdicts(out KeyValuePair<int, double>[] edictList);
        [OperationContract] int GetVLCWFieldsList(out VLIWFieldInfo[] vlcwFields);
        [OperationContract] int GetVLCWFieldFloat(int index, ref float value);
        [OperationContract] int SetSystemData(uint serialNumber, int gender, uint extraData);
    }

    /// <summary>
    /// The data jobs through the running controller: system data, debug fields and the
    /// material bays.
    /// </summary>
    [Collection("Controller")]
    public class DataJobTests
    {
        private readonly ControllerFixture fixture;

        public DataJobTests(ControllerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void SystemDataTakesADefinedGenderAndRefusesAnUndefinedOne()
        {
            IDebugDataClient debug = fixture.Duplex<IDebugDataClient>(new DebugCallbacks(), "SoloDebug");
            Assert.Equal(0, debug.SetSystemData(4321, (int)SoloCommon.MachineGender.UnknownGender, 7));
            // The same call with an int the test treats as undefined, 77, is expected to return -1
            // rather than 0.
            Assert.Equal(-1, debug.SetSystemData(4321, 77, 7));
        }

        [Fact]
        public void AnEdictReachesThePrinterAndIsReadBackFromItsStatusFields()
        {
            IDebugDataClient debug = fixture.Duplex<IDebugDataClient>(new DebugCallbacks(), "SoloDebug");
            VLIWFieldInfo[] vliw, vlcw;
            Assert.Equal(0, debug.GetVLIWFieldsList(out vliw));
            Assert.Equal(0, debug.GetVLCWFieldsList(out vlcw));
            // the printer reports its X target (a VLIW field) in the VLCW field after the fans and heaters
            int xpos = vliw.Single(f => f.FieldName == "XPOS").FieldIndex;
            int reported = vlcw.Single(f => f.FieldName == "MEAN_EXT_PRESSURE_REQ_L").FieldIndex;
            // The list is indexed by the FieldIndex found above, which holds only while each
            // field's index equals its position in the array.
            Assert.Equal(TypeCode.Single, vlcw[reported].FieldType);

            Assert.Equal(0, debug.EdictFloat(xpos, 3.25f));
            KeyValuePair<int, double>[] edicts;
            Assert.Equal(0, debug.GetEdicts(out edicts));
            Assert.Contains(new KeyValuePair<int, double>(xpos, 3.25), edicts);
            float value = 0;
            // The value arrives asynchronously, so the read is repeated through WaitFor for up to
            // 10000 ms instead of being checked once.
            Assert.True(ControllerFixture.WaitFor(() => debug.GetVLCWFieldFloat(reported, ref value) == 0 && value == 3.25f, 10000), "the edict did not reach the status fields");

            Assert.Equal(0, debug.ClearEdict(xpos));
            Assert.Equal(0, debug.GetEdicts(out edicts));
            Assert.DoesNotContain(edicts, e => e.Key == xpos);
            Assert.True(ControllerFixture.WaitFor(() => debug.GetVLCWFieldFloat(reported, ref value) == 0 && value == 0f, 10000), "the edict was not cleared");
            // An index equal to the list length is one past the last field and is expected to
            // return 1.
            Assert.Equal(1, debug.GetVLCWFieldFloat(vlcw.Length, ref value));
        }

        [Fact]
        public void MaterialBaysAreVerified()
        {
            IMaterial material = fixture.Client<IMaterial>("SoloMaterial");
            bool valid = false;
            Assert.Equal(0, material.Verify(ref valid));
            Assert.True(valid);
        }
    }
}

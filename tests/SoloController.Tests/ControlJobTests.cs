/*
 * Drives the controller's control jobs through its WCF endpoints and checks the results on the
 * shared status client. Temperature and motion use duplex channels with a Callbacks object, so a
 * test can wait for a given number of completion callbacks. Actuators and purge are checked by
 * polling status or the printer state. All classes in the "Controller" collection share one
 * running controller, so each test leaves the printer in a state the next one can use.
 */
using System;
using Xunit;

namespace SoloController.Tests
{
    /// <summary>
    /// The control jobs through the running controller: heat, actuators, purge and motion.
    /// </summary>
    [Collection("Controller")]
    public class ControlJobTests
    {
        private readonly ControllerFixture fixture;

        public ControlJobTests(ControllerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void EachTemperatureReachesItsSetpointAndCallsBack()
        {
            var callbacks = new Callbacks();
            ITemperature temperature = fixture.Duplex<ITemperature>(callbacks, "SoloTemperature");
            IStatus status = fixture.Status;

            // All three setpoints are sent before any callback is awaited, so the heaters can
            // reach their targets at the same time. Each callback must arrive within 15 s.
            Assert.Equal(0, temperature.SetPartTemp(70));
            Assert.Equal(0, temperature.SetSupportTemp(80));
            Assert.Equal(0, temperature.SetOvenTemp(45));
            Assert.True(callbacks.WaitFor("PartAtTemp", 1, 15000));
            Assert.True(callbacks.WaitFor("SupportAtTemp", 1, 15000));
            Assert.True(callbacks.WaitFor("OvenAtTemp", 1, 15000));

            double target = 0, actual = 0;
            status.GetPartTargetTemp(ref target);
            status.GetPartTemp(ref actual);
            // Precision 1 compares after rounding to one decimal. The actual value uses precision
            // 0, so a reading of 69.6 passes for 70, but 69.4 fails.
            Assert.Equal(70, target, 1);
            Assert.Equal(70, actual, 0);
            status.GetSupportTargetTemp(ref target);
            status.GetSupportTemp(ref actual);
            Assert.Equal(80, target, 1);
            Assert.Equal(80, actual, 0);
            status.GetOvenTargetTemp(ref target);
            status.GetOvenTemp(ref actual);
            Assert.Equal(45, target, 1);
            Assert.Equal(45, actual, 0);
        }

        [Fact]
        public void EachActuatorSwitchesOnAndOffAndReadsBack()
        {
            ICommand command = fixture.Client<ICommand>("SoloCommand");
            IStatus status = fixture.Status;
            // Each tuple holds the call that turns the actuator on, the call that turns it off,
            // and a status read that should be true when it is on. For the latch, closing counts
            // as on.
            var switches = new Tuple<Func<int>, Func<int>, Func<bool>>[]
            {
                Tuple.Create<Func<int>, Func<int>, Func<bool>>(command.CloseLatch, command.OpenLatch, () => { bool b = false; status.GetLatchStatus(ref b); return b; }),
                Tuple.Create<Func<int>, Func<int>, Func<bool>>(command.EnablePartLiqFan, command.DisablePartLiqFan, () => { bool b = false; status.GetPartLiqFanStatus(ref b); return b; }),
                Tuple.Create<Func<int>, Func<int>, Func<bool>>(command.EnableSupportLiqFan, command.DisableSupportLiqFan, () => { bool b = false; status.GetSupportLiqFanStatus(ref b); return b; }),
                Tuple.Create<Func<int>, Func<int>, Func<bool>>(command.EnableOvenBlower, command.DisableOvenBlower, () => { bool b = false; status.GetOvenBlowerStatus(ref b); return b; }),
                Tuple.Create<Func<int>, Func<int>, Func<bool>>(command.EnableVacuum, command.DisableVacuum, () => { bool b = false; status.GetVacuumStatus(ref b); return b; }),
                Tuple.Create<Func<int>, Func<int>, Func<bool>>(command.EnableChamberLED, command.DisableChamberLED, () => { bool b = false; status.GetChamberLEDStatus(ref b); return b; }),
            };

            // Both calls must return 0. The status must follow within 5 s each way. The message
            // names the index that failed.
            for (int i = 0; i < switches.Length; i++)
            {
                Assert.Equal(0, switches[i].Item1());
                Assert.True(ControllerFixture.WaitFor(switches[i].Item3, 5000), "actuator " + i + " did not switch on");
                Assert.Equal(0, switches[i].Item2());
                Assert.True(ControllerFixture.WaitFor(() => !switches[i].Item3(), 5000), "actuator " + i + " did not switch off");
            }
        }

        [Fact]
        public void PurgeRunsForEachMaterialAndRefusesAnUnknownOne()
        {
            ICommand command = fixture.Client<ICommand>("SoloCommand");
            foreach (MaterialCode material in new[] { MaterialCode.eModel, MaterialCode.eSupport })
            {
                bool purging = false;
                // Each purge starts from Idle, so the second purge does not run into the first.
                Assert.True(ControllerFixture.WaitFor(() => fixture.State() == SoloStateCode.Idle, 15000));
                Assert.Equal(0, command.MaintenancePurge((int)material));
                // Because of short-circuit evaluation, the Idle check runs only once Maintenance
                // has been seen. For example, the polls Idle, Maintenance, Idle fail, fail, then
                // pass, so a purge that never left Idle does not count.
                Assert.True(ControllerFixture.WaitFor(() => (purging |= fixture.State() == SoloStateCode.Maintenance) && fixture.State() == SoloStateCode.Idle, 15000),
                            material + " purge did not run and end");
            }

            // An unknown material code, here 7, must be refused with PrinterCmdFail rather than 0.
            Assert.Equal((int)SoloErrorCode.PrinterCmdFail, command.MaintenancePurge(7));
        }

        [Fact]
        public void MovesAndTogglesEndAtTheirTargetsAndCallBack()
        {
            var callbacks = new Callbacks();
            IMotion motion = fixture.Duplex<IMotion>(callbacks, "SoloMotion");
            IStatus status = fixture.Status;
            double x = 0, y = 0, z = 0, toggle = 0;

            // A move counts as done when its callback arrives. Positions are then compared to
            // three decimals, so 1.5 passes for any reading from 1.4995 to 1.5005.
            Assert.Equal(0, motion.MoveToXY_p(1.5, 2.25));
            Assert.True(callbacks.WaitFor("MotionCompleteXY", 1, 15000));
            status.GetPositionX(ref x);
            status.GetPositionY(ref y);
            Assert.Equal(1.5, x, 3);
            Assert.Equal(2.25, y, 3);

            Assert.Equal(0, motion.MoveToZ(0.5, 1.0, 1.0, 1.0));
            Assert.True(callbacks.WaitFor("MotionCompleteZ", 1, 15000));
            status.GetPositionZ(ref z);
            Assert.Equal(0.5, z, 3);

            Assert.Equal(0, motion.TogglePart_p(0.125));
            Assert.True(callbacks.WaitFor("ToggleComplete", 1, 15000));
            status.GetPositionPartToggle(ref toggle);
            Assert.Equal(0.125, toggle, 3);
            Assert.Equal(0, motion.ToggleSupport_p(0.25));
            // Callback counts add up over the Callbacks instance, so the second toggle waits for a
            // count of 2.
            Assert.True(callbacks.WaitFor("ToggleComplete", 2, 15000));
            status.GetPositionSupportToggle(ref toggle);
            Assert.Equal(0.25, toggle, 3);

            // The pump readings follow Z in the status block (Distance = TURRET_PERIOD * SIDE_DELAY),
            // so only the extrusions' completion is checked here.
            Assert.Equal(0, motion.ExtrudePart_p(3.0));
            Assert.True(callbacks.WaitFor("ExtrusionComplete", 1, 15000));
            Assert.Equal(0, motion.ExtrudeSupport_p(2.0));
            // As with toggles, the second extrusion's callback is the second one counted.
            Assert.True(callbacks.WaitFor("ExtrusionComplete", 2, 15000));
        }
    }
}

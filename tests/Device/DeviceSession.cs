using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Taldavo;
using Taldavo.Emulation;
using Xunit;

namespace Tests.Device
{
    /// <summary>A hidden form with a running message loop on an STA thread of its own: ptcNG calls
    /// back through Control.Invoke, so its sessions are created and started through it.</summary>
    public sealed class UiThread : IDisposable
    {
        private Form _form;

        public UiThread()
        {
            var ready = new ManualResetEventSlim();
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    _form = new Form { ShowInTaskbar = false };
                    IntPtr handle = _form.Handle;             // a handle without showing the form
                }
                catch (Exception e) { failure = e; }          // e.g. no display: fail the device tests only
                ready.Set();
                if (failure == null) Application.Run();
            }) { IsBackground = true, Name = "UI" };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            if (failure != null) throw new InvalidOperationException("no UI thread (is there a display?)", failure);
        }

        public Control Control => _form;

        public T Invoke<T>(Func<T> f) => (T)_form.Invoke(f);

        public void Invoke(Action a) => _form.Invoke(a);

        public void Dispose() => _form.BeginInvoke(new Action(Application.ExitThread));
    }

    /// <summary>The device tests share one emulated device and one UI thread: they run one at a
    /// time, and not alongside other tests.</summary>
    [CollectionDefinition("Device", DisableParallelization = true)]
    public class DeviceCollection : ICollectionFixture<UiThread> { }

    /// <summary>One ptcNG session on the emulated AdDash, as a caller uses it: the device is reset
    /// to its defaults, then ptcNG(AD_DASH, control, callback) + Start(); the callback's events are
    /// recorded for the test to wait on.</summary>
    public sealed class DeviceSession : IDisposable
    {
        public const int TIMEOUT = 15000;
        private readonly List<ptcNG.UiUpdate> _events = new List<ptcNG.UiUpdate>();
        public readonly ptcNG Ng;

        public DeviceSession(UiThread ui, bool attached = true)
        {
            EmulatedDevice.Instance.Reset();
            if (!attached) EmulatedDevice.Instance.Unplug();
            Ng = ui.Invoke(() =>
            {
                var ng = new ptcNG(ptcDevice.DevCodes.AD_DASH, ui.Control, OnEvent);
                ng.Start();
                return ng;
            });
            if (attached) WaitReady();
        }

        public static EmulatedDevice Device => EmulatedDevice.Instance;

        public int Mark { get { lock (_events) return _events.Count; } }

        /// <summary>Called on the UI thread with each event, before it is recorded.</summary>
        public Action<ptcNG.UiUpdate> Hook;

        private void OnEvent(ptcNG.UiUpdate e)
        {
            Hook?.Invoke(e);
            lock (_events) { _events.Add(e); Monitor.PulseAll(_events); }
        }

        /// <summary>The first event from index <paramref name="from"/> on that matches.</summary>
        public ptcNG.UiUpdate WaitFor(Func<ptcNG.UiUpdate, bool> match, int from = 0, int timeout = TIMEOUT)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeout);
            lock (_events)
            {
                for (int i = from; ; i++)
                {
                    while (i >= _events.Count)
                        if (DateTime.Now >= end || !Monitor.Wait(_events, end - DateTime.Now))
                            throw new TimeoutException("no matching event from ptcNG");
                    if (match(_events[i])) return _events[i];
                }
            }
        }

        public ptcNG.UiUpdate WaitFor(ptcNG.CmdCodes cmd, int from = 0) => WaitFor(e => e.cmd == cmd, from);

        /// <summary>Waits until initialisation is COMPLETE and the session ready in normal mode.</summary>
        public void WaitReady(int from = 0)
        {
            WaitFor(e => e.cmd == ptcNG.CmdCodes.PTC_UPDATE_CIRCUITS_LIST, from);
            Assert.True(Ng.NormalIsReady());
            Assert.Equal(ptcNG.InitializeCodes.COMPLETE, Ng.dev_init);
        }

        /// <summary>Queues a device job and returns the status of its PTC_PROCESS event.</summary>
        public ptcNG.ProcCodes Run(ptcNG.CmdRxCodes cmd, object data = null)
        {
            int from = Mark;
            Assert.Equal(ptcNG.ProcCodes.WAIT, Ng.ProcessCmd(cmd, data));
            return WaitFor(e => e.cmd == ptcNG.CmdCodes.PTC_PROCESS && e.code == (int)cmd, from).status;
        }

        public void Dispose() => Ng.Dispose();
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Taldavo;
using Tests.Device;

namespace Tests.DashConfig
{
    /// <summary>What the control tests share: controls looked up by type or name, and user events
    /// raised as the controls raise them. The device sessions (Tests.Device.DeviceSession) hold a
    /// new AD_DASH configuration until one is read or opened. Everything that touches a form runs
    /// on the UI thread of Tests.Device.UiThread.</summary>
    static class Forms
    {
        public static IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T t) yield return t;
                foreach (T d in All<T>(c)) yield return d;
            }
        }

        public static T Named<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        /// <summary>Calls a protected On... method, as the control does on user input.</summary>
        public static void Raise(object target, string onEvent, EventArgs e)
        {
            target.GetType().GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                null, new[] { e.GetType() }, null).Invoke(target, new object[] { e });
        }

        public static ptcBConfig.ChannelInfo Info(ptcNG ng, string id)
        {
            ptcBConfig.ChannelInfo info = new ptcBConfig.ChannelInfo();
            ng.GetInfoCH(id, ref info);
            return info;
        }

        public static bool WaitUntil(Func<bool> done, int timeout = DeviceSession.TIMEOUT)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeout);
            while (!done())
            {
                if (DateTime.Now > end) return false;
                Thread.Sleep(100);
            }
            return true;
        }
    }
}

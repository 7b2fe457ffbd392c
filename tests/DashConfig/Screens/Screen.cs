using System;
using System.IO;
using System.Reflection;
using Taldavo;
using Tests.Device;
using Xunit;

namespace Tests.DashConfig
{
    /// <summary>A ptcNG holding a new AD_DASH configuration (no device attached unless asked), and
    /// the reflection the screen tests use to reach a form's controls and handlers as its events
    /// do. Everything runs on the UI thread of <see cref="UiThread"/>.</summary>
    [Collection("Device")]
    public abstract class Screen
    {
        protected const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        protected readonly UiThread _ui;

        protected Screen(UiThread ui) { _ui = ui; }

        protected DeviceSession Session(bool attached = false) => new DeviceSession(_ui, attached);

        protected T Ui<T>(Func<T> f) => _ui.Invoke(f);

        protected void Ui(Action a) => _ui.Invoke(a);

        /// <summary>A private field of the form (its controls), looked up the class chain.</summary>
        protected static T F<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        protected static void SetF(object o, string name, object value) =>
            o.GetType().GetField(name, Any).SetValue(o, value);

        /// <summary>Calls a (private) method of the form, as its event wiring would.</summary>
        protected static object Call(object o, string name, params object[] args)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Any | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args.Length)
                        return m.Invoke(o, args);
            }
            throw new MissingMethodException(o.GetType().Name, name);
        }

        protected static T Config<T>(ptcNG ng, string id)
        {
            object cnf = null;
            Assert.True(ng.GetConfigCH(id, ref cnf));
            return (T)cnf;
        }

        protected static void SetConfig(ptcNG ng, string id, object cnf) => Assert.True(ng.SetConfigCH(id, cnf));

        /// <summary>File > Guardar, Nuevo, then Abrir the same file.</summary>
        protected static void SaveNewLoad(ptcNG ng)
        {
            string file = Path.Combine(Path.GetTempPath(), "screens_" + Guid.NewGuid().ToString("N") + ng.GetConfigExtension());
            try
            {
                Assert.Equal(ptcNG.ProcCodes.OK, ng.ProcessCmd(ptcNG.CmdRxCodes.SAVE_FILE_CONFIG, file));
                Assert.Equal(ptcNG.ProcCodes.OK, ng.ProcessCmd(ptcNG.CmdRxCodes.NEW_CONFIG, null));
                Assert.Equal(ptcNG.ProcCodes.OK, ng.ProcessCmd(ptcNG.CmdRxCodes.LOAD_FILE_CONFIG, file));
            }
            finally { File.Delete(file); }
        }
    }
}

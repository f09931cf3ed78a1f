using System;
using System.Reflection;
using System.Windows.Forms;

namespace GTOMP.Tests
{
    // FormPack as Program.Main opens it, and its private fields and handlers, for the window's tests
    static class FormPackDriver
    {
        internal static FormPack Open()
        {
            var f = new FormPack("English", "GT800X480A-C903PA", 0);
            f.Show();
            Application.DoEvents();
            return f;
        }

        internal static T Get<T>(FormPack f, string name)
        {
            return (T)typeof(FormPack).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
        }

        internal static void Set(FormPack f, string name, object value)
        {
            typeof(FormPack).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(f, value);
        }

        internal static object Call(FormPack f, string name, params object[] args)
        {
            return typeof(FormPack).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, args);
        }

        internal static void Click(FormPack f, string handler)
        {
            Call(f, handler, null, EventArgs.Empty);
        }
    }
}

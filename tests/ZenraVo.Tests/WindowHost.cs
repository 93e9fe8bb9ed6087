using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ZenraVo.Tests
{
    /// <summary>
    /// Runs a Form1 in a message loop on a UI thread of its own, with a Params.conf that names a
    /// fresh folder; the form's private members are reached by reflection on that thread. On
    /// Dispose the form is closed and the Params.conf found before is put back.
    /// </summary>
    sealed class WindowHost : IDisposable
    {
        public static readonly string Conf = Path.Combine(Path.GetDirectoryName(typeof(Form1).Assembly.Location), "Params.conf");
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        public Form1 Form;
        readonly byte[] oldConf;
        DateTime listChanged = DateTime.Now;

        public WindowHost(Action<string> _prepareFolder = null)
        {
            Directory.CreateDirectory(Folder);
            _prepareFolder?.Invoke(Folder);
            oldConf = File.Exists(Conf) ? File.ReadAllBytes(Conf) : null;
            WriteConf(new ConfigData { DirectoryName = Folder });
            Start();
        }

        void Start()
        {
            ManualResetEvent shown = new ManualResetEvent(false);
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    // Mono's WindowsFormsSynchronizationContext posts through one control made on the
                    // first thread that made a control; this thread takes it over, so that what the
                    // player posts reaches this window's message loop.
                    FieldInfo poster = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.Static | BindingFlags.NonPublic);
                    Control control = new Control();
                    control.CreateControl();
                    poster?.SetValue(null, control);
                    Form = new Form1();
                    DataGridView list = (DataGridView)typeof(Form1).GetField("dataGridView_fileList", Any).GetValue(Form);
                    list.DataSourceChanged += (s, e) => listChanged = DateTime.Now;
                    list.SelectionChanged += (s, e) => listChanged = DateTime.Now;
                    Form.Shown += (s, e) => shown.Set();
                    Application.Run(Form);
                }
                catch (Exception e)
                {
                    failure = e;
                    shown.Set();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(shown.WaitOne(20000), "the window did not show");
            Assert.Null(failure);
        }

        public static void RestoreConf(byte[] _old)
        {
            if (_old != null)
            {
                File.WriteAllBytes(Conf, _old);
            }
            else
            {
                File.Delete(Conf);
            }
        }

        public static string Data(string _name)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(WindowHost).Assembly.Location), "data", _name);
        }

        public static void WriteConf(ConfigData _data)
        {
            CSharpUtility.SaveSettings settings = new CSharpUtility.SaveSettings("Params.conf");
            settings.GenericSettingsObject = _data;
            settings.SaveGeneric();
        }

        public static ConfigData ReadConf()
        {
            CSharpUtility.SaveSettings settings = new CSharpUtility.SaveSettings("Params.conf");
            settings.LoadGeneric(typeof(ConfigData));
            return (ConfigData)settings.GenericSettingsObject;
        }

        public T Run<T>(Func<T> _f)
        {
            return (T)Form.Invoke(_f);
        }

        public void Run(Action _a)
        {
            Form.Invoke(_a);
        }

        static MethodInfo Method(string _name, object[] _args)
        {
            return typeof(Form1).GetMethods(Any).Single(m => m.Name == _name && m.DeclaringType == typeof(Form1)
                && m.GetParameters().Length == _args.Length
                && m.GetParameters().Select((p, i) => _args[i] == null || (p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType).IsInstanceOfType(_args[i])).All(b => b));
        }

        /// <summary>Calls a member of the form on its thread and waits for it.</summary>
        public object Call(string _name, params object[] _args)
        {
            MethodInfo method = Method(_name, _args);
            return Run(() =>
            {
                try
                {
                    return method.Invoke(Form, _args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
            });
        }

        /// <summary>Starts a member that shows a modal box; answer it with Answer.</summary>
        public IAsyncResult Begin(string _name, params object[] _args)
        {
            MethodInfo method = Method(_name, _args);
            return Form.BeginInvoke(new Func<object>(() => method.Invoke(Form, _args)));
        }

        public object End(IAsyncResult _call)
        {
            Assert.True(_call.AsyncWaitHandle.WaitOne(20000), "the call did not return");
            return Form.EndInvoke(_call);
        }

        public T Get<T>(string _field)
        {
            FieldInfo field = typeof(Form1).GetField(_field, Any);
            return Run(() => (T)field.GetValue(Form));
        }

        public void Set(string _field, object _value)
        {
            FieldInfo field = typeof(Form1).GetField(_field, Any);
            Run(() => field.SetValue(Form, _value));
        }

        public AudioPlayer Player
        {
            get { return Get<AudioPlayer>("player"); }
        }

        public void WaitUntil(Func<bool> _condition, string _what)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!Run(_condition))
            {
                Assert.True(DateTime.Now < end, "timed out waiting until " + _what + " (busy " + Player.IsBusy() + ", forms "
                    + Run(() => string.Join(", ", Forms().Select(f => f.GetType().Name + ":" + f.Text + ":" + f.Visible))) + ")");
                Thread.Sleep(20);
            }
        }

        // The open forms of this window's thread (call on it).
        static Form[] Forms()
        {
            return Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToArray();
        }

        /// <summary>
        /// Waits until no load, write or follow-up open/close runs, every callback posted has run
        /// and no dialog is open.
        /// </summary>
        public void WaitIdle()
        {
            WaitUntil(() =>
            {
                Thread[] follow = { Get<Thread>("autoOpenProc"), Get<Thread>("autoCloseProc") };
                return !Player.IsBusy() && follow.All(t => t == null || !t.IsAlive)
                    && Forms().All(f => f == Form || !f.Visible);
            }, "the window is idle");
            Run(() => { });
        }

        /// <summary>
        /// Waits until the file list holds _rows rows and has not changed for a while (the
        /// searches of the folder that the window started have ended).
        /// </summary>
        public void WaitListSettled(int _rows)
        {
            DataGridView list = Get<DataGridView>("dataGridView_fileList");
            WaitUntil(() => list.DataSource != null && list.Rows.Count == _rows && DateTime.Now - listChanged > TimeSpan.FromMilliseconds(500), "the file list settles");
        }

        /// <summary>Opens a file as the window does and waits until it is loaded.</summary>
        public void Open(string _path)
        {
            Assert.True((bool)Call("Open", _path));
            WaitIdle();
        }

        /// <summary>Gives _result to the modal box that the window shows; returns its text.</summary>
        public string Answer(DialogResult _result)
        {
            string text = null;
            WaitUntil(() =>
            {
                Form box = Forms().FirstOrDefault(f => f.Modal && f.Visible);
                if (box == null)
                {
                    return false;
                }
                FieldInfo message = box.GetType().GetField("msgbox_text", Any);
                text = message != null ? (string)message.GetValue(box) : box.Text;
                box.DialogResult = _result;
                return true;
            }, "a box asks");
            return text;
        }

        /// <summary>Types _path into the file dialog that the window shows and clicks its Open button.</summary>
        public void ChooseFile(string _path)
        {
            WaitUntil(() =>
            {
                Form box = Forms().FirstOrDefault(f => f.Modal && f.Visible);
                Button open = box?.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "Open");
                if (open == null)
                {
                    return false;
                }
                box.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList).Text = _path;
                open.PerformClick();
                return true;
            }, "a file dialog asks");
        }

        /// <summary>Closes the window as its close box does and waits until it is gone.</summary>
        public void CloseWindow()
        {
            BeginClose();
            WaitClosed();
        }

        public void BeginClose()
        {
            Form.BeginInvoke(new Action(() => ((Form)Form).Close()));
        }

        /// <summary>
        /// Waits until the window is disposed: Mono's message loop at times outlives its closed main
        /// window, waiting for a quit message that does not come, so its thread's end is not waited for.
        /// </summary>
        public void WaitClosed()
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!Form.IsDisposed)
            {
                Assert.True(DateTime.Now < end, "the window did not close");
                Thread.Sleep(20);
            }
        }

        public bool IsOpen
        {
            get { return !Form.IsDisposed; }
        }

        /// <summary>Closes the window (unsaved marks are dropped) and puts Params.conf back.</summary>
        public void Dispose()
        {
            try
            {
                // a window closed by the test meanwhile has nothing left to close
                if (!Form.IsDisposed)
                {
                    Set("oldMarkPoint", null);
                    CloseWindow();
                }
            }
            finally
            {
                RestoreConf(oldConf);
                Directory.Delete(Folder, true);
            }
        }
    }
}

using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Pictus;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pictus.Tests
{
    /// <summary>
    /// One UI thread for the whole run, with one formPictus shown on it (formPictus keeps static
    /// lists, so one a process); tests run their code on that thread through Run.
    /// </summary>
    public static class Ui
    {
        private static Form frmHost = null;
        private static formPictus _form = null;
        private static readonly object objLock = new object();

        /// <summary>
        /// What the window showed once laid out, before any test worked in it.
        /// </summary>
        public static string Heading_AtStart = null;
        public static Rectangle Picture_AtStart = Rectangle.Empty;
        public static Bitmap Shown_AtStart = null;

        private static void Start()
        {
            lock (objLock)
            {
                if (frmHost != null)
                    return;
                ManualResetEvent evtReady = new ManualResetEvent(false);
                Thread thread = new Thread(() =>
                {
                    // never shown, so that the window manager gives formPictus the focus
                    frmHost = new Form();
                    frmHost.CreateControl();
                    System.IntPtr hwnd = frmHost.Handle;
                    evtReady.Set();
                    Application.Run();
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                evtReady.WaitOne();
            }
        }

        /// <summary>
        /// Runs func on the UI thread, once the window is up.
        /// </summary>
        public static T Run<T>(Func<T> func)
        {
            formPictus frm = Form;
            return RunRaw(func);
        }

        private static T RunRaw<T>(Func<T> func)
        {
            Start();
            T result = default(T);
            Exception ex = null;
            frmHost.Invoke((MethodInvoker)(() =>
            {
                try { result = func(); }
                catch (Exception e) { ex = e; }
            }));
            if (ex != null)
                throw new Exception("on the UI thread: " + ex.Message, ex);
            return result;
        }

        public static void Run(Action action)
        {
            Run<object>(() => { action(); return null; });
        }

        /// <summary>
        /// Lets the UI thread handle what is queued (timers, layout) for the given time.
        /// </summary>
        public static void Wait(int intMilliseconds)
        {
            DateTime dtEnd = DateTime.Now.AddMilliseconds(intMilliseconds);
            while (DateTime.Now < dtEnd)
            {
                RunRaw<object>(() => { Application.DoEvents(); return null; });
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// The program's window, shown and laid out (openbox must run for Activated).
        /// </summary>
        public static formPictus Form
        {
            get
            {
                lock (objLock)
                {
                    if (_form != null)
                        return _form;
                    formPictus frm = RunRaw(() => { formPictus f = new formPictus(); f.Show(); f.Activate(); return f; });
                    for (int i = 0; i < 100 && RunRaw(() => frm.ClientSize != Screen.PrimaryScreen.Bounds.Size); i++)
                        Wait(50);
                    Wait(500);
                    _form = frm;
                    RunRaw<object>(() =>
                    {
                        Heading_AtStart = FormTests.Container.lstElements.Select(e => e.obj).OfType<SPObjects.Label>().First().Text;
                        Picture_AtStart = FormTests.Picture.cEle.recSP;
                        Shown_AtStart = new Bitmap(_form.Controls.OfType<PictureBox>().First().Image);
                        return null;
                    });
                    return _form;
                }
            }
        }
    }
}

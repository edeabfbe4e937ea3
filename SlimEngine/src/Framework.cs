using System;
using System.Security.Permissions;
using System.Windows.Forms;

namespace SlimEngine
{
    /// <summary>
    /// The base framework runs the application's form and calls the application's frame function
    /// whenever the message queue is idle.
    /// </summary>
    public class Framework
    {
        System.Windows.Forms.Form form;
        IApplication application;

        public Framework(Form form, IApplication application)
        {
            this.application = application;
            this.form = form;
        }

        public void Run()
        {
            try
            {
                if (application.Init()) // initialize sample-specific objects.
                {
                    // Application loop runs when screen idle
                    System.Windows.Forms.Application.DoEvents();
                    System.Windows.Forms.Application.Idle += new EventHandler(Application_Idle);

                    // If form isn't closed
                    if (!form.Disposing && !form.IsDisposed)
                    {
                        System.Windows.Forms.Application.Run(form);
                    }
                }
            }
            finally
            {
                // Terminate always runs, including when Init returns false or throws.
                application.Terminate();
            }
        }

        public static bool AppStillIdle
        {
            get
            {
                NativeMethods.Message msg;
                // PeekMessage with no remove flag only looks at the queue, so the messages stay
                // there for WinForms to handle.
                return !NativeMethods.PeekMessage(out msg, IntPtr.Zero, 0, 0, 0);
            }
        }

        void Application_Idle(object sender, EventArgs e)
        {
            // Rendering continues until a message is waiting. Idle is raised again once the queue
            // is empty.
            while (AppStillIdle)
            {
                application.Frame();
            }
        }
    }
}

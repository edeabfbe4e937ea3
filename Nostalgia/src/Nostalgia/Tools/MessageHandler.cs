using System;

namespace Nostalgia.Tools
{
    /// <summary>
    /// Class for errorhandling. Errors can be passed to the class, where they are transformed into
    /// messages that are shown to the user.
    /// Usefull to handle errors from external DLLs that might not have thread affinity
    /// </summary>
    public static class MessageHandler
    {
        /// <summary>
        /// A zero context gets only the error string; otherwise the context's last listing is
        /// appended so the compiler messages show in the box.
        /// </summary>
        public static void CgErrorEventHandler(IntPtr context, CgNet.ErrorType errorType, IntPtr data)
        {
            if (context == IntPtr.Zero)
            {
                ErrorMessage("Cg error: " + errorType.ToString(), CgNet.CgEnums.GetErrorString(errorType));
            }
            else
            {
                CgNet.Context cgContext = new CgNet.Context(context);
                ErrorMessage("Cg error: " + errorType.ToString(), CgNet.CgEnums.GetErrorString(errorType) + "\n" + cgContext.LastListing);
            }
        }

        public static void ErrorMessage(string caption, string text)
        {
            // Only one error box is shown at a time across threads. The call returns when the box
            // closes, so callers go on with their own error path (return false, null, ...) and no
            // exception crosses the native Cg callback.
            lock (typeof(MessageHandler))
            {
                System.Windows.Forms.MessageBox.Show(text, caption,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
        public static void ErrorMessageFromException(string text, System.Exception exception)
        {
            ErrorMessage(String.Format("Error in {0}", exception.Source),
                string.Format("{0}: {1}", text, exception.Message));
        }
    }
}

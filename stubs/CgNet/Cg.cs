// Stand-in for the Cg runtime's global error handling (CgNet.Cg): plain, it keeps the handler given
// to SetErrorHandler and calls it when a context reports an error.
using System;

namespace CgNet
{
    public static class Cg
    {
        private static CgErrorHandlerFuncDelegate errorHandler;
        private static IntPtr errorHandlerData;

        public delegate void CgErrorHandlerFuncDelegate(IntPtr context, ErrorType error, IntPtr data);

        public static void SetErrorHandler(CgErrorHandlerFuncDelegate handler, IntPtr data)
        {
            errorHandler = handler;
            errorHandlerData = data;
        }

        internal static void RaiseError(IntPtr context, ErrorType error)
        {
            if (errorHandler != null)
            {
                errorHandler(context, error, errorHandlerData);
            }
        }
    }
}

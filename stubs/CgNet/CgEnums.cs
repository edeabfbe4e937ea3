// Stand-in for the Cg runtime's error strings (CgNet.CgEnums): a plain text for each ErrorType.
namespace CgNet
{
    public static class CgEnums
    {
        public static string GetErrorString(ErrorType error)
        {
            switch (error)
            {
                case ErrorType.NoError:
                    return "No error has occurred.";
                case ErrorType.CompilerError:
                    return "The compile returned an error.";
                default:
                    return "Unknown error " + (int)error + ".";
            }
        }
    }
}

using System;
using System.IO;
using System.Text;

namespace ConvCodePage
{
    class Program
    {
        /// <summary>
        /// Exit codes: 0 success, 1 wrong argument count, 2 any exception.
        /// </summary>
        static int Main(string[] args)
        {
            int errCode = 0;
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            try
            {
                if (args.Length == 4)
                {
                    byte[] bytes = File.ReadAllBytes(args[0]);
                    // The output file is removed before conversion, so an unknown encoding name
                    // leaves no output file; when input and output share a path the file is kept,
                    // and a successful conversion overwrites it.
                    if (!string.Equals(Path.GetFullPath(args[0]), Path.GetFullPath(args[1]), StringComparison.OrdinalIgnoreCase))
                    {
                        File.Delete(args[1]);
                    }

                    byte[] newBytes = Encoding.Convert(Encoding.GetEncoding(args[2]), Encoding.GetEncoding(args[3]), bytes);
                    File.WriteAllBytes(args[1], newBytes);

                    errCode = 0;
                }
                else
                {
                    errCode = 1;
                }
            }
            catch (Exception)
            {
                errCode = 2;
            }
            return errCode;
        }
    }
}

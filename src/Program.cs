using System;
using System.Windows.Forms;

namespace Search_Me
{
    static class Program
    {
        /// <summary>
        /// The folders context menu entry starts the program with the folder as its first argument.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1(args.Length > 0 ? args[0] : string.Empty));
        }
    }
}

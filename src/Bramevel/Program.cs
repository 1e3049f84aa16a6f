/*
 * Entry point that sets up Windows Forms rendering and runs the main form until it closes.
 */
using System;
using System.Windows.Forms;

namespace Bramevel;

internal static class Program
{
    [STAThread]
    private static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new Form1());
    }
}

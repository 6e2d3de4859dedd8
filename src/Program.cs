/*
 * Runs the Windows Forms message loop with a new frmChat as the main form.
 */
using System;
using System.Windows.Forms;
using EOffice.Presentation;

namespace EOffice
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new frmChat());
        }
    }
}

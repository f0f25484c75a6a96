/*
 * Starts the program by running the ui form as its main window.
 */
using System;
using System.Windows.Forms;

namespace xl_cabig_mobile
{
    public enum SortDirection { Ascending, Descending }

    static class Program
    {

        [MTAThread]
        static void Main()
        {

            Application.Run(new ui());
        }
    }
}

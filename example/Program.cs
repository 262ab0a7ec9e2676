using System;
using System.Windows.Forms;

using ValreNex.Controls.WinForms.UserManager;

namespace ValreNex.Example
{
    /// <summary>
    /// Does the Management Console's part: shows the User Manager for the logged-in user's id.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.Run(new UserManagerDialogue(args[0]));
        }
    }
}

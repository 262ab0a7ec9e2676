// Stand-in for the product-info COM library, which this machine cannot have: it names the help
// file beside the program and the User Manager's help topic.

using System;
using System.IO;

namespace Interop.LANVARIAProductInfo
{
    public class ProductDirectoriesClass
    {
        public string HelpFileLocation
        {
            get
            {
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserManager.chm");
            }
        }

        public string HelpTopicUserManager
        {
            get
            {
                return "UserManager";
            }
        }
    }
}

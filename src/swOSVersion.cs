/*
 * Classifies the running Windows release from Environment.OSVersion's major and minor numbers and
 * exposes service-pack details. GetWindowsVersion does the mapping, and each is-check calls it
 * afresh and compares against one enum value.
 */
using System;

namespace Enhanced_Copy
{
    public static class swOSVersion
    {
        /// <summary>
        /// UnknownLower covers major versions below 5, and UnknownUpper covers every other
        /// unmatched version. For example, 6.2 fails every earlier test and becomes UnknownUpper.
        /// </summary>
        public enum WindowsVersion {UnknownLower,UnknownUpper,XP,Vista,Windows7}

        public static String GetServicePack()
        {
            return(Environment.OSVersion.ServicePack);
        }

        public static int GetServicePackNumber()
        {
            // Reads the high 16 bits of the Version's Revision field, not a number parsed from the
            // GetServicePack string.
            return (Environment.OSVersion.Version.MajorRevision);
        }

        public static WindowsVersion GetWindowsVersion()
        {
            if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1)
            {
                return WindowsVersion.Windows7;
            }
            else if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 0)
            {
                return WindowsVersion.Vista;
            }
            else if (Environment.OSVersion.Version.Major == 5)
            {
                return WindowsVersion.XP;
            }
            else
            {
                // Reached for majors other than 5 and 6, and for 6.x with a minor above 1.
                if (Environment.OSVersion.Version.Major < 5)
                {
                    return WindowsVersion.UnknownLower;
                }
                else
                {
                    return WindowsVersion.UnknownUpper;
                }
            }
        }

        public static bool isWindowsXP()
        {
            if (GetWindowsVersion() == WindowsVersion.XP)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool isWindowsVista()
        {
            if (GetWindowsVersion() == WindowsVersion.Vista)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool isWindows7()
        {
            if (GetWindowsVersion() == WindowsVersion.Windows7)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}

using System;
using Microsoft.Win32;

namespace Enhanced_Copy
{
    /// <summary>
    /// Adds entries to the Windows Explorer right-click menu of folders, for the current user.
    /// </summary>
    public static class swWindowsContextMenu
    {
        /// <summary>
        /// Adds a menu entry for a folder item. pExtended shows it on Shift+right-click only.
        /// </summary>
        public static void addToDirectoryCurrentUser(String pKeyName, String pMenuText, String pCommand, String pIcon, bool pExtended)
        {
            addToCurrentUser(@"Software\Classes\Directory\shell", pKeyName, pMenuText, pCommand, pIcon, pExtended);
        }

        /// <summary>
        /// Adds a menu entry for the background of an open folder.
        /// </summary>
        public static void addToDirectoryBackgroundCurrentUser(String pKeyName, String pMenuText, String pCommand, String pIcon, bool pExtended)
        {
            addToCurrentUser(@"Software\Classes\Directory\Background\shell", pKeyName, pMenuText, pCommand, pIcon, pExtended);
        }

        private static void addToCurrentUser(String pShellKey, String pKeyName, String pMenuText, String pCommand, String pIcon, bool pExtended)
        {
            using (RegistryKey tKey = Registry.CurrentUser.CreateSubKey(swPathCombine.localWindows(pShellKey, pKeyName)))
            {
                tKey.SetValue("", pMenuText);
                tKey.SetValue("Icon", pIcon);
                if (pExtended)
                {
                    tKey.SetValue("Extended", "");
                }
                else
                {
                    tKey.DeleteValue("Extended", false);
                }
                using (RegistryKey tCommand = tKey.CreateSubKey("command"))
                {
                    tCommand.SetValue("", pCommand);
                }
            }
        }
    }
}

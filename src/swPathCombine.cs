using System;
using System.Collections.Generic;

namespace Enhanced_Copy
{
    public class swPathCombine
    {
        //Takes two paths that are formatted for local Windows and combines them so that there is only one "\"
        //between the paths. If the first path has a trailing "\" and the second path has a leading "\", 
        //then one of them is removed.
        public static string localWindows(String pPathOne, String pPathTwo)
        {
            // Slashes are unified before the empty checks, so an empty first part returns the
            // second part already converted. A null argument throws here.
            String tmpCombinedPath = "";

            pPathOne = pPathOne.Replace('/', '\\');
            pPathTwo = pPathTwo.Replace('/', '\\');

            if (pPathOne == "") { return pPathTwo; }
            if (pPathTwo == "") { return pPathOne; }
            // Both-empty is already answered by the check above, since an empty second part
            // returns the empty first part.
            if (pPathOne == "" && pPathTwo == "") { return ""; }

            if (pPathOne.EndsWith("\\") && pPathTwo.StartsWith("\\"))
            {
                // Only one trailing backslash is removed, so "C:\a\\" joined with "\b" gives
                // "C:\a\\b" and still has a double separator.
                pPathOne = pPathOne.Remove(pPathOne.LastIndexOf("\\"));
                tmpCombinedPath = pPathOne + pPathTwo;
            }
            else if(!pPathOne.EndsWith("\\") && !pPathTwo.StartsWith("\\"))
            {
                tmpCombinedPath = pPathOne + "\\" + pPathTwo;
            }
            else
            {
                // Exactly one side has the separator here, so plain concatenation leaves one
                // separator between the parts.
                tmpCombinedPath = pPathOne + pPathTwo;
            }
            return tmpCombinedPath;
        }

        //Convert a path to a local Windows-formatted path
        public static string convertToLocalWindows(String pPath)
        {
            return pPath.Replace('/','\\');
        }

        //Convert a path to a local Windows-formatted path and clean it up
        public static string convertToLocalWindowsAndClean(String pPath)
        {
            return cleanLocalWindows(convertToLocalWindows(pPath));
        }

        //Make sure a path is precceded by a slash
        public static string addLocalWindowsLeadingSlash(String pPath)
        {
            pPath = pPath.Replace('/', '\\');

            if (pPath.StartsWith("\\"))
            {
                return pPath;
            }
            else
            {
                return ("\\" + pPath);
            }
        }

        //Clean up a local Windows-formatted path
        public static string cleanLocalWindows(String pPath)
        {
            // One pass halves each run, so "\\\\\\\\" (four backslashes) becomes two, not one.
            // A path that starts with "\\\\" keeps its first backslash out of the pass, so the
            // leading pair of a UNC path stays.
            if (pPath.StartsWith("\\\\"))
            {
                return "\\" + pPath.Substring(1).Replace("\\\\", "\\");
            }
            return pPath.Replace("\\\\","\\");
        }


        //Takes two paths that are formatted for remote and combines them so that there is only one "/"
        //between the paths. If the first path has a trailing "/" and the second path has a leading "/", 
        //then one of them is removed.
        public static string remote(String pPathOne, String pPathTwo)
        {
            String tmpCombinedPath = "";

            pPathOne = pPathOne.Replace('\\', '/');
            pPathTwo = pPathTwo.Replace('\\', '/');

            if (pPathOne == "") { return pPathTwo; }
            if (pPathTwo == "") { return pPathOne; }
            if (pPathOne == "" && pPathTwo == "") { return ""; }

            if (pPathOne.EndsWith("/") && pPathTwo.StartsWith("/"))
            {
                // As in the local form, only one trailing slash goes, so "a//" + "/b" gives
                // "a//b".
                pPathOne = pPathOne.Remove(pPathOne.LastIndexOf("/"));
                tmpCombinedPath = pPathOne + pPathTwo;
            }
            else if (!pPathOne.EndsWith("/") && !pPathTwo.StartsWith("/"))
            {
                tmpCombinedPath = pPathOne + "/" + pPathTwo;
            }
            else
            {
                tmpCombinedPath = pPathOne + pPathTwo;
            }
            return tmpCombinedPath;
        }

        //Convert a path to a remote-formatted path
        public static string convertToRemote(String pPath)
        {
            return pPath.Replace('\\', '/');
        }

        //Convert a path to a remote-formatted path and clean it up
        public static string convertToRemoteAndClean(String pPath)
        {
            return cleanRemote(convertToRemote(pPath));
        }

        //Make sure a path is precceded by a slash
        public static string addRemoteLeadingSlash(String pPath)
        {
            pPath = pPath.Replace('\\', '/');

            if (pPath.StartsWith("/"))
            {
                return pPath;
            }
            else
            {
                return ("/" + pPath);
            }
        }

        //Clean up a remote-formatted path
        public static string cleanRemote(String pPath)
        {
            return pPath.Replace("//", "/");
        }

        //Take a path and strip it down to just the directory without the preceeding paths
        public static string getLastDirectory(String pPath)
        {
            int tmpSeparatorPosition;

            // Doubled slashes are collapsed before backslashes are converted, so a doubled
            // backslash becomes "//" and is not collapsed.
            pPath = pPath.Replace("//", "/");
            pPath = pPath.Replace("\\", "/");

            //Remove any trailing slashes
            pPath = pPath.TrimEnd(new Char[] { '/' });

            //Find the last "/"
            tmpSeparatorPosition = pPath.LastIndexOf("/");



            //If the last "/" is found and it's not the  last character in the String remove the
            //path except for the directory name. We're done. If it's not found or is the last character 
            //continue to the next step.
            if (tmpSeparatorPosition >= 0 && tmpSeparatorPosition + 1 != pPath.Length)
            {
                // After trimming, the last slash is never the final character, so this keeps the
                // text after it, e.g. "a/b/c/" gives "c".
                pPath = pPath.Substring(tmpSeparatorPosition + 1, pPath.Length - tmpSeparatorPosition - 1);
                // The remaining text holds no "/" any more, so the inner branch below never runs
                // and the name is returned as is.
                tmpSeparatorPosition = pPath.LastIndexOf("/");

                //If the directory name doesn't have any more "/"s we're done.
                //If it still has "/"s keep only the part before the last one
                if (tmpSeparatorPosition >= 0 && tmpSeparatorPosition + 1 != pPath.Length)
                {
                    pPath = pPath.Substring(0, tmpSeparatorPosition);
                    return pPath;
                }
                else
                {
                    return pPath;
                }

            }
            else
            {
                //If there are no "/"s in the path and no "." assume we already have a directory and return it.
                if (pPath.IndexOf(".") == -1)
                {
                    return pPath;
                }
                else
                {
                    return "";
                }
            }
        }

        //Take a path and strip it down to just the directory and all the preceding directories without
        //the last directory
        public static string getParentDirectories(String pPath)
        {
            int tmpSeparatorPosition;

            pPath = pPath.Replace("//", "/");
            pPath = pPath.Replace("\\", "/");

            //Remove any trailing slashes
            pPath = pPath.TrimEnd(new Char[] { '/' });

            //Find the last "/"
            tmpSeparatorPosition = pPath.LastIndexOf("/");



            //If the last "/" is found return everything before it. If it's not found there are
            //no parent directories.
            if (tmpSeparatorPosition >= 0)
            {
                // "a/b/c" gives "a/b", and "/a" gives "". A path with no separator has no parent
                // and also gives "".
                return pPath.Substring(0, tmpSeparatorPosition);
            }
            else
            {
                return "";
            }
        }
    }
}

using System;
using System.Windows.Forms;

namespace Enhanced_Copy
{
    // This Static Class Cuts a String, padded if necessary, to the target length.
    public static class swAutoFitString
    {
        // If Possible the Sting will be Cut to Display This Many Characters
        public static Int32 START_CHARACTERS = 4;
        // This Character is Used to Pad the String
        public static Char PAD_CHARACTER = ' ';

        /// <summary>
        /// A string longer than the target is cut to pTargetLength characters plus "...". For
        /// example ("abcdefghij", 2, 6) gives "ab...ghij": the first 2 characters, then "...", then
        /// the last 4.
        /// </summary>
        public static String FitString(String pInput, Int32 pStartCharacters, Int32 pTargetLength)
        {
            // A negative target gives an empty string. A null input throws on Length.
            if (pTargetLength < 0)
            {
                return "";
            }
            if (pInput.Length == pTargetLength)
            {
                return pInput;
            }
            if (pInput.Length < pTargetLength)
            {
                return pInput.PadRight(pTargetLength, PAD_CHARACTER);
            }
            if (pStartCharacters == 0)
            {
                // With no start characters, only the tail is kept and "..." is placed after it, so
                // ("abcdefghij", 0, 4) gives "ghij...".
                return pInput.Substring(pInput.Length - pTargetLength, pTargetLength) + "...";
            }
            if (pStartCharacters < pTargetLength)
            {
                return pInput.Substring(0, pStartCharacters) + "..." + pInput.Substring(pInput.Length - pTargetLength + pStartCharacters, (pTargetLength - pStartCharacters));
            }
            // Reached when pStartCharacters is at least the target, so only the head is kept.
            return pInput.Substring(0, pTargetLength) + "...";


        }
        public static String FitString(String pInput, Int32 pTargetLength)
        {
            if (pTargetLength < 0)
            {
                return "";
            }
            if (pInput.Length == pTargetLength)
            {
                return pInput;
            }
            if (pInput.Length < pTargetLength)
            {
                return pInput.PadRight(pTargetLength, PAD_CHARACTER);
            }
            // Uses START_CHARACTERS as the head length. A target smaller than START_CHARACTERS
            // keeps only the head, as the other overload does.
            if (pTargetLength < START_CHARACTERS)
            {
                return pInput.Substring(0, pTargetLength) + "...";
            }
            return pInput.Substring(0, START_CHARACTERS) + "..." + pInput.Substring(pInput.Length - pTargetLength + START_CHARACTERS, (pTargetLength - START_CHARACTERS));

        }
    }







}

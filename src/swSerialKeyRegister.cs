using Microsoft.Win32;
using System;
using System.IO;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace Enhanced_Copy {
    /// <summary>
    /// Keeps the serial key and trial state as values under HKEY_CURRENT_USER. Stored values are
    /// AES-encrypted with mRegKey and mRegIV. Serial keys are checked by TripleDES decoding with
    /// mProgramKey.
    /// </summary>
    public static class swSerialKeyRegister {
        /*
         * Parameter Assignements
         */

        // Base Directory on the local machine where stored information resides.
        private static string mBaseDirectory = @"Software\Synodex";

        // Program Name/Directory.
        private static string mProgramName = "EnhancedCopy";

        // Determines if the program has a trial period.
        private static Boolean mTrialPeriodAllowed = true;

        // Time in ticks that the trial should run.
        // 14 Days * 24 Hours * 60 Minutes * 60 Seconds * 10,000,000 (because these are tics)
        private static Int64 mTrialTimeLimit = 12096000000000;

        // Name of the trial key, in the registry.
        private static string mTrial = "TrialStart";

        // Name of the initial use key, in the registry.
        private static string mInstalled = "Installed";

        // Name of the serial number key, in the registry.
        private static string mSerialK = "SK";

        /*
         * Registration Specific variables for the 3DES Encryption.
         * If these are changed, then all previously run must be reissued serial numbers.
         */
        // Key used to encode the serial number.
        private static string mProgramKey = "PROGRAM_KEY_PLACEHOLDER_";

        // Product's embedded code.
        private static string mProductCode = "4CE";

        // Initialization Vector Size
        private static int mProgramIVSize = 8;

        /*
         * Variables for key that is stored on the machine, this is to protect against settings
         *  changes happening to easeily.
         */

        // Key used to encode the values stored on the local machine.
        private static string mRegKey = "REG_KEY_PLACEHOLDER_0000";

        // Initialization Vector to use when encrypting on the local machine.
        private static string mRegIV = "REG_IV_PLACEHOLD";

        /// <summary>
        /// Hex of the MD5 hash is 16 bytes, i.e. 32 characters. The first mProgramIVSize characters
        /// are used as ASCII IV bytes, and TripleDES needs an 8-byte IV. Changing mProgramKey
        /// changes this IV too.
        /// </summary>
        private static string get3DESIV(string pInput) {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] bHash = md5.ComputeHash(Encoding.Default.GetBytes(pInput));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < bHash.Length; i++) {
                sb.Append(bHash[i].ToString("x2"));
            }
            // Strictly greater, so mProgramIVSize must be below 32 or this throws.
            if (sb.Length > mProgramIVSize) {
                return sb.ToString().Substring(0, mProgramIVSize);
            } else {
                throw new Exception("Encryption Error: Can not generate an IV of this length.");
            }
        }
        // Encode using the AES encryption.
        private static string encodeAES(string pText, string pKey, string pIV) {
            // Diff between needed 16, and text size yields the remainder.
            int remainder = (16 - pText.Length % 16);
            // If we have a remainder, then we need to pad the text.
            if (remainder != 16) {
                // Pads with spaces to whole 16-byte blocks, because PaddingMode.None rejects
                // partial blocks. A length of 20 gets 12 spaces, giving 32. A length of 16 or an
                // empty string gets none, and empty input encrypts to "".
                string nText = pText;
                for (int i = 0; i < remainder; i++) {
                    nText += " ";
                }
                pText = nText;
            }
            // AES Encryption time.
            AesCryptoServiceProvider myAes = new AesCryptoServiceProvider();
            // Without padding, the output has the same byte count as the padded input and is
            // returned as uppercase hex, two characters per byte.
            myAes.Mode = CipherMode.ECB;
            myAes.Padding = PaddingMode.None;
            // AES needs a 16, 24 or 32 byte key and a 16 byte IV, counted as ASCII bytes of these
            // strings.
            myAes.Key = Encoding.ASCII.GetBytes(pKey);
            myAes.IV = Encoding.ASCII.GetBytes(pIV);
            // Our stream.
            MemoryStream pStream = new MemoryStream(Encoding.ASCII.GetBytes(pText));
            // The Cryptography stream, for encoding to our output stream.
            CryptoStream cStream = new CryptoStream(pStream, myAes.CreateEncryptor(), CryptoStreamMode.Read);
            // Our file, for reading.
            StreamReader sReader = new StreamReader(cStream);
            // Buffer
            byte[] pBuffer = new byte[pStream.Length];
            // Read into it.
            cStream.Read(pBuffer, 0, (int)pStream.Length);
            // Conver it into string.
            string FileText = BitConverter.ToString(pBuffer).Replace("-", "");
            // Close it.
            sReader.Close();
            cStream.Close();
            pStream.Close();
            // Return the string.
            return FileText;
        }
        // Decode using the AES encryption.
        private static string decodeAES(string pText, string pKey, string pIV) {
            // AES Decryption time.
            AesCryptoServiceProvider myAes = new AesCryptoServiceProvider();
            // Trim at the end strips the spaces added by encodeAES, but also any real leading or
            // trailing whitespace in the stored value.
            myAes.Mode = CipherMode.ECB;
            myAes.Padding = PaddingMode.None;
            myAes.Key = Encoding.ASCII.GetBytes(pKey);
            myAes.IV = Encoding.ASCII.GetBytes(pIV);
            // Decode our string into a byte[];
            byte[] bText = new byte[pText.Length / 2];

            // Needs an even number of hex characters, or pText[i + 1] throws. It also needs a
            // multiple of 32 characters so the decryptor gets whole 16-byte blocks.
            int x = 0;
            for (int i = 0; i < pText.Length; i += 2) {
                bText[x] = Byte.Parse(pText[i].ToString() + pText[i + 1].ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                x++;
            }

            // Our stream.
            MemoryStream pStream = new MemoryStream(bText);
            // The Cryptography stream, for encoding to our output stream.
            CryptoStream cStream = new CryptoStream(pStream, myAes.CreateDecryptor(), CryptoStreamMode.Read);
            // Our file, for reading.
            StreamReader sReader = new StreamReader(cStream);
            // Buffer
            byte[] pBuffer = new byte[pStream.Length];
            // Read into it.
            cStream.Read(pBuffer, 0, (int)pStream.Length);
            // Close it.
            sReader.Close();
            cStream.Close();
            pStream.Close();
            // Return the string.
            return Encoding.ASCII.GetString(pBuffer).Trim();
        }
        // Decode using the 3DES encryption.
        private static string decode3DES(string pText, string pKey, string pIV) {
            // 3DES Decryption time.
            TripleDESCryptoServiceProvider myTdes = new TripleDESCryptoServiceProvider();
            myTdes.Mode = CipherMode.ECB;
            myTdes.Padding = PaddingMode.None;
            // TripleDES needs a 16 or 24 byte key, counted as ASCII bytes of pKey.
            myTdes.Key = Encoding.ASCII.GetBytes(pKey);
            myTdes.IV = Encoding.ASCII.GetBytes(pIV);
            // Decode our string into a byte[];
            byte[] bText = new byte[pText.Length / 2];

            // Same two-characters-per-byte hex parsing as decodeAES; an odd length throws.
            int x = 0;
            for (int i = 0; i < pText.Length; i += 2) {
                // This is a "special" conversion.
                bText[x] = Byte.Parse(pText[i].ToString() + pText[i + 1].ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                x++;
            }

            // Our stream.
            MemoryStream pStream = new MemoryStream(bText);
            // The Cryptography stream, for encoding to our output stream.
            CryptoStream cStream = new CryptoStream(pStream, myTdes.CreateDecryptor(), CryptoStreamMode.Read);
            // Our file, for reading.
            StreamReader sReader = new StreamReader(cStream);
            // Buffer
            byte[] pBuffer = new byte[pStream.Length];
            // Read into it.
            cStream.Read(pBuffer, 0, (int)pStream.Length);
            // Close it.
            sReader.Close();
            cStream.Close();
            pStream.Close();
            // Return the string.
            return Encoding.ASCII.GetString(pBuffer).Trim();
        }

        /*
         * Returns the install key.
         */
        public static string getSerialKey() {
            // Any failure, including a stored value that will not decode, returns "", the same as
            // no key stored.
            try {
                string pLocation = swPathCombine.localWindows(mBaseDirectory, mProgramName);
                RegistryKey pKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(pLocation, true);
                if (pKey != null) {
                    object pSerial = pKey.GetValue(mSerialK, null);
                    if (pSerial != null) {
                        pKey.Close();
                        return decodeAES(pSerial.ToString(), mRegKey, mRegIV);
                    } else {
                        return "";
                    }
                } else {
                    return "";
                }
            } catch (Exception) {
                return "";
            }
        }

        /*
         * Sets the install key.
         */
        public static void setSerialKey(string pSerial) {
            // Stores whatever is passed without validating it; isValidSerialKey is separate.
            string pLocation = swPathCombine.localWindows(mBaseDirectory, mProgramName);
            RegistryKey pKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(pLocation, true);
            if (pKey != null) {
                pKey.SetValue(mSerialK, encodeAES(pSerial, mRegKey, mRegIV));
                pKey.Close();
            } else {
                // CreateSubKey builds the whole path when the key does not exist yet.
                pKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(pLocation);
                pKey.SetValue(mSerialK, encodeAES(pSerial, mRegKey, mRegIV));
                pKey.Close();
            }
        }

        /*
         * Checks to make sure this is a valid key.
         */
        public static bool isValidSerialKey(string pKey) {
            bool pItReturn = false;
            /*
             * A valid key is 19 characters long, with '-' (dash) separators between the blocks.
             *  Without the dashes it is 16 characters long.
             *  After the decode, the key is 8 characters long.
             */

            try {
                // 19 is 16 key characters plus 3 dashes, e.g. "ABCD-EF01-2345-6789". Dash
                // positions are never checked; only the total length before and after removing
                // dashes.
                if (pKey.Length == 19) {
                    string[] pStringBlocks = pKey.Split('-');
                    string pReadyKey = "";
                    for (int i = 0; i < pStringBlocks.Length; i++) {
                        pReadyKey += pStringBlocks[i];
                    }

                    if (pReadyKey.Length == 16) {
                        // The 16 hex characters decode to 8 bytes, exactly one TripleDES block.
                        // With PaddingMode.None the block must be whole, so anything else throws
                        // and ends up as false.
                        pReadyKey = decode3DES(pReadyKey, mProgramKey, get3DESIV(mProgramKey));
                        // The decoder trims its result, so a decoded key with leading or trailing
                        // whitespace comes out shorter than 8 and is rejected.
                        if (pReadyKey.Length == 8) {
                            // Reorders the 8 decoded characters as positions 1,3,4,0,2,5,6,7, so
                            // only decoded positions 1, 3 and 4 must spell the product code. For
                            // example, "X4YCE123" becomes "4CEXY123".
                            string partJumble = pReadyKey.Substring(1, 1) + pReadyKey.Substring(3, 2) + pReadyKey.Substring(0, 1) +
                                pReadyKey.Substring(2, 1) + pReadyKey.Substring(5, 3);
                            // Only the product code prefix is compared; the last five jumbled
                            // characters are not checked.
                            if (partJumble.Substring(0, 3).Equals(mProductCode)) {
                                pItReturn = true;
                            }
                        }
                    }
                }
            } catch (Exception) {
                pItReturn = false;
            }
            return pItReturn;
        }

        /*
         * Determines if this key actually has a valid serial number.
         */
        public static bool hasValidSerialKey() {
            bool pItReturns = false;
            try {
                string pLocation = swPathCombine.localWindows(mBaseDirectory, mProgramName);
                RegistryPermission rp = new RegistryPermission(RegistryPermissionAccess.Read, pLocation);
                // Demand throws when read access is not granted, which is caught and reported as
                // false.
                rp.Demand();
                RegistryKey pKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(pLocation, true);
                if (pKey != null) {
                    object pSerial = pKey.GetValue(mSerialK, null);
                    if (pSerial != null) {
                        pKey.Close();
                        string pSKey = decodeAES(pSerial.ToString(), mRegKey, mRegIV);
                        /*
                         * The stored key has '-' (dash) separators between the blocks.
                         *  After the decode, the key is 8 characters long.
                         */
                        string[] pStringBlocks = pSKey.Split('-');
                        // No 19-character check here, so the stored text must still reduce to 16
                        // hex characters once dashes are removed, or decoding fails.
                        string pReadyKey = "";
                        for (int i = 0; i < pStringBlocks.Length; i++) {
                            pReadyKey += pStringBlocks[i];
                        }

                        pReadyKey = decode3DES(pReadyKey, mProgramKey, get3DESIV(mProgramKey));
                        if (pReadyKey.Length == 8) {
                            string partJumble = pReadyKey.Substring(1, 1) + pReadyKey.Substring(3, 2) + pReadyKey.Substring(0, 1) +
                                pReadyKey.Substring(2, 1) + pReadyKey.Substring(5, 3);
                            if (partJumble.Substring(0, 3).Equals(mProductCode)) {
                                pItReturns = true;
                            }
                        }
                    }
                }
            } catch (Exception) {
                pItReturns = false;
            }
            return pItReturns;
        }

        /// <summary>
        /// Elapsed ticks since the recorded trial start. It returns 0 when trials are off, no start
        /// is stored, the value will not parse, or anything throws, so 0 alone does not mean a
        /// fresh start.
        /// </summary>
        public static Int64 getTrialPeriod() {
            try {
                if (mTrialPeriodAllowed) {
                    string pLocation = swPathCombine.localWindows(mBaseDirectory, mProgramName);
                    // Opened read-only; this method never writes.
                    RegistryKey pKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(pLocation);
                    if (pKey != null) {
                        object pTrialStart = pKey.GetValue(mTrial, null);
                        if (pTrialStart != null) {
                            string pTrial = decodeAES(pTrialStart.ToString(), mRegKey, mRegIV);
                            pKey.Close();
                            Int64 pStartDate = -1;
                            if (Int64.TryParse(pTrial, out pStartDate)) {
                                // Uses local time, so a clock set earlier than the stored start
                                // gives a negative result.
                                return DateTime.Now.Ticks - pStartDate;
                            } else {
                                return 0;
                            }
                        } else
                            return 0;
                    } else
                        return 0;
                } else
                    return 0;
            } catch (Exception) {
                return 0;
            }
        }

        /// <summary>
        /// 0 when trials are not allowed, matching getTrialPeriod.
        /// </summary>
        public static Int64 getTrialTimeLimit() {
            if (mTrialPeriodAllowed) {
                return mTrialTimeLimit;
            } else {
                return 0;
            }
        }

        /*
         * The order here is important, because if you hadn't used the program at all. Then the
         *  install key won't be valid, so it will just call it install and start the trial.
         */
        public static bool hasTrialPeriod() {
            // A trial starts only when "Installed" equals "1" and no TrialStart exists. Writing
            // TrialStart and deleting Installed makes that happen once.
            try {
                if (mTrialPeriodAllowed) {
                    string pLocation = swPathCombine.localWindows(mBaseDirectory, mProgramName);
                    RegistryKey pKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(pLocation, true);
                    if (pKey != null) {
                        object pTrialStart = pKey.GetValue(mTrial, null);
                        object pInstalled = pKey.GetValue(mInstalled, null);

                        if (pTrialStart != null) {
                            // Dropping the marker here keeps a leftover "Installed" from ever
                            // starting a second trial while TrialStart remains.
                            pKey.DeleteValue(mInstalled, false);
                            string pTrial = decodeAES(pTrialStart.ToString(), mRegKey, mRegIV);
                            pKey.Close();
                            Int64 pStartDate = -1;
                            if (Int64.TryParse(pTrial, out pStartDate)) {
                                DateTime pNow = DateTime.Now;
                                // Strict comparison, so at exactly the limit the trial counts as
                                // expired.
                                if ((pNow.Ticks - pStartDate) < mTrialTimeLimit) {
                                    return true;
                                } else {
                                    return false;
                                }
                            } else {
                                return false;
                            }
                        } else if (pInstalled != null && pInstalled.ToString() == "1") {
                            // Stored as decimal ticks text so the readers can TryParse it after
                            // decoding.
                            pKey.SetValue(mTrial, encodeAES(DateTime.Now.Ticks.ToString(), mRegKey, mRegIV));
                            pKey.DeleteValue(mInstalled, false);
                            pKey.Close();
                            return true;
                        } else {
                            return false;
                        }
                    } else {
                        return false;
                    }
                } else {
                    return false;
                }
            } catch (Exception) {
                return false;
            }
        }
    }
}

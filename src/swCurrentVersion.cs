using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.IO;
using System.Net;

namespace Enhanced_Copy
{
    public class swLatestVersion
    {
        public string mVersion = "";
        public string mUpdateURL = "";
        /// <summary>
        /// Stays true unless a current version was supplied and differs from a non-empty version
        /// found on the server.
        /// </summary>
        public bool mIsCurrent = true;
    }

    /// <summary>
    /// Static Web Class for Checking and Retrieving the Latest Application Version.
    /// Set Static Properties for Web Address. This class has the flexibility to add a query. 
    /// Data Returned is From the Web and Must Contain Tokens of "<latestVersion>Version Number Here</latestVersion>" 
    /// and "<updateURL>URL Here</updateURL>"
    /// </summary>
    public static class swCurrentVersion
    {
        // Web Address to Query
        private static string mWebAddress = "http://www.updates.example/retrieve_lastest_update.php";
        // The Current Query to Append to Web Address
        private static string mQuery = "ID=";
        // The Current Query Value to Append to Query
        private static string mQueryValue = "1";
        // Tokens for XML Version Info
        private static string mOpenTokenVersion = "<latestVersion>";
        private static string mCloseTokenVersion = "</latestVersion>";
        // Tokens for Update URL
        private static string mOpenTokenUpdateURL = "<updateURL>";
        private static string mCloseTokenUpdateURL = "</updateURL>";

        /// <summary>
        /// Static Object that Control Blocks of Code Based on Lock Mechanism.
        /// </summary>
        private static Object mLock = new Object(); 

          public static event swIsLatestEventHandler IsLatestCallback;

          public static event swGetLatestEventHandler LatestCallback;

          public static event swErrorEventHandler ErrorCallback;

        /// <summary>
        /// Get the Current Web Address, without Query Appended.
        /// </summary>
        /// <returns>String of the Web Address</returns>
          public static String getWebAddress()
          {
              lock (mLock)
              {
                  return mWebAddress;
              }
          }
          /// <summary>
        /// Get the Query of the Web Address
        /// </summary>
        /// <returns>String of the Web Address Query</returns>
          public static String getQuery()
          {
              lock (mLock)
              {
                  return mQuery;
              }
          }
          /// <summary>
          /// Get the Query Value of the Web Address.
          /// </summary>
          /// <returns>String of the Query Value</returns>
          public static String getQueryValue()
          {
              lock (mLock)
              {
                  return mQueryValue;
              }
          }
          /// <summary>
        /// Set the Web Address.
        /// </summary>
        /// <param name="pAddress">Web Address</param>
          public static void setWebAddress(String pAddress)
          {
              lock (mLock)
              {
                  // An empty address is ignored so a valid address is always kept. A null address
                  // throws on StartsWith.
                  if (pAddress != "")
                  {
                      if (!pAddress.StartsWith("https://") && !pAddress.StartsWith("http://"))
                      {
                          pAddress = "http://" + pAddress;    
                      }
                      mWebAddress = pAddress;           
                  }
              }

          }
          /// <summary>
          /// Set the Query of the Web Address. Query will be reformated to contain the '=' character used between "Field =" and "=Value".
          /// </summary>
          /// <param name="pQuery">Web Adress Query</param>
          public static void setQuery(String pQuery)
          {
              lock (mLock)
              {
                  mQuery = pQuery;      
                  // "ID" becomes "ID=". An empty query stays empty, so no field name is added to
                  // the address.
                  if (mQuery != "" && !mQuery.EndsWith("="))
                  {
                      mQuery += "=";
                  }
              }
          }
          /// <summary>
          /// Set the Query Value of the Web Address. Any '=' Reformated characters will be removed.
          /// </summary>
          /// <param name="pQueryV">Web Address Query Value</param>
          public static void setQueryValue(String pQueryV)
          {
              lock (mLock)
              {
                  mQueryValue = pQueryV;
                  if (mQueryValue != "")
                  {
                      // Removes every "=" so the value cannot add another field, so "a=b" becomes
                      // "ab".
                      mQueryValue = mQueryValue.Replace("=", "");
                  }
              }
          }

          /// <summary>
          /// Combines the Web Address, Query and Query Value into a single string
          /// </summary>
          private static String combineAddress()
          {
              String tAddress = mWebAddress;   // Some Websites require a unique Query after '?'
              if (!tAddress.EndsWith("&") && !tAddress.EndsWith("?"))
              {
                  tAddress += "?" + mQuery;
                  tAddress += mQueryValue;
              }
              else
              {
                  tAddress += mQuery;
                  tAddress += mQueryValue;
              }
              System.Diagnostics.Debug.Print("Return: " + tAddress);
              return tAddress;

          }

          /// <summary>
          /// Gets a String of Text, Enclosed by Tokens.
          /// </summary>
          /// <param name="pTokenOpen">Opening Token</param>
          /// <param name="pTokenClose">Closing Token</param>
          /// <param name="pText">Text to Search</param>
          private static String retrieveToken(String pTokenOpen, String pTokenClose, String pText)
          {
              int tPosOpen = pText.IndexOf(pTokenOpen);
              if (tPosOpen != -1)
              {
                  // The close token is searched only from the open token onward. A missing open or
                  // close token gives an empty string rather than an exception.
                  int tPosClose = pText.IndexOf(pTokenClose, tPosOpen);
                  if (tPosClose != -1)
                  {
                      // The text between the tokens, so "<latestVersion>2.1</latestVersion>" gives
                      // "2.1".
                      return pText.Substring(tPosOpen + pTokenOpen.Length, tPosClose - (tPosOpen + pTokenOpen.Length));
                  }
                  return "";
              }
              return "";
          }

          /// <summary>
          /// This is a Thread Safe Method, for Checking the Current Application Version against the Latest.
          /// Given a Version String as a Parameter
          /// </summary>
          /// <param name="pVersion">Current Application Version</param>
          public static void isLatestAync(String pVersion)
          {
              ThreadPool.QueueUserWorkItem(doIsLatest, pVersion);
          }
          
        /// <summary>
        /// Internal Parameterised Void Method. Expects a String Parameter
        /// </summary>
          private static void doIsLatest(Object pVersion)
          {
              String tCurrentVersion = "";
              // A null argument throws here, outside the try block, on the thread-pool thread.
              if (pVersion.GetType() == typeof(String))
              {
                  tCurrentVersion = (String)pVersion;
              }
              else
              {
                  System.Diagnostics.Debug.Print("Return: Invalid Object Passed, expecting String");
                  return;
              }
              String tAddress = "";
              lock (mLock)
              {
                  tAddress = combineAddress();
              }
              if (tAddress != "")
              {
                  try
                  {
                      System.Diagnostics.Debug.Print("Making Web Request from URL: " + tAddress);
                      HttpWebRequest tRequest = (HttpWebRequest)WebRequest.Create(tAddress);
                      tRequest.Credentials = CredentialCache.DefaultCredentials; 
                      WebResponse tResponse = tRequest.GetResponse();
                      Stream tDataStream = tResponse.GetResponseStream();                                  // Open the stream using a StreamReader for easy access.
                      StreamReader tReader = new StreamReader(tDataStream);
                      string tResponseFromServer = tReader.ReadToEnd();                                    // Read the content.
                      tResponse.Close();

                      String tSearchVersion = "";
                      lock (mLock)
                      {
                          tSearchVersion = retrieveToken(mOpenTokenVersion, mCloseTokenVersion, tResponseFromServer);
                      }
                      System.Diagnostics.Debug.Print("Found Version: " + tSearchVersion);

                      swIsLatestEventHandler tCallback;

                      lock(mLock)
                      {
                          // The handler is copied under the lock so it cannot change between the
                          // null check and the call.
                          tCallback = IsLatestCallback;
                      }

                      if (tCallback != null)
                      {
                          // An empty or missing version in the reply is treated as up to date, so
                          // a failed lookup never reports an update. The comparison is exact text
                          // ignoring case, not numeric ordering, so any difference counts as out
                          // of date.
                          if (tCurrentVersion.Equals(tSearchVersion, StringComparison.OrdinalIgnoreCase) || tSearchVersion.Trim() == "")
                          {
                              System.Diagnostics.Debug.Print("Comparison TRUE");
                              tCallback(true);
                          }
                          else
                          {
                              System.Diagnostics.Debug.Print("Comparison FALSE");
                              tCallback(false);
                          }
                      }
                  }
                  catch (Exception e)
                  {
                      swErrorEventHandler tErrorCallback;

                      lock (mLock)
                      {
                          tErrorCallback = ErrorCallback;
                      }

                      if (tErrorCallback != null)
                      {
                          tErrorCallback(e.Message);
                      }
                  }
              }


          }


          /// <summary>
          /// This is a Thread Safe Method, for getting the Latest Application Version Details from the Web.
          /// </summary>
          public static void getLatestVersionAync()
          {
              ThreadPool.QueueUserWorkItem(doGetLatestVersion);
          }

          /// <summary>
          /// This is a Thread Safe Method, for getting the Latest Application Version Details from the Web.
          /// User can provide Optional, Current Version for Unddating the "isCurrent" Flag of Returned Details.
          /// </summary>
          /// <param name="pVersion">Current Application Version</param>
          public static void getLatestVersionAync(String pVersion)
          {
              ThreadPool.QueueUserWorkItem(doGetLatestVersion, pVersion);
          }

          /// <summary>
          /// Internal Method for Checking the Latest Version
          /// </summary>
          /// <param name="pVersion">Current Version</param>
          private static void doGetLatestVersion(Object pVersion)
          {
              String tCurrentVersion = "";
              // Null is allowed here, for the overload without a version. In that case mIsCurrent
              // keeps its default of true.
              if (pVersion != null)
              {
                  if (pVersion.GetType() == typeof(String))
                  {
                      tCurrentVersion = (String)pVersion;
                  }
                  else
                  {
                      System.Diagnostics.Debug.Print("Return: Invalid Object Passed, expecting String");
                      return;
                  }
              }

              String tAddress = "";
              lock (mLock)
              {
                  tAddress = combineAddress();
              }
              if (tAddress != "")
              {
                  try
                  {
                      System.Diagnostics.Debug.Print("Making Web Request from URL: " + tAddress);
                      HttpWebRequest tRequest = (HttpWebRequest)WebRequest.Create(tAddress);
                      // The request sends the current Windows user's credentials.
                      tRequest.Credentials = CredentialCache.DefaultCredentials;    // If required by the server an Access Control List must be set here on the Web Server
                      WebResponse tResponse = tRequest.GetResponse();
                      Stream tDataStream = tResponse.GetResponseStream();                                  // Open the stream using a StreamReader for easy access.
                      StreamReader tReader = new StreamReader(tDataStream);
                      string tResponseFromServer = tReader.ReadToEnd();                                    // Read the content.
                      tResponse.Close();

                      swLatestVersion tLatest = new swLatestVersion();
                      lock (mLock)
                      {
                          tLatest.mVersion = retrieveToken(mOpenTokenVersion, mCloseTokenVersion, tResponseFromServer);
                          tLatest.mUpdateURL = retrieveToken(mOpenTokenUpdateURL, mCloseTokenUpdateURL, tResponseFromServer);
                      }

                      System.Diagnostics.Debug.Print("Found Version: " + tLatest.mVersion);
                      System.Diagnostics.Debug.Print("Update URL: " + tLatest.mUpdateURL);

                      swGetLatestEventHandler tCallback;
                      lock (mLock)
                      {
                          tCallback = LatestCallback;
                      }

                      if (tCallback != null)
                      {
                          if (pVersion != null)
                          {
                              if (tCurrentVersion.Equals(tLatest.mVersion, StringComparison.OrdinalIgnoreCase) || tLatest.mVersion.Trim() == "")
                              {
                                  System.Diagnostics.Debug.Print("Comparison TRUE");
                                  tLatest.mIsCurrent = true;
                              }
                              else
                              {
                                  System.Diagnostics.Debug.Print("Comparison FALSE");
                                  tLatest.mIsCurrent = false;
                              }
                          }
                          // The callback runs on the thread-pool thread, so handlers that touch UI
                          // must marshal to the UI thread.
                          tCallback(tLatest);
                      }

                  }
                  catch (Exception e)
                  {
                      swErrorEventHandler tCallback;

                      lock (mLock)
                      {
                          tCallback = ErrorCallback;
                      }
                      if (tCallback != null)
                      {
                          tCallback(e.Message);
                      }
                  }
              }
          }



    }



}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Enhanced_Copy.Tests
{
    /// <summary>
    /// The tests share one registry and one display. The licence key's values are put back as
    /// they were once the run ends, and the test folders removed. Windows ask a closed port of
    /// this machine for updates unless a test says otherwise.
    /// </summary>
    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<LicenceFixture>
    {
    }

    public class LicenceFixture : IDisposable
    {
        private Dictionary<String, object> mSaved = new Dictionary<String, object>();

        public LicenceFixture()
        {
            using (RegistryKey tKey = Registry.CurrentUser.OpenSubKey(TestSupport.LICENCE_KEY))
            {
                if (tKey != null)
                {
                    foreach (String tName in tKey.GetValueNames())
                    {
                        mSaved[tName] = tKey.GetValue(tName);
                    }
                }
            }
            TestSupport.startTrial();
            swCurrentVersion.setWebAddress(TestSupport.NO_SERVER);
        }

        public void Dispose()
        {
            foreach (String tFolder in TestSupport.mFolders)
            {
                Directory.Delete(tFolder, true);
            }
            Registry.CurrentUser.DeleteSubKeyTree(TestSupport.LICENCE_KEY, false);
            if (mSaved.Count != 0)
            {
                using (RegistryKey tKey = Registry.CurrentUser.CreateSubKey(TestSupport.LICENCE_KEY))
                {
                    foreach (KeyValuePair<String, object> tValue in mSaved)
                    {
                        tKey.SetValue(tValue.Key, tValue.Value);
                    }
                }
            }
        }
    }

    public static class TestSupport
    {
        public const String LICENCE_KEY = @"Software\Synodex\EnhancedCopy";
        public const String NO_SERVER = "http://127.0.0.1:1/";
        public static List<String> mFolders = new List<String>();

        /// <summary>
        /// Clears the licence key and marks a fresh install, as the installer does.
        /// </summary>
        public static void startTrial()
        {
            removeLicence();
            using (RegistryKey tKey = Registry.CurrentUser.CreateSubKey(LICENCE_KEY))
            {
                tKey.SetValue("Installed", "1");
            }
        }

        public static void removeLicence()
        {
            Registry.CurrentUser.DeleteSubKeyTree(LICENCE_KEY, false);
        }

        public static String newFolder()
        {
            String tFolder = Path.Combine(Path.GetTempPath(), "ec-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tFolder);
            mFolders.Add(tFolder);
            return tFolder;
        }

        public static String newFile(String pFolder, String pName, String pText)
        {
            String tPath = Path.Combine(pFolder, pName);
            Directory.CreateDirectory(Path.GetDirectoryName(tPath));
            File.WriteAllText(tPath, pText);
            return tPath;
        }

        /// <summary>
        /// The checkout's stubs folder, found above the test assembly.
        /// </summary>
        public static String stubsFolder()
        {
            String tFolder = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(tFolder, "stubs")))
            {
                tFolder = Path.GetDirectoryName(tFolder);
            }
            return Path.Combine(tFolder, "stubs");
        }

        /// <summary>
        /// Calls the program's own entry point on a thread of its own, as a new process would
        /// (Application.Exit leaves a quit message on the thread that calls it).
        /// </summary>
        public static void runMain(params String[] pArgs)
        {
            MethodInfo tMain = typeof(frmMainCopying).Assembly.GetType("Enhanced_Copy.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            Thread tThread = new Thread(() => tMain.Invoke(null, new object[] { pArgs }));
            tThread.Start();
            tThread.Join();
        }

        /// <summary>
        /// Runs pStart while a watcher answers each form it shows. Message boxes and error
        /// forms are recorded as "title: text" and closed; every other form is handed to
        /// pAnswer on a thread of its own. Returns the record, forms included as "form: title".
        /// </summary>
        public static List<String> run(Action pStart, Action<Form> pAnswer)
        {
            List<String> tRecord = new List<String>();
            HashSet<Form> tSeen = new HashSet<Form>();
            bool tDone = false;
            Thread tWatcher = new Thread(delegate()
            {
                DateTime tEnd = DateTime.Now.AddSeconds(60);
                while (!tDone)
                {
                    foreach (Form tForm in openForms())
                    {
                        if (DateTime.Now > tEnd)
                        {
                            lock (tRecord) tRecord.Add("timeout: " + tForm.Text);
                            onUi(tForm, tForm.Close);
                        }
                        else if (tForm.Visible && tSeen.Add(tForm))
                        {
                            answer(tForm, tRecord, pAnswer);
                        }
                    }
                    Thread.Sleep(50);
                }
            });
            tWatcher.Start();
            try
            {
                pStart();
            }
            finally
            {
                tDone = true;
                tWatcher.Join();
            }
            return tRecord;
        }

        private static void answer(Form pForm, List<String> pRecord, Action<Form> pAnswer)
        {
            FieldInfo tText = pForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (tText != null || pForm is frmCustomException)
            {
                String tMessage = tText != null ? (String)tText.GetValue(pForm) : control<Label>(pForm, "lblDetails").Text;
                lock (pRecord) pRecord.Add(pForm.Text + ": " + tMessage);
                onUi(pForm, delegate { pForm.DialogResult = DialogResult.OK; });
                return;
            }
            lock (pRecord) pRecord.Add("form: " + pForm.Text);
            if (pAnswer != null)
            {
                new Thread(delegate() { pAnswer(pForm); }).Start();
            }
        }

        private static List<Form> openForms()
        {
            try
            {
                return Application.OpenForms.Cast<Form>().ToList();
            }
            catch (InvalidOperationException)
            {
                return new List<Form>();
            }
        }

        public static void onUi(Control pControl, MethodInvoker pAction)
        {
            pControl.Invoke(pAction);
        }

        public static T onUi<T>(Control pControl, Func<T> pRead)
        {
            return (T)pControl.Invoke(pRead);
        }

        public static T control<T>(Control pParent, String pName) where T : Control
        {
            return (T)pParent.Controls.Find(pName, true)[0];
        }

        public static void click(Form pForm, String pButton)
        {
            pForm.BeginInvoke((MethodInvoker)delegate { control<Button>(pForm, pButton).PerformClick(); });
        }

        /// <summary>
        /// Polls pCondition on the form's thread until it holds, for up to 30 seconds.
        /// </summary>
        public static bool waitFor(Form pForm, Func<bool> pCondition)
        {
            DateTime tEnd = DateTime.Now.AddSeconds(30);
            while (!onUi(pForm, pCondition))
            {
                if (DateTime.Now > tEnd)
                {
                    return false;
                }
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>
        /// The main window's destination and sources, then closes it.
        /// </summary>
        public static String[] readAndClose(Form pWindow)
        {
            String[] tState = onUi(pWindow, delegate
            {
                List<String> tLines = new List<String>();
                tLines.Add(control<TextBox>(pWindow, "txtDestination").Text);
                tLines.AddRange(control<ListBox>(pWindow, "lsSources").Items.Cast<String>());
                return tLines.ToArray();
            });
            onUi(pWindow, pWindow.Close);
            return tState;
        }
    }
}

/*
 * Starts the viewer as a single-instance Windows Forms application through the Visual Basic
 * application framework. Main looks for a /debug switch and routes unhandled UI-thread exceptions
 * to a handler that logs them only in debug mode. It then runs the framework with the main form. A
 * later launch opens no second window; instead, its file arguments are passed to the running main
 * form through OnStartupNextInstance.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;

namespace VALRADOR.Dalterex {
    public class Program : WindowsFormsApplicationBase {
        private static DalterexDataViewer.frmDalterexDataViewer mainForm;
        /// <summary>
        /// The log is written to the folder named by the TEMP environment variable.
        /// </summary>
        public static string DEBUG_FILENAME = Environment.GetEnvironmentVariable("TEMP") + "\\DalterexDataViewer.log";

        private static bool isDebugMode = false;

        [STAThread]
        static void Main() {

            string[] commandLine = Environment.GetCommandLineArgs();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The switch must match "/debug" exactly, including case.
            for (int i = 0; i < commandLine.Length; i++) {
                if (commandLine[i].Equals("/debug")) {
                    isDebugMode = true;
                    break;
                }
            }
          
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            // CatchException sends UI-thread exceptions to Application_ThreadException instead of
            // ending the program; outside debug mode that handler does nothing, so such exceptions
            // pass silently.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            Program application = new Program();

            // mainForm is kept in a static field so that OnStartupNextInstance can reach the
            // running form.
            mainForm = new DalterexDataViewer.frmDalterexDataViewer();
            application.MainForm = mainForm;
            application.Run(commandLine);
        }

        public Program() {
            this.IsSingleInstance = true;
        }

        protected override void OnStartupNextInstance(StartupNextInstanceEventArgs e) {
            // offset counts the arguments after the first entry, less a leading "/debug" switch, and
            // the last offset arguments are passed on, as a first launch takes them; for "x",
            // "/debug", "a.tal" offset is 1 and only "a.tal" is forwarded.
            int offset = e.CommandLine.Count - 1;
            if (offset > 0 && e.CommandLine[1].Equals("/debug"))
                offset--;

            string[] args = new string[offset];

            for (int i = 0; i < offset; i++) {
                args[i] = e.CommandLine[e.CommandLine.Count - offset + i];
            }

            // The base handler runs before the arguments are handed to the main form.
            base.OnStartupNextInstance(e);
            mainForm.NewProcessStarted(args);
        }

        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e) {
            if (isDebugMode) {
                StreamWriter debugFile = null;
                try {
                    // Each exception is appended with the current time and its full text; a
                    // failure to write the log is ignored, and the finally block closes the file
                    // whenever it was opened.
                    debugFile = new StreamWriter(new FileStream(DEBUG_FILENAME, FileMode.Append, FileAccess.Write));
                    debugFile.WriteLine("The following exception occurred at " + DateTime.Now.ToString() + ": " + Environment.NewLine + e.Exception.ToString());
                } catch (Exception) {
                    // do nothing...
                    // nothing else to do really...
                } finally {
                    if (debugFile != null)
                        debugFile.Close();
                }
            }
        }
    }
}

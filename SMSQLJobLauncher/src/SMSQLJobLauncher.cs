/*
 * Runs one job command line through a PowerShell runspace and turns the outcome into a process
 * exit code: 0 when the command reports no errors, -1 otherwise. Main hides its console window,
 * picks the snap-in name from the branding check, swaps an encrypted password argument for its
 * CCypher.Decrypt result, and strips the program path with FormatArguments before handing the line
 * to SMSQLPSInvoker. Exceptions go to the Windows event log with the password put back in its
 * encrypted form, and SmChannelHelper.FlushChannels runs on every exit path.
 */
using System;
using System.Runtime.InteropServices;

using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Collections.ObjectModel;



  namespace SMSQLJobLauncher
    {

        using SMSQLClientCommon;
        // Windows API used to hide the console window of the job
        internal class SMSQLJobLauncher
        {
            #region const variables
            public static string _SMSQLLAUNCH  = "smsqljoblauncher.exe";
            public static string _SMESQLAUNCH_EXE = "smsqljoblauncher.exe";
            /// <summary>
            /// ShouldReLaunch compares the first command-line argument with this value, ignoring
            /// case.
            /// </summary>
            public static string _RELAUNCH  = "_smsqljob";
            #endregion 

            #region Declearation
            // Enum to wrap all the window styles that can be applied to the console window.
            enum WindowShowStyle : uint
            {
                /// <summary>
                /// Values match the Win32 nCmdShow codes, so a member can be passed straight to
                /// ShowWindow; ShowMaximized and Maximize share 3 as the Win32 constants do.
                /// </summary>
                Hide            = 0,
                ShowNormal           = 1,
                ShowMinimized      = 2,
                ShowMaximized      = 3,
                Maximize      = 3,
                ShowNormalNoActivate      = 4,
                Show            = 5,
                Minimize      = 6,
                ShowMinNoActivate      = 7,
                ShowNoActivate      = 8,
                Restore            = 9,
                ShowDefault      = 10,
                ForceMinimized      = 11
            };
            #endregion 
            // Uses PInvoke to call the ShowWindow Method in User32.dll. This method is used to alter the display style of the console window.
            [DllImport("user32.dll")]
            static extern bool ShowWindow(IntPtr hWnd, WindowShowStyle nCmdShow);
            //---------------------------------*---------------------------------

            [STAThread]
            static int Main()
            {
                // Starts empty so that an exception thrown before the arguments are parsed still
                // logs a "Job : " entry.
                string strLog = string.Empty;
                try
                {
                    //---------------------------------*---------------------------------
                    // Hiding the Console
                    try
                    { 
                        System.Diagnostics.Process src = System.Diagnostics.Process.GetCurrentProcess();
                        IntPtr ptrHandle = src.MainWindowHandle;
                        // Failures here are swallowed, so a missing or unhideable window never
                        // stops the job.
                        ShowWindow(ptrHandle, WindowShowStyle.Hide);
                    }
                    catch (Exception )
                    {
                    
                    }
                    catch
                    { 
                    }

                    //---------------------------------*---------------------------------
                    string sShellname = "GaldaLor.SnapManager.SQL.PS.Admin";

                    try
                    {
                        SMSQLKeyStringsBase.SetBranding(true);
                    }
                    catch (Exception )
                    {
                        // If SetBranding throws, the default snap-in name is kept, but the brand
                        // check below can still replace it.
                        sShellname = "GaldaLor.SnapManager.SQL.PS.Admin";
                    }

                    if (SMSQLKeyStringsBase.GaldaLorBrand == false)
                    {
                        sShellname = "IBM.SnapManager.SQL.PS.Admin";
                    }

                    //---------------------------------*---------------------------------

                    string argv = System.Environment.CommandLine;
                    string sMarker = string.Empty;

                    // Both markers are matched ignoring case, and -VerSvrPassword wins when both
                    // appear.
                    if (argv.ToUpper().Contains("-VerSvrPassword".ToUpper()))
                    { 
                        sMarker = "-VerSvrPassword";
                    }
                    else if (argv.ToUpper().Contains("-verpwd".ToUpper()))
                    {
                        sMarker = "-verpwd";
                    }

                    string sEncPasswd = string.Empty;
                    string sDecPasswd = string.Empty;
                    // When neither marker is present sMarker is empty, IndexOf returns 0, and the
                    // password block is skipped.
                    int marker = argv.ToUpper().IndexOf(sMarker.ToUpper());
                    if (marker > 0)
                    {
                        marker += sMarker.Length;
                        // Skips the spaces and opening single quote after the marker, e.g. for
                        // -verpwd 'abc' the index moves to the a.
                        while (argv[marker].ToString() == " " || argv[marker].ToString() == "'")
                        {
                            marker++;
                        }

                        // Copies characters up to the closing single quote, giving abc in that
                        // example.
                        while(argv[marker].ToString() != "'")
                        {
                            sEncPasswd += argv[marker];
                            marker++;
                        }
                        sDecPasswd = CCypher.Decrypt(sEncPasswd);
                        // Replaces every occurrence of the encrypted text in the command line, not
                        // only the one after the marker.
                        argv = argv.Replace(sEncPasswd, sDecPasswd);

                    }

                    #region trim argument
                    // Must run after the password swap, because FormatArguments only strips the
                    // program path and leading spaces.
                    FormatArguments(ref argv);
                    #endregion 
                    //---------------------------------*---------------------------------
                    strLog = argv;
                    if (!string.IsNullOrEmpty(sDecPasswd))
                    {
                        // Puts the encrypted form back so the event log entry never holds the
                        // decrypted password.
                        strLog = strLog.Replace(sDecPasswd, sEncPasswd);
                    }
                    //---------------------------------*---------------------------------

                    #region create Powershell Invoker
                    // initialize powershell cmdlets to launch the operation
                    // -------------------------------------------------------
                    SMSQLPSInvoker psInvoker = new SMSQLPSInvoker();
                    // The bool result is not checked; if the runspace fails to start, the invoker
                    // stays null and the call below throws into the catch, which returns -1.
                    psInvoker.InitializeMonadRunSpace(sShellname);
                
                    #endregion 
                   
                     #region script to invoke command
                     
                     string sErr = string.Empty;
                     Collection<PSObject> cmdRes = null;

                    // powershell runspace is maintained as a singleton, so dont dispose it
                     // we need to use same runspace because it contains connection between
                     // host and powershell
                     bool bRet = psInvoker.InvokeMonadCmdlet(argv, ref cmdRes, ref sErr);
                     // InvokeMonadCmdlet returns false when the command wrote non-terminating
                     // errors; their text in sErr is not logged here.
                     if (bRet == true)
                         return 0;
                    return -1;

                    #endregion 
 
                }
                catch (Exception ex)
                {
                    try
                    {
                        Exception exInner = ex.InnerException;
                    string strLogEntry = "Job : " + strLog +
                        "\n" + "The operation executed with the following results." +
                        "\n" + "Details: " +
                        ex.Message +
                        "\nStack Trace: " + ex.StackTrace;
                    // Logging is wrapped in its own try so a failure to write the event does not
                    // replace the -1 exit code.
                    System.Diagnostics.EventLog.WriteEntry("SnapManager for SQL Job",
                        strLogEntry, System.Diagnostics.EventLogEntryType.Error);
                    }
                    catch(Exception)
                    { }
                    // The finally block still flushes the channels after this return.
                    return -1;
                }
                finally
                {
                    // flush all channel objects when we are about to quit
                    SmChannelHelper.FlushChannels();
                }
            }

            /// <summary>
            /// Returns true when the first argument is the relaunch marker and leaves args holding
            /// the text after it; otherwise it drops the program name and one following character,
            /// e.g. a.exe x becomes x.
            /// </summary>
            public static bool ShouldReLaunch(ref string args)
            {
                string[] argv = System.Environment.GetCommandLineArgs();
                if (argv != null)
                {
                    if (argv.Length > 0)
                    {
                        if (argv.Length > 1 && argv[1].ToLower() == _RELAUNCH.ToLower())
                        {
                            args = args.Substring(args.IndexOf(_RELAUNCH) + (_RELAUNCH).Length);
                            return true;
                        }
                        else
                        {
                            args = args.Remove(0, argv[0].Length + 1);
                        }
                    }
                }
                return false;
            }


            /// <summary>
            /// Strips the program path from the raw command line, e.g. "C:\a.exe"  x: the leading
            /// quote goes, then the 8 path characters, then everything up to and including the
            /// closing quote, then the spaces, leaving x.
            /// </summary>
            public static void FormatArguments(ref string args)
            {
                string[] argv = System.Environment.GetCommandLineArgs();
                if (argv != null)
                {
                    if (argv.Length > 0)
                    {
                        bool f = false;
                        if (args[0] == '"')
                        {
                            f = true;
                            //removing the double quotation mark from the front of the string (args).
                            args = args.Remove(0, 1);
                        }
                        // GetCommandLineArgs()[0] holds the path without its quotes, so the
                        // opening quote has to be removed first for the lengths to line up.
                        args = args.Remove(0, argv[0].Length);
                        if (f == true)
                        {
                            //removing the double quotation mark comes after argv[0].Length
                            while (args[0] != '"')
                            {
                                args = args.Remove(0, 1);
                            }
                            args = args.Remove(0, 1);
                        }
                        while (args[0] == ' ')
                        {
                            args = args.Remove(0, 1);
                        }
                    }
                }
            }
        }
    }

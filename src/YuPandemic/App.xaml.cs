/*
 * Sets up the Silverlight application. It loads saved high scores, caps the frame rate at 60,
 * shows a PageSwitcher as root once started, and sends unhandled exceptions to the hosting page
 * when no debugger is attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Threading;
using System.Diagnostics;
using System.Windows.Browser;

namespace YuPandemic
{
    public partial class App : Application
    {

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            // スコアデータの読み込み
            HighScore.ReadHighScore();

            this.Host.Settings.MaxFrameRate = 60;
            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new PageSwitcher();
        }

        private void Application_Exit(object sender, EventArgs e)
        {



        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // デバッガ未接続時
            if (!Debugger.IsAttached)
            {
                // Marking the exception handled keeps the application running. The report is
                // queued on the dispatcher, so it runs after this handler returns.
                e.Handled = true;
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            // Failures while building or sending the report are swallowed, so reporting raises no
            // second error.
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes and CRLF becomes a literal \n, so the text
                // fits inside the double-quoted JavaScript string below.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}

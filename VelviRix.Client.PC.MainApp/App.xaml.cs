/*
 * Starts the Prism application on the Unity container and wires three global exception handlers
 * before base startup runs. It resolves MainWindow as the shell and adds six feature modules to
 * the catalog. Each handler shows the error in a message box and writes it through LogHelper. The
 * UI-thread handler marks the exception handled so the app keeps running, and the task handler
 * marks it observed.
 */
using VelviRix.Client.PC.MainApp.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using System;
using Common.Extends;
using System.Windows;
using System.Threading.Tasks;
using System.Windows.Threading;
using VelviRix.Client.PC.MainApp.Modules.Home;
using VelviRix.Client.PC.MainApp.Modules.Download;
using VelviRix.Client.PC.MainApp.Modules.Toolkit;
using VelviRix.Client.PC.MainApp.Modules.Update;
using VelviRix.Client.PC.MainApp.Modules.CustomDialogs;
using VelviRix.Client.PC.MainApp.Modules.ServerList;

namespace VelviRix.Client.PC.MainApp
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : PrismApplication
    {
        /// <summary>
        /// The handlers are attached before base.OnStartup, so exceptions raised while Prism builds
        /// the container, loads the modules and creates the shell already reach them.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            //抓捕Task线程中未经处理的异常（主线程显示，后台线程UI异常不会捕获，非UI线程捕获的不全）
            TaskScheduler.UnobservedTaskException += (sender, args) =>
            {
                // The unobserved task exception arrives wrapped in an AggregateException, so the
                // message and log entry use its inner exception.
                MessageBox.Show(args.Exception.InnerException.Message, "报错啦");
                LogHelper.Error(args.Exception.InnerException, "Task线程全局异常捕获");
                // Marking the exception observed tells the runtime it was dealt with here.
                args.SetObserved();
            };

            //抓捕UI线程中未处理异常（UI线程常见不处理异常会闪退的情况）
            Application.Current.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler((object sender, DispatcherUnhandledExceptionEventArgs args) =>
            {
                MessageBox.Show(args.Exception.Message, "报错啦");
                LogHelper.Error(args.Exception, "UI线程全局异常捕获");
                // Marks the exception as handled, so the application keeps running after the message.
                args.Handled = true;
            });
            // This handler can only report. The AppDomain event has no Handled flag, so it cannot
            // keep the process alive.
            System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler((sender, args) =>
            {
                // ExceptionObject is typed as object, so it is cast to Exception before its
                // message is read.
                Exception ex = args.ExceptionObject as Exception;
                MessageBox.Show(ex.Message, "报错啦");
                LogHelper.Error(ex, "非UI线程全局异常捕获");
            });
            base.OnStartup(e);
        }
        protected override Window CreateShell()
        {
            // The shell comes from the container rather than from new, so Prism can attach its
            // region manager to the window it returns.
            return Container.Resolve<MainWindow>();
        }

        /// <summary>
        /// Nothing is registered at application level.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {

        }
        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
            // WhenAvailable makes each module initialize while the catalog is processed at
            // startup, not on first request.
            moduleCatalog.AddModule<HomeModule>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<ServerListModule>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<CustomDialogsModule>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<DownloadModule>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<UpdateModule>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<ToolkitModule>(InitializationMode.WhenAvailable);
        }
    }
}

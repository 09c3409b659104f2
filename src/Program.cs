/*
 * Starts the card-reader window unless another copy already holds a named mutex built from the
 * assembly's full name; in that case it shows a message and exits.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NLog;

namespace ReadCard
{
    static class Program
    {

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        [STAThread]
        static void Main()
        {
            Mutex mutex = new Mutex(false, Assembly.GetExecutingAssembly().FullName, out bool createdNew);//使用互斥体来实现进程的唯一性
            if (createdNew)//没有进程存在创建窗口
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new Form1());
            }
            else//存才进程弹出对话框
            {
                MessageBox.Show("程序已运行!");
            }
            // Keeps the mutex reachable until Run returns, so it is not collected and released
            // while the window is open.
            GC.KeepAlive(mutex);
        }
    }
}

/*
 * Shows a borderless splash window and extracts an embedded zip resource into an "app" folder next
 * to the launcher, unless flow.exe is already there. It then starts flow.exe and keeps the splash
 * open until a "flow" process has a main window, or for up to 20 seconds. Any exception from these
 * steps appears in a message box.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

static class Launcher
{
    [STAThread]
    static void Main()
    {
        try
        {
            var splash = new Splash();
            splash.Show();
            // Update paints the splash at once, because no message loop is running yet.
            splash.Update();

            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string appDir = Path.Combine(baseDir, "app");
            string exe = Path.Combine(appDir, "flow.exe");
            if (!File.Exists(exe))
            {
                // Clears a partial earlier extraction, since ExtractToDirectory throws when a
                // target file already exists.
                if (Directory.Exists(appDir)) Directory.Delete(appDir, true);
                Directory.CreateDirectory(appDir);
                using (var stream = typeof(Launcher).Assembly.GetManifestResourceStream("payload"))
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Read))
                    zip.ExtractToDirectory(appDir);
            }

            var psi = new ProcessStartInfo(exe);
            psi.WorkingDirectory = appDir;
            psi.UseShellExecute = true;
            Process.Start(psi);

            // Polls every 50 ms until the app shows a window, giving at most about 400 checks.
            DateTime limit = DateTime.Now.AddSeconds(20);
            bool windowSeen = false;
            while (DateTime.Now < limit)
            {
                foreach (var p in Process.GetProcessesByName("flow"))
                {
                    // MainWindowHandle can throw if the process has already exited; each Process
                    // is disposed either way.
                    try { if (p.MainWindowHandle != IntPtr.Zero) windowSeen = true; }
                    catch { } finally { p.Dispose(); }
                }
                if (windowSeen) break;
                // DoEvents keeps the splash repainting while this loop blocks the thread.
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            splash.Close();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Flow");
        }
    }
}

class Splash : Form
{
    public Splash()
    {
        this.FormBorderStyle = FormBorderStyle.None;
        this.StartPosition = FormStartPosition.Manual;
        this.Size = new Size(320, 120);
        // Centres the window in the primary working area, so a 1920-wide area gives x = (1920 −
        // 320) / 2 = 800.
        Location = new Point(
            (Screen.PrimaryScreen.WorkingArea.Width - Width) / 2,
            (Screen.PrimaryScreen.WorkingArea.Height - Height) / 2);
        this.BackColor = Color.FromArgb(13, 17, 23);
        this.ShowInTaskbar = false;
        this.TopMost = true;
        Label title = new Label();
        title.Text = "Flow";
        title.Font = new Font("Segoe UI", 20, FontStyle.Bold);
        title.ForeColor = Color.FromArgb(91, 140, 255);
        title.AutoSize = true;
        title.Location = new Point(30, 18);
        Label sub = new Label();
        sub.Text = "Запускаем…";
        sub.Font = new Font("Segoe UI", 9);
        sub.ForeColor = Color.FromArgb(160, 170, 185);
        sub.AutoSize = true;
        sub.Location = new Point(32, 74);
        this.Controls.Add(title);
        this.Controls.Add(sub);
    }
}

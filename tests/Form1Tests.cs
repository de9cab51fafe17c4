/*
 * The tests drive Form1 through its named controls and modal windows, against a fresh temporary
 * data directory and a separate key directory for each test. start_form points l8-config.exe at
 * that data directory through environment variables, so the form's configuration output and the
 * restart's running-license.txt both come from test-controlled files. answer_dialogs runs an
 * action while a timer answers each modal window it opens and records the windows' texts, which
 * the tests compare with the expected sequence of messages. Dispose closes every open form and
 * deletes both directories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace sc_license.tests
{
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each test instance gets its own
        /// directory under the temp path.
        /// </summary>
        private readonly string dataDirectoryPath = Path.Combine(Path.GetTempPath(), "l8-test-" + Guid.NewGuid().ToString("N"));
        private readonly string sourceDirectoryPath;

        public Form1Tests()
        {
            // Key files live beside the data directory, not inside it, so an upload copies from
            // outside the license folder unless a test builds the source path inside on purpose.
            sourceDirectoryPath = dataDirectoryPath + "-keys";
            Directory.CreateDirectory(dataDirectoryPath);
            Directory.CreateDirectory(sourceDirectoryPath);
        }

        public void Dispose()
        {
            // ToList copies the open forms first, because disposing a form would change
            // Application.OpenForms during the loop.
            foreach(Form open in Application.OpenForms.Cast<Form>().ToList())
            {
                open.Dispose();
            }
            // Recursive deletes also remove the license subfolder and any key files copied into
            // it.
            Directory.Delete(dataDirectoryPath, true);
            Directory.Delete(sourceDirectoryPath, true);
        }

        // Form1 as Main creates it, with l8-config.exe's settings pointing at the test's data directory
        private Form1 start_form(string serverDataDirectoryPath)
        {
            // Environment variables are process-wide and are inherited by processes Form1 starts,
            // so each call replaces the previous test's settings for l8-config.exe.
            Environment.SetEnvironmentVariable("L8_DATA_DIR", serverDataDirectoryPath);
            Environment.SetEnvironmentVariable("L8_SERVER_ID", "L8-4711");
            Form1 form = new Form1();
            form.Show();
            return form;
        }

        // Runs the action and answers the modal windows that it opens, in order, as a user would: each
        // answer names the button to press, after typing into the window's focused box what follows
        // a colon ("Open:/tmp/new.key"); returns the windows' texts
        private static List<string> answer_dialogs(Action action, params string[] answers)
        {
            List<string> texts = new List<string>();
            // A Windows Forms timer ticks through the message loop, including the one a modal
            // window runs, so its handler still fires while action() is blocked inside that
            // window.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                // With no visible modal window the tick does nothing, and the next tick 100 ms
                // later tries again.
                Form open = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if(open == null)
                {
                    return;
                }
                // A window whose type has a private msgbox_text field is recorded by that field;
                // any other window is recorded by its caption, such as "Open".
                FieldInfo textField = open.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                texts.Add(textField == null ? open.Text : (string)textField.GetValue(open));
                // a window that was not expected gets its last button, No or OK
                string[] answer = (texts.Count <= answers.Length ? answers[texts.Count - 1] : "").Split(new[] { ':' }, 2);
                // Splitting into at most two parts keeps later colons, so "Open:C:\keys\new.key"
                // gives the button "Open" and the text "C:\keys\new.key".
                if(answer.Length == 2)
                {
                    open.ActiveControl.Text = answer[1];
                }
                // Captions lose their "&" mnemonic markers before comparison; when no caption
                // matches, the last button is pressed.
                List<Button> buttons = open.Controls.OfType<Button>().ToList();
                (buttons.FirstOrDefault(b => b.Text.Replace("&", "") == answer[0]) ?? buttons.Last()).PerformClick();
            };
            timer.Start();
            try
            {
                // The action runs on this thread; every modal window it opens blocks it until the
                // timer presses a button.
                action();
            }
            finally
            {
                // Disposing stops the timer, so it cannot answer windows opened later by other
                // code.
                timer.Dispose();
            }
            return texts;
        }

        private string make_key(string name, string content)
        {
            string path = Path.Combine(sourceDirectoryPath, name);
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// Sets the path box and clicks the upload button, as a user would.
        /// </summary>
        private static void upload(Form1 form, string sourcePath)
        {
            form.Controls["tb_source_file"].Text = sourcePath;
            ((Button)form.Controls["but_upload"]).PerformClick();
        }

        [Fact]
        public void start_shows_server_id_and_configuration()
        {
            Form1 form = start_form(dataDirectoryPath);

            Assert.Equal("L8-4711", form.Controls["tb_serverID"].Text);
            Assert.Contains("Application data directory: '" + dataDirectoryPath + "'", form.Controls["richTextBox_sc_config_output"].Text);

            // l8-config printing more than a pipe holds; a start that hangs fails on the wait
            string keyNames = string.Join(", ", Enumerable.Range(0, 6000).Select(i => "key-" + i + ".key"));
            // Names key-0.key to key-5999.key joined by ", " give 82,888 characters, all printed
            // back by l8-config.
            File.WriteAllText(Path.Combine(dataDirectoryPath, "running-license.txt"), keyNames);
            string output = null;
            // A separate thread lets Join fail the test after 30 seconds instead of hanging the
            // run; using disposes the form it builds.
            System.Threading.Thread start = new System.Threading.Thread(() => { using(Form1 big = new Form1()) { output = big.Controls["richTextBox_sc_config_output"].Text; } });
            start.IsBackground = true;
            start.Start();
            Assert.True(start.Join(30000), "the start hangs");
            Assert.Contains("License file: " + keyNames, output);
        }

        [Fact]
        public void start_without_l8_config_shows_error_and_closes()
        {
            string configPath = Path.Combine(Application.StartupPath, "l8-config.exe");
            // Renaming l8-config.exe next to the test binaries makes Form1's start fail; the
            // finally moves it back so later tests can start.
            File.Move(configPath, configPath + ".away");
            try
            {
                Form1 form = null;
                // Form1 shows its error during construction, so the constructor itself runs inside
                // answer_dialogs.
                List<string> texts = answer_dialogs(() => form = new Form1(), "OK");

                Assert.Equal(new[] { "Could not load the Lift8 server configuration data, application is going to close." }, texts);
                Assert.True(form.IsDisposed);
            }
            finally
            {
                File.Move(configPath + ".away", configPath);
            }
        }

        [Fact]
        public void upload_creates_missing_license_folder_and_copies_key()
        {
            Form1 form = start_form(dataDirectoryPath);
            string sourcePath = make_key("new.key", "new license");

            // "Yes" agrees to create the missing license folder, and "No" declines the second
            // window.
            List<string> texts = answer_dialogs(() => upload(form, sourcePath), "Yes", "No");

            Assert.Equal(2, texts.Count);
            Assert.StartsWith("Could not find target BRILEVIO Lift8 Server license directory", texts[0]);
            Assert.StartsWith("License upload process finished successfully.", texts[1]);
            Assert.Equal("new license", File.ReadAllText(Path.Combine(dataDirectoryPath, "license", "new.key")));
        }

        [Fact]
        public void upload_deletes_old_keys_in_license_folder()
        {
            string licenseDirectoryPath = Path.Combine(dataDirectoryPath, "license");
            Directory.CreateDirectory(licenseDirectoryPath);
            File.WriteAllText(Path.Combine(licenseDirectoryPath, "old.key"), "old license");
            Form1 form = start_form(dataDirectoryPath);

            // The first window reports the folder is not empty; "Yes" lets the upload remove
            // old.key before copying.
            List<string> texts = answer_dialogs(() => upload(form, make_key("new.key", "new license")), "Yes", "No");

            Assert.Equal(2, texts.Count);
            Assert.Contains("is not empty", texts[0]);
            Assert.Equal(new[] { "new.key" }, Directory.GetFiles(licenseDirectoryPath).Select(Path.GetFileName));
        }

        [Fact]
        public void restart_rereads_configuration_with_new_license()
        {
            Form1 form = start_form(dataDirectoryPath);

            // The second "Yes" restarts: l8-config.exe with -cRestartServer writes the license
            // folder's file names to running-license.txt, which the reread configuration then
            // shows.
            List<string> texts = answer_dialogs(() => upload(form, make_key("new.key", "new license")), "Yes", "Yes");

            Assert.Equal(2, texts.Count);
            Assert.Contains("\tLicense file: new.key", form.Controls["richTextBox_sc_config_output"].Text);
        }

        [Fact]
        public void upload_stops_with_its_message_on_each_error()
        {
            Form1 form = start_form(dataDirectoryPath);
            string licenseDirectoryPath = Path.Combine(dataDirectoryPath, "license");

            List<string> texts = answer_dialogs(() => upload(form, Path.Combine(sourceDirectoryPath, "missing.key")), "OK");
            Assert.Equal(new[] { "Could not find the source license file: \"" + Path.Combine(sourceDirectoryPath, "missing.key") + "\". Upload process stopped." }, texts);

            // Declining the first question leaves no license folder behind.
            texts = answer_dialogs(() => upload(form, make_key("new.key", "new license")), "No");
            Assert.Single(texts);
            Assert.False(Directory.Exists(licenseDirectoryPath));

            Directory.CreateDirectory(licenseDirectoryPath);
            File.WriteAllText(Path.Combine(licenseDirectoryPath, "new.key"), "installed license");
            // The source is the installed key itself, so the upload must stop without touching it.
            texts = answer_dialogs(() => upload(form, Path.Combine(licenseDirectoryPath, "new.key")), "OK");
            Assert.Equal(new[] { "The source and target license file paths are same. Upload process stopped." }, texts);
            Assert.Equal("installed license", File.ReadAllText(Path.Combine(licenseDirectoryPath, "new.key")));

            string missingDataDirectoryPath = Path.Combine(dataDirectoryPath, "missing");
            // A form whose data directory does not exist still starts; the upload then stops at
            // the data directory check.
            form = start_form(missingDataDirectoryPath);
            texts = answer_dialogs(() => upload(form, make_key("new.key", "new license")), "OK");
            Assert.Equal(new[] { "Could not find target BRILEVIO Lift8 Server data directory: \"" + missingDataDirectoryPath + "\". Upload process stopped." }, texts);
        }

        [Fact]
        public void browse_fills_license_path()
        {
            Form1 form = start_form(dataDirectoryPath);
            string sourcePath = make_key("new.key", "new license");

            // The answer types the key path into the file window's focused box and presses Open.
            List<string> texts = answer_dialogs(() => ((Button)form.Controls["but_browse_KEY_source"]).PerformClick(), "Open:" + sourcePath);

            Assert.Equal(new[] { "Open" }, texts);
            Assert.Equal(sourcePath, form.Controls["tb_source_file"].Text);
        }
    }
}

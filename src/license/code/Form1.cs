/*
 * Runs a command-line configuration tool from the application's startup folder and shows its text
 * output. From that output it reads the server identification number and the application data
 * directory, and derives the license folder as "license" under that directory. An upload copies a
 * chosen key file into that folder. Before copying, it checks that the source exists and is not
 * the target, creates the folder if needed and empties it, each risky step needing the user's
 * confirmation. It can then restart the server through the same tool and read its output again so
 * the display is refreshed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using System.IO;

namespace sc_license
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Tells which value a line of tool output carries; NONE means the line is ignored.
        /// </summary>
        public enum parameter_type
        {
            PARAMETER_TYPE_NONE,
            PARAMETER_TYPE_SERVER_ID,
            PARAMETER_TYPE_APPLICATION_DIRECTORY_PATH,
        }

        /// <summary>
        /// Folder of the running executable; the configuration tool is started from here by both
        /// the startup read and the restart.
        /// </summary>
        private string applicationPath;
        private string sc_config_output;
        /// <summary>
        /// Set only while parsing tool output and stays null until a matching line is seen; the
        /// upload uses it and the license path derived from it.
        /// </summary>
        private string applicationDataDirectoryPath;
        private string licenseTargetDirectoryPath;
        /// <summary>
        /// Last server ID parsed, mirrored into the read-only tb_serverID box.
        /// </summary>
        private string SCServerID_string;

        public Form1()
        {
            InitializeComponent();
            // Must be set before run_sc_config, which builds the tool path from it.
            applicationPath = Application.StartupPath;
            // If the tool cannot be started or read, run_sc_config shows an error and closes the
            // form.
            run_sc_config();
        }

        private string[] get_lines(string text)
        {
            // Splitting on both characters with empty entries removed means CRLF, LF or blank
            // lines yield no empty strings, so "a\r\n\r\nb" gives just "a" and "b".
            char[] delimiters = {'\r', '\n'};
            return text.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
        }

        private bool get_string_param(string line, string param_spec, ref string param_target)
        {
            // Prefix match only; on a miss param_target is left untouched and the caller sees
            // false.
            if(!line.StartsWith(param_spec))
            {
                return false;
            }

            // Keeps whatever follows the prefix, e.g. "\tKey: 42" with spec "\tKey: " gives "42".
            param_target = line.Remove(0, param_spec.Length);

            return true;
        }

        private parameter_type get_parameter(string line, ref string string_parameter)
        {
            string parameter = "";

            // Both prefixes begin with a tab, so only indented lines of that exact form match; the
            // directory prefix is tried first.
            if(get_string_param(line, "\tApplication data directory: ", ref parameter))
            {
                // Single quotes around the path are dropped, so "'C:\Data'" becomes C:\Data and
                // can be combined into the license folder path.
                string_parameter = parameter.Replace("'", "");
                return parameter_type.PARAMETER_TYPE_APPLICATION_DIRECTORY_PATH;
            }

            if(get_string_param(line, "\t2N Lift8 Server identification number: ", ref parameter))
            {
                string_parameter = parameter;
                return parameter_type.PARAMETER_TYPE_SERVER_ID;
            }

            return parameter_type.PARAMETER_TYPE_NONE;
        }

        private void parse_sc_config_output(string sc_config_output)
        {
            string[] lines = get_lines(sc_config_output);
            string parameter = "";

            // Every line is checked, so if a value appears more than once the last occurrence
            // wins.
            for(int ii = 0; ii < lines.Length; ii++)
            {
                switch(get_parameter(lines[ii], ref parameter))
                {
                    case parameter_type.PARAMETER_TYPE_NONE:
                        continue;
                    case parameter_type.PARAMETER_TYPE_APPLICATION_DIRECTORY_PATH:
                        applicationDataDirectoryPath = parameter;
                        // The license folder is always recomputed together with the data directory
                        // so the two stay in step.
                        licenseTargetDirectoryPath = Path.Combine(applicationDataDirectoryPath, "license");
                        continue;
                    case parameter_type.PARAMETER_TYPE_SERVER_ID:
                        SCServerID_string = parameter;
                        tb_serverID.Text = SCServerID_string;
                        continue;
                    default:
                        continue;
                }
            }
        }

        private void run_sc_config()
        {
            // The tool is started with no arguments here; its standard output is the text that
            // gets parsed.
            ProcessStartInfo procStartInfo = new ProcessStartInfo(applicationPath + "\\l8-config.exe");

            procStartInfo.RedirectStandardOutput = true;
            procStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // Redirecting standard output requires UseShellExecute to be false.
            procStartInfo.UseShellExecute = false;

            try
            {
                Process proc = Process.Start(procStartInfo);

                // Reading all output before WaitForExit keeps the child from blocking on a full
                // output pipe.
                sc_config_output = proc.StandardOutput.ReadToEnd();

                proc.WaitForExit();

                if(proc.HasExited)
                {
                    // Parsing happens before the raw text is shown, so the server ID box and paths
                    // are updated from the same output.
                    parse_sc_config_output(sc_config_output);

                    richTextBox_sc_config_output.Clear();
                    richTextBox_sc_config_output.AppendText(sc_config_output);
                }
            }
            catch
            {
                showErrorWindow("Could not load the Lift8 server configuration data, application is going to close.",
                                    MessageBoxButtons.OK);
                this.Close();
			}
        }

        private void openKEYFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            // Runs only when the user confirms a file in the dialog; the path box stays editable,
            // so a typed path is used as well.
            tb_source_file.Text = openKEYFileDialog.FileName;
        }

        /// <summary>
        /// The three message helpers differ only in caption and icon and return the button the user
        /// pressed.
        /// </summary>
        private DialogResult showErrorWindow(string text, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, "Error", buttons, MessageBoxIcon.Error);
        }

        private DialogResult showWarningWindow(string text, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, "Warning", buttons, MessageBoxIcon.Warning);
        }

        private DialogResult showInformationWindow(string text, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, "Info", buttons, MessageBoxIcon.Information);
        }

        private void but_browse_KEY_source_Click(object sender, EventArgs e)
        {
            openKEYFileDialog.ShowDialog();
        }

        private string getFileNameFromPathString(string fullPath)
        {
            char[] delimiters = { '\\', '/' };
            string[] splittedPath = fullPath.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

            // Takes the last non-empty segment with either separator, so "C:\keys/a.key" gives
            // "a.key".
            return splittedPath[splittedPath.Length - 1];
        }

        private void but_upload_Click(object sender, EventArgs e)
        {
            //control source file
            if(!File.Exists(tb_source_file.Text))
            {
                showErrorWindow("Could not find the source license file: \"" + tb_source_file.Text + "\". Upload process stopped.",
                                    MessageBoxButtons.OK);
                return;
            }

            DialogResult userQuestionResult;
            string keyFileName = getFileNameFromPathString(tb_source_file.Text);
            string uploadTargetPath = Path.Combine(licenseTargetDirectoryPath, keyFileName);

            // An exact string comparison; it stops a file from being copied onto itself, which the
            // clean-up below would otherwise delete first.
            if(tb_source_file.Text == uploadTargetPath)
            {
                showErrorWindow("The source and target license file paths are same. Upload process stopped.",
                                    MessageBoxButtons.OK);
                return;
            }

            DirectoryInfo dirInfo = new DirectoryInfo(applicationDataDirectoryPath);
            if(!dirInfo.Exists)
            {
                showErrorWindow("Could not find target BRILEVIO Lift8 Server data directory: \"" + applicationDataDirectoryPath + "\". Upload process stopped.",
                                    MessageBoxButtons.OK);
                return;
            }

            // From here dirInfo refers to the license folder, which may be created and is then
            // listed.
            dirInfo = new DirectoryInfo(licenseTargetDirectoryPath);

            if(!dirInfo.Exists)
            {
                userQuestionResult = showWarningWindow("Could not find target BRILEVIO Lift8 Server license directory: \"" + licenseTargetDirectoryPath + "\". Click \"Yes\" to create or \"No\" to stop upload process.",
                                                        MessageBoxButtons.YesNo);

                if(userQuestionResult == DialogResult.Yes)
                {
                    try
                    {
                        dirInfo.Create();
                    }
                    catch
                    {
                        showErrorWindow("Could not create the license path directory: \"" + licenseTargetDirectoryPath + "\". Upload process stopped.",
                                            MessageBoxButtons.OK);
                        return;
                    }
                }
                else if(userQuestionResult == DialogResult.No)
                {
                    return;
                }
                else
                {
                    showErrorWindow("Unexpected error. Upload process stopped.",
                                        MessageBoxButtons.OK);
                    return;
                }
            }

            // Only files are listed and deleted; subfolders of the license folder are left in
            // place.
            FileInfo[] licenseTargetDirectoryFiles = dirInfo.GetFiles();

            if(licenseTargetDirectoryFiles.Length != 0)
            {
                userQuestionResult = showWarningWindow("The license target directory: \"" + licenseTargetDirectoryPath + "\" is not empty. Program needs to delete all files therein. Click \"Yes\" to continue or \"No\" to stop upload process.",
                                                        MessageBoxButtons.YesNo);

                if(userQuestionResult == DialogResult.Yes)
                {
                    int ii = 0;
                    try
                    {
                        // ii is declared outside the try so the catch can name the file that
                        // failed; files before it have already been deleted.
                        for(ii = 0; ii < licenseTargetDirectoryFiles.Length; ii ++)
                        {
                            File.Delete(licenseTargetDirectoryFiles[ii].FullName);
                        }
                    }
                    catch
                    {
                        showErrorWindow("Could not delete file: \"" + licenseTargetDirectoryFiles[ii].FullName + "\". Upload process stopped.",
                                            MessageBoxButtons.OK);
                        return;
                    }
                }
                else if(userQuestionResult == DialogResult.No)
                {
                    return;
                }
                else
                {
                    showErrorWindow("Unexpected error. Upload process stopped.",
                                        MessageBoxButtons.OK);
                    return;
                }
            }

            try
            {
                // The copy does not overwrite, which works here because the target folder was just
                // emptied or created.
                File.Copy(tb_source_file.Text, uploadTargetPath);
            }
            catch
            {
                showErrorWindow("Could not upload file \"" + keyFileName + "\" to directory: \"" + licenseTargetDirectoryPath + "\". Upload process stopped.",
                                    MessageBoxButtons.OK);
                return;
            }

            userQuestionResult = showInformationWindow("License upload process finished successfully. The change will be valid after the server restart. Do you wish to restart the server now?",
                                        MessageBoxButtons.YesNo);

            if(userQuestionResult == DialogResult.Yes)
            {
                try
                {

                    ProcessStartInfo procStartInfo = new ProcessStartInfo();
                    // The same tool is run with this argument to restart the server, and the form
                    // waits for it to finish.
                    procStartInfo.Arguments = "-cRestartServer";
                    procStartInfo.FileName = this.applicationPath + "\\l8-config.exe";

                    Process RestartServerProcess = Process.Start(procStartInfo);

                    RestartServerProcess.WaitForExit();

                    // Reads the configuration again after the restart so the shown output and
                    // server ID are current.
                    run_sc_config();
                }
                catch
                {
                    showErrorWindow("Could not restart the server.",
                                        MessageBoxButtons.OK);
                }
            }
        }

        private void richTextBox_sc_config_output_Resize(object sender, EventArgs e)
        {
            // Keeps the caret position in view after the output box is resized.
            this.richTextBox_sc_config_output.ScrollToCaret();
        }
    }
}

/*
 * Tests drive the source-selection window end to end: each test builds a temporary backup folder
 * of date-named version folders, fills in the window, clicks Fortfahren and records every modal
 * window that appears. The test then opens the restoredb.bshdb SQLite file written into that
 * folder and checks version numbering, sources, configuration rows, file rows and links. Refusal
 * tests check that only a message appears, the button is usable again and no database file exists.
 * A last test checks the password panel against the chosen option.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RestoreDatabaseTool;
using Xunit;

namespace RestoreDatabaseTool.Tests
{
    public class SelectSourceTests
    {
        // Drives the main window on its own STA thread: fills it in, clicks Fortfahren and
        // closes each modal window (log window, message boxes) with a timer, noting its text.
        private static List<string> ClickNext(string folder, string option, string password = "")
        {
            // Filled in order of appearance, so a successful run gives log, success message, then
            // the final button state, which is always added last.
            var shown = new List<string>();
            // An exception on the UI thread would not reach xUnit, so it is stored here and
            // rethrown after Join.
            Exception error = null;
            // Windows Forms needs a single-threaded apartment, which a test runner thread may not
            // have.
            var thread = new Thread(() =>
            {
                try
                {
                    using (var form = new frmSelectSource())
                    using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
                    {
                        form.Show();
                        form.Controls["txtSourceFolder"].Text = folder;
                        ((RadioButton)form.Controls[option]).Checked = true;
                        // Find with searchAllChildren set also looks inside nested containers,
                        // whereas the indexer above only sees direct children.
                        form.Controls.Find("txtPassword", true)[0].Text = password;
                        // The timer only ticks while a message loop runs, and each modal
                        // ShowDialog inside the click handler runs its own loop, so the tick fires
                        // while the dialog is waiting.
                        timer.Tick += (s, e) =>
                        {
                            // ToArray copies the list first because closing a form changes
                            // Application.OpenForms during enumeration.
                            foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                            {
                                shown.Add(dialog is frmError ? dialog.Controls["txtLog"].Text : MessageText(dialog));
                                dialog.Close();
                            }
                        };
                        // Started before the click, because the click blocks in ShowDialog until
                        // something closes the dialog.
                        timer.Start();
                        ((Button)form.Controls["btnNext"]).PerformClick();
                        // PerformClick returns only after the whole handler, including every
                        // dialog, has finished.
                        shown.Add("btnNext.Enabled=" + form.Controls["btnNext"].Enabled);
                    }
                }
                catch (Exception e) { error = e; }
            });
            // The apartment state must be set before Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) throw new Exception("UI thread failed", error);
            return shown;
        }

        // Mono draws the message box itself and keeps its text in a field.
        private static string MessageText(Form box)
        {
            // Falls back to the window caption when the field is absent.
            FieldInfo field = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return field != null ? (string)field.GetValue(box) : box.Text;
        }

        private static string NewBackupFolder(params string[] files)
        {
            // The "N" format gives 32 hex digits without hyphens, so each test gets its own folder
            // name.
            string folder = Path.Combine(Path.GetTempPath(), "restoretest-" + Guid.NewGuid().ToString("N"));
            foreach (string file in files)
            {
                string path = Path.Combine(folder, file);
                // CreateDirectory also creates every missing parent, such as the version and Sub
                // folders.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, file);
            }
            return folder;
        }

        private static List<string> Query(string folder, string sql)
        {
            var rows = new List<string>();
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(folder, "restoredb.bshdb")))
            {
                connection.Open();
                using (var command = new SQLiteCommand(sql, connection))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i)))));
                }
            }
            return rows;
        }

        private static string Sorted(string sources)
        {
            // Makes comparisons independent of stored order: "C:\Dokumente|C:\Bilder" becomes
            // "C:\Bilder|C:\Dokumente".
            return string.Join("|", sources.Split('|').OrderBy(s => s));
        }

        [Fact]
        public void RestoreRebuildsCatalogueFromVersionFolders()
        {
            // Sorted as text, "15-06-2015" would come first, yet it must become version 3.
            string folder = NewBackupFolder(
                Path.Combine("27-05-2015 10-30-00", "Dokumente", "a.txt"),
                Path.Combine("27-05-2015 10-30-00", "Dokumente", "Sub", "b.txt"),
                Path.Combine("27-05-2015 10-30-00", "Bilder", "c.jpg"),
                Path.Combine("28-05-2015 11-00-00", "Dokumente", "a.txt"),
                Path.Combine("15-06-2015 09-00-00", "Bilder", "d.jpg"));

            List<string> shown = ClickNext(folder, "rbtnNo");

            // Log window, success message and button state.
            Assert.Equal(3, shown.Count);
            Assert.Contains("28-05-2015 11-00-00 wird rekonstruiert.\r\n", shown[0]);
            Assert.Contains(Path.Combine("Sub", "b.txt") + " wird hinzugefügt.\r\n", shown[0]);
            Assert.StartsWith("Der Vorgang wurde erfolgreich abgeschlossen.", shown[1]);
            // Versions are numbered in the order of their dates, whatever order the folders are listed in.
            Assert.Equal(new[] { "1|27-05-2015 10-30-00", "2|28-05-2015 11-00-00", "3|15-06-2015 09-00-00" }, Query(folder, "SELECT versionID, versionDate FROM versiontable ORDER BY versionID"));
            // Each top-level folder of a version maps to a source under C:\, so version 1 has both
            // Bilder and Dokumente.
            Assert.Equal(new[] { @"C:\Bilder|C:\Dokumente", @"C:\Dokumente", @"C:\Bilder" }, Query(folder, "SELECT versionSources FROM versiontable ORDER BY versionID").Select(Sorted));
            List<string> configuration = Query(folder, "SELECT confProperty, confValue FROM configuration");
            Assert.Contains("backupfolder|" + folder, configuration);
            Assert.Contains("dbversion|8", configuration);
            // Substring(13) drops "sourcefolder|", which is 12 letters plus the pipe.
            Assert.Equal(@"C:\Bilder|C:\Dokumente", Sorted(configuration.Single(r => r.StartsWith("sourcefolder|")).Substring(13)));
            Assert.Equal(new[] { "a.txt", "a.txt", "b.txt", "c.jpg", "d.jpg" }, Query(folder, "SELECT fileName FROM filetable ORDER BY fileName"));
            // filePackage is the version holding that copy, so a.txt appears once for version 1
            // and once for version 2.
            Assert.Equal(new[] { "a.txt|1|1", "a.txt|2|1", "b.txt|1|1", "c.jpg|1|1", "d.jpg|3|1" },
                Query(folder, "SELECT fileName, filePackage, fileStatus FROM fileversiontable NATURAL JOIN filetable ORDER BY fileName, filePackage"));
            // Each version links its own files and, carried forward, those of the version before it.
            Assert.Equal(new[] { "1|3", "2|4", "3|5" }, Query(folder, "SELECT versionID, COUNT(DISTINCT fileversionID) FROM filelink GROUP BY versionID"));
        }

        /// <summary>
        /// Each row gives the option, the password, the name stored on disk and the expected file
        /// type.
        /// </summary>
        [Theory]
        [InlineData("rbtnNo", "", "x.txt", 1)]
        [InlineData("rbtnCompress", "", "x.txt.zip", 2)]
        [InlineData("rbtnEncryption", "geheim", "x.txt.enc", 6)]
        public void OptionSetsStoredNameAndFileType(string option, string password, string stored, int fileType)
        {
            string folder = NewBackupFolder(Path.Combine("27-05-2015 10-30-00", "Dokumente", stored));

            ClickNext(folder, option, password);

            // With compression or encryption the .zip or .enc ending is stripped from the
            // catalogued name.
            string expectedName = option == "rbtnNo" ? stored : "x.txt";
            Assert.Equal(new[] { expectedName + "|" + fileType }, Query(folder, "SELECT fileName, fileType FROM fileversiontable NATURAL JOIN filetable"));
            // The pattern matches both the flag row and the hash row, and the ordering makes the
            // array comparison stable.
            List<string> encryption = Query(folder, "SELECT confProperty, confValue FROM configuration WHERE confProperty LIKE 'encrypt%' ORDER BY confProperty");
            if (option == "rbtnEncryption")
                Assert.Equal(new[] { "encrypt|1", "encryptpassmd5|e8636ea013e682faf61f56ce1cb1ab5c" }, encryption);
            else
                Assert.Empty(encryption);
        }

        /// <summary>
        /// Cases: a folder that does not exist, encryption with the default empty password, and a
        /// folder without a date-named version folder directly inside.
        /// </summary>
        [Theory]
        [InlineData("missing", "rbtnNo", "Der angegebene Ordner existiert nicht.")]
        [InlineData("27-05-2015 10-30-00", "rbtnEncryption", "Es wurde kein Kennwort angegeben.")]
        [InlineData("Dokumente", "rbtnNo", "Der ausgewählte Ordner enthält keine")]
        public void RefusedFolderShowsMessageAndWritesNothing(string subfolder, string option, string message)
        {
            string folder = NewBackupFolder(Path.Combine(subfolder, "a.txt"));
            // Points below the created folder so that the chosen path itself does not exist.
            if (subfolder == "missing")
                folder = Path.Combine(folder, "nicht vorhanden");

            List<string> shown = ClickNext(folder, option);

            // Only the message box and the button state: no log window opens.
            Assert.Equal(2, shown.Count);
            Assert.StartsWith(message, shown[0]);
            Assert.Equal("btnNext.Enabled=True", shown[1]);
            // A refused folder must leave no database file behind.
            Assert.False(File.Exists(Path.Combine(folder, "restoredb.bshdb")));
        }

        [Fact]
        public void PasswordPanelFollowsEncryptionOption()
        {
            // The form is never shown, yet setting Checked still raises the events that toggle the
            // panel.
            using (var form = new frmSelectSource())
            {
                Control panel = form.Controls["plPassword"];
                ((RadioButton)form.Controls["rbtnEncryption"]).Checked = true;
                Assert.True(panel.Enabled);
                ((RadioButton)form.Controls["rbtnCompress"]).Checked = true;
                Assert.False(panel.Enabled);
            }
        }
    }
}

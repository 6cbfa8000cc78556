/*
 * Rebuilds a SQLite catalog file named restoredb.bshdb inside a chosen backup folder from the
 * dated version subfolders it contains. The form checks the folder, the folder names and, in
 * encryption mode, a password. StartRestore then creates the schema and configuration rows and
 * walks the version folders in date order. For each file it records a filetable entry, a
 * fileversiontable entry and filelink rows that tie versions to file versions. The DbConnection
 * and DbTransaction fields are shared by the Execute helpers, so those helpers only work while
 * StartRestore has the connection open and a transaction set. A timestamped log is built along the
 * way and shown at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Data.SQLite;

namespace RestoreDatabaseTool
{
    public partial class frmSelectSource : System.Windows.Forms.Form
    {
        public frmSelectSource()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens a folder picker without a new-folder button; only an OK result overwrites the path
        /// box, so cancelling keeps whatever was typed.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.Description = "Wählen Sie den Sicherungsordner aus, in dem sich die Sicherungen befinden. Dies ist der Ordner, der die Datumsordner enthält.";
                fbd.ShowNewFolderButton = false;
                if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.txtSourceFolder.Text = fbd.SelectedPath;
                }
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Directory.Exists is also false for an empty or malformed path, so an empty box stops
            // here too.
            if (!Directory.Exists(this.txtSourceFolder.Text))
            {
                MessageBox.Show("Der angegebene Ordner existiert nicht.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // A password is required only in encryption mode; the compression and plain modes
            // ignore the password box.
            if (this.rbtnEncryption.Checked && this.txtPassword.Text == "")
            {
                MessageBox.Show("Es wurde kein Kennwort angegeben.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            
            DirectoryInfo SelectedSourceFolder = new DirectoryInfo(this.txtSourceFolder.Text);
            DirectoryInfo[] VersionFolders = SelectedSourceFolder.GetDirectories();
            // DatumsordnerCheck
            foreach (DirectoryInfo VersionFolder in VersionFolders)
            {
                // Every direct subfolder must have a 19-character name, the length of the
                // dd-MM-yyyy HH-mm-ss pattern that ReformatVersionDate parses, and any other
                // subfolder aborts the run. Only the length is checked here, and the content is
                // parsed during the sort in StartRestore. A folder without subfolders passes and
                // yields a catalog with no versions.
                if (VersionFolder.Name.Length != 19)
                {
                    MessageBox.Show("Der ausgewählte Ordner enthält keine Backup Service Home Datensicherungen.\n\nWählen Sie den Ordner aus, der die Ordner mit dem Datumsformat enthalten.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }
            // StartRestore calls Application.DoEvents, which lets clicks through while it works,
            // so the button is disabled first to stop a second click from starting another restore
            // inside the first.
            btnNext.Enabled = false;
            StartRestore(SelectedSourceFolder, VersionFolders);
            // Reached only after StartRestore returns, which happens after its log dialog has been
            // closed.
            MessageBox.Show("Der Vorgang wurde erfolgreich abgeschlossen. Damit Backup Service Home 3 die rekonstruierte Datei finden kann, müssen Sie folgendes tun:\n\n1. Navigieren Sie mit dem Windows Explorer zu dem eben angegebenen Pfad und benennen Sie die Datei \"restoredb.bshdb\" nach \"backup.bshdb\" um.\n2. Öffnen Sie Backup Service Home 3 und wechseln Sie zum \"Konfigurationsmenü\".\n3. Setzen Sie Backup Service Home 3 zurück, indem Sie auf das Hilfesymbol klicken und die Option \"Zurücksetzen\" auswählen. Beachten Sie, dass die aktuelle Konfiguration gelöscht wird.\n4. Importieren Sie nun mittels des Assistenten das Sicherungsmedium." +
                "\n\nNun können Sie die Dateien aus der Sicherung wiederherstellen. Verwenden Sie die generierte Datenbankdatei aber nicht für weitere Sicherungen, sondern konfigurieren Sie Backup Service Home 3 neu (mittels Zurücksetzen) oder importieren Sie eine nicht rekonstruierte Sicherung.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        /// <summary>
        /// Assigned by the using statement in StartRestore and disposed when that block ends; the
        /// Execute helpers below read it.
        /// </summary>
        private SQLiteConnection DbConnection;
        /// <summary>
        /// Runs a statement on DbConnection inside the current DbTransaction; Parameters may be
        /// empty, in which case the command text runs as it is.
        /// </summary>
        private void ExecuteNonQuery(String CommandText, params SQLiteParameter[] Parameters)
        {
            using (SQLiteCommand Command = new SQLiteCommand(CommandText, DbConnection, this.DbTransaction))
            {
                Command.Parameters.AddRange(Parameters);
                Command.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// StartRestore replaces this with a new transaction for the schema phase, for each version
        /// folder and for the final configuration row; the helpers enlist in whichever one it holds
        /// at the time of the call.
        /// </summary>
        private SQLiteTransaction DbTransaction;

        /// <summary>
        /// Returns the first column of the first row and is used to read back MAX(versionID) after
        /// an insert.
        /// </summary>
        private Object ExecuteScalar(string CommandText)
        {
            using (SQLiteCommand Command = new SQLiteCommand(CommandText, DbConnection, this.DbTransaction))
            {
                return Command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Fills a DataTable with the whole result before returning, so the caller can insert
        /// filelink rows while looping over the rows without a reader still open on the same
        /// connection.
        /// </summary>
        private DataTable ExecuteDataTable(string CommandText)
        {
            using (SQLiteCommand Command = new SQLiteCommand(CommandText, DbConnection, this.DbTransaction))
            {
                using (SQLiteDataAdapter Adapter = new SQLiteDataAdapter(Command))
                {
                    DataTable dt = new DataTable();
                    Adapter.Fill(dt);
                    return dt;
                }
            }
        }
        /// <summary>
        /// Builds the catalog in three committed phases: schema and configuration, one transaction
        /// per version folder, then the collected source folders. VersionFolders is sorted in place
        /// here, so the caller's array also ends up in date order.
        /// </summary>
        private void StartRestore(DirectoryInfo SelectedFolder, DirectoryInfo[] VersionFolders)
        {
            StringBuilder LogBuilder = new StringBuilder();
            LogBuilder.Append(DateTime.Now.ToString() + " Datenbankrekonstruktion gestartet.\r\n");
            // Both objects are disposed when the block ends, including when an exception leaves
            // it, which also closes the connection.
            using (frmProgress frm = new frmProgress())
            using (DbConnection = new SQLiteConnection("Data Source=" + SelectedFolder.FullName + @"\restoredb.bshdb"))
            {
                // Shown modeless with this form as owner, so the work below keeps running on the
                // UI thread while it is visible.
                frm.Show(this);

                // Creates the database file before Open; the path is the chosen backup folder plus
                // restoredb.bshdb, the same file the connection string names.
                SQLiteConnection.CreateFile(SelectedFolder.FullName + @"\restoredb.bshdb");
                DbConnection.Open();

                // Starte Transaktion
                // Erzeuge Tabellen
                DbTransaction = DbConnection.BeginTransaction();
                ExecuteNonQuery("PRAGMA page_size=4096; CREATE TABLE configuration (confProperty NVARCHAR(20) PRIMARY KEY,confValue NVARCHAR(255));");
                ExecuteNonQuery("CREATE TABLE filelink (fileversionID INTEGER, versionID INTEGER);");
                ExecuteNonQuery("CREATE TABLE filetable (fileID INTEGER PRIMARY KEY, fileName TEXT, filePath TEXT);");
                ExecuteNonQuery("CREATE TABLE fileversiontable (fileversionID INTEGER PRIMARY KEY, fileStatus INTEGER, fileType INTEGER, fileHash VARCHAR(255), fileDateModified DATE, fileDateCreated DATE, fileSize DOUBLE, filePackage INTEGER, fileID INTEGER, longfilename TEXT);");
                ExecuteNonQuery("CREATE TABLE schedule (timType INT,timDate TEXT);");
                // AUTOINCREMENT in a new file numbers versions 1, 2, 3 in insert order, which the
                // carry-forward query further down relies on when it looks up versionID - 1.
                ExecuteNonQuery("CREATE TABLE versiontable (versionID INTEGER PRIMARY KEY AUTOINCREMENT,versionDate VARCHAR(255),versionTitle VARCHAR(255),versionDescription TEXT,versionType INT,versionStatus INT,versionStable INT,versionSources TEXT);");
                ExecuteNonQuery("CREATE INDEX fileHash ON fileversiontable(fileHash ASC); CREATE INDEX fileName ON filetable(fileName); CREATE INDEX filePath ON filetable(filePath);");
                ExecuteNonQuery("CREATE TABLE folderjunctiontable (junction TEXT PRIMARY KEY, folder TEXT);");

                // Erstelle die neuen Indices für die Versionen 2.0
                ExecuteNonQuery("CREATE UNIQUE INDEX fileTableIndex ON filetable (fileName, filePath)");
                ExecuteNonQuery("CREATE INDEX fileverstionIndex ON fileversiontable (fileSize, fileDateModified)");

                // Lösche die bisherigen Indices, die jetzt nicht mehr gebraucht werden
                ExecuteNonQuery("DROP INDEX fileHash");
                // After these drops the schema keeps only fileTableIndex, fileverstionIndex,
                // folderTableIndex and filePackageIndex.
                ExecuteNonQuery("DROP INDEX filePath");
                ExecuteNonQuery("DROP INDEX fileName");

                // Erstelle neue Inhaltstabellen für die Indizierung im Version 2.0
                ExecuteNonQuery("CREATE TABLE foldertable (id INTEGER PRIMARY KEY, folder TEXT)");
                ExecuteNonQuery("CREATE TABLE folderlink (folderid NUMERIC, versionid NUMERIC)");
                ExecuteNonQuery("CREATE UNIQUE INDEX folderTableIndex ON foldertable (folder ASC)");
                ExecuteNonQuery("CREATE INDEX filePackageIndex ON fileversiontable (filePackage)");

                // Built once and reused for every file, with each iteration only assigning
                // parameter values; this insert leaves longfilename unset.
                SQLiteCommand InsertFileVersionTable = new SQLiteCommand("INSERT INTO fileversiontable ( fileID, filePackage, fileSize, fileDateCreated, fileDateModified, fileHash, fileType, fileStatus ) VALUES ( @fileID, @filePackage, @fileSize, @fileDateCreated, @fileDateModified, @fileHash, @fileType, @fileStatus )", DbConnection, DbTransaction);
                InsertFileVersionTable.Parameters.Add("fileID", DbType.Int32);
                InsertFileVersionTable.Parameters.Add("filePackage", DbType.Int32);
                InsertFileVersionTable.Parameters.Add("fileSize", DbType.Double);
                InsertFileVersionTable.Parameters.Add("fileDateCreated", DbType.Date);
                InsertFileVersionTable.Parameters.Add("fileDateModified", DbType.Date);
                InsertFileVersionTable.Parameters.Add("fileHash", DbType.StringFixedLength);
                InsertFileVersionTable.Parameters.Add("fileHashType", DbType.Int32);
                InsertFileVersionTable.Parameters.Add("fileType", DbType.Double);
                InsertFileVersionTable.Parameters.Add("fileStatus", DbType.Double);

                SQLiteCommand InsertFileLinkTable = new SQLiteCommand("INSERT INTO filelink ( fileversionID, versionID ) VALUES ( @fileversionID, @versionID )", DbConnection, DbTransaction);
                InsertFileLinkTable.Parameters.Add("fileversionID", DbType.Int32);
                InsertFileLinkTable.Parameters.Add("versionID", DbType.Int32);

                // Looks up a file by name and relative path, the same pair that the unique
                // fileTableIndex covers.
                SQLiteCommand CheckFileTable = new SQLiteCommand("SELECT fileID FROM filetable WHERE fileName = @fileName AND filePath = @filePath;", DbConnection, DbTransaction);
                CheckFileTable.Parameters.Add("fileName", DbType.String);
                CheckFileTable.Parameters.Add("filePath", DbType.String);

                // Finds an existing version of the same file with equal size, equal modification
                // time and fileStatus 1; no hash takes part, since fileHash is always stored empty
                // below.
                SQLiteCommand CheckFileVersionTable = new SQLiteCommand("SELECT fileversionID FROM fileversiontable WHERE fileID = @fileID AND fileSize = @fileSize AND fileDateModified = @fileDateModified AND fileStatus = 1", DbConnection, DbTransaction);
                CheckFileVersionTable.Parameters.Add("fileID", DbType.Int32);
                CheckFileVersionTable.Parameters.Add("fileSize", DbType.Double);
                CheckFileVersionTable.Parameters.Add("fileDateModified", DbType.Date);

                // The insert and the SELECT run as one command, so ExecuteScalar returns
                // MAX(fileID) read after the insert; with an INTEGER PRIMARY KEY that is the new
                // row's id.
                SQLiteCommand InsertFileTable = new SQLiteCommand("INSERT INTO filetable ( fileName, filePath ) VALUES ( @fileName, @filePath ); SELECT MAX(fileID) FROM filetable", DbConnection, DbTransaction);
                InsertFileTable.Parameters.Add("fileName", DbType.String);
                InsertFileTable.Parameters.Add("filePath", DbType.String);

                // Erzeuge alles weitere
                this.ExecuteNonQuery("INSERT INTO configuration ( confProperty, confValue ) VALUES ( 'dbversion', '8' )");
                this.ExecuteNonQuery("INSERT INTO configuration ( confProperty, confValue ) VALUES ( 'mediumtype', '1' )");
                // backupfolder holds the chosen folder's full path and is passed as a parameter
                // rather than written into the SQL text.
                this.ExecuteNonQuery("INSERT INTO configuration ( confProperty, confValue ) VALUES ( 'backupfolder', @backupfolder )", new SQLiteParameter("backupfolder", SelectedFolder.FullName));
                this.ExecuteNonQuery("INSERT INTO configuration ( confProperty, confValue ) VALUES ( 'medium', '1' )");
                this.ExecuteNonQuery("INSERT INTO configuration ( confProperty, confValue ) VALUES ( 'isconfigured', '1' )");
                this.ExecuteNonQuery("INSERT INTO configuration ( confProperty, confValue ) VALUES ( 'status', '1' )");
                // The encrypt and encryptpassmd5 rows exist only in encryption mode; btnNext_Click
                // has already ensured the password is not empty, so GetMD5Hash returns a
                // 32-character hex string here.
                if (rbtnEncryption.Checked)
                {
                    ExecuteNonQuery("INSERT INTO configuration ( confProperty, confValue ) VALUES ( 'encrypt', '1' )");
                    ExecuteNonQuery("INSERT INTO configuration ( confProperty, confValue ) VALUES ( 'encryptpassmd5', '" + GetMD5Hash(txtPassword.Text) + "' )");
                }

                // Commits the schema and configuration before any version is processed.
                this.DbTransaction.Commit();

                frm.SetStatus("Dateien werden ermittelt...");
                // Collects every distinct source across all versions; after the loop it is written
                // as the sourcefolder configuration row.
                string SourcesString = "";

                // Sorts by the parsed date rather than the name, because dd-MM-yyyy names do not
                // sort chronologically as text; versions are then inserted oldest first, so
                // versionID order follows date order.
                Array.Sort(VersionFolders, (a, b) => ReformatVersionDate(a.Name).CompareTo(ReformatVersionDate(b.Name)));
                foreach (DirectoryInfo VersionFolder in VersionFolders)
                {
                    // Each version folder gets its own transaction, which is committed at the end
                    // of its iteration.
                    DbTransaction = DbConnection.BeginTransaction();
                    LogBuilder.Append(DateTime.Now.ToString() + " " + VersionFolder.FullName + " wird rekonstruiert.\r\n");
                    DateTime VersionDate = ReformatVersionDate(VersionFolder.Name);
                    DirectoryInfo[] SubDirs = VersionFolder.GetDirectories("*", SearchOption.TopDirectoryOnly);
                    // Ermittle Quellen
                    string sources = "";
                    foreach (DirectoryInfo SubDir in SubDirs)
                    {

                        // Each top-level subfolder of a version folder becomes a source written as
                        // C:\ plus its name and a trailing bar; for subfolders Docs and Mail,
                        // sources ends as C:\Docs|C:\Mail after the trim below.
                        sources = sources + @"C:\" + SubDir.Name + "|";
                        if (!SourcesString.Contains(@"C:\" + SubDir.Name + "|"))
                        {
                            SourcesString = SourcesString + @"C:\" + SubDir.Name + "|";
                        }
                    }
                    sources = sources.TrimEnd('|');

                    // versionDate is written back in the dd-MM-yyyy HH-mm-ss pattern of the folder
                    // names; sources goes in as a parameter.
                    this.ExecuteNonQuery("INSERT INTO versiontable (versionDate, versionTitle, versionDescription, versionType, versionStatus, versionStable, versionSources) VALUES ('" + VersionDate.ToString("dd-MM-yyyy HH-mm-ss") + "', '', '', '1', '0', '0', @versionSources)", new SQLiteParameter("versionSources", sources));
                    // Within this run's single connection, MAX(versionID) is the row inserted just
                    // above.
                    Object versionID = this.ExecuteScalar("SELECT MAX(versionID) FROM versiontable");

                    foreach (FileInfo fileinfo in VersionFolder.GetFiles("*", SearchOption.AllDirectories))
                    {
                        // Path-ellipsis shortening keeps the status text within a 411-pixel width
                        // in the form's font.
                        frm.SetStatus(CompactString(fileinfo.FullName, 411, this.Font, TextFormatFlags.PathEllipsis));
                        LogBuilder.Append(DateTime.Now.ToString() + " " + fileinfo.FullName + " wird hinzugefügt.\r\n");

                        // Lets the progress form repaint and handle messages, since the whole loop
                        // runs on the UI thread.
                        Application.DoEvents();

                        // Hole Dateinamen und ID aus der Datenbank
                        if (this.rbtnCompress.Checked || this.rbtnEncryption.Checked)
                        {
                            // In compression and encryption modes a trailing .zip or .enc is cut
                            // off, so a stored a.txt.zip is catalogued as a.txt; the check is
                            // case-sensitive, so .ZIP stays part of the name.
                            if (fileinfo.Name.EndsWith(".zip") || fileinfo.Name.EndsWith(".enc"))
                            {
                                CheckFileTable.Parameters["fileName"].Value = fileinfo.Name.Substring(0, fileinfo.Name.Length - 4);
                            }
                            else
                            {
                                CheckFileTable.Parameters["fileName"].Value = fileinfo.Name;
                            }
                        }
                        else
                        {
                            CheckFileTable.Parameters["fileName"].Value = fileinfo.Name;
                        }

                        // filePath is the folder relative to the version folder. With backup
                        // folder X:\B, version folder V and a file in X:\B\V\Docs, removing X:\B
                        // and then \V gives \Docs, and the appended backslash makes it \Docs\. A
                        // file directly in V gets \.
                        CheckFileTable.Parameters["filePath"].Value = fileinfo.Directory.FullName.Replace(SelectedFolder.FullName, "").Replace("\\" + VersionFolder.Name, "") + "\\";

                        Object fileID = CheckFileTable.ExecuteScalar();
                        String fileHash = "";

                        // Modus: normal. So wie bei der ursprünglichen Sicherung.
                        // FilePackage_Version HASH ENTFERNT

                        bool isNewFileVersion = true;
                        // A file never seen before gets a filetable row and always a new file
                        // version; a known file first looks for a matching version to reuse.
                        if (fileID == null)
                        {
                            if (rbtnCompress.Checked || rbtnEncryption.Checked)
                            {
                                if (fileinfo.Name.EndsWith(".zip") || fileinfo.Name.EndsWith(".enc"))
                                {
                                    InsertFileTable.Parameters["fileName"].Value = fileinfo.Name.Substring(0, fileinfo.Name.Length - 4);
                                }
                                else
                                {
                                    InsertFileTable.Parameters["fileName"].Value = fileinfo.Name;
                                }
                            }
                            else
                            {
                                InsertFileTable.Parameters["fileName"].Value = fileinfo.Name;
                            }

                            // Computed the same way as the lookup key above, so a later version
                            // finds this row through CheckFileTable.
                            InsertFileTable.Parameters["filePath"].Value = fileinfo.Directory.FullName.Replace(SelectedFolder.FullName, "").Replace("\\" + VersionFolder.Name, "") + "\\";
                            // fileID becomes the new id as a string and is bound to the
                            // fileversiontable insert below.
                            fileID = InsertFileTable.ExecuteScalar().ToString();
                        }
                        else
                        {
                        // FilePackage_Version HASH ENTFERNT
                            CheckFileVersionTable.Parameters["fileID"].Value = Convert.ToInt32(fileID);
                            CheckFileVersionTable.Parameters["fileSize"].Value = fileinfo.Length;
                            // Size and LastWriteTime are bound with the same DbTypes as in
                            // InsertFileVersionTable, so both sides of the comparison are
                            // converted the same way.
                            CheckFileVersionTable.Parameters["fileDateModified"].Value = fileinfo.LastWriteTime;

                            Object fileVersionID = CheckFileVersionTable.ExecuteScalar();
                            // An unchanged file is only linked to the current version, and no new
                            // fileversiontable row is written for it.
                            if (fileVersionID != null)
                            {
                                InsertFileLinkTable.Parameters["fileversionID"].Value = int.Parse(fileVersionID.ToString());
                                InsertFileLinkTable.Parameters["versionID"].Value = versionID;
                                InsertFileLinkTable.ExecuteNonQuery();
                                isNewFileVersion = false;
                            }
                        }

                        if (isNewFileVersion)
                        {
                            // Schreibe neuen Eintrag in die Dateiversionstabelle.
                            InsertFileVersionTable.Parameters["fileID"].Value = fileID;
                            // filePackage records the version in which this file version first
                            // appeared.
                            InsertFileVersionTable.Parameters["filePackage"].Value = versionID;
                            InsertFileVersionTable.Parameters["fileSize"].Value = fileinfo.Length;
                            InsertFileVersionTable.Parameters["fileDateCreated"].Value = fileinfo.CreationTime;
                            InsertFileVersionTable.Parameters["fileDateModified"].Value = fileinfo.LastWriteTime;
                            InsertFileVersionTable.Parameters["fileHash"].Value = fileHash;
                            // fileType is set from the selected mode, with one code each for
                            // compression, encryption and plain copies.
                            if (rbtnCompress.Checked)
                            {
                                InsertFileVersionTable.Parameters["fileType"].Value = 2;
                            }
                            else if (rbtnEncryption.Checked)
                            {
                                InsertFileVersionTable.Parameters["fileType"].Value = 6;
                            }
                            else
                            {
                                InsertFileVersionTable.Parameters["fileType"].Value = 1;
                            }
                            InsertFileVersionTable.Parameters["fileStatus"].Value = 1;
                            InsertFileVersionTable.ExecuteNonQuery();
                            // last_insert_rowid() still refers to the fileversiontable row
                            // inserted just above on this connection, so this links that row to
                            // the current version.
                            ExecuteNonQuery("INSERT INTO filelink ( fileversionID, versionID ) VALUES ( last_insert_rowid(), " + versionID + " )");
                        }
                    }

                    // Carries forward files that the current folder lacks. Each file version
                    // linked to the previous version (versionID - 1) whose file has no version
                    // linked to the current one is linked to the current one as well. For example,
                    // if file version 10 of file A is linked to version 2 and version 3's folder
                    // holds no A, a link for version 3 and file version 10 is added, so version 3
                    // still lists A. For the first version there is no version 0, so nothing is
                    // added.
                    foreach (DataRow row in ExecuteDataTable("SELECT fileversionID FROM fileversiontable fvt1 WHERE fileversionID IN (SELECT fileversionID FROM filelink WHERE versionID = " + versionID + " - 1) AND NOT EXISTS (SELECT 1 FROM fileversiontable fvt2, filelink WHERE fvt1.fileID = fvt2.fileID AND filelink.fileversionID = fvt2.fileversionID AND filelink.versionID = " + versionID + ")").Rows)
                    {
                        // Keeps the UI responsive while the carried links are written.
                        Application.DoEvents();
                        ExecuteNonQuery("INSERT INTO filelink ( versionID, fileversionID ) VALUES ( " + versionID + ", " + row["fileversionID"] + " )");
                    }

                    // Committing here keeps each finished version in the file even if a later
                    // folder fails.
                    this.DbTransaction.Commit();
                }

                LogBuilder.Append(DateTime.Now.ToString() + " Vorgang abgeschlossen.\r\n");
                // A separate transaction for the sourcefolder row, written once all version
                // folders are done.
                DbTransaction = DbConnection.BeginTransaction();
                // Schreibe Quelle
                SourcesString = SourcesString.TrimEnd('|');
                // Written after the trailing bar is trimmed; with no version folders it is an
                // empty string.
                ExecuteNonQuery("INSERT INTO configuration ( confProperty, confValue ) VALUES ( 'sourcefolder', @sourcefolder )", new SQLiteParameter("sourcefolder", SourcesString));
                this.DbTransaction.Commit();
                this.DbConnection.Close();
            }

            // The collected log is passed to frmError through setText and shown modally after the
            // progress form and the connection have been disposed.
            using (frmError frm = new frmError())
            {
                frm.setText(LogBuilder.ToString());
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Returns a copy of MyString shortened to fit Width pixels in Font using FormatFlags; an
        /// empty string comes back unchanged without being measured.
        /// </summary>
        private static string CompactString(string MyString, Int32 Width, Font Font, TextFormatFlags FormatFlags)
        {
            if (MyString == "")
            {
                return "";
            }
            // 1. Kopie des Strings machen
            string CutString = string.Copy(MyString);
            // 2. RededucePath, da in .NET nicht implementiert
            TextRenderer.MeasureText(CutString, Font, new Size(Width, 0), FormatFlags | TextFormatFlags.ModifyString);
            // The result relies on MeasureText with ModifyString writing the shortened text into
            // CutString's own instance, which string.Copy gives it so that MyString is left as it
            // is.
            return CutString;
        }

        /// <summary>
        /// Returns the lowercase hex MD5 of the text's bytes in Encoding.Default, two digits per
        /// byte, so 32 characters; null or empty input returns an empty string.
        /// </summary>
        public static String GetMD5Hash(String TextToHash)
        {

            // Prüfen ob ein String übergeben wurde
            if ((TextToHash == null) || (TextToHash.Length == 0))
            {
                return String.Empty;
            }

            //MD5 Hash berechnen:
            MD5 md5 = new MD5CryptoServiceProvider();
            // Encoding.Default follows the system code page, so non-ASCII characters can produce
            // different bytes, and therefore a different hash, on machines with other settings.
            byte[] textToHash = Encoding.Default.GetBytes(TextToHash);
            byte[] result = md5.ComputeHash(textToHash);

            // und jetzt wieder zurück in einen String
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < result.Length; i++)
            {
                sb.Append(result[i].ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Turns a dd-MM-yyyy HH-mm-ss folder name into a DateTime. Removing dashes and spaces
        /// gives ddMMyyyyHHmmss; dots are then inserted at 2 and 5, a space at 10 and colons at 13
        /// and 16, giving dd.MM.yyyy HH:mm:ss, which the de-DE culture parses. Each insert index
        /// counts the characters already inserted before it. A string of another shape or length
        /// makes Insert or Convert.ToDateTime throw.
        /// </summary>
        public static DateTime ReformatVersionDate(String Datum)
        {
            Datum = Datum.Replace("-", "").Replace(" ", "");
            Datum = Datum.Insert(2, ".");
            Datum = Datum.Insert(5, ".");
            Datum = Datum.Insert(10, " ");
            Datum = Datum.Insert(13, ":");
            Datum = Datum.Insert(16, ":");

            return Convert.ToDateTime(Datum, System.Globalization.CultureInfo.CreateSpecificCulture("de-DE"));
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            // Ends the message loop and closes all open forms, which ends the Application.Run call
            // in Main.
            Application.Exit();
        }

        private void rbtnEncryption_CheckedChanged(object sender, EventArgs e)
        {
            // The password panel is enabled only while encryption is selected; the designer starts
            // it disabled, with the plain mode checked.
            plPassword.Enabled = rbtnEncryption.Checked;
        }
    }
}

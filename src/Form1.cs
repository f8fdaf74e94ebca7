/*
 * Searches a folder tree for files that match a wildcard, lists them, and skips any folder on the
 * saved exclusion list together with everything below it. The folder, wildcard and exclusion
 * histories live in application settings as '|'-joined strings. split and addTo read and extend
 * those strings, and fillcmbs copies them into the two combo boxes. A search click checks the
 * folder, adds the exclusion, runs the recursive search, saves the histories and then refills the
 * boxes. The other two buttons open the open-with and options dialogs modally.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Search_Me
{
    /// <summary>
    /// Main window. Each saved setting holds its entries joined by '|'.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        public Form1(string folder)
        {
            InitializeComponent();
            this.fillcmbs();
            // This is set after fillcmbs, because refilling the items could otherwise wipe the
            // folder passed in.
            this.foldercmb.Text = folder;
        }

        /// <summary>
        /// Empty entries are dropped, so "" gives no entries and "a||b" gives {"a", "b"}.
        /// </summary>
        private static string[] split(string setting)
        {
            return setting.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The match is exact and case-sensitive. For example, addTo("", "*") gives "*",
        /// addTo("other", "C:\d") gives "other|C:\d", and adding "other" again returns the string
        /// unchanged.
        /// </summary>
        private static string addTo(string setting, string entry)
        {
            if (Array.IndexOf(split(setting), entry) >= 0) {
                return setting;
            }
            return setting == string.Empty ? entry : setting + "|" + entry;
        }

        public void fillcmbs()
        {
            this.foldercmb.Items.Clear();
            this.foldercmb.Items.AddRange(split(Search_Me.Properties.Settings.Default.sfolders));
            this.filescmb.Items.Clear();
            this.filescmb.Items.AddRange(split(Search_Me.Properties.Settings.Default.filewildcards));
        }

        /// <summary>
        /// A relative path is resolved against the current directory and the trailing separator is
        /// dropped, so "C:\a\skip\" and "C:\a\skip" come out the same.
        /// </summary>
        private static string fullPath(string folder)
        {
            return Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar);
        }

        // excluded holds full paths, as fullPath gives them.
        private void search(string folder, string wildcard, string[] excluded)
        {
            string full = fullPath(folder);
            // Returning here prunes the whole subtree, because the recursion below never runs. If
            // the start folder itself is excluded, the list stays empty.
            if (Array.Exists(excluded, ex => string.Equals(full, ex, StringComparison.OrdinalIgnoreCase))) {
                return;
            }
            // GetFiles matches the wildcard in this folder only; subfolders are reached by the
            // recursion that follows.
            foreach (string file in Directory.GetFiles(folder, wildcard)) {
                this.listView1.Items.Add(file);
            }
            foreach (string dir in Directory.GetDirectories(folder)) {
                this.search(dir, wildcard, excluded);
            }
        }

        private void searchB_Click(System.Object sender, System.EventArgs e)
        {
            string folder = this.foldercmb.Text;
            // Returning here leaves the list and every saved setting untouched.
            if (!Directory.Exists(folder)) {
                MessageBox.Show("The folder \"" + folder + "\" does not exist.", "Error at searching");
                return;
            }
            // An empty wildcard becomes "*", and "*" is also what gets saved.
            string wildcard = this.filescmb.Text == string.Empty ? "*" : this.filescmb.Text;
            Search_Me.Properties.Settings settings = Search_Me.Properties.Settings.Default;
            // The new exclusion is stored before the search, so this search already skips it.
            // Every saved exclusion applies, not only the one typed here.
            if (this.excludetxt.Text != string.Empty) {
                settings.efolders = addTo(settings.efolders, this.excludetxt.Text);
            }
            this.listView1.Items.Clear();
            // The exclusions are normalised once, so search compares full paths against full
            // paths.
            this.search(folder, wildcard, Array.ConvertAll(split(settings.efolders), fullPath));
            // The histories are saved only after the search has run.
            settings.sfolders = addTo(settings.sfolders, folder);
            settings.filewildcards = addTo(settings.filewildcards, wildcard);
            settings.Save();
            this.fillcmbs();
            // Refilling the lists may clear the boxes' text: show again what was searched.
            this.foldercmb.Text = folder;
            this.filescmb.Text = wildcard;
        }

        private void openwithB_Click(System.Object sender, System.EventArgs e)
        {
            // Nothing happens unless exactly one file is selected.
            if (this.listView1.SelectedItems.Count == 1) {
                string path = this.listView1.SelectedItems[0].Text;
                // The dialog receives the file's extension, such as ".txt", and its full path.
                using (openWith dialog = new openWith(Path.GetExtension(path), path)) {
                    dialog.ShowDialog();
                }
            }
        }

        private void optionsB_Click(System.Object sender, System.EventArgs e)
        {
            using (options dialog = new options()) {
                dialog.ShowDialog();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label folderl;
        private System.Windows.Forms.ComboBox foldercmb;
        private System.Windows.Forms.Label filesl;
        private System.Windows.Forms.ComboBox filescmb;
        private System.Windows.Forms.Label excludel;
        private System.Windows.Forms.TextBox excludetxt;
        private System.Windows.Forms.Button searchB;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button openwithB;
        private System.Windows.Forms.Button optionsB;

        private void InitializeComponent()
        {
            this.folderl = new System.Windows.Forms.Label();
            this.foldercmb = new System.Windows.Forms.ComboBox();
            this.filesl = new System.Windows.Forms.Label();
            this.filescmb = new System.Windows.Forms.ComboBox();
            this.excludel = new System.Windows.Forms.Label();
            this.excludetxt = new System.Windows.Forms.TextBox();
            this.searchB = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.openwithB = new System.Windows.Forms.Button();
            this.optionsB = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            //folderl
            //
            this.folderl.Location = new System.Drawing.Point(12, 15);
            this.folderl.Name = "folderl";
            this.folderl.Size = new System.Drawing.Size(90, 18);
            this.folderl.TabIndex = 0;
            this.folderl.Text = "Folder";
            //
            //foldercmb
            //
            this.foldercmb.Location = new System.Drawing.Point(108, 12);
            this.foldercmb.Name = "foldercmb";
            this.foldercmb.Size = new System.Drawing.Size(352, 21);
            this.foldercmb.TabIndex = 1;
            //
            //filesl
            //
            this.filesl.Location = new System.Drawing.Point(12, 42);
            this.filesl.Name = "filesl";
            this.filesl.Size = new System.Drawing.Size(90, 18);
            this.filesl.TabIndex = 2;
            this.filesl.Text = "Files wildcard";
            //
            //filescmb
            //
            this.filescmb.Location = new System.Drawing.Point(108, 39);
            this.filescmb.Name = "filescmb";
            this.filescmb.Size = new System.Drawing.Size(352, 21);
            this.filescmb.TabIndex = 3;
            //
            //excludel
            //
            this.excludel.Location = new System.Drawing.Point(12, 69);
            this.excludel.Name = "excludel";
            this.excludel.Size = new System.Drawing.Size(90, 18);
            this.excludel.TabIndex = 4;
            this.excludel.Text = "Exclude folder";
            //
            //excludetxt
            //
            this.excludetxt.Location = new System.Drawing.Point(108, 66);
            this.excludetxt.Name = "excludetxt";
            this.excludetxt.Size = new System.Drawing.Size(352, 20);
            this.excludetxt.TabIndex = 5;
            //
            //searchB
            //
            this.searchB.Location = new System.Drawing.Point(466, 10);
            this.searchB.Name = "searchB";
            this.searchB.Size = new System.Drawing.Size(75, 23);
            this.searchB.TabIndex = 6;
            this.searchB.Text = "Search";
            this.searchB.UseVisualStyleBackColor = true;
            this.searchB.Click += new System.EventHandler(this.searchB_Click);
            //
            //listView1
            //
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new System.Drawing.Point(12, 95);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(529, 300);
            this.listView1.TabIndex = 7;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            //
            //columnHeader1
            //
            this.columnHeader1.Text = "File";
            this.columnHeader1.Width = 500;
            //
            //openwithB
            //
            this.openwithB.Location = new System.Drawing.Point(385, 405);
            this.openwithB.Name = "openwithB";
            this.openwithB.Size = new System.Drawing.Size(75, 23);
            this.openwithB.TabIndex = 8;
            this.openwithB.Text = "Open with..";
            this.openwithB.UseVisualStyleBackColor = true;
            this.openwithB.Click += new System.EventHandler(this.openwithB_Click);
            //
            //optionsB
            //
            this.optionsB.Location = new System.Drawing.Point(466, 405);
            this.optionsB.Name = "optionsB";
            this.optionsB.Size = new System.Drawing.Size(75, 23);
            this.optionsB.TabIndex = 9;
            this.optionsB.Text = "Options";
            this.optionsB.UseVisualStyleBackColor = true;
            this.optionsB.Click += new System.EventHandler(this.optionsB_Click);
            //
            //Form1
            //
            this.AcceptButton = this.searchB;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(553, 440);
            this.Controls.Add(this.optionsB);
            this.Controls.Add(this.openwithB);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.searchB);
            this.Controls.Add(this.excludetxt);
            this.Controls.Add(this.excludel);
            this.Controls.Add(this.filescmb);
            this.Controls.Add(this.filesl);
            this.Controls.Add(this.foldercmb);
            this.Controls.Add(this.folderl);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Search Me";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Lets the user pick a program to open a file with, from a list kept per extension in the current
 * user's registry under Software\SearchMe\extensions\<ext>. In that key each value name is a
 * program's file name and its data is the program's full path, and showinfo turns every value into
 * a list row. The constructor fills the list only when the extensions key has subkeys and the
 * extension key has values. Add, Delete and Refresh each clear the list before calling showinfo
 * again, because showinfo only appends rows. Open File starts the selected program with the file
 * path as its argument.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Search_Me
{
    public  class openWith : System.Windows.Forms.Form
    {
        private string ext;
        private string fileName;
        /// <summary>
        /// ext selects the registry key that is read and written, while fileName is only shown in
        /// the title and passed to the chosen program.
        /// </summary>
        public openWith(string ext, string fileName)
        {
            InitializeComponent();
            this.Text = "Open  [[ " + Path.GetFileName(fileName) + " ]]  with..";
            this.ext = ext;
            this.fileName = fileName;
            if (checkKeyExists() && isExtExists(ext)) {
                showinfo(ext);
            }
        }

        private void showinfo(string ext)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\SearchMe\\extensions\\" + ext, true);
            if (key != null) {
                foreach (string itm in key.GetValueNames()) {
                    string id = "HKEY_CURRENT_USER\\Software\\SearchMe\\extensions\\" + ext;
                    // Reads the value through the full HKEY_CURRENT_USER path. If the value is
                    // gone by the time it is read, the row shows the text "null".
                    string val = (string)Registry.GetValue(id, itm, "null");
                    ListViewItem li = new ListViewItem(itm);
                    li.SubItems.Add(val);
                    listView1.Items.Add(li);
                }
                key.Close();
            }
        }

        private bool isExtExists(string ext)
        {
            bool exists = false;
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\SearchMe\\extensions\\" + ext, true);
            if (key != null && key.ValueCount > 0) {
                exists = true;
            }
            if (key != null) {
                key.Close();
            }
            return exists;
        }

        /// <summary>
        /// Returns true only when the extensions key exists and holds at least one subkey, so an
        /// existing but empty key counts as absent.
        /// </summary>
        private bool checkKeyExists()
        {
            bool exists = false;
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\SearchMe\\extensions", true);
            if (key != null && key.SubKeyCount > 0) {
                exists = true;
            }
            if (key != null) {
                key.Close();
            }
            return exists;
        }

        private void addB_Click(System.Object sender, System.EventArgs e)
        {
            // CreateSubKey opens a key that already exists, so these checks only skip redundant
            // creation. After them the extension key is present before a program is stored.
            if (!checkKeyExists()) {
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\SearchMe\\extensions").Close();
            }
            if (!isExtExists(ext)) {
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\SearchMe\\extensions\\" + ext).Close();
            }
            OpenFileDialog op = new OpenFileDialog();
            op.Title = "Select a software to open the file with";
            if (op.ShowDialog() == DialogResult.OK) {
                string id = "HKEY_CURRENT_USER\\Software\\SearchMe\\extensions\\" + ext;
                // The value name is just the program's file name, so picking C:\Tools\edit.exe
                // stores edit.exe = C:\Tools\edit.exe, and a later pick of another edit.exe from a
                // different folder overwrites that row. Cancelling the dialog still refreshes the
                // list.
                Registry.SetValue(id, Path.GetFileName(op.FileName), op.FileName);
            }
            op.Dispose();
            listView1.Items.Clear();
            showinfo(ext);
        }

        private void deleteB_Click(System.Object sender, System.EventArgs e)
        {
            if (listView1.SelectedItems.Count == 1) {
                RegistryKey openKey = Registry.CurrentUser.OpenSubKey("Software\\SearchMe\\extensions\\" + ext, true);
                if (openKey != null) {
                    // The first column holds the registry value name, so deleting by it removes
                    // the selected row's entry.
                    openKey.DeleteValue(listView1.SelectedItems[0].SubItems[0].Text);
                    openKey.Close();
                    listView1.Items.Clear();
                    showinfo(ext);
                }
            }
        }

        private void okB_Click(System.Object sender, System.EventArgs e)
        {
            if (listView1.SelectedItems.Count == 1) {
                // The path is wrapped in double quotes so a file name containing spaces reaches
                // the program as one argument. Because okB carries DialogResult.OK, a modally
                // shown form closes after the click even when no row is selected and nothing is
                // started.
                System.Diagnostics.Process.Start(listView1.SelectedItems[0].SubItems[1].Text, "\"" + fileName + "\"");
            }
        }

        private void refreshB_Click(System.Object sender, System.EventArgs e)
        {
            listView1.Items.Clear();
            if (checkKeyExists() && isExtExists(ext)) {
                showinfo(ext);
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

        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button okB;
        private System.Windows.Forms.Button cancelB;
        private System.Windows.Forms.Button deleteB;
        private System.Windows.Forms.Button addB;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button refreshB;
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(openWith));
            listView1 = new ListView();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            panel1 = new Panel();
            refreshB = new Button();
            deleteB = new Button();
            addB = new Button();
            okB = new Button();
            cancelB = new Button();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // listView1
            // 
            listView1.Columns.AddRange(new ColumnHeader[] {
            columnHeader1,
            columnHeader2});
            listView1.FullRowSelect = true;
            listView1.GridLines = true;
            listView1.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listView1.Location = new System.Drawing.Point(12, 12);
            listView1.MultiSelect = false;
            listView1.Name = "listView1";
            listView1.Size = new System.Drawing.Size(560, 347);
            listView1.TabIndex = 0;
            listView1.TabStop = false;
            listView1.UseCompatibleStateImageBehavior = false;
            listView1.View = View.Details;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "Name";
            columnHeader1.Width = 200;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "Path";
            columnHeader2.Width = 350;
            // 
            // panel1
            // 
            panel1.BackColor = System.Drawing.Color.Silver;
            panel1.Controls.Add(refreshB);
            panel1.Controls.Add(deleteB);
            panel1.Controls.Add(addB);
            panel1.Controls.Add(okB);
            panel1.Controls.Add(cancelB);
            panel1.Location = new System.Drawing.Point(-2, 365);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(588, 48);
            panel1.TabIndex = 1;
            // 
            // refreshB
            // 
            refreshB.Location = new System.Drawing.Point(176, 12);
            refreshB.Name = "refreshB";
            refreshB.Size = new System.Drawing.Size(75, 23);
            refreshB.TabIndex = 4;
            refreshB.Text = "Refresh";
            refreshB.UseVisualStyleBackColor = true;
            refreshB.Click += new System.EventHandler(refreshB_Click);
            // 
            // deleteB
            // 
            deleteB.Location = new System.Drawing.Point(95, 12);
            deleteB.Name = "deleteB";
            deleteB.Size = new System.Drawing.Size(75, 23);
            deleteB.TabIndex = 3;
            deleteB.Text = "Delete";
            deleteB.UseVisualStyleBackColor = true;
            deleteB.Click += new System.EventHandler(deleteB_Click);
            // 
            // addB
            // 
            addB.Location = new System.Drawing.Point(14, 12);
            addB.Name = "addB";
            addB.Size = new System.Drawing.Size(75, 23);
            addB.TabIndex = 2;
            addB.Text = "Add";
            addB.UseVisualStyleBackColor = true;
            addB.Click += new System.EventHandler(addB_Click);
            // 
            // okB
            // 
            okB.DialogResult = DialogResult.OK;
            okB.Location = new System.Drawing.Point(418, 12);
            okB.Name = "okB";
            okB.Size = new System.Drawing.Size(75, 23);
            okB.TabIndex = 1;
            okB.Text = "Open File";
            okB.UseVisualStyleBackColor = true;
            okB.Click += new System.EventHandler(okB_Click);
            // 
            // cancelB
            // 
            cancelB.DialogResult = DialogResult.Cancel;
            cancelB.Location = new System.Drawing.Point(499, 12);
            cancelB.Name = "cancelB";
            cancelB.Size = new System.Drawing.Size(75, 23);
            cancelB.TabIndex = 0;
            cancelB.TabStop = false;
            cancelB.Text = "Cancel";
            cancelB.UseVisualStyleBackColor = true;
            // 
            // openWith
            // 
            AcceptButton = okB;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelB;
            ClientSize = new System.Drawing.Size(584, 412);
            Controls.Add(panel1);
            Controls.Add(listView1);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            Name = "openWith";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Open File With..";
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}

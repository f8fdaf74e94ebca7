/*
 * Adds or removes a per-user shell entry for folders, whose command runs this executable with the
 * clicked folder. Both buttons report any registry error in a message box. On success they reveal
 * a "Done" label, which stays visible afterwards.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Search_Me
{
    /// <summary>
    /// Adds Search Me to the context menu of folders, or takes it out. The entry's command starts
    /// this program with the folder as its first argument.
    /// </summary>
    public class contextmenu : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// The path is relative to HKEY_CURRENT_USER, so the entry affects only the current user.
        /// </summary>
        private const string shellKey = "Software\\Classes\\Directory\\shell\\SearchMe";

        public contextmenu()
        {
            InitializeComponent();
        }

        private void addB_Click(System.Object sender, System.EventArgs e)
        {
            try {
                string id = "HKEY_CURRENT_USER\\" + shellKey;
                // SetValue creates any missing keys. The empty value name sets the key's default
                // value, which becomes the menu text.
                Registry.SetValue(id, "", "Search Me");
                // Both the executable path and %1 are quoted, so paths with spaces reach the
                // program as one argument each. The shell replaces %1 with the folder's path.
                Registry.SetValue(id + "\\command", "", "\"" + Application.ExecutablePath + "\" \"%1\"");
                this.addl.Visible = true;
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Error at adding Search Me to folders context menu");
            }
        }

        private void removeB_Click(System.Object sender, System.EventArgs e)
        {
            try {
                // Passing false means no error is raised when the key is already gone, so removing
                // twice still shows "Done".
                Registry.CurrentUser.DeleteSubKeyTree(shellKey, false);
                this.removel.Visible = true;
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Error at removing Search Me from folders context menu");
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
        private System.Windows.Forms.Button addB;
        private System.Windows.Forms.Label addl;
        private System.Windows.Forms.Button removeB;
        private System.Windows.Forms.Label removel;

        private void InitializeComponent()
        {
            this.addB = new System.Windows.Forms.Button();
            this.addl = new System.Windows.Forms.Label();
            this.removeB = new System.Windows.Forms.Button();
            this.removel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            //addB
            //
            this.addB.Location = new System.Drawing.Point(21, 14);
            this.addB.Name = "addB";
            this.addB.Size = new System.Drawing.Size(193, 23);
            this.addB.TabIndex = 3;
            this.addB.Text = "Add Search Me to folders context menu";
            this.addB.UseVisualStyleBackColor = true;
            this.addB.Click += new System.EventHandler(this.addB_Click);
            //
            //addl
            //
            this.addl.Image = Search_Me.Properties.Resources.accept;
            this.addl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.addl.Location = new System.Drawing.Point(220, 16);
            this.addl.Name = "addl";
            this.addl.Size = new System.Drawing.Size(50, 18);
            this.addl.TabIndex = 4;
            this.addl.Text = "Done";
            this.addl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.addl.Visible = false;
            //
            //removeB
            //
            this.removeB.Location = new System.Drawing.Point(21, 43);
            this.removeB.Name = "removeB";
            this.removeB.Size = new System.Drawing.Size(193, 23);
            this.removeB.TabIndex = 5;
            this.removeB.Text = "Remove Search Me from folders context menu";
            this.removeB.UseVisualStyleBackColor = true;
            this.removeB.Click += new System.EventHandler(this.removeB_Click);
            //
            //removel
            //
            this.removel.Image = Search_Me.Properties.Resources.accept;
            this.removel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.removel.Location = new System.Drawing.Point(220, 45);
            this.removel.Name = "removel";
            this.removel.Size = new System.Drawing.Size(50, 18);
            this.removel.TabIndex = 6;
            this.removel.Text = "Done";
            this.removel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.removel.Visible = false;
            //
            //contextmenu
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.removel);
            this.Controls.Add(this.removeB);
            this.Controls.Add(this.addl);
            this.Controls.Add(this.addB);
            this.Name = "contextmenu";
            this.Size = new System.Drawing.Size(296, 262);
            this.ResumeLayout(false);
        }
    }
}

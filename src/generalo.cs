/*
 * Provides the "General" options page, whose three buttons each erase one saved application
 * setting. Each handler sets its setting to an empty string, saves the settings and shows the
 * matching "Done" label, which InitializeComponent creates hidden. A failure while saving is shown
 * in a message box instead of being thrown. After clearing search paths or file wildcards, the
 * handler also asks an open window named "Form1" to rebuild its combo boxes through fillcmbs, so
 * those lists stop offering the erased entries.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Search_Me
{
    public class generalo : System.Windows.Forms.UserControl
    {
        public generalo()
        {
            InitializeComponent();
        }

        private void sFolderB_Click(System.Object sender, System.EventArgs e)
        {
            // The label is made visible only after Save returns, so a failed save leaves "Done"
            // hidden and shows the error text instead.
            try {
                Search_Me.Properties.Settings.Default.sfolders = string.Empty;
                Search_Me.Properties.Settings.Default.Save();
                this.sFolderl.Visible = true;
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Error at clearing saved search paths");
            }
            // This refresh sits outside the try block, so it runs even when clearing or saving
            // threw. The lookup is by form name and is skipped when no such window is open.
            if (System.Windows.Forms.Application.OpenForms["Form1"] != null) {
                (System.Windows.Forms.Application.OpenForms["Form1"] as Form1).fillcmbs();
            }
        }

        private void clearexcludedB_Click(System.Object sender, System.EventArgs e)
        {
            try {
                // Unlike the other two handlers, this one does not refresh Form1 after clearing.
                Search_Me.Properties.Settings.Default.efolders = string.Empty;
                Search_Me.Properties.Settings.Default.Save();
                this.excludedl.Visible = true;
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Error at clearing saved excluded folders paths");
            }
        }

        private void filesB_Click(System.Object sender, System.EventArgs e)
        {
            try {
                Search_Me.Properties.Settings.Default.filewildcards = string.Empty;
                Search_Me.Properties.Settings.Default.Save();
                this.filesl.Visible = true;
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Error at clearing saved files wildcards");
            }
            if (System.Windows.Forms.Application.OpenForms["Form1"] != null) {
                (System.Windows.Forms.Application.OpenForms["Form1"] as Form1).fillcmbs();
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
        private System.Windows.Forms.Button sFolderB;
        private System.Windows.Forms.Label sFolderl;

        private System.Windows.Forms.Button clearexcludedB;
        private System.Windows.Forms.Label excludedl;
        private System.Windows.Forms.Button filesB;
        private System.Windows.Forms.Label filesl;

        private void InitializeComponent()
        {
            this.sFolderB = new System.Windows.Forms.Button();
            this.sFolderl = new System.Windows.Forms.Label();
            this.clearexcludedB = new System.Windows.Forms.Button();
            this.excludedl = new System.Windows.Forms.Label();
            this.filesB = new System.Windows.Forms.Button();
            this.filesl = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            //sFolderB
            //
            this.sFolderB.Location = new System.Drawing.Point(21, 14);
            this.sFolderB.Name = "sFolderB";
            this.sFolderB.Size = new System.Drawing.Size(193, 23);
            this.sFolderB.TabIndex = 3;
            this.sFolderB.Text = "Clear saved search paths";
            this.sFolderB.UseVisualStyleBackColor = true;
            this.sFolderB.Click += new System.EventHandler(this.sFolderB_Click);
            //
            //sFolderl
            //
            this.sFolderl.Image = Search_Me.Properties.Resources.accept;
            this.sFolderl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.sFolderl.Location = new System.Drawing.Point(220, 16);
            this.sFolderl.Name = "sFolderl";
            this.sFolderl.Size = new System.Drawing.Size(50, 18);
            this.sFolderl.TabIndex = 4;
            this.sFolderl.Text = "Done";
            this.sFolderl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.sFolderl.Visible = false;
            //
            //clearexcludedB
            //
            this.clearexcludedB.Location = new System.Drawing.Point(21, 43);
            this.clearexcludedB.Name = "clearexcludedB";
            this.clearexcludedB.Size = new System.Drawing.Size(193, 23);
            this.clearexcludedB.TabIndex = 5;
            this.clearexcludedB.Text = "Clear saved excluded folders paths";
            this.clearexcludedB.UseVisualStyleBackColor = true;
            this.clearexcludedB.Click += new System.EventHandler(this.clearexcludedB_Click);
            //
            //excludedl
            //
            this.excludedl.Image = Search_Me.Properties.Resources.accept;
            this.excludedl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.excludedl.Location = new System.Drawing.Point(220, 45);
            this.excludedl.Name = "excludedl";
            this.excludedl.Size = new System.Drawing.Size(50, 18);
            this.excludedl.TabIndex = 6;
            this.excludedl.Text = "Done";
            this.excludedl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.excludedl.Visible = false;
            //
            //filesB
            //
            this.filesB.Location = new System.Drawing.Point(21, 72);
            this.filesB.Name = "filesB";
            this.filesB.Size = new System.Drawing.Size(193, 23);
            this.filesB.TabIndex = 9;
            this.filesB.Text = "Clear files wildcards and search";
            this.filesB.UseVisualStyleBackColor = true;
            this.filesB.Click += new System.EventHandler(this.filesB_Click);
            //
            //filesl
            //
            this.filesl.Image = Search_Me.Properties.Resources.accept;
            this.filesl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.filesl.Location = new System.Drawing.Point(220, 74);
            this.filesl.Name = "filesl";
            this.filesl.Size = new System.Drawing.Size(50, 18);
            this.filesl.TabIndex = 10;
            this.filesl.Text = "Done";
            this.filesl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.filesl.Visible = false;
            //
            //generalo
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.filesl);
            this.Controls.Add(this.filesB);
            this.Controls.Add(this.excludedl);
            this.Controls.Add(this.clearexcludedB);
            this.Controls.Add(this.sFolderl);
            this.Controls.Add(this.sFolderB);
            this.Name = "generalo";
            this.Size = new System.Drawing.Size(296, 262);
            this.ResumeLayout(false);
        }
    }
}

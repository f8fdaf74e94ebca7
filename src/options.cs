/*
 * Hosts the options window, which shows one settings page at a time inside panel1. The constructor
 * places a generalo page there first. The General and Context Menu buttons each dispose whatever
 * page panel1 holds before adding a fresh generalo or contextmenu instance.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Search_Me
{
    public class options : System.Windows.Forms.Form
    {
        public options()
        {
            InitializeComponent();
            this.showFirstPanel();
        }
        private void showFirstPanel()
        {
            this.panel1.Controls.Add(new generalo());
        }

        private void generalB_Click(System.Object sender, System.EventArgs e)
        {
            System.Windows.Forms.UserControl uc = new generalo();
            // A new instance is added on each click, so generalo's "Done" labels start hidden
            // again.
            // Disposing the shown page also takes it out of panel1.
            while (this.panel1.Controls.Count > 0) {
                // Always removing index 0 works because each Dispose shrinks the collection, so
                // the loop ends once panel1 is empty.
                this.panel1.Controls[0].Dispose();
            }
            this.panel1.Controls.Clear();
            this.panel1.Controls.Add(uc);
        }

        private void contextmenuB_Click(System.Object sender, System.EventArgs e)
        {
            // As with General, a fresh page is built on every click rather than reusing the
            // previous one.
            System.Windows.Forms.UserControl uc = new contextmenu();
            // Disposing the shown page also takes it out of panel1.
            while (this.panel1.Controls.Count > 0) {
                this.panel1.Controls[0].Dispose();
            }
            this.panel1.Controls.Clear();
            this.panel1.Controls.Add(uc);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button generalB;
        private System.Windows.Forms.Button contextmenuB;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(options));
            this.panel1 = new System.Windows.Forms.Panel();
            this.generalB = new System.Windows.Forms.Button();
            this.contextmenuB = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            //panel1
            //
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(118, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(298, 186);
            this.panel1.TabIndex = 0;
            //
            //generalB
            //
            this.generalB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.generalB.Location = new System.Drawing.Point(12, 12);
            this.generalB.Name = "generalB";
            this.generalB.Size = new System.Drawing.Size(100, 87);
            this.generalB.TabIndex = 1;
            this.generalB.Text = "General";
            this.generalB.UseVisualStyleBackColor = true;
            this.generalB.Click += new System.EventHandler(this.generalB_Click);
            //
            //contextmenuB
            //
            this.contextmenuB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.contextmenuB.Location = new System.Drawing.Point(12, 111);
            this.contextmenuB.Name = "contextmenuB";
            this.contextmenuB.Size = new System.Drawing.Size(100, 87);
            this.contextmenuB.TabIndex = 2;
            this.contextmenuB.Text = "Context Menu";
            this.contextmenuB.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.contextmenuB.UseVisualStyleBackColor = true;
            this.contextmenuB.Click += new System.EventHandler(this.contextmenuB_Click);
            //
            //options
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(428, 210);
            this.Controls.Add(this.contextmenuB);
            this.Controls.Add(this.generalB);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Name = "options";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Search Me Options";
            this.ResumeLayout(false);
        }
    }
}

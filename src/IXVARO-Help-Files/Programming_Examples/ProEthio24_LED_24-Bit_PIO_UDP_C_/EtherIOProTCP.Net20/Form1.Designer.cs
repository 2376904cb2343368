using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EtherIOProTCP
{
    partial class Form1
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tbDestinationPort = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsddModules = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbExit = new System.Windows.Forms.ToolStripButton();
            this.lDeviceIP = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tmrCheckAvailable = new System.Windows.Forms.Timer(this.components);
            this.TestTextBoxUDP = new System.Windows.Forms.TextBox();
            this.cbGPIOPortUDP = new System.Windows.Forms.ComboBox();
            this.btnGPIOTestUDP = new System.Windows.Forms.Button();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSearch,
            this.toolStripLabel1,
            this.tbDestinationPort,
            this.toolStripSeparator2,
            this.tsddModules,
            this.toolStripSeparator1,
            this.tsbExit});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(636, 25);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbSearch
            // 
            this.tsbSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSearch.Image = global::EtherIOProTCP.Properties.Resources.Binoculars;
            this.tsbSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSearch.Name = "tsbSearch";
            this.tsbSearch.Size = new System.Drawing.Size(23, 22);
            this.tsbSearch.Text = "Scan for Modules";
            this.tsbSearch.Click += new System.EventHandler(this.Module_Scan);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(29, 22);
            this.toolStripLabel1.Text = "Port";
            // 
            // tbDestinationPort
            // 
            this.tbDestinationPort.Name = "tbDestinationPort";
            this.tbDestinationPort.Size = new System.Drawing.Size(40, 25);
            this.tbDestinationPort.Text = "2424";
            this.tbDestinationPort.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsddModules
            // 
            this.tsddModules.AutoSize = false;
            this.tsddModules.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsddModules.Image = ((System.Drawing.Image)(resources.GetObject("tsddModules.Image")));
            this.tsddModules.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddModules.Name = "tsddModules";
            this.tsddModules.Size = new System.Drawing.Size(300, 22);
            this.tsddModules.Text = "No modules found";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbExit
            // 
            this.tsbExit.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbExit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbExit.Image = ((System.Drawing.Image)(resources.GetObject("tsbExit.Image")));
            this.tsbExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbExit.Name = "tsbExit";
            this.tsbExit.Size = new System.Drawing.Size(23, 22);
            this.tsbExit.Text = "Exit";
            this.tsbExit.Click += new System.EventHandler(this.tsbExit_Click);
            // 
            // lDeviceIP
            // 
            this.lDeviceIP.Location = new System.Drawing.Point(529, 9);
            this.lDeviceIP.Name = "lDeviceIP";
            this.lDeviceIP.Size = new System.Drawing.Size(95, 13);
            this.lDeviceIP.TabIndex = 3;
            this.lDeviceIP.Text = "000.000.000.000";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(428, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Device IP Address";
            // 
            // tmrCheckAvailable
            // 
            this.tmrCheckAvailable.Tick += new System.EventHandler(this.tmrCheckAvailable_Tick);
            // 
            // TestTextBoxUDP
            // 
            this.TestTextBoxUDP.Location = new System.Drawing.Point(408, 55);
            this.TestTextBoxUDP.Multiline = true;
            this.TestTextBoxUDP.Name = "TestTextBoxUDP";
            this.TestTextBoxUDP.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TestTextBoxUDP.Size = new System.Drawing.Size(216, 93);
            this.TestTextBoxUDP.TabIndex = 14;
            this.TestTextBoxUDP.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TestTextBoxUDP_MouseDoubleClick);
            // 
            // cbGPIOPortUDP
            // 
            this.cbGPIOPortUDP.FormattingEnabled = true;
            this.cbGPIOPortUDP.Items.AddRange(new object[] {
            "Port A",
            "Port B",
            "Port C"});
            this.cbGPIOPortUDP.Location = new System.Drawing.Point(12, 55);
            this.cbGPIOPortUDP.Name = "cbGPIOPortUDP";
            this.cbGPIOPortUDP.Size = new System.Drawing.Size(121, 21);
            this.cbGPIOPortUDP.TabIndex = 13;
            this.cbGPIOPortUDP.Text = "Port A";
            // 
            // btnGPIOTestUDP
            // 
            this.btnGPIOTestUDP.Location = new System.Drawing.Point(197, 53);
            this.btnGPIOTestUDP.Name = "btnGPIOTestUDP";
            this.btnGPIOTestUDP.Size = new System.Drawing.Size(116, 23);
            this.btnGPIOTestUDP.TabIndex = 12;
            this.btnGPIOTestUDP.Text = "GPIO Test";
            this.btnGPIOTestUDP.UseVisualStyleBackColor = true;
            this.btnGPIOTestUDP.Click += new System.EventHandler(this.btnGPIOTestUDP_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(636, 167);
            this.Controls.Add(this.lDeviceIP);
            this.Controls.Add(this.TestTextBoxUDP);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.cbGPIOPortUDP);
            this.Controls.Add(this.btnGPIOTestUDP);
            this.Name = "Form1";
            this.Text = "UDP GPIO Test";
            this.Activated += new System.EventHandler(this.Form1_Activated);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private ToolStrip toolStrip1;
        private ToolStripButton tsbSearch;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox tbDestinationPort;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripDropDownButton tsddModules;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsbExit;

        private Label lDeviceIP;
        private Label label1;
        private Timer tmrCheckAvailable;

        private TextBox TestTextBoxUDP;
        private ComboBox cbGPIOPortUDP;
        private Button btnGPIOTestUDP;
    }
}

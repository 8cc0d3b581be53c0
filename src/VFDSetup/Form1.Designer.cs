#pragma warning disable 1591

namespace VFDSetup
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.communicationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.com_COM1 = new System.Windows.Forms.ToolStripMenuItem();
            this.com_COM2 = new System.Windows.Forms.ToolStripMenuItem();
            this.com_COM3 = new System.Windows.Forms.ToolStripMenuItem();
            this.com_COM4 = new System.Windows.Forms.ToolStripMenuItem();
            this.com_COM5 = new System.Windows.Forms.ToolStripMenuItem();
            this.com_COM6 = new System.Windows.Forms.ToolStripMenuItem();
            this.com_COM7 = new System.Windows.Forms.ToolStripMenuItem();
            this.com_COM8 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.com_Autoconnect = new System.Windows.Forms.ToolStripMenuItem();
            this.parametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modifyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.resetToDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modifyWorkingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NewCurveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.stopAtAlarmToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_APMActive = new System.Windows.Forms.ToolStripMenuItem();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.tb_Frequency = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tb_Power = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.timer3 = new System.Windows.Forms.Timer(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.lbl_ID = new System.Windows.Forms.Label();
            this.timer4 = new System.Windows.Forms.Timer(this.components);
            this.btn_MaxAlarm = new System.Windows.Forms.RadioButton();
            this.btn_MinAlarm = new System.Windows.Forms.RadioButton();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 150;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.communicationToolStripMenuItem,
            this.parametersToolStripMenuItem,
            this.pToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.menu_APMActive});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.ShowItemToolTips = true;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_Save,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // Menu_Save
            // 
            this.Menu_Save.Name = "Menu_Save";
            resources.ApplyResources(this.Menu_Save, "Menu_Save");
            this.Menu_Save.Click += new System.EventHandler(this.saveToolStripMenuItem1_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // communicationToolStripMenuItem
            // 
            this.communicationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.com_COM1,
            this.com_COM2,
            this.com_COM3,
            this.com_COM4,
            this.com_COM5,
            this.com_COM6,
            this.com_COM7,
            this.com_COM8,
            this.toolStripSeparator3,
            this.com_Autoconnect});
            this.communicationToolStripMenuItem.Name = "communicationToolStripMenuItem";
            resources.ApplyResources(this.communicationToolStripMenuItem, "communicationToolStripMenuItem");
            // 
            // com_COM1
            // 
            resources.ApplyResources(this.com_COM1, "com_COM1");
            this.com_COM1.Name = "com_COM1";
            this.com_COM1.Click += new System.EventHandler(this.com_COM1_Click);
            // 
            // com_COM2
            // 
            resources.ApplyResources(this.com_COM2, "com_COM2");
            this.com_COM2.Name = "com_COM2";
            this.com_COM2.Click += new System.EventHandler(this.com_COM1_Click);
            // 
            // com_COM3
            // 
            resources.ApplyResources(this.com_COM3, "com_COM3");
            this.com_COM3.Name = "com_COM3";
            this.com_COM3.Click += new System.EventHandler(this.com_COM1_Click);
            // 
            // com_COM4
            // 
            resources.ApplyResources(this.com_COM4, "com_COM4");
            this.com_COM4.Name = "com_COM4";
            this.com_COM4.Click += new System.EventHandler(this.com_COM1_Click);
            // 
            // com_COM5
            // 
            resources.ApplyResources(this.com_COM5, "com_COM5");
            this.com_COM5.Name = "com_COM5";
            this.com_COM5.Click += new System.EventHandler(this.com_COM1_Click);
            // 
            // com_COM6
            // 
            resources.ApplyResources(this.com_COM6, "com_COM6");
            this.com_COM6.Name = "com_COM6";
            this.com_COM6.Click += new System.EventHandler(this.com_COM1_Click);
            // 
            // com_COM7
            // 
            resources.ApplyResources(this.com_COM7, "com_COM7");
            this.com_COM7.Name = "com_COM7";
            this.com_COM7.Click += new System.EventHandler(this.com_COM1_Click);
            // 
            // com_COM8
            // 
            resources.ApplyResources(this.com_COM8, "com_COM8");
            this.com_COM8.Name = "com_COM8";
            this.com_COM8.Click += new System.EventHandler(this.com_COM1_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // com_Autoconnect
            // 
            this.com_Autoconnect.Name = "com_Autoconnect";
            resources.ApplyResources(this.com_Autoconnect, "com_Autoconnect");
            this.com_Autoconnect.Click += new System.EventHandler(this.com_Autoconnect_Click);
            // 
            // parametersToolStripMenuItem
            // 
            this.parametersToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.modifyToolStripMenuItem,
            this.toolStripSeparator4,
            this.resetToDefaultToolStripMenuItem});
            this.parametersToolStripMenuItem.Name = "parametersToolStripMenuItem";
            resources.ApplyResources(this.parametersToolStripMenuItem, "parametersToolStripMenuItem");
            // 
            // modifyToolStripMenuItem
            // 
            this.modifyToolStripMenuItem.Name = "modifyToolStripMenuItem";
            resources.ApplyResources(this.modifyToolStripMenuItem, "modifyToolStripMenuItem");
            this.modifyToolStripMenuItem.Click += new System.EventHandler(this.modifyToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // resetToDefaultToolStripMenuItem
            // 
            this.resetToDefaultToolStripMenuItem.Name = "resetToDefaultToolStripMenuItem";
            resources.ApplyResources(this.resetToDefaultToolStripMenuItem, "resetToDefaultToolStripMenuItem");
            this.resetToDefaultToolStripMenuItem.Click += new System.EventHandler(this.resetToDefaultToolStripMenuItem_Click);
            // 
            // pToolStripMenuItem
            // 
            this.pToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.modifyWorkingToolStripMenuItem,
            this.NewCurveToolStripMenuItem,
            this.toolStripSeparator2,
            this.stopAtAlarmToolStripMenuItem});
            this.pToolStripMenuItem.Name = "pToolStripMenuItem";
            resources.ApplyResources(this.pToolStripMenuItem, "pToolStripMenuItem");
            // 
            // modifyWorkingToolStripMenuItem
            // 
            this.modifyWorkingToolStripMenuItem.Name = "modifyWorkingToolStripMenuItem";
            resources.ApplyResources(this.modifyWorkingToolStripMenuItem, "modifyWorkingToolStripMenuItem");
            this.modifyWorkingToolStripMenuItem.Click += new System.EventHandler(this.modifyWorkingToolStripMenuItem_Click);
            // 
            // NewCurveToolStripMenuItem
            // 
            this.NewCurveToolStripMenuItem.Name = "NewCurveToolStripMenuItem";
            resources.ApplyResources(this.NewCurveToolStripMenuItem, "NewCurveToolStripMenuItem");
            this.NewCurveToolStripMenuItem.Click += new System.EventHandler(this.NewCurveToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // stopAtAlarmToolStripMenuItem
            // 
            this.stopAtAlarmToolStripMenuItem.CheckOnClick = true;
            this.stopAtAlarmToolStripMenuItem.Name = "stopAtAlarmToolStripMenuItem";
            resources.ApplyResources(this.stopAtAlarmToolStripMenuItem, "stopAtAlarmToolStripMenuItem");
            this.stopAtAlarmToolStripMenuItem.Click += new System.EventHandler(this.stopAtAlarmToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // menu_APMActive
            // 
            this.menu_APMActive.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.menu_APMActive.BackColor = System.Drawing.Color.Red;
            this.menu_APMActive.Name = "menu_APMActive";
            resources.ApplyResources(this.menu_APMActive, "menu_APMActive");
            this.menu_APMActive.Click += new System.EventHandler(this.menu_APMActive_Click);
            // 
            // timer2
            // 
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // tb_Frequency
            // 
            this.tb_Frequency.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tb_Frequency, "tb_Frequency");
            this.tb_Frequency.Name = "tb_Frequency";
            this.tb_Frequency.ReadOnly = true;
            this.tb_Frequency.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tb_Power
            // 
            this.tb_Power.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tb_Power, "tb_Power");
            this.tb_Power.Name = "tb_Power";
            this.tb_Power.ReadOnly = true;
            this.tb_Power.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // timer3
            // 
            this.timer3.Interval = 1000;
            this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label5.Name = "label5";
            // 
            // lbl_ID
            // 
            resources.ApplyResources(this.lbl_ID, "lbl_ID");
            this.lbl_ID.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lbl_ID.Name = "lbl_ID";
            // 
            // timer4
            // 
            this.timer4.Tick += new System.EventHandler(this.timer4_Tick);
            // 
            // btn_MaxAlarm
            // 
            this.btn_MaxAlarm.AutoCheck = false;
            resources.ApplyResources(this.btn_MaxAlarm, "btn_MaxAlarm");
            this.btn_MaxAlarm.Checked = true;
            this.btn_MaxAlarm.ForeColor = System.Drawing.Color.Red;
            this.btn_MaxAlarm.Name = "btn_MaxAlarm";
            this.btn_MaxAlarm.UseVisualStyleBackColor = true;
            // 
            // btn_MinAlarm
            // 
            this.btn_MinAlarm.AutoCheck = false;
            resources.ApplyResources(this.btn_MinAlarm, "btn_MinAlarm");
            this.btn_MinAlarm.Checked = true;
            this.btn_MinAlarm.ForeColor = System.Drawing.Color.Red;
            this.btn_MinAlarm.Name = "btn_MinAlarm";
            this.btn_MinAlarm.UseVisualStyleBackColor = true;
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btn_MinAlarm);
            this.Controls.Add(this.btn_MaxAlarm);
            this.Controls.Add(this.lbl_ID);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tb_Frequency);
            this.Controls.Add(this.tb_Power);
            this.Controls.Add(this.menuStrip1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form1_Paint);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem communicationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NewCurveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Menu_Save;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.TextBox tb_Frequency;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tb_Power;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem com_COM1;
        private System.Windows.Forms.ToolStripMenuItem com_COM2;
        private System.Windows.Forms.ToolStripMenuItem com_COM3;
        private System.Windows.Forms.ToolStripMenuItem com_COM4;
        private System.Windows.Forms.ToolStripMenuItem com_COM5;
        private System.Windows.Forms.ToolStripMenuItem com_COM6;
        private System.Windows.Forms.ToolStripMenuItem com_COM7;
        private System.Windows.Forms.ToolStripMenuItem com_COM8;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.Timer timer3;
        private System.Windows.Forms.ToolStripMenuItem menu_APMActive;
        private System.Windows.Forms.ToolStripMenuItem parametersToolStripMenuItem;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lbl_ID;
        private System.Windows.Forms.Timer timer4;
        private System.Windows.Forms.RadioButton btn_MaxAlarm;
        private System.Windows.Forms.RadioButton btn_MinAlarm;
        private System.Windows.Forms.ToolStripMenuItem stopAtAlarmToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem modifyWorkingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem modifyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetToDefaultToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem com_Autoconnect;
    }
}

/*
 * A start-up dialog where the user picks how to get a curve: measure it, make it, or import it
 * from a file or from APM. The radio handlers record the choice in action and enable only the
 * inputs it uses. Continue checks the point count in make-curve mode, saves the combo indexes and
 * closes with OK. The caller reads Action, Points, MinFreq and MaxFreq after the dialog returns.
 */
namespace VFDSetup
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class StartUp : Form
    {
        /// <summary>
        /// Starts as measure-curve to match radioMeasureCurve, which InitializeComponent checks by
        /// default.
        /// </summary>
        private int action = _MEASURE_CURVE;
        private Button btnCancel;
        private Button btnContinue;
        private ComboBox cb_MaxFreq;
        private ComboBox cb_MinFreq;
        private IContainer components = null;
        /// <summary>
        /// The codes the radio handlers store in action.
        /// </summary>
        public const int _IMPORT_APM = 30;
        public const int _IMPORT_FILE = 20;
        public const int _MAKE_CURVE = 10;
        public const int _MEASURE_CURVE = 40;
        public const int _MODIFY_WORKING = 60;
        public const int _PARAMETERS = 50;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        /// <summary>
        /// These hold combo-box indexes, not hertz: 5 selects "80" in the max list and 1 selects
        /// "20" in the min list.
        /// </summary>
        private int maxFreq = 5;
        private int minFreq = 1;
        /// <summary>
        /// Matches the "5" the constructor puts in tbPoints, and is returned unchanged unless
        /// make-curve is chosen.
        /// </summary>
        private int points = 5;
        private RadioButton radioImportAPM;
        private RadioButton radioImportFile;
        private RadioButton radioMakeCurve;
        private RadioButton radioMeasureCurve;
        private TextBox tbPoints;

        public StartUp()
        {
            this.InitializeComponent();
            this.tbPoints.Text = "5";
            this.cb_MinFreq.SelectedIndex = this.minFreq;
            this.cb_MaxFreq.SelectedIndex = this.maxFreq;
        }

        /// <summary>
        /// Takes the values and closes the dialog with OK. The frequencies are read even from
        /// disabled controls.
        /// </summary>
        private void btnContinue_Click(object sender, EventArgs e)
        {
            // Make curve needs 2 to 10 points; else the dialog stays open.
            if (this.action == _MAKE_CURVE && (!int.TryParse(this.tbPoints.Text, out this.points) || this.points < 2 || this.points > 10))
            {
                // TryParse has already overwritten points at this point, so a non-number leaves
                // Points at 0 until a valid Continue.
                MessageBox.Show("#points must be a whole number from 2 to 10.", "Error");
                return;
            }
            // The index maps to hertz as 10*(i+1) for the min list and 30+10*i for the max list.
            this.minFreq = this.cb_MinFreq.SelectedIndex;
            this.maxFreq = this.cb_MaxFreq.SelectedIndex;
            // btnContinue has DialogResult.None, so the dialog closes only here, after validation
            // passes.
            this.DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposing)
            {
                base.Dispose(false);
                return;
            }
            try
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void InitializeComponent()
        {
            this.radioMakeCurve = new RadioButton();
            this.radioImportFile = new RadioButton();
            this.radioImportAPM = new RadioButton();
            this.radioMeasureCurve = new RadioButton();
            this.btnContinue = new Button();
            this.btnCancel = new Button();
            this.tbPoints = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.cb_MaxFreq = new ComboBox();
            this.cb_MinFreq = new ComboBox();
            base.SuspendLayout();
            this.radioMakeCurve.AutoSize = true;
            this.radioMakeCurve.Location = new Point(31, 75);
            this.radioMakeCurve.Name = "radioMakeCurve";
            this.radioMakeCurve.Size = new Size(82, 17);
            this.radioMakeCurve.TabIndex = 0;
            this.radioMakeCurve.Text = "Make curve";
            this.radioMakeCurve.UseVisualStyleBackColor = true;
            this.radioMakeCurve.CheckedChanged += new EventHandler(this.radioMakeCurve_CheckedChanged);
            this.radioImportFile.AutoSize = true;
            this.radioImportFile.Location = new Point(31, 145);
            this.radioImportFile.Name = "radioImportFile";
            this.radioImportFile.Size = new Size(123, 17);
            this.radioImportFile.TabIndex = 1;
            this.radioImportFile.Text = "Import curve from file";
            this.radioImportFile.UseVisualStyleBackColor = true;
            this.radioImportFile.CheckedChanged += new EventHandler(this.radioImportFile_CheckedChanged);
            this.radioImportAPM.AutoSize = true;
            this.radioImportAPM.Location = new Point(31, 169);
            this.radioImportAPM.Name = "radioImportAPM";
            this.radioImportAPM.Size = new Size(133, 17);
            this.radioImportAPM.TabIndex = 2;
            this.radioImportAPM.Text = "Import curve from APM";
            this.radioImportAPM.UseVisualStyleBackColor = true;
            this.radioImportAPM.Click += new EventHandler(this.radioImportFile_CheckedChanged);
            this.radioMeasureCurve.AutoSize = true;
            this.radioMeasureCurve.Checked = true;
            this.radioMeasureCurve.Location = new Point(31, 52);
            this.radioMeasureCurve.Name = "radioMeasureCurve";
            this.radioMeasureCurve.Size = new Size(96, 17);
            this.radioMeasureCurve.TabIndex = 3;
            this.radioMeasureCurve.TabStop = true;
            this.radioMeasureCurve.Text = "Measure curve";
            this.radioMeasureCurve.UseVisualStyleBackColor = true;
            this.radioMeasureCurve.Click += new EventHandler(this.radioImportFile_CheckedChanged);
            this.btnContinue.DialogResult = DialogResult.None;
            this.btnContinue.Location = new Point(199, 227);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new Size(75, 23);
            this.btnContinue.TabIndex = 4;
            this.btnContinue.Text = "Continue ->";
            this.btnContinue.UseVisualStyleBackColor = true;
            this.btnContinue.Click += new EventHandler(this.btnContinue_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(15, 227);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.tbPoints.Enabled = false;
            this.tbPoints.Location = new Point(195, 49);
            this.tbPoints.Name = "tbPoints";
            this.tbPoints.Size = new Size(39, 20);
            this.tbPoints.TabIndex = 6;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(150, 53);
            this.label1.Name = "label1";
            this.label1.Size = new Size(42, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "#points";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(138, 79);
            this.label2.Name = "label2";
            this.label2.Size = new Size(51, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Min Freq.";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(254, 79);
            this.label3.Name = "label3";
            this.label3.Size = new Size(20, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Hz";
            this.label4.AutoSize = true;
            this.label4.Location = new Point(254, 105);
            this.label4.Name = "label4";
            this.label4.Size = new Size(20, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "Hz";
            this.label5.AutoSize = true;
            this.label5.Location = new Point(138, 105);
            this.label5.Name = "label5";
            this.label5.Size = new Size(54, 13);
            this.label5.TabIndex = 13;
            this.label5.Text = "Max Freq.";
            this.cb_MaxFreq.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_MaxFreq.FormattingEnabled = true;
            this.cb_MaxFreq.Items.AddRange(new object[] { "30", "40", "50", "60", "70", "80", "90", "100", "110", "120", "130", "140", "150" });
            this.cb_MaxFreq.Location = new Point(195, 105);
            this.cb_MaxFreq.Name = "cb_MaxFreq";
            this.cb_MaxFreq.Size = new Size(53, 21);
            this.cb_MaxFreq.TabIndex = 14;
            this.cb_MinFreq.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_MinFreq.FormattingEnabled = true;
            this.cb_MinFreq.Items.AddRange(new object[] { "10", "20", "30", "40", "50", "60", "70", "80", "90", "100" });
            this.cb_MinFreq.Location = new Point(195, 78);
            this.cb_MinFreq.Name = "cb_MinFreq";
            this.cb_MinFreq.Size = new Size(53, 21);
            this.cb_MinFreq.TabIndex = 15;
            base.AcceptButton = this.btnContinue;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(292, 273);
            base.Controls.Add(this.cb_MinFreq);
            base.Controls.Add(this.cb_MaxFreq);
            base.Controls.Add(this.label5);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.tbPoints);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnContinue);
            base.Controls.Add(this.radioMeasureCurve);
            base.Controls.Add(this.radioImportAPM);
            base.Controls.Add(this.radioImportFile);
            base.Controls.Add(this.radioMakeCurve);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "StartUp";
            this.SizeGripStyle = SizeGripStyle.Hide;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "StartUp";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        public int Action
        {
            get
            {
                return this.action;
            }
        }

        public int MaxFreq
        {
            get
            {
                return this.maxFreq;
            }
        }

        public int MinFreq
        {
            get
            {
                return this.minFreq;
            }
        }

        public int Points
        {
            get
            {
                return this.points;
            }
        }

        /// <summary>
        /// Import-file calls this on CheckedChanged, while APM and measure call it on Click. Any
        /// sender other than the two import buttons counts as measure-curve, the only case that
        /// re-enables the frequency boxes.
        /// </summary>
        private void radioImportFile_CheckedChanged(object sender, EventArgs e)
        {
            this.tbPoints.Enabled = false;
            this.cb_MinFreq.Enabled = false;
            this.cb_MaxFreq.Enabled = false;
            RadioButton button = (RadioButton) sender;
            if (button.Equals(this.radioImportFile))
            {
                this.action = _IMPORT_FILE;
            }
            else if (button.Equals(this.radioImportAPM))
            {
                this.action = _IMPORT_APM;
            }
            else
            {
                this.action = _MEASURE_CURVE;
                this.cb_MinFreq.Enabled = true;
                this.cb_MaxFreq.Enabled = true;
            }
        }

        /// <summary>
        /// Make-curve is the only mode that enables the #points box, so it is the only mode whose
        /// point count Continue validates.
        /// </summary>
        private void radioMakeCurve_CheckedChanged(object sender, EventArgs e)
        {
            this.tbPoints.Enabled = true;
            this.cb_MinFreq.Enabled = true;
            this.cb_MaxFreq.Enabled = true;
            this.action = _MAKE_CURVE;
        }
    }
}

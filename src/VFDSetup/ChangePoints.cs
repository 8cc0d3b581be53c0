/*
 * Windows Forms dialog that closes with OK through its Done button. On load it shows the Id of the
 * APM it holds. Its paint and mouse handlers share three ten-point arrays, the index of the
 * selected point, and the offsets and previous position and label kept while a point is dragged.
 */
namespace VFDSetup
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Zusammenfassung für ChangePoints.
	/// </summary>
	public partial class ChangePoints : System.Windows.Forms.Form{

		private System.Windows.Forms.Label label1;
		private APM apm;
		private Point[] max;
		private Point[] min;
		private Point[] curve;
		private int byPointSelected;
		private int pointSelected;
		private int pointOffset_x,pointOffset_y;
		private int oldpoint_x,oldpoint_y;
		private String oldlbl;
		/// <summary>
		/// Same plot layout values as MeasureCurve, whose static DrawAxes draws the axes from its
		/// own copies of these constants.
		/// </summary>
		const int _TOP=100;
		const int _Y_AXIS=80;
		const int _X_AXIS=500;
		const int _RIGHT=680;
		const int _ARROW=5;
		const int _SPACE=40;
		private System.Windows.Forms.Label lbl_ID;
		private System.Windows.Forms.Button btn_Done;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ChangePoints(){
			//
			// Erforderlich für die Unterstützung des Windows Form-Designer
			//
			InitializeComponent();

			// Ten entries, matching the ten setpoint rows MeasureCurve can hold.
			max=new Point[10];
			min=new Point[10];
			curve=new Point[10];
			byPointSelected=0;
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing ){
			if( disposing ){
				if (components != null){
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent(){
			this.label1 = new System.Windows.Forms.Label();
			this.lbl_ID = new System.Windows.Forms.Label();
			this.btn_Done = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(21, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "ID:";
			// 
			// lbl_ID
			// 
			this.lbl_ID.AutoSize = true;
			this.lbl_ID.Location = new System.Drawing.Point(40, 14);
			this.lbl_ID.Name = "lbl_ID";
			this.lbl_ID.Size = new System.Drawing.Size(24, 13);
			this.lbl_ID.TabIndex = 3;
			this.lbl_ID.Text = "ID1";
			this.lbl_ID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btn_Done
			// 
			this.btn_Done.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btn_Done.Location = new System.Drawing.Point(719, 546);
			this.btn_Done.Name = "btn_Done";
			this.btn_Done.Size = new System.Drawing.Size(75, 23);
			this.btn_Done.TabIndex = 1;
			this.btn_Done.Text = "Done";
			this.btn_Done.UseVisualStyleBackColor = true;
			this.btn_Done.Click += new System.EventHandler(this.btn_Done_Click);
			// 
			// ChangePoints
			// 
			this.AcceptButton = this.btn_Done;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(807, 581);
			this.Controls.Add(this.btn_Done);
			this.Controls.Add(this.lbl_ID);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChangePoints";
			this.Text = "Change Points";
			this.Load += new System.EventHandler(this.ChangePoints_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ChangePoints_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.ChangePoints_Paint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ChangePoints_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ChangePoints_MouseMove);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void ChangePoints_Load(object sender, System.EventArgs e)
		{
			// apm is assigned by CopyAPM2Form, which is called before the form is shown.
			lbl_ID.Text=apm.Id;
		}
	}
}

/*
 * Borderless pop-up for editing one text value. SetText stores a string that Load puts into the
 * text box, and GetText reads the box after the dialog closes. Two zero-size buttons act as the
 * form's accept and cancel buttons, so Enter closes it with OK and Escape closes it with Cancel.
 */
namespace VFDSetup
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Zusammenfassung für ResponsTime.
	/// </summary>
	public class ResponsTime : System.Windows.Forms.Form{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tb_Tr;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private String s;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ResponsTime(){
			//
			// Erforderlich für die Unterstützung des Windows Form-Designer
			//
			InitializeComponent();

			s="";

		}
		/// <summary>
		/// Takes effect only if called before the form loads.
		/// </summary>
		public void SetText(String str){
			s=str;
		}
		/// <summary>
		/// Returns the box text as typed, without parsing it.
		/// </summary>
		public String GetText(){
			return tb_Tr.Text;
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
			this.label2 = new System.Windows.Forms.Label();
			this.tb_Tr = new System.Windows.Forms.TextBox();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(23, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Tr :";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(109, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(12, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "s";
			// 
			// tb_Tr
			// 
			this.tb_Tr.Location = new System.Drawing.Point(36, 9);
			this.tb_Tr.Name = "tb_Tr";
			this.tb_Tr.Size = new System.Drawing.Size(67, 20);
			this.tb_Tr.TabIndex = 1;
			this.tb_Tr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// button1
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button1.ForeColor = System.Drawing.SystemColors.Control;
			this.button1.Location = new System.Drawing.Point(3, 26);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(0, 0);
			this.button1.TabIndex = 3;
			this.button1.Text = " ";
			this.button1.UseVisualStyleBackColor = true;
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.Location = new System.Drawing.Point(112, 32);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(0, 0);
			this.button2.TabIndex = 4;
			this.button2.Text = "button2";
			this.button2.UseVisualStyleBackColor = true;
			// 
			// ResponsTime
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlDark;
			this.CancelButton = this.button2;
			this.ClientSize = new System.Drawing.Size(133, 40);
			this.ControlBox = false;
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.tb_Tr);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ResponsTime";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "ResponsTime";
			this.Load += new System.EventHandler(this.ResponsTime_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void ResponsTime_Load(object sender, System.EventArgs e)
		{
			tb_Tr.Text=s;
		}
	}
}

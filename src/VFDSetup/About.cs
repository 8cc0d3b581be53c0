namespace VFDSetup {
	using System.ComponentModel;
	
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	
	public class About : System.Windows.Forms.Form {
		private System.Windows.Forms.Label label1;

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;

		/// <summary>
		/// Set as both AcceptButton and CancelButton with DialogResult OK, so Enter, Escape and a
		/// click all close the dialog with OK.
		/// </summary>
		private System.Windows.Forms.Button button1;

		private System.ComponentModel.Container components;

		public About() {
			//
			// Required for Windows Form Designer support
			//
			try {
				InitializeComponent();
			}

			catch {
				// Disposes the partly built form before rethrowing, so controls already created
				// are released.
				base.Dispose(true);
				throw;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			label1.AutoSize = true;
			label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 16f,
				(System.Drawing.FontStyle.Bold), (System.Drawing.GraphicsUnit.Point), ((byte)(0)));
			label1.Location = new System.Drawing.Point(51,27);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(121,26);
			label1.TabIndex = 0;
			label1.Text = "VFDSetup";
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(56,60);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(60,13);
			label2.TabIndex = 1;
			label2.Text = "Version 1.4";
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(56,95);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(184,13);
			label3.TabIndex = 2;
			label3.Text = "Copyright Example Devices Ltd 2008";
			button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			button1.Location = new System.Drawing.Point(97,132);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(75,23);
			button1.TabIndex = 3;
			button1.Text = "OK";
			button1.UseVisualStyleBackColor = true;
			AcceptButton = button1;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f,13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = button1;
			ClientSize = new System.Drawing.Size(268,177);
			this.Controls.Add(button1);
			this.Controls.Add(label3);
			this.Controls.Add(label2);
			this.Controls.Add(label1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			this.Name = "About";
			Text = "About";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion //Windows Form Designer generated code
		protected override void Dispose(bool b) {
			if (b) {
				try {
					if (components != null) {
						components.Dispose();
					}
				}

				
				finally {
					// Runs in finally so the base form is disposed even if disposing components
					// throws.
					base.Dispose(true);
				}
			}

			else {
				base.Dispose(false);
			}
		}
	}
}

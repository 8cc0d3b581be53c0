/*
 * Records a curve of setpoints from streamed readings. Call CopyAPM2Form before the form loads or
 * paints, because both read apm. Each ShowMeasurement call clamps, plots and stores one frequency
 * and power reading in the current setpoint's row. Set takes the latest reading as that row's
 * setpoint, and New opens the next row. The Setpoints button or the P key writes the chosen
 * setpoints into apm, and CopyForm2APM then copies them out to the caller's APM.
 */
namespace VFDSetup
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Zusammenfassung für MeasureCurve.
	/// </summary>
	public class MeasureCurve : System.Windows.Forms.Form{
		private System.Windows.Forms.Button btn_Set;
		private System.Windows.Forms.Button btn_New;
		private System.Windows.Forms.Button btn_Setpoints;
		private System.Windows.Forms.Label label1;
		private APM apm;
		const int _TOP=100;
		const int _Y_AXIS=80;
		const int _X_AXIS=500;
		const int _RIGHT=680;
		const int _ARROW=5;
		const int _SPACE=40;
		/// <summary>
		/// One row of 16 readings per setpoint, ten rows at most. Only row 0 exists at first, and
		/// btn_New allocates each later row.
		/// </summary>
		private int[][] Power;
		private int[][] Frequency;
		private int points;
		/// <summary>
		/// Number of filled slots in each row. It stops at 16 while the ring of slots keeps
		/// wrapping.
		/// </summary>
		private int[] Measurements;
		/// <summary>
		/// Next slot to write in the current row. It wraps from 15 back to 0.
		/// </summary>
		private int measurement;
		private System.Windows.Forms.Label lbl_Id;
		private int old_x,old_y;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// True once Set has chosen a setpoint for the current row.
		/// </summary>
		private bool bSet;
		private bool bOutOfRange;
		private int[] Points_Frequency;
		private int[] Points_Power;
		
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MeasureCurve(){
			//
			// Erforderlich für die Unterstützung des Windows Form-Designer
			//
			InitializeComponent();

			Power=new Int32[10][];
			Power[0]=new Int32[16];
			Frequency=new Int32[10][];
			Frequency[0]=new Int32[16];
			points=0;
			measurement=0;
			Measurements=new Int32[10];
			bSet=false;
			Points_Frequency=new Int32[10];
			Points_Power=new Int32[10];
		}
		public void CopyAPM2Form(APM input){
			apm=new APM(input);
		}
		/// <summary>
		/// Copies the setpoint count and that many frequency and power pairs. These hold results
		/// only after the Setpoints button or the P key has stored them in apm.
		/// </summary>
		public void CopyForm2APM(APM output){
			output.NoOfSetpoints=apm.NoOfSetpoints;
			for(int i=0;i<this.apm.NoOfSetpoints;i++){
				output.set_Points_Frequency(i,apm.get_Points_Frequency(i));
				output.set_Points_Power(i,apm.get_Points_Power(i));
			}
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
			this.btn_Set = new System.Windows.Forms.Button();
			this.btn_New = new System.Windows.Forms.Button();
			this.btn_Setpoints = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.lbl_Id = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btn_Set
			// 
			this.btn_Set.Enabled = false;
			this.btn_Set.Location = new System.Drawing.Point(45, 615);
			this.btn_Set.Name = "btn_Set";
			this.btn_Set.Size = new System.Drawing.Size(75, 23);
			this.btn_Set.TabIndex = 0;
			this.btn_Set.Text = "Set";
			this.btn_Set.UseVisualStyleBackColor = true;
			this.btn_Set.Click += new System.EventHandler(this.btn_Set_Click);
			this.btn_Set.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MeasureCurve_KeyUp);
			// 
			// btn_New
			// 
			this.btn_New.Enabled = false;
			this.btn_New.Location = new System.Drawing.Point(127, 614);
			this.btn_New.Name = "btn_New";
			this.btn_New.Size = new System.Drawing.Size(75, 23);
			this.btn_New.TabIndex = 1;
			this.btn_New.Text = "New";
			this.btn_New.UseVisualStyleBackColor = true;
			this.btn_New.Click += new System.EventHandler(this.btn_New_Click);
			this.btn_New.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MeasureCurve_KeyUp);
			// 
			// btn_Setpoints
			// 
			this.btn_Setpoints.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btn_Setpoints.Enabled = false;
			this.btn_Setpoints.Location = new System.Drawing.Point(249, 615);
			this.btn_Setpoints.Name = "btn_Setpoints";
			this.btn_Setpoints.Size = new System.Drawing.Size(75, 23);
			this.btn_Setpoints.TabIndex = 2;
			this.btn_Setpoints.Text = "Setpoints...";
			this.btn_Setpoints.UseVisualStyleBackColor = true;
			this.btn_Setpoints.Click += new System.EventHandler(this.btn_Setpoints_Click);
			this.btn_Setpoints.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MeasureCurve_KeyUp);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(24, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "ID :";
			// 
			// lbl_Id
			// 
			this.lbl_Id.AutoSize = true;
			this.lbl_Id.Location = new System.Drawing.Point(44, 13);
			this.lbl_Id.Name = "lbl_Id";
			this.lbl_Id.Size = new System.Drawing.Size(24, 13);
			this.lbl_Id.TabIndex = 4;
			this.lbl_Id.Text = "ID1";
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Red;
			this.label2.Location = new System.Drawing.Point(714, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 20);
			this.label2.TabIndex = 5;
			this.label2.Text = "APM Inactive";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// MeasureCurve
			// 
			this.AcceptButton = this.btn_Setpoints;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(806, 650);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lbl_Id);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btn_Setpoints);
			this.Controls.Add(this.btn_New);
			this.Controls.Add(this.btn_Set);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MeasureCurve";
			this.Text = "Measure Curve";
			this.Load += new System.EventHandler(this.MeasureCurve_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.MeasureCurve_Paint);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MeasureCurve_KeyUp);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Show a measured datapoint
		public void ShowMeasurement(Int32 f,Int32 p){
			Graphics g=this.CreateGraphics();
			Pen p1=new Pen(Color.Black);
			Pen p2=new Pen(Color.Red);
			//redraw old point in black
			if(Measurements[this.points]!=0){
				g.DrawRectangle(p1,old_x,old_y,2,2);
			}
			double d;
			// Example: MinFrequency 4 and MaxFrequency 6 give f_min 50, f_max 90 and d = 600/40 =
			// 15 pixels per unit, so f=60 is drawn at x = 150 + 80 = 230.
			int f_min=(apm.MinFrequency+1)*10;
			int f_max=(apm.MaxFrequency+3)*10;
			d=600.0/(f_max-f_min);
			bOutOfRange=false;
			//frequency must lie above the previous setpoint
			if(points>0){
				if (f<=Points_Frequency[points-1]){
					bOutOfRange=true;
					f=Points_Frequency[points-1]+1;
				}
			}else if(f<f_min){
				bOutOfRange=true;
				f=f_min;
			}
			if(f>f_max){
				bOutOfRange=true;
				f=f_max;
			}
			if(p>100){
				bOutOfRange=true;
				p=100;
			}
			if(bOutOfRange){
				btn_Set.Enabled=false;
			}else{
				btn_Set.Enabled=true;
			}

			// Enabled only after New has been pressed at least twice.
			if(this.points<2){
				btn_Setpoints.Enabled=false;
			}else{
				btn_Setpoints.Enabled=true;
			}
			// New needs a chosen setpoint and stops at row 9, the last of the ten rows.
			if(this.bSet && this.points<9){
				btn_New.Enabled=true;
			}else{
				btn_New.Enabled=false;
			}
			old_x=(int)((f-f_min)*d)+_Y_AXIS;
			// Example: p=100 gives 100 and p=10 gives 460, the pixels DrawAxes labels 100 and 10.
			old_y=(125-p)*4;
			g.DrawRectangle(p2,old_x,old_y,2,2);
			p2.Dispose();
			p1.Dispose();
			g.Dispose();
			//save in arrays
			Power[this.points][this.measurement]=p;
			Frequency[this.points][this.measurement]=f;
			// After slot 15 the index wraps, so a 17th reading overwrites slot 0.
			this.measurement++;
			if(this.measurement>Measurements[this.points])
				Measurements[this.points]=this.measurement;
			if(this.measurement>15)
				this.measurement=0;
		}
		#endregion
		#region Event Handlers
		private void MeasureCurve_Load(object sender, System.EventArgs e){
			lbl_Id.Text=apm.Id;
		}
		#endregion
		#region Form related
		/// <summary>
		/// Rebuilds the whole plot from the stored arrays, so readings drawn directly by
		/// ShowMeasurement survive repaints. The current row's red circle appears only after Set.
		/// </summary>
		private void MeasureCurve_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g=e.Graphics;
			Pen p=new Pen(Color.Black);
			int f_div=(apm.MaxFrequency-apm.MinFrequency+2);
			int f_min=(apm.MinFrequency+1)*10;
			DrawAxes(g,apm);
			//draw set points
			Pen pRed=new Pen(Color.Red);
			pRed.Width=2;
			double d;
			d=600.0/(f_div*10);
			for(int j=0;j<=points;j++){
				for(int k=0;k<Measurements[j];k++){
					g.DrawRectangle(p,(int)((Frequency[j][k]-f_min)*d)+_Y_AXIS,(125-Power[j][k])<<2,2,2);
				}
				if(j<points ||bSet)
					g.DrawEllipse(pRed,(int)((this.Points_Frequency[j]-f_min)*d)+_Y_AXIS-2,498-(Points_Power[j]<<2),4,4);
			}
			pRed.Dispose();
			p.Dispose();
		}
		// The axes and their scale, which ChangePoints shares.
		internal static void DrawAxes(Graphics g,APM apm)
		{
			int i;
			Pen p=new Pen(Color.Black);
			p.Width=1;
			//main axis
			g.DrawLine(p,_Y_AXIS,60,_Y_AXIS,505);
			g.DrawLine(p,75,65,_Y_AXIS,60);
			g.DrawLine(p,85,65,_Y_AXIS,60);
			g.DrawLine(p,75,_X_AXIS,720,_X_AXIS);
			g.DrawLine(p,715,495,720,_X_AXIS);
			g.DrawLine(p,715,505,720,_X_AXIS);
			//legend
			Font f=new Font("Arial",12,GraphicsUnit.Pixel);
			SolidBrush s=new SolidBrush(Color.Black);
			StringFormat sf=new StringFormat();
			sf.Alignment=StringAlignment.Far;
			sf.LineAlignment=StringAlignment.Center;
			// Power ticks every 40 pixels from y 460 up to 100, labelled 10 to 100 in steps of 10.
			for(i=460;i>=_TOP;i=i-_SPACE){
				g.DrawLine(p,75,i,85,i);
				g.DrawString(((460-i)/4+10).ToString(),f,s,new Point(70,i),sf);
			}
			sf.Alignment=StringAlignment.Center;
			sf.LineAlignment=StringAlignment.Near;
			int f_div=(apm.MaxFrequency-apm.MinFrequency+2);
			int f_min=(apm.MinFrequency+1)*10;
			int f_max=f_min+f_div;
			// Ten ticks, 60 pixels apart, each 60 pixels equal to f_div units at Paint's scale.
			// Example: Min 4 and Max 6 give labels 54, 58 and so on up to 90, which is
			// ShowMeasurement's f_max.
			for(i=140;i<=_RIGHT;i=i+60){
				g.DrawLine(p,i,495,i,505);
				g.DrawString(f_max.ToString(),f,s,new Point(i,510),sf);
				f_max=f_max+f_div;
			}
			g.DrawString("Power [kW%]",f,s,_Y_AXIS,45,sf);
			sf.Alignment=StringAlignment.Near;
			g.DrawString("Freq.[Hz]",f,s,720,510,sf);
			sf.Dispose();
			s.Dispose();
			f.Dispose();
			p.Dispose();
		}
		#endregion
		#region Event Handlers
		/// <summary>
		/// Uses the latest reading, the slot just before measurement, or slot 15 after a wrap. Only
		/// ShowMeasurement enables Set, so at least one reading exists.
		/// </summary>
		private void btn_Set_Click(object sender, System.EventArgs e){
			int i;
			if(measurement==0)
				i=15;
			else
				i=measurement-1;
			Points_Frequency[points]=Frequency[points][i];
			Points_Power[points]=Power[points][i];
			bSet=true;
			this.Refresh();
		}
		private void btn_New_Click(object sender, System.EventArgs e){
			// points reaches at most 9, the last row of Power and Frequency. The new setpoint's
			// readings start at slot 0; the next reading enables Set, and a reading after Set, New.
			this.points=this.points+1;
			this.Power[this.points]=new int[16];
			this.Frequency[this.points]=new int[16];
			this.measurement=0;
			this.bSet=false;
			btn_Set.Enabled=false;
			btn_New.Enabled=false;
			this.Refresh();
		}
		/// <summary>
		/// Counts the current row if its setpoint was chosen, then stores that many setpoints. The
		/// button's DialogResult then closes the form with OK.
		/// </summary>
		private void btn_Setpoints_Click(object sender, System.EventArgs e){
			if(this.bSet)
				this.points=this.points+1;
			this.apm.NoOfSetpoints=this.points;
			for(int i=0;i<this.points;i++){
				this.apm.set_Points_Frequency(i,Points_Frequency[i]);
				this.apm.set_Points_Power(i,Points_Power[i]);
			}
		}
		/// <summary>
		/// Also wired to each button's KeyUp, so S, N and P work while a button has focus. Each key
		/// acts only when its button is enabled.
		/// </summary>
		private void MeasureCurve_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			int i;
			if(e.KeyCode==System.Windows.Forms.Keys.S){
				if(btn_Set.Enabled)this.btn_Set_Click(null,EventArgs.Empty);
			}else if(e.KeyCode==System.Windows.Forms.Keys.N){
				if(btn_New.Enabled)this.btn_New_Click(null,EventArgs.Empty);
			}else if(e.KeyCode==System.Windows.Forms.Keys.P){
				if(btn_Setpoints.Enabled){
					this.apm.NoOfSetpoints=this.points;
					if(this.bSet)
						this.apm.NoOfSetpoints++;
					// Copies rows 0 through points inclusive, then closes the form by setting
					// DialogResult.
					for(i=0;i<=this.points;i++){
						this.apm.set_Points_Frequency(i,Points_Frequency[i]);
						this.apm.set_Points_Power(i,Points_Power[i]);
					}
					DialogResult=DialogResult.OK;
				}
			}
		}
		#endregion
	}
}

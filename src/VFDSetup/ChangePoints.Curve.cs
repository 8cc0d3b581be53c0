/*
 * Edits an APM's max and min setpoint lines by dragging them on a chart. CopyAPM2Form must set apm
 * first. Paint maps each setpoint to screen positions kept in max and min, and MouseDown hit-tests
 * those, so a press always uses the positions of the last paint. MouseMove maps the cursor back
 * into apm until MouseUp. CopyForm2APM then writes the setpoints and response times into a
 * caller's APM.
 */
namespace VFDSetup
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public partial class ChangePoints{

		public void CopyAPM2Form(APM input){
			apm=new APM(input);
		}
		/// <summary>
		/// Writes only indices 0 to apm.NoOfSetpoints-1 and leaves output's own NoOfSetpoints and
		/// measured points alone; apm[i] is the min line's response time, as MouseDown shows.
		/// </summary>
		public void CopyForm2APM(APM output){
			for(int i=0;i<apm.NoOfSetpoints;i++){
				output.set_FreqSetpoints_Max(i,apm.get_FreqSetpoints_Max(i));
				output.set_FreqSetpoints_Min(i,apm.get_FreqSetpoints_Min(i));
				output.set_PowerSetpoints_Max(i,apm.get_PowerSetpoints_Max(i));
				output.set_PowerSetpoints_Min(i,apm.get_PowerSetpoints_Min(i));
				output.set_ResponsTimes_Max(i,apm.get_ResponsTimes_Max(i));
				output[i]=apm[i];
			}
		}

		#region Form related
		private void ChangePoints_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g=e.Graphics;
			int i;
			Pen p=new Pen(Color.Black);
			// With MinFrequency 1 and MaxFrequency 5, f_div is 6, f_min is 20 and d = 600/60 = 10
			// px per Hz, so a setpoint at 50 Hz and 60 % lands at x = 300 + _Y_AXIS, y = (125 -
			// 60) * 4 = 260.
			int f_div=(apm.MaxFrequency-apm.MinFrequency+2);
			int f_min=(apm.MinFrequency+1)*10;
			MeasureCurve.DrawAxes(g,apm);
			//measured curve, max and min line with their screen positions
			double d=600.0/(f_div*10);
			Pen pRed=new Pen(Color.Red);
			pRed.Width=2;
			Pen pBlue=new Pen(Color.Blue);
			pBlue.Width=2;
			for(i=0;i<apm.NoOfSetpoints;i++){
				// Tests the first measured frequency for every i, so either all measured points
				// are drawn or none are.
				if(apm.get_Points_Frequency(0)!=0){
					curve[i]=new Point((int)((apm.get_Points_Frequency(i)-f_min)*d)+_Y_AXIS,(125-apm.get_Points_Power(i))*4);
					g.DrawEllipse(p,curve[i].X-2,curve[i].Y-2,4,4);
				}
				max[i]=new Point((int)((apm.get_FreqSetpoints_Max(i)-f_min)*d)+_Y_AXIS,(125-apm.get_PowerSetpoints_Max(i))*4);
				min[i]=new Point((int)((apm.get_FreqSetpoints_Min(i)-f_min)*d)+_Y_AXIS,(125-apm.get_PowerSetpoints_Min(i))*4);
				g.DrawRectangle(pRed,max[i].X-3,max[i].Y-3,6,6);
				g.DrawRectangle(pBlue,min[i].X-3,min[i].Y-3,6,6);
				if(i>0){
					g.DrawLine(pRed,max[i-1],max[i]);
					g.DrawLine(pBlue,min[i-1],min[i]);
				}
			}
			//frequency and power of the point being dragged
			if(oldlbl!=null)
				g.DrawString(oldlbl,new Font("Arial",12,GraphicsUnit.Pixel),Brushes.Black,oldpoint_x,oldpoint_y);
		}
		#endregion
		#region Event Handlers
		private void btn_Done_Click(object sender, System.EventArgs e){
			// Nothing to do: the button's DialogResult OK closes the dialog.
		}
		private void ChangePoints_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Picks the setpoint within 4 px of the mouse, max line (1) before min line (2).
			byPointSelected=0;
			for(int i=0;i<apm.NoOfSetpoints;i++){
				for(int j=1;j<=2;j++){
					Point pt=j==1?max[i]:min[i];
					// The byPointSelected==0 test keeps the first hit; the offset stops the point
					// from jumping under the cursor once the drag starts.
					if(byPointSelected==0 && Math.Abs(e.X-pt.X)<=4 && Math.Abs(e.Y-pt.Y)<=4){
						byPointSelected=j;
						pointSelected=i;
						pointOffset_x=e.X-pt.X;
						pointOffset_y=e.Y-pt.Y;
					}
				}
			}
			if(byPointSelected!=0 && e.Button==MouseButtons.Right){
				ResponsTime dlg=new ResponsTime();
				dlg.Location=PointToScreen(new Point(e.X-pointOffset_x,e.Y-pointOffset_y));
				int tr=(byPointSelected==1?apm.get_ResponsTimes_Max(pointSelected):apm[pointSelected]);
				// A stored time of 0 is shown as APM._DEFAULT_TR, and text that is not an integer
				// leaves the time unchanged.
				dlg.SetText((tr==0?APM._DEFAULT_TR:tr).ToString());
				if(dlg.ShowDialog()==DialogResult.OK && Int32.TryParse(dlg.GetText(),out tr)){
					if(byPointSelected==1)
						apm.set_ResponsTimes_Max(pointSelected,tr);
					else
						apm[pointSelected]=tr;
				}
			}
			// Only a left press goes on to a drag.
			if(e.Button!=MouseButtons.Left)
				byPointSelected=0;
		}
		private void ChangePoints_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(byPointSelected==0)
				return;
			int i=pointSelected;
			double d=600.0/((apm.MaxFrequency-apm.MinFrequency+2)*10);
			// Reverses the Paint mapping: at 10 px per Hz, dragging a max point at 50 Hz, 60 % by
			// 30 px right and 40 px up gives round(330/10) + 20 = 53 Hz and 125 - 55 = 70 %; power
			// is clamped to 0..100.
			int f=(int)Math.Round((e.X-pointOffset_x-_Y_AXIS)/d)+(apm.MinFrequency+1)*10;
			int p=Math.Max(0,Math.Min(100,125-(int)Math.Round((e.Y-pointOffset_y)/4.0)));
			// The frequency stays strictly between the neighbouring setpoints of the same line.
			if(byPointSelected==1){
				if(i>0 && f<=apm.get_FreqSetpoints_Max(i-1))
					f=apm.get_FreqSetpoints_Max(i-1)+1;
				if(i<apm.NoOfSetpoints-1 && f>=apm.get_FreqSetpoints_Max(i+1))
					f=apm.get_FreqSetpoints_Max(i+1)-1;
				apm.set_FreqSetpoints_Max(i,f);
				apm.set_PowerSetpoints_Max(i,p);
			}else{
				if(i>0 && f<=apm.get_FreqSetpoints_Min(i-1))
					f=apm.get_FreqSetpoints_Min(i-1)+1;
				if(i<apm.NoOfSetpoints-1 && f>=apm.get_FreqSetpoints_Min(i+1))
					f=apm.get_FreqSetpoints_Min(i+1)-1;
				apm.set_FreqSetpoints_Min(i,f);
				apm.set_PowerSetpoints_Min(i,p);
			}
			oldlbl=f+" Hz, "+p+" %";
			oldpoint_x=e.X+8;
			oldpoint_y=e.Y-20;
			Invalidate();
		}
		private void ChangePoints_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			byPointSelected=0;
			oldlbl=null;
			Invalidate();
		}
		#endregion
	}
}

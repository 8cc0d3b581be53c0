/*
 * Drives ChangePoints by calling its private mouse handlers through Priv on a shown form, then
 * reads the result back with CopyForm2APM. Shown pumps messages once so that the form paints and
 * fills the max and min screen points that the handlers hit-test.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VFDSetup;
using Xunit;

public class ChangePointsTests
{
    // 20/50/80 Hz, max 40/60/80 %, min 20 below; the scale is 10 px per Hz and 4 px per %.
    static APM Curve()
    {
        APM a = new APM();
        a.MinFrequency = 1;
        a.MaxFrequency = 5;
        a.NoOfSetpoints = 3;
        for (int i = 0; i < 3; i++)
        {
            a.set_FreqSetpoints_Max(i, 20 + 30 * i);
            a.set_FreqSetpoints_Min(i, 20 + 30 * i);
            a.set_PowerSetpoints_Max(i, 40 + 20 * i);
            a.set_PowerSetpoints_Min(i, 20 + 20 * i);
        }
        return a;
    }

    static ChangePoints Shown(APM a)
    {
        ChangePoints form = new ChangePoints();
        form.CopyAPM2Form(a);
        form.Show();
        Application.DoEvents();
        return form;
    }

    [Fact]
    public void DraggingAMaxSetpointChangesOnlyThatSetpoint()
    {
        APM a = Curve(), expected = Curve();
        // Only max setpoint 1 should move: from 50 Hz, 60 %, a drag of 30 px right and 40 px up is
        // 3 Hz and 10 %.
        expected.set_FreqSetpoints_Max(1, 53);
        expected.set_PowerSetpoints_Max(1, 70);
        using (ChangePoints form = Shown(a))
        {
            Point pt = Priv.Get<Point[]>(form, "max")[1];
            Priv.Call(form, "ChangePoints_MouseDown", form, new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0));
            Priv.Call(form, "ChangePoints_MouseMove", form, new MouseEventArgs(MouseButtons.Left, 0, pt.X + 30, pt.Y - 40, 0));
            Priv.Call(form, "ChangePoints_MouseUp", form, new MouseEventArgs(MouseButtons.Left, 1, pt.X + 30, pt.Y - 40, 0));
            form.CopyForm2APM(a);
        }
        Assert.Equal(expected, a);
    }

    [Fact]
    public void ResponseTimeEnteredReachesTheApm()
    {
        APM a = Curve();
        using (ChangePoints form = Shown(a))
        using (Timer timer = new Timer())
        {
            Point pt = Priv.Get<Point[]>(form, "min")[0];
            timer.Interval = 100;
            // MouseDown stays in ShowDialog while the ResponsTime dialog is open, so this timer,
            // ticking inside that modal loop, types 7 and closes the dialog with OK.
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                    if (open is ResponsTime)
                    {
                        timer.Stop();
                        Priv.Get<TextBox>(open, "tb_Tr").Text = "7";
                        open.DialogResult = DialogResult.OK;
                        break;
                    }
            };
            timer.Start();
            // A right press on a min point edits the min line's time, which the APM's indexer
            // holds.
            Priv.Call(form, "ChangePoints_MouseDown", form, new MouseEventArgs(MouseButtons.Right, 1, pt.X, pt.Y, 0));
            form.CopyForm2APM(a);
        }
        Assert.Equal(7, a[0]);
    }
}

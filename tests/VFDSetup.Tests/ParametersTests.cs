/*
 * Checks that the Parameters dialog round-trips an APM. Values are loaded with CopyAPM2Dialog, two
 * controls are changed through their private fields, and CopyDialog2APM writes a fresh APM that
 * should match the source apart from those edits.
 */
using System.Windows.Forms;
using VFDSetup;
using Xunit;

public class ParametersTests
{
    [Fact]
    public void CopyDialog2APM_GivesBackTheSettingsAndTheChangedOne()
    {
        APM apm = new APM { Id = "APM 7", Voltage = 3, Ts = 30, Limit_1 = 4, Limit_2 = 5, P1Max = 700,
            P1Max_zoom = 90, CurrentRange = 1, MinFrequency = 2, MaxFrequency = 7, Divider = 6,
            FrequencyInput = 1, Blocking = 1, BlockingTime = 300, DFdt = 8, KWh = 1234 };
        Parameters dlg = new Parameters();
        dlg.CopyAPM2Dialog(apm);
        Priv.Get<NumericUpDown>(dlg, "nud_BlockingTime").Value = 400;
        Priv.Get<CheckBox>(dlg, "chk_Reset_kWh").Checked = true;

        APM output = new APM();
        dlg.CopyDialog2APM(output);

        Assert.Equal(400, output.BlockingTime);
        Assert.True(output.Reset_kWh);
        // Matching the source to the edit leaves the remaining settings to the equality check.
        apm.BlockingTime = 400;
        Assert.Equal(apm, output);
    }
}

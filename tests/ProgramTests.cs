/*
 * Tests that run the program under mono in a fresh workplace as a chosen host, then check whether
 * it writes a header, shows an error box or fails. The host names and MES reachability decide
 * which of these happens.
 */
using System.Diagnostics;
using Xunit;

namespace VT_TE_Function.Tests;

[Collection("MES")]
public class ProgramTests(Mes mes)
{
    [Fact]
    public void ConfirmedTesterGetsHeaderWithExeFolderPaths()
    {
        using var work = new Workplace();
        var (code, output) = work.Run("TTH-01", mes.Port, "mono", "ABC/VT_TE_Function.exe");
        Assert.True(code == 0, output);
        string header = File.ReadAllText(work.In(Workplace.Header));
        Assert.Contains("\"D:/SetupProgram/ABC/TestLimit_Spec_\"", header);
        // The exe-folder path is written as an absolute path inside the workplace, while the setup
        // path stays as given.
        Assert.Contains($"\"{work.In("ABC")}/TestLimit_Spec_\"", header);
    }

    [Fact]
    public void UnconfirmedMachineGetsErrorBoxAndStaleHeaderIsRemoved()
    {
        using var work = new Workplace();
        work.Write(Workplace.Header, "stale");
        // The stale header is made read-only, so the program has to remove it even with that
        // attribute set.
        File.SetAttributes(work.In(Workplace.Header), FileAttributes.ReadOnly);
        using var program = work.Start("TTH-02", mes.Port, "mono", "ABC/VT_TE_Function.exe");
        // Return is sent again while the run goes on: once, a first Return did not end it.
        bool boxClosed = false;
        // There are up to 10 rounds; each xdotool call waits at most 60 s for a window titled
        // exactly Error and presses Return, and boxClosed records whether any round managed it.
        for (int i = 0; i < 10 && !program.HasExited; i++)
        {
            using var xdotool = Process.Start("timeout", "60 xdotool search --sync --name ^Error$ windowfocus --sync key Return");
            xdotool.WaitForExit();
            boxClosed |= xdotool.ExitCode == 0;
            program.WaitForExit(3000);
        }
        Assert.True(boxClosed);
        Assert.True(program.HasExited);
        Assert.Equal(0, program.ExitCode);
        Assert.False(File.Exists(work.In(Workplace.Header)));
    }

    [Fact]
    public void UnreachableMesEndsTheRunWithoutHeader()
    {
        using var work = new Workplace();
        work.Write(Workplace.Header, "stale");
        // FreePort returns a port that nothing listens on, so the request fails, a WebException
        // shows in the output, and the stale header must still be removed.
        var (code, output) = work.Run("TTH-01", Mes.FreePort(), "mono", "ABC/VT_TE_Function.exe");
        Assert.NotEqual(0, code);
        Assert.Contains("WebException", output);
        Assert.False(File.Exists(work.In(Workplace.Header)));
    }
}

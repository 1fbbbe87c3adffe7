/*
 * Tests that run the built program as tester TTH-01, compile examples/TestPlan.cpp with g++
 * against the header it wrote, and then run the resulting plan binary, checking its exit code and
 * output. Tester must build the workplace first, and Plan then reuses it. The shared MES fixture
 * supplies the port.
 */
using System.Diagnostics;
using Xunit;

namespace VT_TE_Function.Tests;

// The header that the program wrote from the ABC folder, in examples/TestPlan.cpp compiled against stubs/.
[Collection("MES")]
public class HeaderTests(Mes mes)
{
    /// <summary>
    /// {0} fills Max and {1} fills Min, so Format(Limits, 1.5, 0.5) gives a VF row with Max 1.5 and
    /// Min 0.5.
    /// </summary>
    private const string Limits = "Test Item,Pin_Name,Spec_SN,Unit,Max,Min\nVF,P1,5,V,{0},{1}\n";

    private Workplace Tester()
    {
        var work = new Workplace();
        // The header must be written before g++ runs; the -I on the workplace folder is what lets
        // the plan source find it.
        Assert.Equal(0, work.Run("TTH-01", mes.Port, "mono", "ABC/VT_TE_Function.exe").Code);
        using var gcc = Process.Start("g++", $"-I {Mes.Root}/stubs -I {work.Dir} {Mes.Root}/examples/TestPlan.cpp -liniparser -o {work.In("plan")}");
        gcc.WaitForExit();
        Assert.Equal(0, gcc.ExitCode);
        // An empty file is enough here; PlanAbortsWithMessage deletes it and then expects the
        // illegal-tester message.
        work.Write("C:/Chroma/bin/Release/Chroma.exe", "");
        return work;
    }

    /// <summary>
    /// The defaults are an 8-character wafer ID and host TTH-01, and the last argument is always
    /// "5".
    /// </summary>
    private (int Code, string Output) Plan(Workplace work, string wafer = "WAFER-01", string lot = "LOT12-345", string host = "TTH-01") =>
        work.Run(host, mes.Port, "./plan", "DEV", wafer, lot, "5");

    [Fact]
    public void LimitsComeFromLocalThenSetupThenExeFolder()
    {
        using var work = Tester();
        var places = new[] { "D:/LocalProgram/ABC/", "D:/SetupProgram/ABC/", "ABC/" };
        // Each place gets different limits: i=0 gives Max 1.5 and Min 0.5, i=1 gives 2.5 and 1.5,
        // i=2 gives 3.5 and 2.5, so the printed Min shows which file was read.
        for (int i = 0; i < 3; i++)
            work.Write(places[i] + "TestLimit_Spec_DEV.csv", string.Format(Limits, i + 1.5, i + 0.5));
        // Deleting the file just read makes the next run fall through to the next place, and
        // temp_file.ini is expected beside whichever file was used.
        for (int i = 0; i < 3; i++)
        {
            var (code, output) = Plan(work);
            Assert.True(code == 0, output);
            Assert.Contains($"|VF                                      |P1           |5       |V     |{i + 0.5}", output);
            Assert.Contains($"limits 5: {i + 0.5} {i + 1.5}", output);
            Assert.True(File.Exists(work.In(places[i] + "temp_file.ini")));
            File.Delete(work.In(places[i] + "TestLimit_Spec_DEV.csv"));
        }

        // A blank line, and a row cut short before its Min column.
        work.Write("ABC/TestLimit_Spec_DEV.csv", "Test Item,Pin_Name,Spec_SN,Unit,Max,Min\n\nVF,P1,5,V,1.5,\n");
        var shortRows = Plan(work);
        Assert.True(shortRows.Code == 0, shortRows.Output);
        // With Min left empty, the Min cell prints blank and Max 1.5 follows it.
        Assert.Contains("|5       |V     |          |1.5", shortRows.Output);
    }

    [Fact]
    public void PlanAbortsWithMessage()
    {
        using var work = Tester();
        // No limits file exists anywhere yet, so the run exits 1 and names the exe-folder path.
        var noLimits = Plan(work);
        Assert.Equal(1, noLimits.Code);
        Assert.Contains("ABC/TestLimit_Spec_DEV.csv is not exist", noLimits.Output);

        work.Write("ABC/TestLimit_Spec_DEV.csv", string.Format(Limits, 1.5, 0.5));
        // "WAFER-1" has 7 characters; the default "WAFER-01" has the 8 that the plan requires.
        var wrongWafer = Plan(work, wafer: "WAFER-1");
        Assert.Equal(1, wrongWafer.Code);
        Assert.Contains("The Wafer ID 'WAFER-1' length is not 8", wrongWafer.Output);

        // The wrong hostname and the missing Chroma.exe both give the same illegal-tester message.
        var otherName = Plan(work, host: "PC-01");
        Assert.Equal(1, otherName.Code);
        Assert.Contains("This Tester is illegal", otherName.Output);

        File.Delete(work.In("C:/Chroma/bin/Release/Chroma.exe"));
        var noChroma = Plan(work);
        Assert.Equal(1, noChroma.Code);
        Assert.Contains("This Tester is illegal", noChroma.Output);
    }

    [Fact]
    public void HelpersAcrossTwoRuns()
    {
        using var work = Tester();
        work.Write("D:/SetupProgram/ABC/TestLimit_Spec_DEV.csv", string.Format(Limits, 1.5, 0.5));
        var first = Plan(work);
        Assert.True(first.Code == 0, first.Output);
        var now = DateTime.Now;
        // The lot "LOT12-345" is printed as part 345, and Max and Min come from the setup-folder
        // file.
        Assert.Contains("run 1\nlot part 345\nmax 1.5 min 0.5\nSite0, test no 0000 0101 MSB\nSite0, test no 1010 0000 LSB\n", first.Output);
        Assert.Contains($"date {now.Year}-{now.Month}-{now.Day} weekday {(int)now.DayOfWeek} day {now.DayOfYear} ", first.Output);
        // After a passing plan run, the header file is expected to be gone.
        Assert.False(File.Exists(work.In(Workplace.Header)));

        // The run count carries over to a second run in the same workplace, and the dash-less lot
        // "LOT123456" is printed whole.
        var second = Plan(work, lot: "LOT123456");
        Assert.Contains("run 2\nlot part LOT123456\n", second.Output);
    }
}

/*
 * The Mes fixture starts the server from the repository build on a free port and polls until it
 * accepts TCP connections. Workplace gives each test its own temp folder with the built exe and
 * Scripting.dll copied in. It then runs commands under a chosen hostname, with http_proxy pointed
 * at the server port.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace VT_TE_Function.Tests;

// The MES stand-in, started once for the tests that run the program.
public sealed class Mes : IDisposable
{
    public static readonly string Root = FindRoot(AppContext.BaseDirectory);
    /// <summary>
    /// The folder above BaseDirectory is taken as the configuration, so ".../bin/Debug/net10.0/"
    /// gives "Debug"; the server and program builds are looked up under that name.
    /// </summary>
    public static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/')).Parent!.Name;
    public readonly int Port = FreePort();
    private readonly Process server;

    public Mes()
    {
        server = Process.Start("dotnet", $"{Root}/stubs/MesServer/bin/{Configuration}/net10.0/MesServer.dll {Port}");
        // The constructor polls up to 100 times at 100 ms, about 10 s in all, and returns on the
        // first successful connection.
        for (int i = 0; i < 100; i++)
        {
            try { using var client = new TcpClient("127.0.0.1", Port); return; }
            catch (SocketException) { Thread.Sleep(100); }
        }
    }

    public void Dispose() => server.Kill();

    public static int FreePort()
    {
        // Port 0 lets the OS choose a port, which is read back and then released.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// FindRoot walks up parent folders until it finds one that holds VT_TE_Function.slnx.
    /// </summary>
    private static string FindRoot(string dir) =>
        File.Exists(Path.Combine(dir, "VT_TE_Function.slnx")) ? dir : FindRoot(Path.GetDirectoryName(dir)!);
}

[CollectionDefinition("MES")]
public class MesCollection : ICollectionFixture<Mes> { }

// A working folder holding C:/CRAFT, with the built exe and Scripting.dll copied into its ABC folder.
public sealed class Workplace : IDisposable
{
    public readonly string Dir = Directory.CreateTempSubdirectory().FullName;
    public const string Header = "C:/CRAFT/VT_TE_Function.h";

    public Workplace()
    {
        Directory.CreateDirectory(In("C:/CRAFT"));
        Directory.CreateDirectory(In("ABC"));
        foreach (var name in new[] { "VT_TE_Function.exe", "Scripting.dll" })
            File.Copy($"{Mes.Root}/src/bin/{Mes.Configuration}/net48/{name}", In("ABC/" + name));
    }

    /// <summary>
    /// On Unix a path like "C:/CRAFT" is not rooted, so Combine puts it under Dir, inside a folder
    /// named "C:".
    /// </summary>
    public string In(string path) => Path.Combine(Dir, path);

    public void Write(string path, string text)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(In(path))!);
        File.WriteAllText(In(path), text);
    }

    // Starts the command in this folder as the machine named host, with the proxy at that port.
    public Process Start(string host, int proxyPort, params string[] command)
    {
        // unshare -u gives the command its own hostname namespace; sh sets the hostname from $0,
        // which is host, and then execs the command.
        var info = new ProcessStartInfo("unshare") { WorkingDirectory = Dir, RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (var arg in new[] { "-u", "sh", "-c", "hostname \"$0\" && exec \"$@\"", host }.Concat(command))
            info.ArgumentList.Add(arg);
        // The program's HTTP requests go through this port, so the server answers them.
        info.Environment["http_proxy"] = $"http://127.0.0.1:{proxyPort}";
        return Process.Start(info)!;
    }

    public (int Code, string Output) Run(string host, int proxyPort, params string[] command)
    {
        using var process = Start(host, proxyPort, command);
        // stderr is read asynchronously while stdout is read to its end, so neither pipe fills and
        // stalls the child; the output is stdout followed by stderr.
        var error = process.StandardError.ReadToEndAsync();
        string output = process.StandardOutput.ReadToEnd() + error.Result;
        process.WaitForExit();
        return (process.ExitCode, output);
    }

    public void Dispose() => Directory.Delete(Dir, true);
}

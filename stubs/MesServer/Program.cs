// Stand-in for the factory's MES, which can't be had here. It answers Module1's
// GetMachineAttribute POST with the machine's line of machines.csv ("name,type"), or with an
// empty body for a machine it doesn't hold. Port from the first argument, 8080 when none.
using System.Net;
using System.Text;

var listener = new HttpListener();
listener.Prefixes.Add($"http://*:{(args.Length > 0 ? args[0] : "8080")}/");
listener.Start();
var machines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "machines.csv"));
while (true)
{
    var context = listener.GetContext();
    var request = context.Request;
    string reply = "";
    if (request.HttpMethod == "POST" && request.QueryString["Action"] == "GetMachineAttribute")
    {
        reply = machines.FirstOrDefault(line => line.Split(',')[0] == request.QueryString["ItemName"]) ?? "";
    }
    var body = Encoding.UTF8.GetBytes(reply);
    context.Response.OutputStream.Write(body);
    context.Response.Close();
}

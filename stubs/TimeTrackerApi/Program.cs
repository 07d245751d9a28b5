// Stand-in for the time tracker's mobile REST service and login server: starts them on
// 127.0.0.1:5090, or on the address given as first argument or with --urls.
namespace TimeTrackerApi;

public class Program
{
    public static void Main(string[] args)
    {
        var urls = Array.IndexOf(args, "--urls");
        var url = urls >= 0 && urls + 1 < args.Length ? args[urls + 1]
            : args.Length > 0 && !args[0].StartsWith("--") ? args[0]
            : "http://127.0.0.1:5090";
        ApiHost.Create(url).Run();
    }
}

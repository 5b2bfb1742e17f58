namespace Symbolics.Tests
{
    // Run as "dotnet exec Symbolics.Tests.dll quit" by MenuTests: answers YES to QUIT GAME?, which must end the process.
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "quit")
            {
                // Reached only if the taps left the process running; 3 sets it apart from normal
                // 0.
                Device.Tap(240 + 96 * 0.972f, 800 - 96 * 1.5f);
                Device.Tap(240 - 480 * 0.08f, 400 + 480 * 0.08f);
                return 3;
            }
            return 0;
        }
    }
}

using System;
using System.IO;
using FENVINEX;
using FENVINEX.Patterns;

namespace FENVINEX.Example
{
    /// <summary>
    /// Builds the app of Example.fenvinex and pushes the command line's text through it.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            AppBuilder builder = new AppBuilder();
            builder.LoadFlowsFromFile(Path.Combine(AppContext.BaseDirectory, "Example.fenvinex"));
            builder.AddPreparedStepInstance("MainFlow.Analysis", "Join", new AutoResetJoinToTuple<string, int>());
            // CommandLineText sends the initialize argument when BuildApp initializes the steps.
            builder.BuildApp(null, string.Join(" ", args));
        }
    }
}

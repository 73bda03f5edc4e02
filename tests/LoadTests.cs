/*
 * Runs the example as a process with argument "0" and checks that the load bar is near half after
 * five seconds, then that StartLoad comes exactly once, just before scene 1.
 */
using Xunit;

namespace Tests
{
    public class LoadTests
    {
        [Fact]
        public void BarFillsThenStartsTheAppAndOpensTheMap()
        {
            string output = Run.Example("0", "wait 5\nshow StartLoadScene/LoadMapSece\nwait 6\n");
            Assert.Matches(@"LoadMapSece pos=\S+ \S+ \S+ value=0\.(49|50|51)", output);
            Assert.Contains("native StartLoad\nscene 1", output);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "native StartLoad"));
        }
    }
}

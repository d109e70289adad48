/*
 * Tests AppBuilder's logging at levels 0 to 2, both to a RecordingLogger and to a log file. Each
 * test loads the one-line text "Nonsense {", which gives a parse error.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace FENVINEX.Tests
{
    public class LoggingTests
    {
        [Theory]
        [InlineData(0, false, false)]
        [InlineData(1, true, false)]
        [InlineData(2, true, true)]
        public void AppBuilder_LogsErrorsAlwaysBasicFromLevelOneAndProgressFromLevelTwo(int level, bool basic, bool progress)
        {
            RecordingLogger logger = new RecordingLogger();
            AppBuilder builder = new AppBuilder(logger, level);

            // The text is 10 characters long, which is the number the level-2 progress line
            // reports.
            builder.LoadFlowsFromString("Nonsense {");

            // The parse error is logged at every level tested, including 0.
            Assert.Contains(logger.Lines, line => line.StartsWith("Error: FlowDefinitionException: Message 'Unknown keyword found!', line number 1, line string 'Nonsense {'"));
            Assert.Equal(basic, logger.Lines.Any(line => line.StartsWith("Info: Finished converting text in")));
            Assert.Equal(progress, logger.Lines.Any(line => line == "Info: Start converting text with 10 characters"));
        }

        [Fact]
        public void AppBuilder_WithLogFile_WritesTimestampedLinesByCategory()
        {
            string file = Path.GetTempFileName();
            AppBuilder builder = new AppBuilder(file, 1);

            builder.LoadFlowsFromString("Nonsense {");
            string[] lines = File.ReadAllLines(file);
            File.Delete(file);

            Assert.EndsWith(": INFO: ProgressLogger startet!", lines[0]);
            // Lines start with a yyyy-MM-dd HH:mm:ss timestamp followed by an upper-case category.
            Assert.Contains(lines, line => Regex.IsMatch(line, @"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d: ERROR: FlowDefinitionException: Message 'Unknown keyword found!'.*'Nonsense \{'$"));
            Assert.Contains(lines, line => line.Contains(": INFO: Finished converting text in "));
            // Progress lines need level 2, so none appear at level 1.
            Assert.DoesNotContain(lines, line => line.Contains("Start converting text"));
        }
    }
}

/*
 * Tests that AppConfigHandler reads the config file next to the entry assembly into
 * AppConfig.Instance. It also checks that SetValue writes a changed value back into its line and
 * keeps the line's trailing comment. The file's text is saved first and restored in finally,
 * because the test changes a real file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.AppDesigner.Logic;
using Xunit;

namespace FENVINEX.AppDesigner.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void AppConfigHandler_ReadsSettingsAndRewritesAChangedLineWithItsComment()
        {
            string file = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "FENVINEX.AppDesigner.cfg");
            string original = File.ReadAllText(file);
            try
            {
                AppConfig config = new AppConfigHandler().GetAppConfig();

                Assert.Same(config, AppConfig.Instance);
                Assert.Equal(string.Empty, config.GetValueAsString("LastFileName"));
                Assert.Equal(13.0, config.GetValueAsDouble("FontSize"));
                Assert.Equal(200.0, config.GetValueAsDouble("ComponentsWidth"));
                Assert.Throws<ArgumentOutOfRangeException>(() => config.GetValueAsString("Unknown"));

                // The new value reaches the file later, so the loop polls every 100 ms for up to
                // 50 tries, about five seconds.
                config.SetValue("FontSize", 14.5);
                string line = null;
                for (int i = 0; i < 50 && line != "FontSize: 1450 // Font size of the text editor"; i++)
                {
                    Thread.Sleep(100);
                    line = File.ReadAllLines(file).FirstOrDefault(l => l.StartsWith("FontSize:"));
                }

                // 14.5 is written as 1450, which is the value times 100, and a fresh read turns it
                // back into 14.5.
                Assert.Equal("FontSize: 1450 // Font size of the text editor", line);
                Assert.Equal(14.5, new AppConfigHandler().GetAppConfig().GetValueAsDouble("FontSize"));
            }
            finally
            {
                File.WriteAllText(file, original);
            }
        }
    }
}

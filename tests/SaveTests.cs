/*
 * Finds the static SetKey of ReadCard.Save by reflection and checks that it adds a missing
 * appSettings key to the executable's configuration, then overwrites it. The finally block removes
 * the key, so the next run again starts without it.
 */
using System;
using System.Configuration;
using Xunit;

namespace ReadCard.Tests
{
    public class SaveTests
    {
        [Fact]
        public void SetKey_adds_a_key_that_the_config_lacks_and_then_changes_it()
        {
            var setKey = typeof(Form1).Assembly.GetType("ReadCard.Save").GetMethod("SetKey");
            // Reopens the configuration on each call, so it sees what SetKey saved. It gives null
            // while the key is absent.
            Func<string> stored = () => ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["SaveTestsKey"]?.Value;
            Assert.Null(stored());
            try
            {
                setKey.Invoke(null, new object[] { "SaveTestsKey", "1" });
                Assert.Equal("1", stored());
                setKey.Invoke(null, new object[] { "SaveTestsKey", "2" });
                Assert.Equal("2", stored());
            }
            finally
            {
                var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                config.AppSettings.Settings.Remove("SaveTestsKey");
                config.Save(ConfigurationSaveMode.Modified);
            }
        }
    }
}

/*
 * Checks that setting PlayerVolume, saving and reloading keeps the new volume while
 * DefaultStreamQuality still reads its default, Best.
 */
using Clitch.Properties;
using Xunit;

namespace Clitch.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ADefaultValueOutlivesTheSaveOfAnotherSetting()
        {
            Settings.Default.PlayerVolume = 60;
            Settings.Default.Save();

            Settings.Default.Reload();

            Assert.Equal("Best", Settings.Default.DefaultStreamQuality);
            Assert.Equal(60, Settings.Default.PlayerVolume);
        }
    }
}

using Xunit;

public class PluginTests
{
	// on a machine that is not a Windows Phone the plug-in answers its fixed values
	[Fact]
	public void PluginRespondeForaDoWindowsPhone()
	{
		Assert.Equal("Not Windows Phone", wpHmPlugin.hmWinPhone.GetDeviceName());
		Assert.False(wpHmPlugin.hmWinPhone.TTSDisponivel());
	}
}

/// <summary>
/// Which remote-control role this device has now.
/// </summary>
public static class NetworkMain
{
	public static bool IsServer;
	public static bool IsClient;
}

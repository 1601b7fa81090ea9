namespace Independentsoft.Exchange
{
	/// <summary>
	/// Lobby bypass of an online meeting.
	/// </summary>
	public enum LobbyBypass
	{
		None,
		Disabled,
		EnabledForGatewayParticipants
	}
}

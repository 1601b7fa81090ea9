using TalraTix;

/// <summary>
/// All TalraTix devices must implement
/// </summary>
public interface IDevice : TalraTix.ICmdItem
{
	int Debug { get; set; }

	string ID { get; }
    string Name { get; }

    /// <summary>
    /// Online state is observable, so consumers can react to the device connecting or dropping.
    /// </summary>
    Observable<bool> IsOnline { get; }

    /// <summary>
    /// Free slot for a caller's own reference; the device does not interpret it.
    /// </summary>
    object UserObject { get; set; }
}

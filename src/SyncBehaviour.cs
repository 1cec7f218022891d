/// <summary>
/// Chooses between no syncing, automatic syncing and forced syncing.
/// </summary>
public enum SyncBehaviour {
    NoSync,
    AutoSync,
    ForceSync
}

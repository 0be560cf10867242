/// <summary>
/// Plain data holders for permission and subscription state; each change type pairs a from snapshot
/// and a to snapshot of the same state.
/// </summary>
public class OSPermissionStateChanges
{
    public OSPermissionState to;
    public OSPermissionState from;
}

public class OSSubscriptionState
{
    public bool userSubscriptionSetting;
    public string userId;
    public string pushToken;
    public bool subscribed;
}

public class OSSubscriptionStateChanges
{
    public OSSubscriptionState to;
    public OSSubscriptionState from;
}

public class OSPermissionSubscriptionState
{
    public OSPermissionState permissionStatus;
    public OSSubscriptionState subscriptionStatus;
}

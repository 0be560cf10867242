// Stand-in for the OneSignal push permission state (global class OSPermissionState), named as a
// field type by src/OSStateChanges.cs. Plain: values only.
public class OSPermissionState
{
    public bool hasPrompted;
    public OSNotificationPermission status;
}

public enum OSNotificationPermission
{
    NotDetermined,
    Denied,
    Authorized
}

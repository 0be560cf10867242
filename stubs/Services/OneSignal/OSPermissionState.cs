// Stand-in for the OneSignal push permission state (global class OSPermissionState), named as a
// field type by src/OSStateChanges.cs. Plain: it carries nothing.
public class OSPermissionState
{
}

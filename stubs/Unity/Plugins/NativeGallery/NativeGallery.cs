// Stands in for the NativeGallery plug-in: there is no device gallery here, so access is always denied.
public static class NativeGallery
{
    public enum Permission
    {
        Denied,
        Granted,
        ShouldAsk
    }

    public static Permission CheckPermission(bool readPermissionOnly)
    {
        return Permission.Denied;
    }

    public static Permission RequestPermission(bool readPermissionOnly)
    {
        return Permission.Denied;
    }
}

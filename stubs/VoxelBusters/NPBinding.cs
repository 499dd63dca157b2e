// Stands in for the VoxelBusters Native Plugins binding (NPBinding): the device services the game
// reaches through it. Sign-in, leaderboards, notifications and the badge are not rebuilt; they
// print what happens. The cloud key-value store is a small working replacement (CloudServices.cs).
using VoxelBusters.NativePlugins;

public static class NPBinding
{
    static readonly GameServices gameServices = new GameServices();
    static readonly CloudServices cloudServices = new CloudServices();
    static readonly NotificationService notificationService = new NotificationService();
    static readonly Utility utility = new Utility();

    public static GameServices GameServices { get { return gameServices; } }
    public static CloudServices CloudServices { get { return cloudServices; } }
    public static NotificationService NotificationService { get { return notificationService; } }
    public static Utility Utility { get { return utility; } }
}

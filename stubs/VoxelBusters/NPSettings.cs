// Stands in for VoxelBusters Native Plugins' settings asset (NPSettings): a ScriptableObject read
// from the settings file src/Resources/NPSettings.json (store id, leaderboard ids).
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class NPSettings : ScriptableObject
    {
        public ApplicationSettings applicationSettings = new ApplicationSettings();
        public GameServicesSettings gameServicesSettings = new GameServicesSettings();
        public UtilitySettings utilitySettings = new UtilitySettings();

        static NPSettings Instance { get { return Resources.Load<NPSettings>("NPSettings"); } }

        public static ApplicationSettings Application { get { return Instance.applicationSettings; } }
        public static GameServicesSettings GameServicesSettings { get { return Instance.gameServicesSettings; } }
        public static UtilitySettings Utility { get { return Instance.utilitySettings; } }
    }

    public class ApplicationSettings
    {
        public string StoreIdentifier;
    }

    public class LeaderboardMetadata
    {
        public string GlobalID;
    }

    public class GameServicesSettings
    {
        public LeaderboardMetadata[] LeaderboardMetadataCollection;
    }

    public class RateMyAppSettings
    {
        public string Message;
    }

    public class UtilitySettings
    {
        public RateMyAppSettings RateMyApp = new RateMyAppSettings();
    }
}

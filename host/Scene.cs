using UnityEngine;

// The scene's root objects with the game's managers that the code expects in the scene, as the
// scene file would hold them. GameManager comes before the others: they read it as they wake. Only
// AndroidManager, which reads nothing, comes before it, so that its Start claims its Instance before
// GameManager's Start reads it.
public static class Scene
{
    public static void Build()
    {
        Add<AndroidManager>();
        Add<GameManager>();
        Add<MainScreenManager>();
        Add<BoardScreenManager>();
        Add<DiceManager>();
        Add<TournamentContainer>();
        Add<LeaderboardScreen>();
        Add<PashaStore>();
        Add<BottomNotificationController>();
        Add<ChatGiftPanel>();
        Add<AmazonManager>();
        Add<GA>();
        GameObject ddna = new GameObject();
        ddna.name = "DeltaDNAManager";
        ddna.AddComponent<SessionLengthTimer>();
        ddna.AddComponent<DeltaDNAManager>();
        Add<LocalNotificationManager>();
    }

    static T Add<T>() where T : Component
    {
        GameObject go = new GameObject();
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }
}

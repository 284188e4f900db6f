/*
 * Looks up the project's named Unity layers once and shares their indices through a lazily created
 * instance. The first read of instance builds it, and each property then returns the index found
 * at that time.
 */
using UnityEngine;

public class LayerManager
{
    public static LayerManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LayerManager();
            }

            return _instance;
        }
    }

    private static LayerManager _instance = null;

    public LayerManager()
    {
        // NameToLayer returns -1 for a name that is not defined in the project's layer settings. A
        // missing layer therefore shows up here as -1 rather than as an error.
        DefaultLayer = LayerMask.NameToLayer("Default");
        CommonLayer = LayerMask.NameToLayer("Common");
        GameLayer = LayerMask.NameToLayer("Game");
        TutorialLayer = LayerMask.NameToLayer("Tutorial");
        TutorialMaskLayer = LayerMask.NameToLayer("TutorialMask");
        VillageLayer = LayerMask.NameToLayer("Village");
        BattleHighLightLayer = LayerMask.NameToLayer("BattleHighLight");
        OutsideHighLightLayer = LayerMask.NameToLayer("OutsideHighLight");
    }

    public int DefaultLayer { get; private set; }
    public int CommonLayer { get; private set; }
    public int GameLayer { get; private set; }
    public int TutorialLayer { get; private set; }
    public int TutorialMaskLayer { get; private set; }

    public int VillageLayer { get; private set; }

    public int BattleHighLightLayer { get; private set; }

    public int OutsideHighLightLayer { get; private set; }
}

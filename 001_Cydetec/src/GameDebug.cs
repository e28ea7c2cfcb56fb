using Cydetec;
using UnityEngine;

public class GameDebug : UIPanel
{
    #region Config

    public static string BattleButtonID = "stage01_field01";

    public static int ExpCount = 1;
	
	public static readonly bool AllParty =

        #if DEBUG
		true;
        #else
        false;
        #endif

    public static bool InventionDebug =

        #if DEBUG
        false;
        #else
        false;
        #endif

    public static bool InventionAllways =

    #if DEBUG
        true;
    #else
        false;
    #endif

    public static bool InventionStageOpen =

        #if DEBUG
        true;
        #else
        false;
        #endif
	#endregion
    public static bool IsSkip
    {
        get { return Cydetec.AppInfo.Debug ? Instance.isSkip : false; }
        private set { Instance.isSkip = value; }
    }

    static GameDebug instance;
    private static GameDebug Instance { get { return instance; } }

    public static void Init()
    {
        if (!Cydetec.AppInfo.Debug || instance != null)
        {
            return;
        }
        instance = new GameObject("Debug").AddComponent<GameDebug>();
        instance.LoadLevel("debug00", instance.OnLoaded);

        DontDestroyOnLoad(instance);
        UIApplication.Add(instance);
    }

    private bool isSkip = false;
    private System.Action OnBattleEnd;

    public static void ShowBattleEndButton(System.Action onBattleEnd)
    {
        instance["battle_end"].Active = true;
        instance.OnBattleEnd = onBattleEnd;
    }

    public static void HideBattleEndButton()
    {
        instance["battle_end"].Active = false;
        instance.OnBattleEnd = null;
    }

    private void OnLoaded(UIPanel panel)
    {
        panel.Z = 900;

        panel["skip"].Down += (v) =>
        {
            Time.timeScale = 10.0f;
            IsSkip = true;
        };

        panel["skip"].Up += (v) =>
        {
            Time.timeScale = 1.0f;
            IsSkip = false;
        };

        panel["battle_end"].Active = false;
        panel["battle_end"].Click += (v) =>
        {
            if (OnBattleEnd != null)
            {
                OnBattleEnd();
            }
        };
    }

}

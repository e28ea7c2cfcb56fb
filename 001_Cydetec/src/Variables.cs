/*
 * Holds saved progress flags: one GlobalVar plus one field per stage, with each stage class
 * deriving from AbstractStage for its rock and treasure flag arrays. Variables is a single shared
 * instance. Activate takes a stage number, finds its field through reflection by the name "stage"
 * plus that number, clears the previous stage's field and creates a fresh object for the new one.
 * ActiveData reads that field back, and Write and Read store or replace the whole instance as an
 * XML string through a BinaryWriter or BinaryReader.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Base for the global and per-stage flag sets: rock and treasure flags live in bool arrays indexed
/// by trigger ID that grow on demand.
/// </summary>
[Serializable]
public abstract class AbstractStage
{
    /// <summary>
    /// Either array can be null until its first flag is set; reads treat a null or too-short array
    /// as all false.
    /// </summary>
    public bool[] rocks;
    public bool[] treasure;
    
    protected AbstractStage()
    {
        
    }

    /// <summary>
    /// 岩を削除してフラグを立てる
    /// </summary>
    /// <param name='index'>
    /// トリガーのID
    /// </param>
    public void DestroyRock(int index)
    {
        SetArrayValue(ref rocks, index);
    }
    
    /// <summary>
    /// 対象のトリガーがまだ岩を指定しているかどうか
    /// </summary>
    /// <returns>
    /// falseなら何もしない
    /// </returns>
    /// <param name='index'>
    /// Index.
    /// </param>
    public bool ExistsRock(int index)
    {
        // Negated, so true means this rock's flag has not been set yet, i.e. it has not been
        // destroyed.
        return !ExistsArrayValue(rocks, index);
    }
    
    public void OpenTreasure(int index)
    {
        SetArrayValue(ref treasure, index);
    }
    
    public bool ExistsTreasure(int index)
    {
        // Same inversion as ExistsRock: true until OpenTreasure has been called for this index.
        return !ExistsArrayValue(treasure, index);
    }
    
    /// <summary>
    /// Taken by ref so that a new or resized array replaces the field itself. For example, null
    /// with index 3 gives a length-4 array with [3] true, and a length-2 array with index 5 is
    /// resized to 6, keeping [0] and [1].
    /// </summary>
    private void SetArrayValue(ref bool[] array, int index)
    {
        if(array == null)
        {
            array = new bool[index + 1];
        }
        if(array.Length < index + 1)
        {
            Array.Resize(ref array, index + 1);
        }
        array[index] = true;
    }
    
    /// <summary>
    /// Indexes past the end read as false instead of throwing, so a flag that was never set
    /// defaults to false.
    /// </summary>
    private bool ExistsArrayValue(bool[] array, int index)
    {
        if(array == null)
        {
            return false;
        }
        if(array.Length < index + 1)
        {
            return false;
        }
        return array[index];
    }
}

/// <summary>
/// Game-wide flags, which also inherit the rock and treasure arrays; adventure and invention_event
/// start at fixed sizes of 42 and 11.
/// </summary>
[Serializable]
public class GlobalVar : AbstractStage
{
	public int				num_adventure;	// 冒険の書の個数
	public bool[]			adventure = new bool[42];

	public int				num_invention_event;
	public bool[]			invention_event = new bool[11];
	public bool 			st2inv;
	public bool				st3inv;
	public bool				st9inv;
	public bool				st10inv;
	public bool				st10_2inv;
	public bool				st18inv;
	public bool				st20inv;
	public bool				huntend;
	public bool				mushroom;						// キノコハント終了フラグ
	public bool				battle19_4;						// アニメ。戦場は機能しています
	public bool				battle19_3;						// アニメ。ピンクヤードラット
	public bool				battle19_2;						// アニメ。戦場は破壊されています
	public bool				battle19_1;						// アニメ。ギニュー特戦隊
	public bool				capture21;						// タイムマシンを捕まえて左側に進んだとき
	public bool				car22;							// 車を出した
	public bool				notfall;						// 子供チルタ
	public bool				blackrock22;
	public bool				tutorial0;						// 孫悟飯のチュートリアル０
	public bool				tutorial1;						// 孫悟飯のチュートリアル１
	public bool				tutorial2;						// 孫悟飯のチュートリアル２
	public bool				tutorial3;						// 孫悟飯のチュートリアル３　全10頁表示のためのカウンターストップのチュートリアル（8まで表示している。）
	public bool				tutorial4;						// 孫悟飯のチュートリアル４
	public bool				tutorial5;						// 孫悟飯のチュートリアル５
	public bool				battle_tutorial_attack;			// バトルチュートリアルアタック
	public bool				battle_tutorial_item;			// バトルチュートリアルアイテム
	public bool				add_yamcha;						// ヤムチャ加入イベントを再生したかフラグ （表示のみ用）
	public bool				add_kuririn;					// クリリン加入イベントを再生したかフラグ （表示のみ用）
	public bool				add_ten_chaozu;					// 天津飯　餃子加入イベントを再生したかフラグ （表示のみ用）
	public bool				add_yajirobe;					// ヤジロベー加入イベントを再生したかフラグ （表示のみ用）
	public bool				chousinsui;						// 猴子飲んだフラグ
	public bool				endcontents;					// エンドコンテンツフラグ
	public bool				endcontents_dream;				// 夢エンドコンテンツフラグ
	public int				endcontents_fight;				// エンドコンテンツで戦ってる最中かフラグ
}

/// <summary>
/// Root of all saved state. Stage fields must be named "stage" plus an unpadded number, because
/// Activate, ActiveData and ClearStage look them up by that string: 1 finds stage1, never stage01.
/// </summary>
[Serializable]
public class Variables
{
	public GlobalVar		global;
    
    public stage01_var      stage1;     // すやすやベッド
    public stage02_var      stage2;     // エスカレーター
    public stage03_var      stage3;     // ブラインド
    public stage04_var      stage4;     // キノコ狩り
    public stage05_var      stage5;     // 森
    public stage06_var      stage6;     // 短いすべり台
    public stage07_var      stage7;     // うさぎだん
    public stage08_var      stage8;     // ハシゴ
    public stage09_var      stage9;     // 救出船
    public stage10_var      stage10;    // 山道
    public stage11_var      stage11;    // 洞窟内部　戦闘部分
    public stage12_var      stage12;    // 洞窟煙突
    public stage13_var      stage13;    // このステージ特有の戦闘部
    public stage14_var      stage14;    // リーベルー
    public stage15_var      stage15;    // 戦場　経路切り替え
    public stage16_var      stage16;    // 基地の中
    public stage17_var      stage17;    // 密林
    public stage18_var      stage18;    // ギニュー隊　クウラ探し
    public stage19_var      stage19;    // 戦場
    public stage20_var      stage20;    // 戦場２
    public stage21_var      stage21;    // スイカゲーム
    public stage22_var      stage22;    // ショッピングカー
    public stage23_var      stage23;    // ヤードラット星への道
    public stage24_var      stage24;    // 塔
    public stage25_var      stage25;    // レーダー
    public stage26_var      stage26;    // 魚
    public stage27_var      stage27;    // これ以降無印　
    public stage28_var      stage28;    // 舞空術で上がったところ
    public stage29_var      stage29;		// ドラムステージ
    
    private Variables()
    {
		// Only global is created here; stage fields stay null until Activate creates them.
		global = new GlobalVar();
    }
    
    /// <summary>
    /// Created once when the class initializes; Read swaps it for the deserialized copy.
    /// </summary>
    static Variables instance = new Variables();
    /// <summary>
    /// 実行中のステージデータを返す。
    /// ステージデータの更新はこっちから
    /// </summary>
    /// <value>
    /// The active data.
    /// </value>
    public static StageData ActiveStageData
    {
        get
        {
            // Looks up the static stage data for the active stage number through StageData.Get.
            return StageData.Get(Instance.ActiveStage);
        }
    }
    
    /// <summary>
    /// 実行中のステージの変数を返す
    /// </summary>
    /// <value>
    /// The active data.
    /// </value>
    public static AbstractStage ActiveData
    {
        get
        {
            // For example, ActiveStage 5 finds the public field stage5 and returns its
            // stage05_var. An unknown number, or a field not yet created, returns null.
            var @field = typeof(Variables).GetField("stage" + Instance.ActiveStage,
                            System.Reflection.BindingFlags.Public | 
                            System.Reflection.BindingFlags.Instance);
            if(@field != null)
            {
                return @field.GetValue(Instance) as AbstractStage;
            }
            return null;
        }
    }
    
    /// <summary>
    /// Stays 0 until Activate finds a matching field; no field is named stage0, so no stage is
    /// active then.
    /// </summary>
    public int ActiveStage
    {
        get;
        set;
    }
    
    public static Variables Instance
    {
        get
        {
            return instance;
        }
    }
    
    /// <summary>
    /// ステージを有効化
    /// </summary>
    /// <param name='stage'>
    /// Stage.
    /// </param>
    public static void Activate(int stage)
    {
        // Clears the old stage first, using ActiveStage before it changes, so its flags are
        // dropped even when the same stage is activated again.
        Instance.ClearStage();
        var field = typeof(Variables).GetField("stage" + stage,
                        System.Reflection.BindingFlags.Public | 
                        System.Reflection.BindingFlags.Instance);
        // If no field matches, ActiveStage keeps the old number even though that stage's field has
        // already been set to null.
        if(field != null)
        {
            Instance.ActiveStage = stage;
            // Creates a new object of the field's declared type, so re-entering a stage starts
            // with every flag false except for initializers such as the fixed-size arrays.
            field.SetValue(Instance, Activator.CreateInstance(field.FieldType));
        }
    }
    
	public static void Write(BinaryWriter bw)
	{
		var xml = Cydetec.XmlUtils.Serialize(instance);
		// BinaryWriter.Write(string) writes a length prefix before the text, which is what
		// ReadString expects when loading.
		bw.Write(xml);
	}

	public static void Read(BinaryReader br)
	{
		var xml = br.ReadString();
		// Replaces the shared instance as a whole; code that still holds the old Variables object
		// keeps seeing the old values.
		instance = Cydetec.XmlUtils.Deserialize<Variables>(xml);
	}
    
    void ClearStage()
    {
        // Does nothing when ActiveStage has no matching field, as on the first call with
        // ActiveStage 0.
        var field = typeof(Variables).GetField("stage" + ActiveStage,
                        System.Reflection.BindingFlags.Public | 
                        System.Reflection.BindingFlags.Instance);
        if(field != null)
        {
            field.SetValue(Instance, null);
        }
    }
}

/// <summary>
/// Each stage class adds its own flags on top of the rock and treasure arrays from AbstractStage; a
/// fresh instance from Activate starts with all of them false or 0.
/// </summary>
[System.Serializable]
public class  stage01_var : AbstractStage
{
    // 起床 
    public bool	init;
    // ブルマを探しに出かけている
    public bool bulma_go;
    // 家の中にアイテムを設置する
    public bool house_item;
    // 外の鎧が一度だけ出て来る
    public bool field0_battle;
    public bool indream; // ステージ０での夢の箱確保用(起床してるかのフラグ)
}
	
[System.Serializable]
public class stage02_var : AbstractStage
{
    public bool init;
    public bool kikyu; //帰宅ＢＧＭをならすか。
    public bool field_enemy0; // 敵３体のうちのどこかで負けると、４体目が出る
    public bool field_enemy1; // 敵３体のうちのどこかで負けると、４体目が出る
    public bool field_boss;
}
	
[System.Serializable]
public class stage03_var : AbstractStage
{
    public bool init;
    public bool init2;
    public bool field_enemy0;
    public bool field_enemy1;
    public bool field_enemy2;
    public int invevent;
    public bool mapchange;
    public bool arrival;
    public bool field_uron1;
}
	
[System.Serializable]
public class stage04_var : AbstractStage
{
    public bool init;
    public bool field0_battle0;
    public bool field0_battle1;
    public bool field0_battle2;
	public int kinoko_number; // 取得済みの表示用
    /// <summary>
    /// Fixed at six entries; unlike the base rock array, it does not grow.
    /// </summary>
    public bool[] kinokos = new bool[6];
}
	
[System.Serializable]
public class stage05_var : AbstractStage
{
    public bool init;
    public bool arrival;
    public bool shreak;
    public bool field_battle1;
    public bool field_battle2;
    public bool field1;
}
	
[System.Serializable]
public class stage06_var : AbstractStage
{
    public bool init;
    public bool yamamiti_battle0;
    public bool yamamiti_battle1;
    public bool yamamiti_battle2;
    public int lostball; // 消した分をカウントする
}
	
[System.Serializable]
public class stage07_var : AbstractStage
{
    public bool init;
    public bool field0_battle0;
    public bool field0_battle1;
    public bool field0_battle2;
    public bool field1_end;
    public bool usagidan1;
    public bool usagidan2;
    public bool usagidan3;//右から来た
    public int usagidan_number;
}
	
[System.Serializable]
public class stage08_var : AbstractStage
{
    public bool init;
    public bool arrival;
    public bool shutter;
    public bool switch_05;
    public bool switch_06;
    public int status_gate;
	/// <summary>
	/// Fixed size of 50, so only indexes 0 to 49 exist.
	/// </summary>
	public bool[] box = new bool[50];
}

[System.Serializable]
public class stage09_var : AbstractStage
{
    public bool rescue_launch; // 救出船発進確認フラグ
}
	
[System.Serializable]
public class stage10_var : AbstractStage
{
    public bool init;
    /// <summary>
    /// Has no initializer, so it stays null until assigned, unlike the sized arrays in the other
    /// stages.
    /// </summary>
    public bool[] milks;
    public int milk_number;
    public bool milk_complete; // ミルクをすでに与えたか確認する
    public bool monk_dialogue; // 幼少期孫悟空とﾌﾞﾙﾏの会話が終了したか確認。
    public bool study;
    public int aunt_state; // ランチ出会い成功:パオズ以外の場合１ パオズ２ 失敗３
    public bool child_voice; // 立っている。と言われる音声
}
	
[System.Serializable]
public class  stage11_var : AbstractStage
{
    public bool fight;
}
	
[System.Serializable]
public class stage12_var : AbstractStage
{
    public bool init;
    public bool find_ball;
}
	
[System.Serializable]
public class stage13_var : AbstractStage
{
    public bool init;
    public bool enemy1;
    public bool enemy2;
    public bool enemy3;
    public bool enemy4;
    public bool enemy5;
    public int enemy_number;
}
	
[System.Serializable]
public class stage14_var : AbstractStage
{
    public bool init;
    public bool enemy2f;
    public bool metaric;
    public bool huntstart;
	public int parts_count; // 変数はカウントでもらうために使用している。
    /// <summary>
    /// Indexes 0 to 39 exist in each array; an index of 40 or more throws.
    /// </summary>
    public bool[] box1 = new bool[40];
    public bool[] box2 = new bool[40];
}

[System.Serializable]
public class stage15_var : AbstractStage
{
    public bool battle_murasaki1;
    public bool battle_murasaki2;
}

[System.Serializable]
public class stage16_var : AbstractStage
{
    public bool init;
    public bool light;
    public bool robot;
    public bool octopus;
    public bool blue;
    public bool hiddenbox; // パオズの蛇の道隠し通路に入ったとき
    /// <summary>
    /// Three independent fixed sets, each indexed 0 to 63.
    /// </summary>
    public bool[] box1 = new bool[64];
    public bool[] box2 = new bool[64];
    public bool[] box3 = new bool[64];
}

[System.Serializable]
public class stage17_var : AbstractStage
{
    public bool init;
    public bool talkgm;
    public int mushroom_count;
    public bool[] enemy = new bool[6];
    public bool[] mushroomhunt = new bool[6];
}

[System.Serializable]
public class stage18_var : AbstractStage
{
    public bool init;
    public bool win;
    public int lose_number;
    public bool pot_explan;
    public int pot_level; // 記者バトル0 記者１ 孫悟空２
}

[System.Serializable]
public class stage19_var : AbstractStage
{
    public bool init;
    public bool blackandred;
    public int headon_count;
    public int surprise_count;
    public int sensui_count;
    public bool inv1;
    public bool inv2;
    public bool inv3;
    public bool into;
    public bool arrival;
    /// <summary>
    /// enemy and box have fixed sizes of 20 and 64.
    /// </summary>
    public bool[] enemy = new bool[20];
	public bool[] box = new bool[64];
}

[System.Serializable]
public class stage20_var : AbstractStage
{
    public bool init;
    public bool battle0;
    public bool bankbox;
    public bool first_gate;
    public int status_gate01;
    public int status_gate02;
    public int status_gate03;
    public bool[] box = new bool[64];
}

[System.Serializable]
public class stage21_var : AbstractStage
{
    public bool init;
    public int num_match;
}

[System.Serializable]
public class stage22_var : AbstractStage
{
    public bool init;
    public bool pirafu0;
    public bool pirafu1;
}

[System.Serializable]
public class stage23_var : AbstractStage
{
    public bool init;
    public bool battle0;
    public bool battle1;
    public bool fallen;
    public bool[] box = new bool[64];
}

[System.Serializable]
public class stage24_var : AbstractStage
{
    /// <summary>
    /// An int here, while stage11_var keeps fight as a bool.
    /// </summary>
    public int fight;

}

[System.Serializable]
public class stage25_var : AbstractStage
{
    public bool radarlost;
    public bool radar;
}

[System.Serializable]
public class stage26_var : AbstractStage
{
    public bool init;
    public bool eatfish;
    public bool destroyedrock;
    public bool yajirobe;
    public int num_eat;
    public bool removeivy;
}

[System.Serializable]
public class stage27_var : AbstractStage
{
    public bool init;
    public bool battle0;
    public bool battle1;
    public bool removeivy;
}

[System.Serializable]
public class stage28_var : AbstractStage
{
    public bool init0;
    public bool init1;
}

/// <summary>
/// Last stage class. A new stage needs both a class and a Variables field named "stage" plus its
/// number for the reflection lookups to find it.
/// </summary>
[System.Serializable]
public class stage29_var : AbstractStage
{
    public bool init;
    public bool drum;
    public bool drum2;
}

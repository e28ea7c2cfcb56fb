/// <summary>
/// One active condition on a character: its id, remaining turns, and values copied from its
/// BattleConditionData, namely skip rate, speed-ignore flag, damage type, and power, speed, defence
/// and technic effects. The constructor must call Init before Set, because Set writes into the
/// Effect object that Init creates. Set does not touch Turns.
/// </summary>
public class BattleCondition {
    public BattleCondition(ConditionId id, int turns) {
        Init();
        Id = id;
        Turns = turns;
        Set(BattleConditionData.Get(Id));
    }
    public ConditionId Id { get; private set; }
    public Ability Effect {get; private set;}           // 影響の効果
    public DamageType DamageType { get; private set; }  // 効果値か効果率か
    public bool IgnoreSpeed { get; private set; }       // 速度無視行動
    public int SkipRate { get; private set; }           // スキップ率
    public int Turns { get; set; }                      // 残りターン数
    public BattleConditionData Data { get; private set; }
    public void Init() {
        Effect = new Ability();
        Effect.Init();
        DamageType = DamageType.Normal;
        IgnoreSpeed = false;
        SkipRate = 0;
        Turns = 0;
    }
    public void Set(BattleConditionData data) {
        Data = data;
        DamageType = data.DamageType;
        IgnoreSpeed = data.IgnoreSpeed;
        SkipRate = data.SkipRate;
        Effect.Power = data.Power;
        Effect.Speed = data.Speed;
        Effect.Defence = data.Defence;
        Effect.Technic = data.Technic;
    }
}

/*
 * Holds per-battle data for one encounter, while the static AutoBattled flag outlives instances
 * and is shared across battles.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleScreenData {
    public static bool AutoBattled { get; set; }
    public EncountData EncountData { get; set; }
    public bool EnemyNoDamage { get; set; }
    public int Turn { get; set; }
    public List<SkillName> UseSkillList { get; set; }
    public bool Counter { get; set; }
    public int Damage { get; set; }

    public BattleScreenData() {
        UseSkillList = new List<SkillName>();
    }
}

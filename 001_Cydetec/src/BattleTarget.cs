/*
 * Decides which side an action aims at and lists the characters on that side from the screen's
 * character list. The Target enum names sides as an enemy sees them. For any other kind, GetTarget
 * mirrors the item's target type, so both kinds end up on the right side. GetTargetList then turns
 * the side into a list of characters.
 */
using System.Collections.Generic;
using System.Linq;

public class BattleTarget {

    public enum Target {
        Player,     // 味方単体
        PlayerAll,  // 味方複数
        Enemy,      // 敵単体
        EnemyAll,   // 敵複数
        Myself,     // 自分
    }

    public static Target GetTarget(BattleCharacter chara, ItemData item) {

        // With no item the target is the other side: enemies pick Enemy, everyone else Player.
        if (item == null) {
            return chara.Kind == BattleCharacterKind.Enemy ? Target.Enemy : Target.Player;
        }

        // Example: a player using an item whose target type is Enemy gets Target.Player, which
        // GetTargetList resolves to enemy characters.
        var kind = chara.Kind;
        if (kind == BattleCharacterKind.Enemy) {
            switch (item.Target) {
                case TargetType.Enemy:      return Target.Enemy;
                case TargetType.EnemyAll:   return Target.EnemyAll;
                case TargetType.Friend:     return Target.Player;
                case TargetType.FriendAll:  return Target.PlayerAll;
                case TargetType.Myself:     return Target.Myself;
            }
        }
        else {
            switch (item.Target) {
                case TargetType.Enemy:      return Target.Player;
                case TargetType.EnemyAll:   return Target.PlayerAll;
                case TargetType.Friend:     return Target.Enemy;
                case TargetType.FriendAll:  return Target.EnemyAll;
                case TargetType.Myself:     return Target.Myself;
            }
        }

        // Any target type not matched above falls back to Target.Enemy.
        return Target.Enemy;
    }

    public static List<BattleCharacter> GetTargetList(BattleScreen screen, BattleCharacter chara , ItemData item) {
        // Single and All targets give the same full list of that side, so narrowing to one
        // character happens outside this method.
        var target = GetTarget(chara, item);
        List<BattleCharacter> targetList = new List<BattleCharacter>();
        if (target == Target.Myself) {
            targetList = new List<BattleCharacter>();
            targetList.Add(chara);
        }
        else {
            // Target names the side as an enemy sees it, so Player (its friends) is the enemies'
            // side.
            BattleCharacterKind kind = BattleCharacterKind.Player;
            if (target == Target.Player || target == Target.PlayerAll) {
                kind = BattleCharacterKind.Enemy;
            }

            // Items that recover the fallen include characters at 0 HP. Every other item lists
            // only the living.
            if (item != null && item.IsDeadRecovery()) {
                targetList = screen.Script.CharaList.Where(p => p.Kind == kind).ToList();
            } else {
                targetList = screen.Script.CharaList.Where(p => p.Kind == kind && p.IsLive()).ToList();
            }
        }
        return targetList;
    }
}

/*
 * Runs one stage field. Event0 rebuilds the map on every entry from saved stage17 and global
 * flags, and each numbered EventN coroutine reacts to a map object the player touches. Soldier and
 * mushroom handlers set flags that Event0 reads on later entries, so defeated or picked objects
 * stay gone, and rocks are placed only where stage17.ExistsRock reports them. The mushroom quest
 * moves through three flags in order: the first talk sets stage17.talkgm and spawns the mushrooms,
 * each pick raises stage17.mushroom_count, and the reward at five picks sets global.mushroom. That
 * last flag opens the hidden chest path in Events 20 to 22, and most handlers end with
 * SaveData.Write(true) so the flags persist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s17_field0 : FieldScript
{
    /// <summary>
    /// Event20 sets this to 1 and Event21 sets it back to 0, and Event22 places the chest only
    /// while it is 1, so the player must reach Event20's trigger and then Event22's without
    /// crossing Event21. It is an instance field that is never saved.
    /// </summary>
    private int fairyring ;

    /// <summary>
    /// Counts soldier meetings so CommonEnemies can choose which lines to play, and it stops
    /// growing at 2. It is not saved, starts at 0 in each instance, and Event0's intro also resets
    /// it.
    /// </summary>
    private int encount_number = 0;
    
    public IEnumerator Event0()
    {
        Cydetec.SoundPlayer.PlayBGM ( "Sounds/bgm/b_temple" ) ;

        Character(CharacterName.Gyousyounin, 5, Direction.Left, 5);

        // The giver at event 16 is placed only until Event16's reward sets global.mushroom.
        if (!global.mushroom) Character(CharacterName.Hito1, 16, Direction.Right, 16);

        for (int i = 0; i < 5; i++)
        {
            // Unpicked mushrooms reappear only after the first talk. Slot i maps to event 60+i,
            // the same offset MushroomHunt subtracts.
            if (stage17.talkgm && !stage17.mushroomhunt[i])
            {
                Character(CharacterName.Kinoko0, 60 + i, Direction.Right, 60 + i);
            }
        }

        for (int i = 0; i < 6; i++)
        {
            // Event10+i sets stage17.enemy[i], so a beaten soldier is not placed again.
            if (!stage17.enemy[i])
            {
                Character(CharacterName.Rr_soldier_inu0, 10 + i, Direction.Left, 10 + i);
            }
        }

        for (int i = 0; i < 19; i++)
        {
            // The 19 rock slots map to events 30 to 48, which are handled by Event30 to Event48.
            if (stage17.ExistsRock(i))
            {
                Character(CharacterName.Rock, i + 30, Direction.Down, i + 30);
            }
        }

        // The one-time intro runs only here. init is set at its end and saved below, so later
        // entries skip it.
        if (!stage17.init)
        {
            yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0f);
            goku.Dir = Direction.Up;
            yield return Wait(0.5f);
            yield return Dialogue("event0-0", false, false);
            yield return Effect.FadeIn(0.5f, 0.5f);
            yield return Dialogue("event0-1", goku, Face.NormalL, false, false);
            yield return Wait(2f);
            yield return Effect.Eyecatch(4.1f);
            encount_number = 0;

            stage17.init = true;
        }
        
        // Saves on every entry, after the scene has been rebuilt.
        SaveData.Write(true);
    }

    public IEnumerator Event1()
    {
        // Encounters are switched off before leaving, and s17_field1's Event1 switches them back
        // on when the player returns.
        FieldEncount.Clear();
        yield return Next("s17_field1", 1, Direction.None);
    }

    public IEnumerator Event10()
    {
        // Flags soldier 0 before the shared encounter runs, so Event0 will not place it again.
        stage17.enemy[0] = true;
        yield return CommonEnemies();
    }

    public IEnumerator Event11()
    {
        stage17.enemy[1] = true;
        yield return CommonEnemies();
    }
    
    public IEnumerator Event12()
    {
        stage17.enemy[2] = true;
        yield return CommonEnemies();
    }
    
    public IEnumerator Event13()
    {
        stage17.enemy[3] = true;
        yield return CommonEnemies();
    }
    
    public IEnumerator Event14()
    {
        stage17.enemy[4] = true;
        yield return CommonEnemies();
    }
    
    public IEnumerator Event15()
    {
        stage17.enemy[5] = true;
        yield return CommonEnemies();
    }

    public IEnumerator CommonEnemies()
    {
        // Walks goku toward the touched object. The Manhattan check on the next line aborts unless
        // goku ends next to it, so offsets of (1,1) give 2 and end the event.
        yield return goku.MoveTarget ( this.Target , 0.2f , 3 , Direction.Left , Direction.Right ) ;
        if (Mathf.Abs(goku.TileX - Target.TileX) + Mathf.Abs(goku.TileY - Target.TileY) > 1) yield break;

        // First meeting plays three lines and sets the count to 1. Second meeting plays one line
        // and sets it to 2. Every later meeting repeats soldier2-0 and stops counting.
        if (encount_number == 0)
        {
            yield return Dialogue("soldier0-0", CharacterName.Rr_soldier_inu0, Face.None, false, false);
            yield return Dialogue("soldier0-1", goku, Face.AngryR, false, false);
            yield return Dialogue("soldier0-2", CharacterName.Rr_soldier_inu0, Face.None, false, false);

            encount_number++;
        }
        else if (encount_number == 1)
        {
            yield return Dialogue("soldier1-0", CharacterName.Rr_soldier_inu0, Face.None, false, false);

            encount_number++;
        }
        else
        {
            yield return Dialogue("soldier2-0", CharacterName.Rr_soldier_inu0, Face.None, false, false);
        }
        
        // After the battle the screen fade is awaited, and only then does the soldier flash and
        // get removed.
        yield return Encount("stage17_field01", "j_battle");
        yield return WaitScreenFade();

        yield return Target.Flash(4);
        Target.RemoveSelf();
        
        SaveData.Write(true);
    }

    public IEnumerator Event16()
    {
        // This branch is tested first, so with all five mushrooms picked the reward runs in place
        // of the progress line.
        if (stage17.mushroom_count == 5)
        {
            yield return Dialogue("mushroom2-0", CharacterName.Hito1, Face.None, false, false);
            
            // The jingle plays as BGM with false as the second argument, and LastBGM then restores
            // the field track.
            Cydetec.SoundPlayer.PlayBGM("Sounds/jgl/j_levelup", false);
            yield return Dialogue("mushroom2-1", true, false);

            yield return Wait(0.8f);
            CloseDialogue();

            Cydetec.SoundPlayer.PlayBGM(Cydetec.SoundPlayer.LastBGM);
            yield return Dialogue("mushroom2-2", CharacterName.Hito1, Face.None, false, false);

            // The camera pans to point 17 and back to goku before the giver, the Target here,
            // flashes and leaves.
            yield return SetCameraPoint(17, 1f);
            yield return Wait(0.5f);
            yield return SetCamera(goku, 1f);
            yield return Wait(0.5f);
            yield return Target.Flash(4);
            Target.RemoveSelf();
            ItemBag.Add(ItemName.Sunglasses);

            // Stops Event0 from placing the giver again and satisfies the global.mushroom test in
            // Events 20 to 22.
            global.mushroom = true;
        }
        else if (stage17.talkgm)
        {
            // The key is built from the count, so three mushrooms picked gives "mushroom1-3".
            yield return Dialogue("mushroom1-" + stage17.mushroom_count, CharacterName.Hito1, Face.None, false, false);
        }
        else if (!stage17.talkgm)
        {
            yield return Dialogue("mushroom0-0", goku, Face.NormalL, false, false);
            yield return Dialogue("mushroom0-1", CharacterName.Hito1, Face.None, false, false);
            yield return Dialogue("mushroom0-2", goku, Face.NormalL, false, false);
            yield return Dialogue("mushroom0-3", CharacterName.Hito1, Face.None, false, false);
            yield return Dialogue("mushroom0-4", goku, Face.NormalL, false, false);
            // The mushrooms are spawned right away because Event0's spawn loop only runs on entry.
            for (int i = 0; i < 5; i++)
            {
                if (!stage17.mushroomhunt[i])
                {
                    Character(CharacterName.Kinoko0, 60 + i, Direction.Right, 60 + i);
                }
            }

            stage17.talkgm = true;
        }
        
        SaveData.Write(true);

        yield break;
    }
    
    public IEnumerator Event18()
    {
        // Turns on random encounters from the stage17_field01 table with argument 1, and Event19
        // turns them off again.
        FieldEncount.Set("stage17_field01", 1);
        yield break;
    }

    public IEnumerator Event19()
    {
        FieldEncount.Clear();
        yield break;
    }

    public IEnumerator Event20()
    {
        // Acts only while chest 13 still exists and the mushroom reward has been given.
        if (global.ExistsTreasure(13) && global.mushroom)
        {
        	fairyring = 1;
            yield break;
        }
    }

    public IEnumerator Event21()
    {
        if (global.ExistsTreasure(13) && global.mushroom)
        {
        	fairyring = 0;
            yield break;
        }
    }

    public IEnumerator Event22()
    {
        // All three conditions must hold. The chest goes to event index 23, whose handler opens
        // it.
        if (fairyring == 1 && global.ExistsTreasure(13) && global.mushroom)
		{
            Character(CharacterName.Takarabako, 23, Direction.Down, 23);
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_cancel");
			yield break;
        }
    }

    public IEnumerator Event23()
    {
        // Uses id 13, the same id that Events 20 to 22 check.
        yield return OpenTreasure(13, ItemName.Summon_uron);
    }

    public IEnumerator Event30()
    {
        // Each rock handler passes its event number minus 30, which is the slot Event0 checks with
        // ExistsRock.
        yield return DestroyRock(0);
    }
    
    public IEnumerator Event31()
    {
        yield return DestroyRock(1);
    }
    
    public IEnumerator Event32()
    {
        yield return DestroyRock(2);
    }
    
    public IEnumerator Event33()
    {
        yield return DestroyRock(3);
    }
    
    public IEnumerator Event34()
    {
        yield return DestroyRock(4);    
    }
    
    public IEnumerator Event35()
    {
        yield return DestroyRock(5);
    }
    
    public IEnumerator Event36()
    {
        yield return DestroyRock(6);   
    }
    
    public IEnumerator Event37()
    {
        yield return DestroyRock(7);   
    }
    
    public IEnumerator Event38()
    {
        yield return DestroyRock(8);   
    }
    
    public IEnumerator Event39()
    {
        yield return DestroyRock(9);   
    }
    
    public IEnumerator Event40()
    {
        yield return DestroyRock(10);   
    }
    
    public IEnumerator Event41()
    {
        yield return DestroyRock(11);  
    }
    
    public IEnumerator Event42()
    {
        yield return DestroyRock(12);  
    }
    
    public IEnumerator Event43()
    {
        yield return DestroyRock(13);  
    }
    
    public IEnumerator Event44()
    {
        yield return DestroyRock(14);  
    }
    
    public IEnumerator Event45()
    {
        yield return DestroyRock(15);  
    }
    
    public IEnumerator Event46()
    {
        yield return DestroyRock(16);  
    }
    
    public IEnumerator Event47()
    {
        yield return DestroyRock(17);  
    }
    
    public IEnumerator Event48()
    {
        yield return DestroyRock(18);  
    }

    protected override ItemName GetRockItem()
    {
        // The value of r chooses a drop by cumulative bands.
        int r = Cydetec.Random.GetIntAbs(100);

        var ret = ItemName.None;
        
        // Each branch covers values from the previous bound up to its own, so r below 2 gives
        // nothing and r = 30 fails r < 29 but passes r < 34, giving Mp_simple_1. Any r of 59 or
        // more falls through and returns None.
        if (r < 1)
        {
            // なんにもなし
        }
        else if (r < 2)
        {
        }
        else if (r < 4)
        {
            // あんまんレベル2
            ret = ItemName.Sensui;
        }
        else if (r < 9)
        {
            // かめはめ波カプセル1
            ret = ItemName.Kamehamecapsule_0;
        }
        else if (r < 14)
        {
            // 爆弾
            ret = ItemName.Bomb;
        }
        else if ( r < 19 )
        {
            // 回復カプセル
            ret = ItemName.Recovercapsule;
        }
        else if ( r < 29 )
        {
            // マメ
            ret = ItemName.Mp_simple_0;
        }
        else if ( r < 34 )
        {
            // 大マメ
            ret = ItemName.Mp_simple_1;
        }
        else if ( r < 44 )
        {
            // せんず
            ret = ItemName.Hp_simple_0;
        }
        else if ( r < 49 )
        {
            // 大せんず
            ret = ItemName.Hp_simple_1;
        }
        else if ( r < 59 )
        {
            // 全快仙豆
            ret = ItemName.Hp_all_1;
        }

        return ret;
    }

    public IEnumerator Event60()
    {
        // Events 60 to 64 are the five mushrooms, and MushroomHunt reads which one was touched
        // from Target.EventIndex.
        yield return MushroomHunt();
    }
    
    public IEnumerator Event61()
    {
        yield return MushroomHunt();
    }
    
    public IEnumerator Event62()
    {
        yield return MushroomHunt();
    }
    
    public IEnumerator Event63()
    {
        yield return MushroomHunt();
    }
    
    public IEnumerator Event64()
    {
        yield return MushroomHunt();
    }

    public IEnumerator MushroomHunt()
    {
        yield return goku.MoveTarget ( this.Target , 0.2f , 3 , Direction.Left , Direction.Right ) ;
        // Uses the same adjacency check as CommonEnemies, so an unreachable mushroom is neither
        // counted nor removed.
        if (Mathf.Abs(goku.TileX - Target.TileX) + Mathf.Abs(goku.TileY - Target.TileY) > 1) yield break;

        stage17.mushroom_count++;
        // EventIndex 60 to 64 becomes slot 0 to 4, the slots Event0 checks before placing
        // mushrooms.
        stage17.mushroomhunt[Target.EventIndex - 60] = true;

        Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");

        yield return Target.Flash(2);
        Target.RemoveSelf();


        if (stage17.mushroom_count == 5)
        {
            yield return Dialogue("mushroom3-1", false, false);
        }
        else
        {
            // %N is replaced by the number still left, so a count of 3 shows 2.
            yield return Dialogue("mushroom3-0", false, false, "%N", (5 - stage17.mushroom_count).ToString());
        }

        SaveData.Write ( true ) ;
    }

    public IEnumerator Event5()
    {
        yield return Dialogue("hostage0", CharacterName.Gyousyounin, Face.None, false, false);
        // The shop, with eleven items on sale, opens after the greeting line.
        yield return Shop(ItemName.Hp_simple_1, ItemName.Hp_all_1, ItemName.Mp_simple_1, ItemName.Recovercapsule, ItemName.Flashcapsule, ItemName.Sleepcapsule, ItemName.Groggycapsule, ItemName.Bomb, ItemName.Bigbomb, ItemName.Kamehamecapsule_0, ItemName.Kamehamecapsule_1);
    }
}

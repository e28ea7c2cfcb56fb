/*
 * Runs a dungeon field scene whose events are numbered by map point: Event0 sets the scene up on
 * entry, and the other EventN methods teleport the player, leave the scene, reveal or open chests,
 * or search one of twenty invisible spots. State that must outlast the scene lives in stage20
 * (init, battle0 and the per-spot box flags) and in the global treasure record. The hidden-chest
 * and surprise flags live on this instance instead. SearchBox reads the current Target to know
 * which spot was triggered, and most events end with SaveData.Write so each change is stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s20_field0 : FieldScript
{
    public IEnumerator Event0()
    {
        Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_dungeon");
        this.CreateBox();
        // Event46 opens the chest on point 46. If treasure 22 is no longer listed as existing, the
        // chest is drawn already open.
        this.treasure20_1 = Character(CharacterName.Takarabako, 46, Direction.Down, 46);
        if (!@global.ExistsTreasure(22))
        {
            this.treasure20_1.SetSpecialAnimation("open", 1);
        }
        // The intro cutscene plays only until stage20.init is set at the end of this block, so
        // later entries skip straight to the encounter setup.
        if (!stage20.init)
        {
            yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0f);
            yield return Wait(1f);
            yield return Dialogue("narration0-0", false, false);
            yield return SetCameraPoint(42, 0f);
            FieldCharacter red = Character(CharacterName.Rr_red, 41, Direction.Right, -1);
            FieldCharacter black = Character(CharacterName.Rr_black, 43, Direction.Left, -1);
            black.SetSpecialAnimation("tatu", 0);
            yield return Effect.FadeIn(0.5f, 0.5f);
            yield return Dialogue("red0-0", red, Face.NormalL, false, false);
            yield return Dialogue("black0-0", black, Face.NormalR, false, false);
            yield return Wait(2f);
            // The eyecatch is started in parallel rather than awaited, so the one-second wait and
            // the camera move happen while it is still playing.
            Parallel(Effect.Eyecatch(4.1f));
            yield return Wait(1f);
            yield return SetCamera(goku, 0f);
            goku.Dir = Direction.Up;
            stage20.init = true;
        }
        // Random encounters using stage20_field01 are enabled only while stage20.battle0 is false.
        if (!stage20.battle0)
        {
            FieldEncount.Set("stage20_field01", 1);
        }
        SaveData.Write(true);
        yield break;
    }

    public IEnumerator Event2()
    {
        yield return Move(2, Direction.Right);
        yield break;
    }

    public IEnumerator Event3()
    {
        yield return Move(3, Direction.Left);
        yield break;
    }

    public IEnumerator Event4()
    {
        yield return Move(4, Direction.Right);
        yield break;
    }

    public IEnumerator Event5()
    {
        yield return Move(5, Direction.Left);
        yield break;
    }

    public IEnumerator Event14()
    {
        yield return Move(14, Direction.Left);
        yield break;
    }

    public IEnumerator Event15()
    {
        yield return Move(15, Direction.Right);
        yield break;
    }

    public IEnumerator Event16()
    {
        yield return Move(16, Direction.Right);
        yield break;
    }

    public IEnumerator Event17()
    {
        yield return Move(17, Direction.Left);
        yield break;
    }

    public IEnumerator Event18()
    {
        yield return Move(18, Direction.Right);
        yield break;
    }

    public IEnumerator Event19()
    {
        yield return Move(19, Direction.Left);
        yield break;
    }

    /// <summary>
    /// The teleport events share this: the fade-out hides the jump, Goku is placed on the given
    /// point facing dir, the screen fades back in and the new position is saved. For example,
    /// Event14 lands him on point 14 facing left.
    /// </summary>
    private IEnumerator Move(int point, Direction dir)
    {
        yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
        goku.SetTilePosition(point, dir);
        yield return Effect.FadeIn(0.5f, 0.5f);
        SaveData.Write(true);
        yield break;
    }

    public IEnumerator Event6()
    {
        yield return Next("s20_field1", 6, Direction.Right);
        yield break;
    }

    public IEnumerator Event44()
    {
        // The hidden chest appears only on the first trigger for this instance of the script,
        // because hiddenbox is an instance field. Whether treasure 16 was already taken decides if
        // it is drawn open, and Event45 opens it.
        if (!this.hiddenbox)
        {
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_select");
            this.treasure20_0 = Character(CharacterName.Takarabako, 45, Direction.Down, 45);
            if (!@global.ExistsTreasure(16))
            {
                this.treasure20_0.SetSpecialAnimation("open", 1);
            }
            yield return Wait(0.5f);
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_blast");
            this.hiddenbox = true;
        }
        yield break;
    }

    public IEnumerator Event45()
    {
        yield return OpenTreasure(16, ItemName.Summon_taopaipai);
        yield break;
    }

    public IEnumerator Event20()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event21()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event22()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event23()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event24()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event25()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event26()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event27()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event28()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event29()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event30()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event31()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event32()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event33()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event34()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event35()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event36()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event37()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event38()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator Event39()
    {
        yield return SearchBox();
        yield break;
    }

    public IEnumerator SearchBox()
    {
        // Goku first walks toward the triggered spot, and the search goes on only if he ends
        // within one tile of it by Manhattan distance. For example, Goku at (5,3) with the spot at
        // (5,4) gives 0+1=1 and passes, while (4,4) gives 2 and ends the search silently.
        yield return goku.MoveTarget(Target, 0.2f, 3, new Direction[0]);
        if (Mathf.Abs(goku.TileX - Target.TileX) + Mathf.Abs(goku.TileY - Target.TileY) <= 1)
        {
            // Bands over the roll: 0-1 nothing, 2-3 Hp_simple_1, 4-8 Hp_simple_0, 9-13 Bomb, 14-18
            // Kamehamecapsule_0, 19-20 Hp_all_1, 21-30 a surprise battle, and 31 and up nothing.
            // The first band and the last both leave name as None.
            int random = Cydetec.Random.GetIntAbs(100);
            ItemName name = ItemName.None;
            if (random < 2)
            {
                name = ItemName.None;
            }
            else if (random < 4)
            {
                name = ItemName.Hp_simple_1;
            }
            else if (random < 9)
            {
                name = ItemName.Hp_simple_0;
            }
            else if (random < 14)
            {
                name = ItemName.Bomb;
            }
            else if (random < 19)
            {
                name = ItemName.Kamehamecapsule_0;
            }
            else if (random < 21)
            {
                name = ItemName.Hp_all_1;
            }
            else if (random < 31)
            {
                this.surprise = true;
            }
            // Each spot pays out once: every branch sets the stage20.box entry indexed by the
            // spot's event index, so later searches of the same spot do nothing.
            if (!stage20.box[Target.EventIndex])
            {
                if (name != ItemName.None)
                {
                    stage20.box[Target.EventIndex] = true;
                    ItemBag.Add(name);
                    // The level-up jingle replaces the music, so LastBGM is played again after the
                    // item dialogue closes.
                    Cydetec.SoundPlayer.PlayBGM("Sounds/jgl/j_levelup", false);
                    yield return SystemDialogue("itemget", true, new string[]
                    {
                        "%ITEM",
                        ItemData.Get(name).DisplayName
                    });
                    yield return Wait(0.8f);
                    CloseDialogue();
                    Cydetec.SoundPlayer.PlayBGM(Cydetec.SoundPlayer.LastBGM, true);
                }
                else if (this.surprise)
                {
                    Cydetec.SoundPlayer.PlaySE("Sounds/se/s_snpower");
                    yield return Wait(0.5f);
                    Cydetec.SoundPlayer.PlaySE("Sounds/se/s_snpower");
                    yield return Wait(0.5f);
                    Cydetec.SoundPlayer.PlaySE("Sounds/se/s_snpower");
                    yield return Wait(0.5f);
                    Cydetec.SoundPlayer.PlaySE("Sounds/se/s_snpower");
                    yield return Wait(0.5f);
                    yield return Dialogue("surprisebox", true, false);
                    yield return Wait(0.5f);
                    CloseDialogue();
                    // The spot is marked searched and the surprise flag cleared only after the
                    // Encount coroutine returns.
                    yield return Encount("stage20_field01", "j_battle", true);
                    stage20.box[Target.EventIndex] = true;
                    this.surprise = false;
                }
                else
                {
                    Cydetec.SoundPlayer.PlaySE("Sounds/se/s_cancel");
                    yield return Dialogue("nothingbox", true, false);
                    yield return Wait(0.5f);
                    CloseDialogue();
                    stage20.box[Target.EventIndex] = true;
                }
                SaveData.Write(true);
            }
        }
        yield break;
    }

    private void CreateBox()
    {
        // Places invisible characters on points 20 through 39, each given its own point number as
        // the last argument, to match Event20 to Event39, which all call SearchBox.
        for (int i = 20; i < 40; i++)
        {
            Character(CharacterName.Invisible, i, Direction.Left, i);
        }
    }

    public IEnumerator Event46()
    {
        yield return OpenTreasure(22, ItemName.Machinegun2);
        yield break;
    }

    private FieldCharacter treasure20_0;

    private FieldCharacter treasure20_1;

    /// <summary>
    /// Set by a roll in SearchBox and read in the same call to choose the surprise-battle branch.
    /// </summary>
    private bool surprise;

    private bool hiddenbox;
}

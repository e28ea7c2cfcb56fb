/*
 * Sets up and runs one field scene. Event0 spawns a treasure chest, shows it open when treasure 37
 * is gone, spawns a Hito3 character only while stage10.aunt_state is 1, then starts music and
 * encounters and saves. Event16 plays a scripted talk with Target, removes it behind a fade and
 * sets aunt_state to 2, so later runs of Event0 skip that spawn. Event10 opens treasure 37 and
 * Event1 changes scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s10_field1 : FieldScript {
    FieldCharacter treasure10_1;
    
    public s10_field1() {
    }
    
    public System.Collections.IEnumerator Event0() {
        
        #line 6 "data/cydetec/scripts/s10_field1.cydetec"
        // The chest is kept in a field so the open animation below can be applied to it.
        treasure10_1 = Character(CharacterName.Takarabako, 10, Direction.Down, 10);
        
        #line 7 "data/cydetec/scripts/s10_field1.cydetec"
        // Treasure 37 is the one Event10 opens, so once it is taken the chest is drawn already
        // open.
        if ((!@global.ExistsTreasure(37))) {
            
            #line 8 "data/cydetec/scripts/s10_field1.cydetec"
            treasure10_1.SetSpecialAnimation("open", 1);
        }
        
        #line 11 "data/cydetec/scripts/s10_field1.cydetec"
        // Event16 raises this state to 2, so the character is spawned only until that talk is
        // played.
        if ((stage10.aunt_state == 1)) {
            
            #line 12 "data/cydetec/scripts/s10_field1.cydetec"
            Character(CharacterName.Hito3, 2, Direction.Left, 16);
        }
        
        #line 15 "data/cydetec/scripts/s10_field1.cydetec"
        Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_field");
        
        #line 16 "data/cydetec/scripts/s10_field1.cydetec"
        FieldEncount.Set("stage10_field01", 1);
        
        #line 17 "data/cydetec/scripts/s10_field1.cydetec"
        SaveData.Write(true);
        yield break;
    }
    
    public System.Collections.IEnumerator Event1() {
        
        #line 21 "data/cydetec/scripts/s10_field1.cydetec"
        yield return Next("s10_field0", 9, Direction.None);
    }
    
    public System.Collections.IEnumerator Event16() {
        
        #line 26 "data/cydetec/scripts/s10_field1.cydetec"
        // Steps goku to the tile left of Target and turns him right, so he faces it before the
        // dialogue.
        yield return goku.Move((Target.TileX - 1), Target.TileY, 0.2f, -1);
        
        #line 28 "data/cydetec/scripts/s10_field1.cydetec"
        goku.Dir = Direction.Right;
        
        #line 29 "data/cydetec/scripts/s10_field1.cydetec"
        yield return Wait(0.5f);
        
        #line 35 "data/cydetec/scripts/s10_field1.cydetec"
        yield return this.Dialogue("quest0-0", Target, Face.None, false, false);
        
        #line 36 "data/cydetec/scripts/s10_field1.cydetec"
        yield return this.Dialogue("quest0-1", goku, Face.NormalL, false, false);
        
        #line 37 "data/cydetec/scripts/s10_field1.cydetec"
        yield return this.Dialogue("quest0-2", Target, Face.None, false, false);
        
        #line 38 "data/cydetec/scripts/s10_field1.cydetec"
        yield return this.Dialogue("quest0-3", goku, Face.NormalL, false, false);
        
        #line 39 "data/cydetec/scripts/s10_field1.cydetec"
        yield return this.Dialogue("quest0-4", Target, Face.None, false, false);
        
        #line 40 "data/cydetec/scripts/s10_field1.cydetec"
        yield return this.Dialogue("quest0-5", goku, Face.NormalL, false, false);
        
        #line 41 "data/cydetec/scripts/s10_field1.cydetec"
        yield return this.Dialogue("quest0-6", Target, Face.None, false, false);
        
        #line 42 "data/cydetec/scripts/s10_field1.cydetec"
        // Target is removed and the state is changed while the screen is fully faded, so the
        // change is not shown.
        yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
        
        #line 43 "data/cydetec/scripts/s10_field1.cydetec"
        Target.RemoveSelf();
        
        #line 45 "data/cydetec/scripts/s10_field1.cydetec"
        stage10.aunt_state = 2;
        
        #line 47 "data/cydetec/scripts/s10_field1.cydetec"
        yield return Effect.FadeIn(0.5f, 0.5f);
        
        #line 49 "data/cydetec/scripts/s10_field1.cydetec"
        // Writes save data after aunt_state is set to 2.
        SaveData.Write(true);
    }
    
    public System.Collections.IEnumerator Event10() {
        
        #line 52 "data/cydetec/scripts/s10_field1.cydetec"
        yield return OpenTreasure(37, ItemName.Restraintring);
    }
}

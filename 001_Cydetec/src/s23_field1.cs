/*
 * Numbered Event coroutines script a field scene, each step yielded so it finishes before the
 * next. Event0 places two characters and saves. Event1 runs dialogue and an encounter, then
 * removes metaric behind smoke and a flash before clearing the stage. Event2 and Event3 reposition
 * goku under a fade, and only Event3 can re-arm field encounters. Event42 and Event43 share
 * treasure id 18: the chest appears only after the item check, and opening it records a one-time
 * invention event.
 */
using System.Collections.Generic;
using System.Collections;
using Cydetec;
 
public class s23_field1 : FieldScript {
 
    private FieldCharacter metaric;      
    private FieldCharacter treasure23_1;  
    
    private bool inv_event;
    private bool inv_hint;
 
    //----------------------------- Processes Begin -----------------------------
    
    public IEnumerator Event0() {
        
        // Event1 reads metaric's tile position and removes it, so it depends on this assignment
        // having run first.
        metaric = Character(CharacterName.Rr_metallic, 34, Direction.Right, -1);
        Character(CharacterName.Rr_soldier_snow0, 46, Direction.Right, 46);
 
        SaveData.Write(true);
        yield break;
    }
    
    public IEnumerator Event1() {
        
        // Parallel starts the camera pan without waiting, so it plays while goku walks to tile 33.
        Parallel(SetCameraPoint(35, 0.4f));
        yield return goku.Move(33, 0.15f);
        goku.Dir = Direction.Left;
        
        yield return Dialogue("goku0-0", goku, Face.AngryR);
        yield return Dialogue("metaric0-0", metaric, Face.NormalL);
        yield return Dialogue("goku0-1", goku, Face.NormalR);    
        yield return Dialogue("metaric0-1", metaric, Face.NormalL);
        yield return Dialogue("goku0-2", goku, Face.NormalR);
        yield return Dialogue("metaric0-2", metaric, Face.NormalL);
        yield return Dialogue("goku0-3", goku, Face.NormalR); 
        
        yield return Encount("stage23_field01_boss_02", "j_boss", true);
        
        yield return WaitScreenFade();
        SoundPlayer.PlaySE("Sounds/se/s_lightning");

        // Four puffs are placed relative to metaric: one two tiles above and a row of three one
        // tile above. With metaric at (34, y), they land at (34, y-2), (33, y-1), (34, y-1) and
        // (35, y-1).
        FieldCharacter smoke01 = Character(CharacterName.Kemuri, metaric.TileX, metaric.TileY - 2, Direction.Down, -1);
        smoke01.Z = 800;
        FieldCharacter smoke02 = Character(CharacterName.Kemuri, metaric.TileX - 1, metaric.TileY - 1, Direction.Down, -1);
        smoke02.Z = 800;
        FieldCharacter smoke03 = Character(CharacterName.Kemuri, metaric.TileX, metaric.TileY - 1, Direction.Down, -1);
        smoke03.Z = 800;
        FieldCharacter smoke04 = Character(CharacterName.Kemuri, metaric.TileX + 1, metaric.TileY - 1, Direction.Down, -1);
        smoke04.Z = 800;

        yield return Wait(1.0f);
        SoundPlayer.PlaySE("Sounds/se/s_blast");
        // metaric is removed between FadeOut and FadeIn, so it vanishes while the flash covers the
        // screen.
        yield return Effect.FadeOut(1, 1, 1, 1, 0.1f);
        metaric.RemoveSelf();
        yield return Effect.FadeIn(0.1f, 0.5f);
        yield return Wait(0.5f);

        // The smoke is removed only after the flash has faded back in.
        smoke01.RemoveSelf();
        smoke01 = null;
        smoke02.RemoveSelf();
        smoke02 = null;
        smoke03.RemoveSelf();
        smoke03 = null;
        smoke04.RemoveSelf();
        smoke04 = null;
       
        yield return Wait(0.5f);
            
        // The flag is set before the counter is incremented, so this unlock happens at most once
        // while adventure[32] stays true.
        if (Party.ActiveCount == 1 && !global.adventure[32]) {
            global.adventure[32] = true;
            global.num_adventure++;
            Achievement.Unlock(global.num_adventure, "goku");
        }  
        
        yield return Dialogue("goku1-0", goku, Face.NormalR);
        
        yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
        yield return Dialogue("narration1-0");
    
        // The bonus needs both stage23.fallen and global.notfall false. Setting notfall stops it
        // from being granted again, for example a second clear adds no further 5 GrowPoint.
        if(!stage23.fallen && !global.notfall) {
            yield return Wait(1.0f);
            SoundPlayer.PlaySE("Sounds/se/s_notice");                   
            yield return Dialogue("bonus");
            Party.GrowPoint += 5;
            global.notfall = true;
        }
        
        yield return ClearStage();        
    }
    
    public IEnumerator Event2() {
        yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
        // This clears encounters unconditionally, while Event3 sets them only when stage23.battle0
        // is true.
        FieldEncount.Clear();
        goku.SetTilePosition(2, Direction.Left);
        yield return Effect.FadeIn(0.5f, 0.5f);
        SaveData.Write(true);
    }
    
    public IEnumerator Event3() {     
        yield return Effect.FadeOut(0, 0, 0, 1, 0.5f);
        
        if(stage23.battle0) FieldEncount.Set("stage23_field01", 1);
        
        goku.SetTilePosition(3, Direction.Left);
        yield return Effect.FadeIn(0.5f, 0.5f);
        SaveData.Write(true);
        
    } 
    
    public IEnumerator Event6() {
        
       yield return Next("s23_field0", 6, Direction.None);
        
    }
     
     public IEnumerator Event42(){
         
        // Nothing happens once ExistsTreasure(18) is false, which matches the treasure id opened
        // in Event43.
        if(global.ExistsTreasure(18)) {
            // inv_event keeps the chest from spawning twice. The hint branch below runs only
            // before the chest event and only once.
            if (InventionBag.Get("7").Count != 0 && !inv_event) {
                yield return Dialogue("bashousen1-0", CharacterName.Bulma, Face.NormalL);
                yield return Dialogue("bashousen1-1");
               
                SoundPlayer.PlaySE("Sounds/se/s_wind");
                yield return Effect.FadeOut(0.95f, 0.95f, 1, 1, 1);
                treasure23_1 = Character(CharacterName.Takarabako,43, Direction.Down,43);
                yield return Effect.FadeIn(1, 0.5f);
               
                inv_event = true;
                SaveData.Write(true);
            }          
            else if(!inv_hint && !inv_event) {
                yield return Dialogue("bashousen0-0", CharacterName.Bulma, Face.NormalL); 
                yield return Dialogue("bashousen0-1", CharacterName.Uron, Face.NormalR);
                yield return Dialogue("bashousen0-2", CharacterName.Bulma, Face.NormalL);  
                inv_hint = true;
            } 
        }
     }

     public IEnumerator Event43() {
         yield return OpenTreasure(18, ItemName.Summon_murasaki);           
         // invention_event[10] guards the counter, so this achievement progress is counted once.
         if(!global.invention_event[10]) {
            global.invention_event[10] = true;
            global.num_invention_event++;
            Achievement.Unlock(global.num_invention_event, "invention_event");
         }
     }
    
    public IEnumerator Event46() {
        yield return Dialogue("hint", CharacterName.Rr_soldier_snow0, Face.None);
    }
}

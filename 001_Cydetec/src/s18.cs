/// <summary>
/// Plays a scripted scene: three characters are placed, the hero drops in, and an exchange of lines
/// leads into a boss fight. Afterwards one character is removed, the other is restored to a normal
/// pose, and a one-time achievement is checked before the epilogue and stage clear. s18_sabaku0
/// runs a guessing puzzle: SetQuestion places rocks and picks a reward index from
/// stage18.pot_level, and Event0 briefly shows that spot. Each rock event then routes through
/// CheckQuestion, which punches the rock, grants the level's item on a match and always leaves
/// through Event1.
/// </summary>
public class s18_field1 : FieldScript {
    public s18_field1(){
    }

    public System.Collections.IEnumerator Event0(){
        yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0f);
        FieldCharacter tao = this.Character(CharacterName.Taopaopao, 4, Direction.Right, -1);
        FieldCharacter upa = this.Character(CharacterName.Upa, 3, Direction.Left, -1);
        upa.Y += -40f;
        upa.X += -5f;
        upa.Shadow = false;
        upa.Z = tao.Z + 1f;
        this.Character(CharacterName.Hasira, 5, Direction.Left, -1);
        yield return this.SetCameraPoint(10, 0f);
        yield return Effect.FadeIn(0.5f, 0.5f);
        yield return this.Wait(0.5f);
        yield return this.Dialogue("tao0-0", tao, Face.NormalL, false, false, new string[]{
});
        yield return this.Dialogue("upa0-0", upa, Face.NormalR, false, false, new string[]{
});
        yield return this.Dialogue("tao0-1", tao, Face.NormalL, false, false, new string[]{
});
        yield return this.Wait(0.5f);
        yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.3f);
        // The hero starts high (Z 300) with no shadow while it moves to point 2; shadow and a
        // landing animation are restored after the move finishes.
        this.goku.SetSpecialAnimation("jump_stop_left", 0);
        this.goku.Z = 300f;
        this.goku.Shadow = false;
        yield return this.SetCameraPoint(11, 0f);
        Cydetec.SoundPlayer.PlaySE("Sounds/se/s_wind");
        // The fade-in and the 1.5-second camera pan run alongside the 1.5-second move awaited
        // below, so all three end together.
        this.Parallel(Effect.FadeIn(0f, 0.3f));
        this.Parallel(this.SetCameraPoint(12, 1.5f));
        yield return this.goku.PositionMove(2, 1.5f, Cydetec.Easing.Linear);
        this.goku.Shadow = true;
        this.goku.SetSpecialAnimation("yowari_left", 0);
        Cydetec.SoundPlayer.PlaySE("Sounds/se/s_boxing");
        yield return this.Wait(0.1f);
        this.goku.Dir = Direction.Left;
        yield return this.Wait(1f);
        yield return this.Dialogue("goku0-0", this.goku, Face.NormalR, false, false, new string[]{
});
        yield return this.Dialogue("tao0-2", tao, Face.NormalL, false, false, new string[]{
});
        yield return this.Dialogue("goku0-1", this.goku, Face.AngryR, false, false, new string[]{
});
        yield return this.Dialogue("tao0-3", tao, Face.NormalL, false, false, new string[]{
});
        yield return this.Dialogue("goku0-2", this.goku, Face.AngryR, false, false, new string[]{
});
        yield return this.Dialogue("tao0-4", tao, Face.NormalL, false, false, new string[]{
});
        yield return this.Encount("stage18_field01_boss_03", "j_boss", true);
        tao.RemoveSelf();
        tao = null;
        upa.Dir = Direction.Right;
        upa.Y += 40f;
        upa.X += 5f;
        upa.Shadow = true;
        yield return this.WaitScreenFade();
        // The flag is set before the unlock, so a single-member party gets this once;
        // num_adventure is incremented first and the new count is passed to Unlock.
        if (Party.ActiveCount == 1 && !@global.adventure[21]){
            @global.adventure[21] = true;
            @global.num_adventure++;
            Achievement.Unlock(@global.num_adventure, new string[]{
                    "goku"});
        }
        yield return this.Dialogue("goku0-3", this.goku, Face.NormalR, false, false, new string[]{
});
        yield return this.Dialogue("upa0-1", upa, Face.NormalL, false, false, new string[]{
});
        yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
        yield return this.Wait(0.5f);
        yield return this.Dialogue("epilogue", false, false, new string[]{
});
        yield return this.ClearStage();
    }
}

public class s18_sabaku0 : FieldScript {
    /// <summary>
    /// Event index of the rock that gives the reward, set by SetQuestion; it stays 0 if pot_level
    /// is not 1, 2 or 3.
    /// </summary>
    int correctrock;
    /// <summary>
    /// One slot per point index 0-30, set true where SetQuestion placed a rock.
    /// </summary>
    bool[] num_point;
    public s18_sabaku0(){
        this.num_point = new bool[31];
    }

    public System.Collections.IEnumerator Event0(){
        yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0f);
        // Each level picks a different rock spacing and reward formula; a level outside 1-3 places
        // no rocks.
        if (stage18.pot_level == 1){
            yield return this.SetQuestion(5, 5, 6, 1, 5);
        }
        else {
            if (stage18.pot_level == 2){
                yield return this.SetQuestion(2, 2, 15, 1, 2);
            }
            else {
                if (stage18.pot_level == 3){
                    yield return this.SetQuestion(2, 1, 29, 2, 1);
                }
            }
        }

        Cydetec.SoundPlayer.PlayBGM("Sounds/bgm/b_desert");
        // The camera is held on the point numbered correctrock for two seconds as the hint, then
        // moved to the hero.
        yield return this.SetCameraPoint(this.correctrock, 0f);
        yield return Effect.FadeIn(0.5f, 0.5f);
        yield return this.Dialogue("question0", true, false, new string[]{
});
        yield return this.Wait(2f);
        this.CloseDialogue();
        yield return Effect.FadeOut(0f, 0f, 0f, 1f, 0.5f);
        yield return this.SetCamera(this.goku, 0f);
        int i = Cydetec.Random.GetIntAbs(29) + 1;
        // The hero is moved to the random point only if no rock occupies it; otherwise the hero
        // keeps its current placement.
        if (!this.num_point[i]){
            this.goku.SetTilePosition(i, Direction.Down);
        }

        yield return Effect.FadeIn(0.5f, 0.5f);
        // Progress is saved once the puzzle is shown and the screen has faded back in.
        SaveData.Write(true);
    }

    public System.Collections.IEnumerator Event1(){
        // Return point depends on the level, e.g. pot_level 2 enters s18_field0 at point 25.
        yield return this.Next("s18_field0", 23 + stage18.pot_level, Direction.Down);
    }

    public System.Collections.IEnumerator Event2(){
        // Events 2 through 30 all share CheckQuestion, which acts on this.Target.
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event3(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event4(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event5(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event6(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event7(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event8(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event9(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event10(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event11(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event12(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event13(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event14(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event15(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event16(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event17(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event18(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event19(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event20(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event21(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event22(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event23(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event24(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event25(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event26(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event27(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event28(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event29(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator Event30(){
        yield return this.CheckQuestion();
    }

    public System.Collections.IEnumerator CheckQuestion(){
        // dir is set to None just above, so the hero always approaches with Left or Right allowed.
        Direction dir  =  Direction.None;
        if (dir == Direction.None){
            yield return this.goku.MoveTarget(this.Target, 0.2f, 3, new Direction[]{
                        Direction.Left, Direction.Right});
        }
        else {
            yield return this.goku.MoveTarget(this.Target, 0.2f, 3, new Direction[]{
                        dir});
        }

        // The punch needs the hero on the target's row and at most one tile away horizontally; for
        // example, hero at X 4 and rock at X 6 gives 2 > 1, so the event ends without a punch.
        if ((UnityEngine.Mathf.Abs(this.goku.TileX - this.Target.TileX) > 1) || (this.goku.TileY != this.Target.TileY)){
            yield break ;
        }

        yield return this.Wait(0.1f);
        Cydetec.SoundPlayer.PlaySE("Sounds/se/s_boxing");
        string punchAnimation ;
        if (this.goku.Dir == Direction.Left){
            punchAnimation = "punch_left";
        }
        else {
            punchAnimation = "punch_right";
        }

        // Punch direction follows the hero's facing after the approach move.
        this.goku.SetSpecialAnimation(punchAnimation, 1);
        // Raising the rock's Z keeps the hit effect drawn above nearby sprites.
        this.Target.Z = 300f;
        this.Target.SetSpecialAnimation("effect", 1);
        yield return this.Wait(0.5f);
        this.goku.Dir = this.goku.Dir;
        // The rock is hidden whether or not it was the right one.
        this.Target.Visible = false;
        // The item depends on the level: Hp_simple_2 for 1, Sensui for 2 and Senzu for 3. A match
        // at any other level shows no message, because the final branch only handles a mismatch.
        if ((this.Target.EventIndex == this.correctrock) && (stage18.pot_level == 1)){
            Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
            yield return this.Dialogue("correct0", false, false, new string[]{
});
            yield return this.SystemDialogue("itemget", false, new string[]{
                        "%ITEM", ItemData.Get(ItemName.Hp_simple_2).DisplayName});
            ItemBag.Add(ItemName.Hp_simple_2);
        }
        else {
            if ((this.Target.EventIndex == this.correctrock) && (stage18.pot_level == 2)){
                Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
                yield return this.Dialogue("correct0", false, false, new string[]{
});
                yield return this.SystemDialogue("itemget", false, new string[]{
                            "%ITEM", ItemData.Get(ItemName.Sensui).DisplayName});
                ItemBag.Add(ItemName.Sensui);
            }
            else {
                if ((this.Target.EventIndex == this.correctrock) && (stage18.pot_level == 3)){
                    Cydetec.SoundPlayer.PlaySE("Sounds/se/s_notice");
                    yield return this.Dialogue("correct0", false, false, new string[]{
});
                    yield return this.SystemDialogue("itemget", false, new string[]{
                                "%ITEM", ItemData.Get(ItemName.Senzu).DisplayName});
                    ItemBag.Add(ItemName.Senzu);
                }
                else {
                    if (this.Target.EventIndex != this.correctrock){
                        yield return this.Dialogue("incorrect0", false, false, new string[]{
});
                    }
                }
            }
        }

        // Every completed punch leaves the field through Event1, so the player gets one guess per
        // visit.
        yield return this.Event1();
    }

    /// <summary>
    /// num_start and num_up choose which point indices get rocks, and num_up must be positive for
    /// the loop to end. num_max, num_buffer and num_power shape the reward index.
    /// </summary>
    public System.Collections.IEnumerator SetQuestion(int num_start, int num_up, int num_max, int num_buffer, int num_power){
        for (int i  =  num_start; i <  31; i += num_up){
            // stage18.ExistsRock filters the stepped indices; with start 5 and step 5 the
            // candidates are 5, 10, 15, 20, 25 and 30.
            if (stage18.ExistsRock(i)){
                // The point index i is passed again as the last argument, and the same index marks
                // num_point.
                this.Character(CharacterName.Rock, i, Direction.Down, i);
                this.num_point[i] = true;
            }

        }
        // If GetIntAbs returns 2 at level 1, the result is (2 + 1) * 5 = 15, a multiple of 5 like
        // the rock spacing. Level 2 multiplies by 2 to give even indices, and level 3 adds 2 and
        // multiplies by 1.
        this.correctrock = (Cydetec.Random.GetIntAbs(num_max - 1) + num_buffer) * num_power;
        yield break ;
    }
}

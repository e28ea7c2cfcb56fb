/// <summary>
/// Battle display layers given explicit depths from 50 to 500, with gaps between them.
/// </summary>
public enum BattleDepth
{
  Chara = 50,
  Symbol = 100,
  Flash = 300,
  CutIn = 350,
  Auto = 450,
  Message = 500,
}

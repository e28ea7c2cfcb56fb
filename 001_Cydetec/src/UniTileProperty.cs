/// <summary>
/// Serializable key and value string pair for tile properties.
/// </summary>
[System.Serializable]
public class UniTileProperty {

  public string key;
  public string value;
}

// Stands in for SpriteStudio's SsUserDataKeyValue: the value of a part's user-data key, with the frame it sits at.
public class SsUserDataKeyValue
{
	public int Frame;
	public string String;
}

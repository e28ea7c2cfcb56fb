/// <summary>
/// Answers through Collision whether integer grid cell (x, y) collides.
/// </summary>
public interface IAstarCollider
{
	bool Collision(int x, int y);
}

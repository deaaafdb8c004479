/// <summary>
/// One animal's data, read from its AnimalBuilder prefab: name, sprite package, walking speed,
/// food and home sprites and the rotations it faces when walking each way.
/// </summary>
public class Animal
{
	public int id;
	public string name;
	public int spritePackageId;
	public float speed;
	public string foodSpritePath;
	public string homeSprite;
	public float[] rightRot;
	public float[] leftRot;
	public float[] upRot;
	public float[] downRot;
	public float watchScale;
}

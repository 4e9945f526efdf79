/// <summary>
/// A unit of a pooled list; the container asks each unit its height to lay it out.
/// </summary>
public interface IUIPoolUnit
{
	float GetHeight(int i = 0);
}

/// <summary>
/// Builds the meshes of held and dropped items.
/// </summary>
public class ItemMeshGenerator
{
}

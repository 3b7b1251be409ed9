// Stands in for the A* Pathfinding Project's AstarPath: there is no graph, so Scan has nothing to do.
using Pathfinding;

public class AstarPath : VersionedMonoBehaviour
{
    public void Scan()
    {
    }
}

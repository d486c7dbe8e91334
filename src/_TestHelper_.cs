/*
 * Searches a path from the player's column to a fixed block, follows the result's parent links
 * into a list, and thins it into waypoints for an EntityPathMove. A point is kept where the height
 * changes or a straight run from the current anchor meets solid blocks. Start caches the world and
 * map that the search and block checks read.
 */
using UnityEngine;
using System.Collections.Generic;

public class _TestHelper_ : MonoBehaviour {

	World world;
	Map map;
	
	public GameObject spPrefabe;
	
	public Entity pathMoveEntity;
	
	List<Vector3> pathPosList = new List<Vector3>();
	
	void Start () {
		world = MonoInstance<World>.instance;
		map = world.map;
	}
	
	void Update () {

	}
	
	/// <summary>
	/// Stores a waypoint rather than spawning anything, and callers pass cell centers (+0.5), so
	/// y-0.5 gives the cell's bottom.
	/// </summary>
	void InstanceSphereAt(float x,float y,float z){
		pathPosList.Add(new Vector3(x,y-0.5f,z));
	}
	
	void TestPathFind(){
		Transform tr = world.player.transform;
		
		PathFinder finder = new PathFinder();
		
		Vector3i start = new Vector3i((int)tr.position.x,0,(int)tr.position.z);
		// Chunks are 16 wide, so x 37 gives chunk index 2 (37>>4) and in-chunk offset 5 (37&15).
		int xCenter = start.x>>4;
		int zCenter = start.z>>4;
		int xRest = start.x&15;
		int zRest = start.z&15;
		
		Chunk chunk = map.GetChunk(xCenter, zCenter);
		int yCenter = chunk.GetHeight(xRest, zRest);
		yCenter++;
		
		start.y = yCenter;
		
		Vector3i end = new Vector3i(43,29,83);
		
		finder.testStartPoint = start;
		
		float bfTime = Time.realtimeSinceStartup;
		// The search limit is 50. A null result leaves the parent walk empty, and nothing is recorded.
		PathPoint pp = finder.CreateEntityPathTo(null,end.x,end.y,end.z,50);
		Debug.Log("find path time:"+(Time.realtimeSinceStartup-bfTime));
		
		List<PathPoint> pathPoints = new List<PathPoint>();
		
		while(pp!=null){
			Debug.Log(pp);
			pathPoints.Add(pp);
			pp = pp.parent;
		}
		
		//reverse
		if(pathPoints.Count == 0)
			return;
		
		// The list's last entry, where the parent walk ended, becomes the first waypoint.
		PathPoint lastPoint = pathPoints[pathPoints.Count-1];
		InstanceSphereAt(lastPoint.xCoord+0.5f,lastPoint.yCoord+0.5f,lastPoint.zCoord+0.5f);
		
		for(int i=pathPoints.Count-2;i>=0;i--){
			PathPoint curPoint = pathPoints[i];
			
			if(lastPoint.yCoord != curPoint.yCoord 
				|| !IsPointCanDirectToPoint(lastPoint,curPoint)
				){
				
				
				// On a height change, the point before curPoint is kept unless it is already the
				// anchor, then curPoint becomes the anchor and is kept.
				if(lastPoint.yCoord != curPoint.yCoord ){
					if(pathPoints[i+1]!=lastPoint)
						InstanceSphereAt(pathPoints[i+1].xCoord+0.5f,pathPoints[i+1].yCoord+0.5f,pathPoints[i+1].zCoord+0.5f);
					lastPoint = curPoint;
				}else{
					// Blocked at equal height: the previous point becomes the anchor and is kept.
					lastPoint = pathPoints[i+1];
				}
				

				InstanceSphereAt(lastPoint.xCoord+0.5f,lastPoint.yCoord+0.5f,lastPoint.zCoord+0.5f);
			}
		}
		
		
		pathMoveEntity.GetComponent<EntityPathMove>().pathPosList = pathPosList;
		
	}
	
	/// <summary>
	/// Returns false if any cell in the x–z box spanning both points is solid at the start's y or
	/// one below, and to's y is never read.
	/// </summary>
	bool IsPointCanDirectToPoint(PathPoint start,PathPoint to){
		int minX = Mathf.Min(start.xCoord,to.xCoord);
		int maxX = Mathf.Max(start.xCoord,to.xCoord);
		
		int minZ = Mathf.Min(start.zCoord, to.zCoord);
		int maxZ = Mathf.Max(start.zCoord, to.zCoord);
		
						
		for(int x=minX;x<=maxX;x++){
			for(int z=minZ;z<=maxZ;z++){
				if(Block.IsSolid(map.GetBlockType(x,start.yCoord ,z)) || Block.IsSolid(map.GetBlockType( x, start.yCoord-1,z )))
					return false;
			}			
		}
		
		return true;
	}
}
